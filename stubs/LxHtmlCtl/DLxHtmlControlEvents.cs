// Stand-in for the maker's HTML ActiveX control LxHtmlCtl (outside code): the event arguments and handlers of its
// aximp wrapper.
namespace AxLxHtmlCtl
{
	public class DLxHtmlControlEvents_OnBeforeNavigate2Event
	{
		public object uRL;
		public bool cancel;
	}

	public class DLxHtmlControlEvents_OnDocumentCompleteEvent
	{
		public object uRL;
		public bool topLevelFrame;
		public object pDisp;
	}

	public class DLxHtmlControlEvents_OnNavigateErrorEvent
	{
		public object uRL;
		public object statusCode;
	}

	public class DLxHtmlControlEvents_OnNewWindow2Event
	{
		public object ppDisp;
		public bool cancel;
	}

	public class DLxHtmlControlEvents_OnNewWindow3Event
	{
		public object ppDisp;
		public bool cancel;
		public int dwFlags;
		public string bstrUrlContext;
		public string bstrUrl;
	}

	public class DLxHtmlControlEvents_OnProgressChangeEvent
	{
		public int progress;
		public int progressMax;
	}

	public delegate void DLxHtmlControlEvents_OnBeforeNavigate2EventHandler(object sender, DLxHtmlControlEvents_OnBeforeNavigate2Event e);
	public delegate void DLxHtmlControlEvents_OnDocumentCompleteEventHandler(object sender, DLxHtmlControlEvents_OnDocumentCompleteEvent e);
	public delegate void DLxHtmlControlEvents_OnNavigateErrorEventHandler(object sender, DLxHtmlControlEvents_OnNavigateErrorEvent e);
	public delegate void DLxHtmlControlEvents_OnNewWindow2EventHandler(object sender, DLxHtmlControlEvents_OnNewWindow2Event e);
	public delegate void DLxHtmlControlEvents_OnNewWindow3EventHandler(object sender, DLxHtmlControlEvents_OnNewWindow3Event e);
	public delegate void DLxHtmlControlEvents_OnProgressChangeEventHandler(object sender, DLxHtmlControlEvents_OnProgressChangeEvent e);
}
