// Stand-in for the maker's web service "elsterservice" (a remote server, outside this project): a loopback HTTP
// server that answers GET .../api/v1/elsterservice/FehlerInfo/{id} with the FehlerInfo element of that id from its
// own data (FehlerInfo.xml), 404 for an unknown id or service, 401 without the x-functions-key header.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Stubs.ElsterService
{
	public sealed class ElsterServiceServer : IDisposable
	{
		private const string PathPrefix = "/api/v1/elsterservice/";
		private readonly HttpListener _listener = new HttpListener();
		private readonly XDocument _data;

		/// <summary>
		/// Starts serving on http://127.0.0.1:port/.
		/// </summary>
		public ElsterServiceServer(int port)
		{
			using (Stream stream = typeof(ElsterServiceServer).Assembly.GetManifestResourceStream("FehlerInfo.xml"))
			{
				_data = XDocument.Load(stream);
			}
			Port = port;
			_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			_listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public int Port { get; }

		/// <summary>
		/// The address template ({0} service, {1} parameter) under which this server answers.
		/// </summary>
		public string UrlTemplate => "http://127.0.0.1:" + Port + PathPrefix + "{0}/{1}";

		/// <summary>
		/// A port of this machine that nothing listens on now.
		/// </summary>
		public static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		private void Serve()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = _listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				Answer(context);
			}
		}

		private void Answer(HttpListenerContext context)
		{
			string[] parts = context.Request.Url.AbsolutePath.StartsWith(PathPrefix, StringComparison.Ordinal)
				? context.Request.Url.AbsolutePath.Substring(PathPrefix.Length).Split('/') : new string[0];
			XElement info = parts.Length == 2 && parts[0] == "FehlerInfo"
				? _data.Root.Elements("FehlerInfo").FirstOrDefault(e => (string)e.Attribute("id") == Uri.UnescapeDataString(parts[1]))
				: null;

			int status = context.Request.HttpMethod != "GET" ? 405
				: string.IsNullOrEmpty(context.Request.Headers["x-functions-key"]) ? 401
				: info == null ? 404 : 200;
			byte[] body = Encoding.UTF8.GetBytes(status == 200 ? info.ToString() : string.Empty);

			context.Response.StatusCode = status;
			context.Response.ContentType = "application/xml; charset=utf-8";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		public void Dispose()
		{
			_listener.Close();
		}
	}
}
