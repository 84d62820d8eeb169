using System.Xml.Serialization;

namespace Lannetra.Components.ElsterAccess.ElsterBearbeiteVorgang
{
	/// <summary>
	/// An element of the ERiC processing result (EricBearbeiteVorgang) with its text as value.
	/// </summary>
	[XmlType(AnonymousType = true, Namespace = "http://www.elster.de/EricXML/1.1/EricBearbeiteVorgang")]
	public class FehlerRegelpruefungTypSemantischerIndex
	{
		[XmlText]
		public string Value { get; set; }
	}
}
