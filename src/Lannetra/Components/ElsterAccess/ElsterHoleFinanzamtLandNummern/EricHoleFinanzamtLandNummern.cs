using System.Xml.Serialization;
using Lannetra.Components.ElsterInterfaces.V2;
using Lannetra.Components.ElsterObjects;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.ElsterAccess.ElsterHoleFinanzamtLandNummern
{
	/// <summary>
	/// The federal-state numbers of the tax offices as ERiC lists them (EricHoleFinanzamtLandNummern).
	/// </summary>
	[XmlType(AnonymousType = true, Namespace = "http://www.elster.de/EricXML/1.0/EricHoleFinanzamtLandNummern")]
	[XmlRoot(Namespace = "http://www.elster.de/EricXML/1.0/EricHoleFinanzamtLandNummern", IsNullable = false)]
	public sealed class EricHoleFinanzamtLandNummern : IElsterTaxOfficeFedStateNumbers
	{
		/// <summary>
		/// Fetches the list from ERiC; null when ERiC reports an error.
		/// </summary>
		public static EricHoleFinanzamtLandNummern CreateEricHoleFinanzamtLandNummern(EricAccess eric)
		{
			if (eric == null)
				return null;
			EricFehlerCode ret = eric.Eric.NativeBindings.EricHoleFinanzamtLandNummern(out string xml);
			if (ret != EricFehlerCode.Successful)
				return null;
			return (EricHoleFinanzamtLandNummern)SerializationService.Deserialize(xml, typeof(EricHoleFinanzamtLandNummern));
		}

		[XmlElement("FinanzamtLand", Order = 0)]
		public FinanzamtLandTyp[] Items { get; set; }

		/// <inheritdoc />
		public ITaxOfficeFedStateNumber[] FedStateArray() => Items;
	}
}
