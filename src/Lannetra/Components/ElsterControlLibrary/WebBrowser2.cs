using System.Windows.Forms;

namespace Lannetra.Components.ElsterControlLibrary
{
	/// <summary>
	/// The browser of the document view (protocols and error lists as HTML).
	/// </summary>
	public class WebBrowser2 : WebBrowser
	{
		public event WebBrowserNavigateErrorEventHandler NavigateError;

		protected virtual void OnNavigateError(WebBrowserNavigateErrorEventArgs e)
		{
			NavigateError?.Invoke(this, e);
		}
	}
}
