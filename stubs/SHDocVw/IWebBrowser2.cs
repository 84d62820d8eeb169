// Stand-in for the SHDocVw interop library (outside code, Internet Explorer's browser object): the browser
// interface, with the members the components call.
namespace SHDocVw
{
	public interface IWebBrowser2
	{
		object Document { get; }
		void Stop();
	}
}
