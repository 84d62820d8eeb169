// Stand-in for DevExpress' PDF printer settings (DevExpress.Pdf.PdfPrinterSettings), which can't be had here.
using System.Drawing.Printing;

namespace DevExpress.Pdf
{
	public class PdfPrinterSettings
	{
		public PdfPrinterSettings(PrinterSettings settings)
		{
			Settings = settings;
		}

		public PrinterSettings Settings { get; }
	}
}
