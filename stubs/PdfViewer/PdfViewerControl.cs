// Stand-in for the maker's PDF viewer control (Lannetra.Components.SimplePdfViewer181), which can't be had here:
// shows the first page of the PDF it gets as an image when Ghostscript (gs) is on the path, else the file's name.
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Lannetra.Components.SimplePdfViewer181
{
	public class PdfViewerControl : UserControl
	{
		private readonly PictureBox _page = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, BackColor = Color.White };
		private readonly Label _name = new Label { Dock = DockStyle.Top, Height = 20 };

		public PdfViewerControl()
		{
			Controls.Add(_page);
			Controls.Add(_name);
		}

		public ZoomMode ZoomMode { get; set; }

		/// <summary>The file shown.</summary>
		public string FileName { get; private set; }

		public void ShowPdf(string fileName)
		{
			FileName = fileName;
			_name.Text = fileName;
			_page.Image = null;
			if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
				return;
			string png = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
			try
			{
				var start = new ProcessStartInfo("gs", "-q -dSAFER -dBATCH -dNOPAUSE -sDEVICE=png16m -r96 -dFirstPage=1 -dLastPage=1 -sOutputFile=\"" + png + "\" \"" + fileName + "\"")
				{
					UseShellExecute = false,
					CreateNoWindow = true
				};
				using (Process gs = Process.Start(start))
					gs.WaitForExit(20000);
				if (File.Exists(png))
				{
					using (var image = Image.FromFile(png))
						_page.Image = new Bitmap(image);
					File.Delete(png);
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("PdfViewerControl: " + ex.Message);
			}
		}
	}
}
