using System;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using Lannetra.Components.Elster.DataProvider;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.ElsterUtilities;

namespace Lannetra.Components.ElsterAppAdaptor
{
	/// <summary>
	/// Hands a tax case of an external application to ELSTER: it is stored through the data server of the
	/// application (data folder and app id of the metadata) as the application's own case, in its outbox.
	/// </summary>
	public class AppAdaptor
	{
		private static readonly string[] Konfiguration = { "PgmName", "PgmID", "AppTitle", "RegPath", "Materialnummer" };
		private static readonly string[] Firma = { "FirmaId", "FirmaGuid", "Firma1", "Firma2", "Strasse", "Plz", "Ort", "Tel", "Email", "Web", "SteuerNr", "BundesLand", "DatWVonJahr", "DatWBisJahr", "DateAbrech" };

		/// <summary>
		/// Stores the case. xmlMetadata: the ElsDat record (ElsterMetadata.ToXml); xmlData: the ELSTER XML.
		/// With a parent window the user confirms first. guid receives the GUID of the stored case.
		/// </summary>
		public void SetData(string xmlMetadata, string xmlData, IntPtr parentWindow, ref string guid, ref ElsterDbDeclarations.ErrorCode errorCode, ref string errorText)
		{
			var metadata = new XmlDocument();
			var taxData = new XmlDocument();
			try
			{
				metadata.LoadXml(xmlMetadata);
				taxData.LoadXml(xmlData);
			}
			catch (XmlException ex)
			{
				errorCode = ElsterDbDeclarations.ErrorCode.InvalidParameter;
				errorText = ex.Message;
				return;
			}

			XmlElement elsDat = metadata.DocumentElement;
			if (parentWindow != IntPtr.Zero && MessageBox.Show(NativeWindow.FromHandle(parentWindow),
				"Der Steuerfall wird in den ELSTER-Ausgangskorb gestellt.", "ELSTER", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) != DialogResult.OK)
			{
				errorCode = ElsterDbDeclarations.ErrorCode.NoError;
				errorText = "Abgebrochen.";
				return;
			}

			using (IDataServer dataServer = DataServerProvider.GetInitializedDataServer(Text(elsDat, "DataPath"), Text(elsDat, "AppId")))
			{
				if (dataServer == null)
				{
					errorCode = ElsterDbDeclarations.ErrorCode.OpenAccessFailed;
					errorText = "Der ELSTER-Datenserver konnte nicht geöffnet werden.";
					return;
				}

				string guidListOut;
				ElsterDbDeclarations.ErrorCode code;
				string text;
				dataServer.SetData(ElsterDbDeclarations.DataProviderActionType.ActionSetDataAddTaxData, string.Empty, out guidListOut, string.Empty,
					GetTaxCase(elsDat, taxData.DocumentElement), out code, out text);
				errorCode = code;
				errorText = text ?? string.Empty;
				if (code == ElsterDbDeclarations.ErrorCode.NoError)
					guid = XmlUtils.BuildCsListFromXmlString(guidListOut, "GuidList/GUID", ",");
			}
		}

		/// <summary>
		/// The data server's form of a case: Steuerdaten with the metadata under Verwaltung and the ELSTER XML as RealData.
		/// </summary>
		private static string GetTaxCase(XmlElement elsDat, XmlElement elster)
		{
			var document = new XmlDocument();
			XmlElement steuerdaten = (XmlElement)document.AppendChild(document.CreateElement("ElsterDaten")).AppendChild(document.CreateElement("Steuerdaten"));
			if (Text(elsDat, "Guid").Length > 0)
				Add(steuerdaten, "GUID", Text(elsDat, "Guid"));

			XmlElement verwaltung = Add(steuerdaten, "Verwaltung", null);
			verwaltung.SetAttribute("creator", Text(elsDat, "AppId"));
			XmlElement konfiguration = Add(verwaltung, "Konfiguration", null);
			foreach (string name in Konfiguration)
				AddValue(konfiguration, name, Text(elsDat, name));
			XmlElement firma = Add(verwaltung, "LX_Elsa", null);
			foreach (string name in Firma)
				AddValue(firma, name, Text(elsDat, name));
			AddValue(firma, "DatEndElsA", Text(elsDat, "DatEndElsSend"));
			XmlElement korbInfo = Add(verwaltung, "KorbInfo", null);
			Add(korbInfo, "Status", ElsterDbDeclarations.StatusIDs.Ready.ToString());
			AddValue(korbInfo, "UserIDAuthor", Text(elsDat, "UserIDAuthor"));
			AddValue(korbInfo, "Test", Text(elsDat, "Test"));
			Add(korbInfo, "DateSupplied", DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));

			Add(steuerdaten, "RealData", null).AppendChild(document.ImportNode(elster, true));
			return document.OuterXml;
		}

		private static XmlElement Add(XmlElement parent, string name, string text)
		{
			XmlElement element = (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name));
			if (text != null)
				element.InnerText = text;
			return element;
		}

		private static void AddValue(XmlElement parent, string name, string text)
		{
			if (text.Length > 0)
				Add(parent, name, text);
		}

		private static string Text(XmlElement parent, string name)
		{
			return parent[name]?.InnerText ?? string.Empty;
		}
	}
}
