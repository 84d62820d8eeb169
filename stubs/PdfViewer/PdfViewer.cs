// Stand-in for DevExpress' PDF viewer (DevExpress.XtraPdfViewer.PdfViewer), which can't be had here; it is used
// only to print a PDF file. There is no printer here: the file is handed on to the trace.
using System;
using System.Diagnostics;
using DevExpress.Pdf;

namespace DevExpress.XtraPdfViewer
{
	public class PdfViewer : IDisposable
	{
		public string DocumentFilePath { get; private set; }

		public void LoadDocument(string fileName)
		{
			DocumentFilePath = fileName;
		}

		public void Print(PdfPrinterSettings settings)
		{
			Trace.WriteLine(string.Format("PdfViewer.Print: {0} on {1}", DocumentFilePath, settings.Settings.PrinterName));
		}

		public void Dispose()
		{
		}
	}
}
