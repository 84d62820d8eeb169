using System.Xml.Serialization;
using Lannetra.Components.ElsterInterfaces.V2;

namespace Lannetra.Components.ElsterAccess.ElsterHoleFinanzamtLandNummern
{
	/// <summary>
	/// One federal-state number of the tax offices and the name of its state.
	/// </summary>
	[XmlType(Namespace = "http://www.elster.de/EricXML/1.0/EricHoleFinanzamtLandNummern")]
	public class FinanzamtLandTyp : ITaxOfficeFedStateNumber
	{
		[XmlElement(Order = 0)]
		public string FinanzamtLandNummer { get; set; }

		[XmlElement(Order = 1)]
		public string Name { get; set; }

		string ITaxOfficeFedStateNumber.TaxOfficeCountryNr => FinanzamtLandNummer;
	}
}
