// Part of the stand-ins for Internet Explorer's HTML controls (outside code): what both controls share. A page is
// loaded (http(s) with the post data handed in, a file, or a string) after the call returns, as the browser does,
// then parsed; the control shows the page's title and text, no layout and no script.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using SHDocVw;

namespace Stubs.Html
{
	public abstract class HtmlView : Control, ISupportInitialize, IWebBrowser2
	{
		/// <summary>The status Internet Explorer reports when a server can't be reached (INET_E_RESOURCE_NOT_FOUND).</summary>
		public const int ResourceNotFound = unchecked((int)0x800C0005);

		private readonly Timer _timer = new Timer { Interval = 1 };
		private string _pendingUrl;
		private string _pendingHtml;
		private byte[] _pendingPostData;

		protected HtmlView()
		{
			BackColor = Color.White;
			_timer.Tick += (s, e) => { _timer.Stop(); Complete(); };
		}

		public AxHost.State OcxState { get; set; }

		/// <summary>The page shown, null before the first one.</summary>
		public DomDocument Page { get; private set; }

		object IWebBrowser2.Document => Page?.Document;

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public void Stop() => _timer.Stop();

		/// <summary>Loads url, or the html given (url is then about:blank), once the caller's message handling is done.</summary>
		protected void Load(string url, string html, byte[] postData)
		{
			_pendingUrl = url;
			_pendingHtml = html;
			_pendingPostData = postData;
			_timer.Stop();
			_timer.Start();
		}

		private void Complete()
		{
			string url = _pendingUrl;
			if (!PageNavigating(url))
				return;
			string html = _pendingHtml;
			int status = html != null ? 200 : Fetch(url, _pendingPostData, out html);
			_pendingPostData = null;
			if (status != 200)
			{
				// In place of the browser's own error page: an empty document of that address.
				Page = new DomDocument(url, string.Empty);
				PageError(url, status);
				return;
			}
			Page = new DomDocument(url, html);
			Invalidate();
			PageComplete(url);
		}

		protected abstract bool PageNavigating(string url);

		protected abstract void PageError(string url, int statusCode);

		protected abstract void PageComplete(string url);

		private static int Fetch(string url, byte[] postData, out string html)
		{
			html = null;
			try
			{
				if (url.StartsWith("about:", StringComparison.OrdinalIgnoreCase))
				{
					html = string.Empty;
					return 200;
				}
				var uri = new Uri(url, UriKind.RelativeOrAbsolute);
				if (!uri.IsAbsoluteUri || uri.IsFile)
				{
					string path = uri.IsAbsoluteUri ? uri.LocalPath : url;
					if (!File.Exists(path))
						return 404;
					html = File.ReadAllText(path);
					return 200;
				}
				var request = (HttpWebRequest)WebRequest.Create(uri);
				if (postData != null)
				{
					request.Method = "POST";
					request.ContentType = "application/x-www-form-urlencoded";
					using (Stream body = request.GetRequestStream())
						body.Write(postData, 0, postData.Length);
				}
				using (var response = (HttpWebResponse)request.GetResponse())
				using (var reader = new StreamReader(response.GetResponseStream()))
				{
					html = reader.ReadToEnd();
					return (int)response.StatusCode;
				}
			}
			catch (WebException ex) when (ex.Response is HttpWebResponse response)
			{
				return (int)response.StatusCode;
			}
			catch (Exception)
			{
				return ResourceNotFound;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (Page == null)
				return;
			var area = new Rectangle(8, 8, Math.Max(0, Width - 16), Math.Max(0, Height - 16));
			using (var title = new Font(Font.FontFamily, Font.Size * 1.5f, FontStyle.Bold))
			{
				Size titleSize = TextRenderer.MeasureText(e.Graphics, Page.Title, title, area.Size, TextFormatFlags.WordBreak);
				TextRenderer.DrawText(e.Graphics, Page.Title, title, area, Color.Black, TextFormatFlags.WordBreak);
				area.Y += titleSize.Height + 8;
				area.Height -= titleSize.Height + 8;
			}
			TextRenderer.DrawText(e.Graphics, Page.Text, Font, area, Color.Black, TextFormatFlags.WordBreak);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_timer.Dispose();
			base.Dispose(disposing);
		}
	}
}
