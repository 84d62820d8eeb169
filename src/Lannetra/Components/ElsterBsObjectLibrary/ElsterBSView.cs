using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.DbDeclarations;

namespace Lannetra.Components.ElsterBsObjectLibrary
{
	/// <summary>
	/// The documents the document dialog shows for tax cases: per case its print (PDF) and, when one is stored,
	/// its protocol; or the documents handed over ready-made (Init2, Init3, Init4).
	/// </summary>
	public class ElsterBSView : IDisposable
	{
		public string AppId { get; private set; }
		public string DataPath { get; private set; }

		/// <summary>The data server the cases are read from (an IDataServer; null for ready-made documents).</summary>
		public object DataServer { get; private set; }

		/// <summary>The protocol of the transmission; shown as a document of its own.</summary>
		public string ProtocolXml { get; set; }

		/// <summary>The dialog's status line, e.g. "Sendevorgang vom 28.05.2013".</summary>
		public string Caption { get; private set; } = string.Empty;

		public Collection<ElsterTaxView> ListTaxViews { get; } = new Collection<ElsterTaxView>();

		public void Init(string appId, string dataPath, object dataServer)
		{
			AppId = appId;
			DataPath = dataPath;
			DataServer = dataServer;
		}

		/// <summary>The documents of the cases in a GUID list ("&lt;GuidList&gt;&lt;GUID&gt;…" or ";"-separated).</summary>
		public void Load(string guidList)
		{
			var guids = new Collection<Guid>();
			string text = guidList ?? string.Empty;
			if (text.TrimStart().StartsWith("<", StringComparison.Ordinal))
			{
				var document = new XmlDocument();
				document.LoadXml(text);
				text = string.Join(";", document.SelectNodes("//GUID").Cast<XmlNode>().Select(n => n.InnerText));
			}
			foreach (string part in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				guids.Add(Guid.Parse(part.Trim()));
			}
			Load(guids);
		}

		/// <summary>The documents of the cases: each case's print and its stored protocol.</summary>
		public void Load(Collection<Guid> guidList)
		{
			var dataServer = (IDataServer)DataServer;
			foreach (Guid guid in guidList)
			{
				string guidListOut, data, date, result;
				dataServer.GetData(ElsterDbDeclarations.DataProviderActionType.ActionGetDataFromTaxData, "<GuidList><GUID>" + guid + "</GUID></GuidList>", out guidListOut, string.Empty, out data);
				if (string.IsNullOrEmpty(data))
				{
					continue;
				}
				ElsterDbDeclarations.TaxType taxType;
				string taxTypeText;
				dataServer.GetTaxType(guid.ToString(), out taxType, out taxTypeText);
				dataServer.GetField(guid.ToString(), "DateDelivered", out date);
				if (string.IsNullOrWhiteSpace(date))
				{
					dataServer.GetField(guid.ToString(), "DateSupplied", out date);
				}
				Caption = StatusLine(date, "Sendevorgang vom " + date);
				AddPrint(guid, taxType.ToString(), data, ElsterDbDeclarations.PrintActionType.Preview, CompanyOf(data));
				dataServer.GetField(guid.ToString(), "Result", out result);
				AddProtocol(guid, string.IsNullOrEmpty(ProtocolXml) ? result : ProtocolXml);
			}
		}

		/// <summary>The status line of a stored send date (yyyyMMddHHmmss): "Sendevorgang vom 28.05.2013"; otherwise the line given.</summary>
		private static string StatusLine(string date, string otherwise)
		{
			DateTime stored;
			return DateTime.TryParseExact(date, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out stored)
				? "Sendevorgang vom " + stored.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture) : otherwise;
		}

		/// <summary>The print of tax data handed over as XML (the form names the print engine's layout).</summary>
		public void Init2(string xmlData, string formular, string taxtype, string displayDate, object actionType)
		{
			Caption = StatusLine(displayDate, "Sendevorgang vom " + displayDate);
			var action = actionType is ElsterDbDeclarations.PrintActionType type ? type : ElsterDbDeclarations.PrintActionType.Default;
			ElsterTaxView print = AddPrint(GuidOf(xmlData), taxtype, xmlData, action, CompanyOf(xmlData));
			print.PrintForm = formular;
			AddProtocol(print.SendingId, ProtocolXml);
		}

