using System;
using System.Globalization;
using System.Xml;
using Lannetra.Components.ElsterInterfaces.V2;

namespace Lannetra.Components.ElsterUtilities
{
	/// <summary>
	/// Reads what identifies a tax case from its ELSTER XML: the data kind of the transfer header
	/// (DatenArt), the tax number, year and period of the payload, the company of the data supplier.
	/// </summary>
	public class TaxTypeIdent
	{
		public TaxCaseIdentifier GetTaxCaseIdentifierFieldsOfTaxData(XmlDocument document)
		{
			return new TaxCaseIdentifier
			{
				ElsterTaxType = GetTaxTypeFromTaxDataNode(document),
				CompanyName = Text(document, "Name"),
				TaxNr = Text(document, "Steuernummer"),
				TaxId = Text(document, "IdNr"),
				Year = Number(document, "Jahr"),
				Code = Number(document, "Zeitraum")
			};
		}

		/// <summary>
		/// The kind of tax case from the DatenArt of the transfer header (for UStVA, the case below Steuerfall).
		/// </summary>
		public ElsterTaxType GetTaxTypeFromTaxDataNode(XmlDocument document)
		{
			string datenArt = Text(document, "DatenArt");
			switch (datenArt)
			{
				case "UStVA":
					return Element(document, "Dauerfristverlaengerung") != null ? ElsterTaxType.Vat : ElsterTaxType.AdvanceVat;
				case "LStA":
					return ElsterTaxType.AdvanceWageTax;
				case "LStB":
					return ElsterTaxType.WageTax;
				case "ZMDO":
					return ElsterTaxType.Payment;
				case "EUER":
					return ElsterTaxType.IncomeTaxReturn;
				case "USt":
					return ElsterTaxType.VatDeclaration;
				case "Bilanz":
					return ElsterTaxType.BalanceSheet;
				case "ESt":
					return ElsterTaxType.Local;
				case "DUeAnmelden":
					return ElsterTaxType.AdvanceDeferralApplication;
				case "DUeAbmelden":
					return ElsterTaxType.AdvanceDeferralTermination;
				case "DUeUmmelden":
					return ElsterTaxType.AdvanceDeferralModification;
				case "ElsterLohn2Daten":
					return ElsterTaxType.ServiceDirectory12;
				default:
					throw new ArgumentException("Unbekannte Datenart: " + datenArt, "document");
			}
		}

		/// <summary>
		/// The test marker of the transfer header ("" where there is none).
		/// </summary>
		public string GetTestMerkerFromTaxDataNode(XmlDocument document)
		{
			return Text(document, "Testmerker");
		}

		/// <summary>
		/// A copy of the tax case whose empty header and data supplier fields hold placeholders, so that a case
		/// not yet complete can be checked.
		/// </summary>
		public XmlDocument ApplyDummiesToTaxDataNode(XmlDocument document)
		{
			var copy = (XmlDocument)document.Clone();
			foreach (string name in new[] { "DatenLieferant", "Name", "Strasse", "PLZ", "Ort" })
			{
				foreach (XmlNode node in copy.SelectNodes("//*[local-name()='" + name + "' and not(*)]"))
				{
					if (string.IsNullOrWhiteSpace(node.InnerText))
						node.InnerText = name == "PLZ" ? "00000" : "Dummy";
				}
			}
			return copy;
		}

		/// <summary>
		/// The taxonomy version of an E-Bilanz ("" where the data names none).
		/// </summary>
		public static string GetTaxonomyFromTaxDataNode(XmlDocument document)
		{
			return Text(document, "Taxonomie");
		}

		private static XmlNode Element(XmlDocument document, string name)
		{
			return document.SelectSingleNode("//*[local-name()='" + name + "']");
		}

		private static string Text(XmlDocument document, string name)
		{
			XmlNode node = Element(document, name);
			return node == null ? string.Empty : node.InnerText.Trim();
		}

		private static int Number(XmlDocument document, string name)
		{
			int value;
			return int.TryParse(Text(document, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}
	}
}
