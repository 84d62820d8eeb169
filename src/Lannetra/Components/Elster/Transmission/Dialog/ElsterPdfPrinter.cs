/*
 * Shows a stored ELSTER transmission either as its saved PDF protocol or as a preview built from
 * its tax data XML. The GUID is parsed first, then the PDF protocol and delivery date are read
 * from the data server. If a protocol exists, it is shown through ContentDialog.ShowModalPdf.
 * Otherwise the tax data goes through PlausibilityRepairer and is shown with
 * ContentDialog.ShowModalPreview. A true result means a dialog was opened.
 */
using System;
using System.Collections.ObjectModel;
using Lannetra.Components.Elster.DataProvider;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.Elster.TransmissionInterfaces;
using Lannetra.Components.ElsterBsObjectLibrary;
using Lannetra.Components.ElsterBsObjectLibrary.PdfGenerator;
using Lannetra.Components.ElsterDataServerUtilities;
using Lannetra.Components.ElsterObjects;
using Lannetra.Components.ElsterUiLibrary;
using Lannetra.Components.ElsterUtilities;
using ProviderInfo = Lannetra.Components.Elster.TransmissionInterfaces.ProviderInfo;

namespace Lannetra.Components.Elster.Transmission.Dialog
{
	/// <summary>
	/// Klasse zum ausdrucken von transferieren oder nicht transferierten ELStER Daten 
	/// </summary>
	public class ElsterPdfPrinter
	{

		/// <summary>
		/// Aufrufen der PDF Preview mit DataServer und der GUID
		/// </summary>
		/// <param name="dataServer"></param>
		/// <param name="guidTxt"></param>
		/// <param name="taxData"></param>
		/// <param name="taxType"></param>
		/// <param name="Handle"></param>
		/// <returns></returns>
		public static bool ShowPdfBasedPrint(
			IDataServer dataServer, string guidTxt, string taxData, ElsterDbDeclarations.TaxType taxType, IntPtr Handle)
		{
			Guid guid;
			// An unparseable GUID returns false before the data server is touched.
			if (!Guid.TryParse(guidTxt, out guid))
				return false;

			var protocol = DataServerProvider.GetPdfProtocol(dataServer, guid);
			var dateDelivered = DataServerProvider.GetDateDeliveredAsString(dataServer, guid);


			// The saved protocol is used when it is non-empty, except that an LstB case also needs
			// a delivery date; an LstB record with a protocol but a blank delivery date falls
			// through to the generated preview.
			if (!String.IsNullOrEmpty(protocol) && !(taxType == ElsterDbDeclarations.TaxType.LstB && String.IsNullOrWhiteSpace(dateDelivered)))
			{
				// Only non-LstB cases reach here with an empty delivery date; the supplied date is
				// shown in its place.
				if (string.IsNullOrEmpty(dateDelivered))
				{
					dateDelivered = DataServerProvider.GetDateSuppliedAsString(dataServer, guid);
				}
				var dialog = new ContentDialog { AppId = "", DataPath = "" };
				dialog.ShowModalPdf(Handle, dateDelivered, taxData, protocol, dataServer, guid);
				return true;
			}

			// Without a usable stored protocol the preview has to be built from the tax data, so
			// null tax data ends the call with false.
			if (taxData == null)
				return false;

			//normal das vollständig generieren...aber nur wenn nicht transferiert
			Collection<PreviewObject> printCollection;
			// The XML is wrapped for the matching ELSTER tax type, and its transmitter data is set
			// from a fixed ProviderInfo before it is serialized into a single PreviewObject.
			var xmlDocPlausible = PlausibilityRepairer.Create(taxData,
				DataTools.GetElsterTaxType(taxType));

			xmlDocPlausible.RepairDataTransmitter(new ProviderInfo
			{
				Name = "Name",
				City = "Stadt",
				Street = "Straße 1",
				ZipCode = "12345",
				Email = "JohnDie@mail.example"
			});
			var previewElement =
				ElsterBsObjectLibrary.PreviewObject.Create(xmlDocPlausible.ToString());

			printCollection = new Collection<ElsterBsObjectLibrary.PreviewObject> { previewElement };

			// As in the protocol branch, an empty delivery date is replaced by the supplied date.
			if (string.IsNullOrEmpty(dateDelivered))
			{
				dateDelivered = DataServerProvider.GetDateSuppliedAsString(dataServer, guid);
			}


			var dialogPreview = new ContentDialog { AppId = "", DataPath = "" };
			dialogPreview.ShowModalPreview(Handle, printCollection, dateDelivered, guid);

			return true;
		}
	}
}
