// Stand-in for the maker's HTML ActiveX control LxHtmlCtl on Internet Explorer (outside code; its aximp wrapper
// AxLxHtmlCtl.AxLxHtmlControl), with the members and events the components use. It keeps what it is given
// (parameters, post data, named script objects, script calls), loads HTMLFile or HTMLString on ShowContent and
// raises OnBeforeNavigate2, OnDownloadBegin, OnProgressChange, OnNavigateError or OnDownloadComplete and
// OnDocumentComplete. It runs no script: RunScript is recorded and answered as by a page without that function.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Stubs.Html;

namespace AxLxHtmlCtl
{
	public class AxLxHtmlControl : HtmlView
	{
		private string _htmlFile;
		private string _htmlString;

		public event DLxHtmlControlEvents_OnBeforeNavigate2EventHandler OnBeforeNavigate2;
		public event DLxHtmlControlEvents_OnDocumentCompleteEventHandler OnDocumentComplete;
		public event EventHandler OnDownloadBegin;
		public event EventHandler OnDownloadComplete;
		public event DLxHtmlControlEvents_OnNavigateErrorEventHandler OnNavigateError;
		public event DLxHtmlControlEvents_OnNewWindow2EventHandler OnNewWindow2;
		public event DLxHtmlControlEvents_OnNewWindow3EventHandler OnNewWindow3;
		public event DLxHtmlControlEvents_OnProgressChangeEventHandler OnProgressChange;

		/// <summary>The values of SetParam, e.g. "PostData" (byte[]; used by the next navigation).</summary>
		public Dictionary<string, object> Params { get; } = new Dictionary<string, object>();

		/// <summary>The objects handed to page script by AddNamedItem, by name.</summary>
		public Dictionary<string, object> NamedItems { get; } = new Dictionary<string, object>();

		/// <summary>Every RunScript call: function(argument).</summary>
		public List<string> ScriptCalls { get; } = new List<string>();

		public uint DocHostFlags { get; set; }

		public bool EnableContextMenu { get; set; }

		public string HTMLFile
		{
			get => _htmlFile;
			set { _htmlFile = value; _htmlString = null; }
		}

		public string HTMLString
		{
			get => _htmlString;
			set { _htmlString = value; _htmlFile = null; }
		}

		public object WebBrowser => this;

		public object HtmlDocument => Page?.Document;

		public void SetParam(string name, object value) => Params[name] = value;

		public void ShowContent()
		{
			byte[] postData = null;
			if (Params.TryGetValue("PostData", out object data))
			{
				postData = data as byte[];
				Params.Remove("PostData");
			}
			if (_htmlString != null)
				Load("about:blank", _htmlString, null);
			else
				Load(_htmlFile, null, postData);
		}

		public void AddNamedItem(object pDisp, string name, object item, bool global) => NamedItems[name] = item;

		public object RunScript(object pDisp, string function, object argument)
		{
			ScriptCalls.Add(function + "(" + argument + ")");
			throw new COMException("Unknown name: " + function, unchecked((int)0x80020006));
		}

		protected override bool PageNavigating(string url)
		{
			var before = new DLxHtmlControlEvents_OnBeforeNavigate2Event { uRL = url };
			OnBeforeNavigate2?.Invoke(this, before);
			if (before.cancel)
				return false;
			OnDownloadBegin?.Invoke(this, EventArgs.Empty);
			OnProgressChange?.Invoke(this, new DLxHtmlControlEvents_OnProgressChangeEvent { progress = 0, progressMax = 100 });
			return true;
		}

		protected override void PageError(string url, int statusCode)
		{
			OnNavigateError?.Invoke(this, new DLxHtmlControlEvents_OnNavigateErrorEvent { uRL = url, statusCode = statusCode });
			OnDownloadComplete?.Invoke(this, EventArgs.Empty);
		}

		protected override void PageComplete(string url)
		{
			OnProgressChange?.Invoke(this, new DLxHtmlControlEvents_OnProgressChangeEvent { progress = -1, progressMax = 100 });
			OnDownloadComplete?.Invoke(this, EventArgs.Empty);
			OnDocumentComplete?.Invoke(this, new DLxHtmlControlEvents_OnDocumentCompleteEvent { uRL = url, topLevelFrame = true, pDisp = this });
		}
	}
}
