// Stand-in for Internet Explorer's WebBrowser ActiveX control (outside code; the aximp wrapper
// AxSHDocVw.AxWebBrowser), with the members and events the components use. Navigate2 loads the page after the call
// returns and raises TitleChange and DocumentComplete; the page runs no script, so the window events
// (WindowSet*, WindowClosing, NewWindow3) come only from whoever plays the page.
using Stubs.Html;

namespace AxSHDocVw
{
	public class AxWebBrowser : HtmlView
	{
		public event DWebBrowserEvents2_WindowSetWidthEventHandler WindowSetWidth;
		public event DWebBrowserEvents2_WindowSetTopEventHandler WindowSetTop;
		public event DWebBrowserEvents2_WindowSetResizableEventHandler WindowSetResizable;
		public event DWebBrowserEvents2_TitleChangeEventHandler TitleChange;
		public event DWebBrowserEvents2_WindowSetLeftEventHandler WindowSetLeft;
		public event DWebBrowserEvents2_WindowSetHeightEventHandler WindowSetHeight;
		public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;
		public event DWebBrowserEvents2_WindowClosingEventHandler WindowClosing;
		public event DWebBrowserEvents2_NewWindow3EventHandler NewWindow3;

		public bool RegisterAsBrowser { get; set; }

		/// <summary>The automation object of the browser; a popup is loaded into the one handed back from NewWindow3.</summary>
		public object Application => this;

		public void Navigate2(ref object URL) => Load(URL as string, null, null);

		protected override bool PageNavigating(string url) => true;

		protected override void PageError(string url, int statusCode)
		{
		}

		protected override void PageComplete(string url)
		{
			TitleChange?.Invoke(this, new DWebBrowserEvents2_TitleChangeEvent { text = Page.Title });
			DocumentComplete?.Invoke(this, new DWebBrowserEvents2_DocumentCompleteEvent { pDisp = this, uRL = url });
		}
	}
}
