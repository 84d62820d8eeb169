/*
 * Opens protocol views for one stored transmission, identified by its GUID. Each public method
 * creates its own initialized data server from dataPath and appId and disposes it when done. Any
 * exception is logged in full and then rethrown. LstB transmissions are shown as a print form
 * preview chosen by year and code, other transmissions go through ElsterPdfPrinter, and error
 * protocols go through ContentDialog.ShowModalEx.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

using Lannetra.Components.Elster.DataProvider;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.Elster.TransmissionInterfaces;
using Lannetra.Components.ElsterBsObjectLibrary.PdfGenerator;
using Lannetra.Components.ElsterDataServerUtilities;
using Lannetra.Components.ElsterUiLibrary;
using VALVAVEL.Core.Diagnostics.LoggingV4;

namespace Lannetra.Components.Elster.Transmission.Dialog
{
	internal static class ProtocolViewProvider
	{
		private static readonly Logger Log = LogManager.GetCurrentClassLogger();

		public static void ShowTransmissionProtocol(IWin32Window parentWindow, string dataPath, string appId, Guid transmissionGuid)
		{
			using (IDataServer dataServer = DataServerProvider.GetInitializedDataServer(dataPath, appId))
			{
				try
				{
					var taxType = DataServerProvider.GetTaxType(dataServer, transmissionGuid);
					// The tax type read from the data server decides the view; everything except
					// LstB goes through ElsterPdfPrinter.
					if (taxType == ElsterDbDeclarations.TaxType.LstB)
					{
						ShowTransmissionProtocolLstb(parentWindow, dataPath, appId, transmissionGuid, dataServer);
					}
					else
					{
						// The boolean from ShowPdfBasedPrint is not used, so when it returns false
						// nothing is shown and the call still completes normally.
						ElsterPdfPrinter.ShowPdfBasedPrint(dataServer, transmissionGuid.ToString(), DataServerTools.GetElsterTaxDataXmlString(dataServer, transmissionGuid), taxType, parentWindow.Handle);
					}
				}
				catch(Exception ex)
				{
					ProtocolViewProvider.Log.Error(ex.ToString());
					// A bare throw keeps the original stack trace after logging.
					throw;
				}
			}
		}

		public static void ShowErrorProtocol(IWin32Window parentWindow, string dataPath, string appId, Guid transmissionGuid)
		{
			string xml;
			ElsterDbDeclarations.TaxType taxType;
			string taxablePeriod;
			string protocol;
			string dateSupplied;

			using (IDataServer dataServer = DataServerProvider.GetInitializedDataServer(dataPath, appId))
			{
				try
				{
					protocol = DataServerProvider.GetProtocol(dataServer, transmissionGuid);
					// The supplied date is read as a raw field, and GetTaxType delivers the
					// taxable period as a second out value; only the period is passed on to the
					// dialog.
					dataServer.GetField(transmissionGuid.ToString(), "DateSupplied", out dateSupplied);
					dataServer.GetTaxType(transmissionGuid.ToString(), out taxType, out taxablePeriod);
					var contentDialog = new ContentDialog { DataPath = dataPath, AppId = appId };
					// The dialog opens with the print action for failed data and receives the
					// stored protocol, the taxable period and the supplied date.
					contentDialog.ShowModalEx(parentWindow.Handle, protocol, string.Empty, taxablePeriod, dateSupplied, ElsterDbDeclarations.PrintActionType.DATEN_HATTEN_FEHLER, string.Empty, dataServer);
				}
				catch(Exception ex)
				{
					ProtocolViewProvider.Log.Error(ex.ToString());
					throw;
				}
			}
		}

		private static void ShowTransmissionProtocol(IWin32Window parentWindow, Guid transmissionGuid, IDataServer dataServer)
		{
			// ShowModal takes a Collection<Guid>, so the single GUID is wrapped in one.
			var resultCollection = new Collection<Guid>(new[] { transmissionGuid });
			var contentDialog = new ContentDialog();
			contentDialog.ShowModal(parentWindow.Handle, resultCollection, dataServer);
		}

		private static void ShowTransmissionProtocolLstb(IWin32Window parentWindow, string dataPath, string appId, Guid transmissionGuid, IDataServer dataServer)
		{
			// The LstB view shows the delivery date, held here under the name dateSupplied.
			string dateSupplied = DataServerProvider.GetDateDeliveredAsString(dataServer, transmissionGuid);
			string xmlData = DataServerProvider.GetTaxCaseData(dataServer, transmissionGuid);
			string protocol = DataServerProvider.GetProtocol(dataServer, transmissionGuid);
			int year = DataServerProvider.GetYear(dataServer, transmissionGuid);
			int code = DataServerProvider.GetCode(dataServer, transmissionGuid);

			// Year and code from the stored case select the print form for the manipulated-data
			// preview action.
			string printFormStr = PdfGenerator.GetPrintForm(ElsterDbDeclarations.TaxType.LstB, year,
				code, ElsterDbDeclarations.PrintActionType.DRUCKEN_PREVIEW_FOR_MANIPULATED_DATA);

			ContentDialog contentDialog = new ContentDialog { AppId = appId, DataPath = dataPath, ProtocolXml = protocol };
			// The tax type is passed as its lowercase name, "lstb".
			contentDialog.ShowModal(parentWindow.Handle, xmlData, printFormStr, ElsterDbDeclarations.TaxType.LstB.ToString().ToLower(), dateSupplied, ElsterDbDeclarations.PrintActionType.DRUCKEN_PREVIEW_FOR_MANIPULATED_DATA, dataServer);
		}
	}
}
