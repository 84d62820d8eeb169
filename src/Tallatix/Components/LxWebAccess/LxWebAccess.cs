/*
 * Puts HttpWebRequest behind session, request and result interfaces. CreateSession does not use
 * its arguments; a session creates requests, and Execute sends them. Only disposing a result
 * releases anything, by closing its response.
 */
using System;
using System.IO;
using System.Net;

namespace Tallatix.Components.LxWebAccess
{
	/// <summary>
	/// Web access of the components: a session per owner window, requests through the system's HTTP stack
	/// (proxy settings of the machine apply).
	/// </summary>
	public class LxWebAccess : IDisposable
	{
		public ILxWebSession CreateSession(IntPtr hwndOwner, CreateSessionFlags flags)
		{
			return new Session();
		}

		public void Dispose()
		{
		}

		private sealed class Session : ILxWebSession
		{
			public ILxWebRequest CreateWebRequest(string url, string method)
			{
				// Throws for a malformed URL, and the cast fails for schemes that don't create an
				// HttpWebRequest, such as file.
				var request = (HttpWebRequest)WebRequest.Create(url);
				request.Method = method;
				return new Request(request);
			}

			public void Dispose()
			{
			}
		}

		private sealed class Request : ILxWebRequest
		{
			private readonly HttpWebRequest _request;

			public Request(HttpWebRequest request)
			{
				_request = request;
			}

			public ILxWebResult Execute()
			{
				HttpWebResponse response;
				try
				{
					response = (HttpWebResponse)_request.GetResponse();
				}
				catch (WebException ex) when (ex.Response is HttpWebResponse)
				{
					// HTTP error statuses such as 404 raise a WebException that carries a
					// response, which is returned as a normal result so callers read ResultCode;
					// failures without a response still throw.
					response = (HttpWebResponse)ex.Response;
				}
				return new Result(response);
			}

			public void Dispose()
			{
			}
		}

		private sealed class Result : ILxWebResult
		{
			private readonly HttpWebResponse _response;

			public Result(HttpWebResponse response)
			{
				_response = response;
			}

			public HttpStatusCode ResultCode => _response.StatusCode;

			public Stream DataStream => _response.GetResponseStream();

			public void Dispose()
			{
				_response.Close();
			}
		}
	}
}
