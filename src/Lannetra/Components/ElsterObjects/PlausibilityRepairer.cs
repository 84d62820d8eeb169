using System.Xml;
using Lannetra.Components.ElsterInterfaces.V2;

namespace Lannetra.Components.ElsterObjects
{
	/// <summary>
	/// Repairs what would make a tax case fail the ELSTER checks although its data is meant right: empty
	/// optional elements of the transfer header, blanks around the values of the tax data.
	/// </summary>
	public sealed class PlausibilityRepairer
	{
		private const string ElsterNamespace = "http://www.elster.de/elsterxml/schema/v11";
		private readonly XmlDocument _document = new XmlDocument();

		private PlausibilityRepairer(string taxData, ElsterTaxType taxType)
		{
			_document.LoadXml(taxData);
			TaxType = taxType;
		}

		public ElsterTaxType TaxType { get; }

		public static PlausibilityRepairer Create(string taxData, ElsterTaxType taxType)
		{
			return new PlausibilityRepairer(taxData, taxType);
		}

		/// <summary>
		/// Drops the empty leaf elements of the transfer header (an empty Testmerker is no test marker).
		/// </summary>
		public void RepairTransferHeader()
		{
			XmlNode header = _document.SelectSingleNode("//*[local-name()='TransferHeader' and namespace-uri()='" + ElsterNamespace + "']");
			if (header == null)
				return;
			foreach (XmlNode node in header.SelectNodes("*[not(*) and not(@*) and normalize-space(.)='']"))
			{
				if (node.LocalName != "TransportSchluessel")
					header.RemoveChild(node);
			}
		}

		/// <summary>
		/// Trims the values of the tax data and drops its empty fields (an empty Kz is no value).
		/// </summary>
		public void RepairTaxData()
		{
			XmlNode data = _document.SelectSingleNode("//*[local-name()='Nutzdaten']");
			if (data == null)
				return;
			foreach (XmlNode node in data.SelectNodes(".//*[not(*)]"))
			{
				string value = node.InnerText.Trim();
				if (value.Length == 0 && node.Attributes.Count == 0)
					node.ParentNode.RemoveChild(node);
				else if (value != node.InnerText)
					node.InnerText = value;
			}
		}

		public override string ToString()
		{
			return _document.OuterXml;
		}

		/// <summary>
		/// Puts the data transmitter into the transfer header (DatenLieferant "Name, Street, ZipCode City") and into
		/// the DatenLieferant block of the tax data where there is one.
		/// </summary>
		public void RepairDataTransmitter(Lannetra.Components.Elster.TransmissionInterfaces.ProviderInfo provider)
		{
			XmlNode header = _document.SelectSingleNode("//*[local-name()='TransferHeader' and namespace-uri()='" + ElsterNamespace + "']");
			if (header != null)
			{
				XmlNode transmitter = header.SelectSingleNode("*[local-name()='DatenLieferant']");
				if (transmitter == null)
					transmitter = header.AppendChild(_document.CreateElement("DatenLieferant", ElsterNamespace));
				transmitter.InnerText = provider.Name + ", " + provider.Street + ", " + provider.ZipCode + " " + provider.City;
			}

			XmlNode block = _document.SelectSingleNode("//*[local-name()='Nutzdaten']//*[local-name()='DatenLieferant']");
			if (block == null)
				return;
			foreach (var field in new[] { new[] { "Name", provider.Name }, new[] { "Strasse", provider.Street }, new[] { "PLZ", provider.ZipCode }, new[] { "Ort", provider.City }, new[] { "Email", provider.Email } })
			{
				XmlNode node = block.SelectSingleNode("*[local-name()='" + field[0] + "']");
				if (node == null)
					node = block.AppendChild(_document.CreateElement(field[0], block.NamespaceURI));
				node.InnerText = field[1];
			}
		}
	}
}
