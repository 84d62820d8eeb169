using System;

namespace Lannetra.Components.ElsterControlLibrary
{
	/// <summary>
	/// A navigation of the document view that failed: the address and the status code.
	/// </summary>
	public class WebBrowserNavigateErrorEventArgs : EventArgs
	{
		public WebBrowserNavigateErrorEventArgs(string url, int statusCode)
		{
			Url = url;
			StatusCode = statusCode;
		}

		public string Url { get; }
		public int StatusCode { get; }
	}
}