		/// <summary>Ready-made documents: per preview object its PDF (a file, or the PDF in Base64).</summary>
		public void Init3(Collection<PreviewObject> dataList, string dataDisplay, Guid taxCase)
		{
			Caption = StatusLine(dataDisplay, dataDisplay ?? string.Empty);
			foreach (PreviewObject preview in dataList)
			{
				string name = preview.DisplayName ?? preview.Taxtype ?? "Vorschau";
				object content;
				if (!string.IsNullOrEmpty(preview.Pdf) && File.Exists(preview.Pdf))
				{
					content = preview.Pdf;
				}
				else if (!string.IsNullOrEmpty(preview.Pdf))
				{
					content = Convert.FromBase64String(preview.Pdf);
				}
				else
				{
					content = PdfGenerator.PdfGenerator.CreatePdf(name, preview.Data);
				}
				ListTaxViews.Add(new ElsterTaxView
				{
					SendingId = taxCase,
					ViewType = TaxViewType.Pdf,
					DisplayName = name,
					Content = content,
					CompanyName = string.IsNullOrEmpty(preview.SavePath) ? string.Empty : Path.GetDirectoryName(preview.SavePath) ?? string.Empty,
					SubdirectoryName = string.IsNullOrEmpty(preview.SavePath) ? string.Empty : Path.GetFileName(preview.SavePath),
					SaveName = preview.SaveName ?? name
				});
			}
			AddProtocol(taxCase, ProtocolXml);
		}

		/// <summary>As Init2, with the errors of the plausibility check (HTML) as the first document.</summary>
		public void Init4(string xmlData, string formular, string taxtype, string displayDate, object actionType, string fehlerXml)
		{
			Init2(xmlData, formular, taxtype, displayDate, actionType);
			if (!string.IsNullOrEmpty(fehlerXml))
			{
				ListTaxViews.Insert(0, new ElsterTaxView { ViewType = TaxViewType.Error, DisplayName = "Fehler", FehlerXml = fehlerXml, SaveName = "Fehler" });
			}
		}

		public void Dispose()
		{
			ListTaxViews.Clear();
		}

		private ElsterTaxView AddPrint(Guid guid, string taxType, string data, ElsterDbDeclarations.PrintActionType actionType, string company)
		{
			var view = new ElsterTaxView
			{
				SendingId = guid,
				ViewType = TaxViewType.Pdf,
				DisplayName = taxType,
				Content = PdfGenerator.PdfGenerator.CreatePdf(taxType, data),
				ActionType = actionType,
				CompanyName = company,
				SubdirectoryName = taxType,
				SaveName = taxType + " " + guid.ToString().Substring(0, 8)
			};
			ListTaxViews.Add(view);
			return view;
		}

		private void AddProtocol(Guid guid, string protocol)
		{
			if (string.IsNullOrEmpty(protocol))
			{
				return;
			}
			ListTaxViews.Add(new ElsterTaxView { SendingId = guid, ViewType = TaxViewType.Protocols, DisplayName = "Protokoll", Content = protocol, ProtocolXml = protocol, SaveName = "Protokoll" });
		}

		private static string CompanyOf(string xml)
		{
			return Node(xml, "//Verwaltung/LX_Elsa/Firma1") ?? string.Empty;
		}

		private static Guid GuidOf(string xml)
		{
			Guid guid;
			return Guid.TryParse(Node(xml, "//Steuerdaten/GUID"), out guid) ? guid : Guid.Empty;
		}

		private static string Node(string xml, string xpath)
		{
			try
			{
				var document = new XmlDocument();
				document.LoadXml(xml);
				return document.SelectSingleNode(xpath)?.InnerText;
			}
			catch (XmlException)
			{
				return null;
			}
		}
	}
}
