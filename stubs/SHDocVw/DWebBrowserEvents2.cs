// Stand-in for Internet Explorer's WebBrowser ActiveX control (outside code): the event arguments and handlers of
// its aximp wrapper.
namespace AxSHDocVw
{
	public class DWebBrowserEvents2_WindowSetWidthEvent { public int width; }
	public class DWebBrowserEvents2_WindowSetHeightEvent { public int height; }
	public class DWebBrowserEvents2_WindowSetTopEvent { public int top; }
	public class DWebBrowserEvents2_WindowSetLeftEvent { public int left; }
	public class DWebBrowserEvents2_WindowSetResizableEvent { public bool resizable; }
	public class DWebBrowserEvents2_TitleChangeEvent { public string text; }
	public class DWebBrowserEvents2_DocumentCompleteEvent { public object pDisp; public object uRL; }
	public class DWebBrowserEvents2_WindowClosingEvent { public bool isChildWindow; public bool cancel; }
	public class DWebBrowserEvents2_NewWindow3Event { public object ppDisp; public bool cancel; public int dwFlags; public string bstrUrlContext; public string bstrUrl; }

	public delegate void DWebBrowserEvents2_WindowSetWidthEventHandler(object sender, DWebBrowserEvents2_WindowSetWidthEvent e);
	public delegate void DWebBrowserEvents2_WindowSetHeightEventHandler(object sender, DWebBrowserEvents2_WindowSetHeightEvent e);
	public delegate void DWebBrowserEvents2_WindowSetTopEventHandler(object sender, DWebBrowserEvents2_WindowSetTopEvent e);
	public delegate void DWebBrowserEvents2_WindowSetLeftEventHandler(object sender, DWebBrowserEvents2_WindowSetLeftEvent e);
	public delegate void DWebBrowserEvents2_WindowSetResizableEventHandler(object sender, DWebBrowserEvents2_WindowSetResizableEvent e);
	public delegate void DWebBrowserEvents2_TitleChangeEventHandler(object sender, DWebBrowserEvents2_TitleChangeEvent e);
	public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object sender, DWebBrowserEvents2_DocumentCompleteEvent e);
	public delegate void DWebBrowserEvents2_WindowClosingEventHandler(object sender, DWebBrowserEvents2_WindowClosingEvent e);
	public delegate void DWebBrowserEvents2_NewWindow3EventHandler(object sender, DWebBrowserEvents2_NewWindow3Event e);
}
