using System.Xml;
using System.Xml.Serialization;
using Lannetra.Components.ElsterInterfaces.V2;

namespace Lannetra.Components.ElsterXmlLibrary.Lstb
{
	/// <summary>
	/// Root of an ELSTER XML document (LStB schema).
	/// </summary>
	[XmlRoot("Elster", Namespace = "http://www.elster.de/elsterxml/schema/v11")]
	public class Elster : IElsterSchema
	{
		[XmlAnyAttribute]
		public XmlAttribute[] AnyAttributes { get; set; }

		[XmlAnyElement]
		public XmlElement[] Items { get; set; }
	}
}
