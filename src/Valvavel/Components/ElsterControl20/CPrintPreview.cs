using System;
using System.Xml;
using Lannetra.Components.Elster.DataProvider;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.ElsterBsObjectLibrary.PdfGenerator;
using Lannetra.Components.ElsterUiLibrary;

namespace Valvavel.Components.ElsterControl20
{
	/// <summary>
	/// The print preview of a stored tax case or of LStB data, for the data folder and application the host set
	/// (IElsterContext); the ELStAM previews of the panel's list.
	/// </summary>
	public class CPrintPreview : IElsterContext
	{
		private Tallatix.Components.ElsterControl.ElsterControl _context;

		public string AppId { get; set; }
		public string DataPath { get; set; }

		/// <summary>The list the preview is opened from.</summary>
		public void SetContext(Tallatix.Components.ElsterControl.ElsterControl context)
		{
			_context = context;
		}

		/// <summary>The preview of the stored case with this GUID.</summary>
		public void PrintPreview(string guid, IntPtr parentWnd)
		{
			using (IDataServer dataServer = DataServerProvider.GetInitializedDataServer(DataPath, AppId))
			{
				string guidListOut, xmlData, year, code, date;
				dataServer.GetData(ElsterDbDeclarations.DataProviderActionType.ActionGetDataFromTaxData, "<GuidList><GUID>" + guid + "</GUID></GuidList>", out guidListOut, string.Empty, out xmlData);
				ElsterDbDeclarations.TaxType taxType;
				string taxTypeText;
				dataServer.GetTaxType(guid, out taxType, out taxTypeText);
				dataServer.GetField(guid, "Year", out year);
				dataServer.GetField(guid, "Code", out code);
				dataServer.GetField(guid, "DateDelivered", out date);
				if (string.IsNullOrWhiteSpace(date))
					dataServer.GetField(guid, "DateSupplied", out date);
				int taxYear, taxCode;
				int.TryParse(year, out taxYear);
				int.TryParse(code, out taxCode);
				string formular = PdfGenerator.GetPrintForm(taxType, taxYear, taxCode, ElsterDbDeclarations.PrintActionType.Preview);
				new PrintManager(this).ExecPrintFunction(xmlData, DataServerProvider.GetProtocol(dataServer, Guid.Parse(guid)), formular, taxType, taxYear, taxCode,
					ElsterDbDeclarations.PrintActionType.Preview, date, dataServer, parentWnd);
			}
		}

		/// <summary>The employee selection for the print of LStB data handed over as XML.</summary>
		public void PrintPreviewLstB(string xmlData, IntPtr parentWnd)
		{
			using (IDataServer dataServer = DataServerProvider.GetInitializedDataServer(DataPath, AppId))
			{
				int year;
				var document = new XmlDocument();
				document.LoadXml(xmlData);
				int.TryParse(document.SelectSingleNode("//Jahr")?.InnerText, out year);
				string formular = PdfGenerator.GetPrintForm(ElsterDbDeclarations.TaxType.LstB, year, 0, ElsterDbDeclarations.PrintActionType.PrintEmployeeSelection);
				new PrintManager(this).ExecPrintFunction(xmlData, string.Empty, formular, ElsterDbDeclarations.TaxType.LstB, year, 0,
					ElsterDbDeclarations.PrintActionType.PrintEmployeeSelection, DateTime.Now.ToString("dd.MM.yyyy"), dataServer, parentWnd);
			}
		}

		/// <summary>The preview or protocol of ELStAM cases (GUID list) in the document dialog.</summary>
		public void PrintPreviewEx(string guidList, IntPtr parentWnd, int actionType, string key, IDataServer dataServer)
		{
			var dialog = new ContentDialog { AppId = AppId ?? string.Empty, DataPath = DataPath ?? string.Empty };
			dialog.ShowModal(_context != null ? _context.Handle : parentWnd, guidList, dataServer);
		}
	}
}
