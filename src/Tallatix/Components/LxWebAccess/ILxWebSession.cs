/*
 * Makes requests from a URL and an HTTP method such as GET.
 */
using System;

namespace Tallatix.Components.LxWebAccess
{
	public interface ILxWebSession : IDisposable
	{
		ILxWebRequest CreateWebRequest(string url, string method);
	}
}
