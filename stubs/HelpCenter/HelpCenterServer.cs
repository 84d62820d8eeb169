// Stand-in for the maker's web servers of the help center, the business portal and the search suggestions (outside
// code): a loopback HTTP server that serves the files of a folder by their path (a request through it as a proxy,
// with an absolute URL, is served by its path the same way). The help center's search
// (search.html?term=TERM) is answered with the hits it computes from the help items (help/*.html). It keeps each
// request line and body in Requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Stubs.Html;

namespace Stubs.HelpCenter
{
	public sealed class HelpCenterServer : IDisposable
	{
		private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
		private readonly string _root;
		private readonly List<string> _requests = new List<string>();

		public HelpCenterServer(string root)
		{
			_root = Path.GetFullPath(root);
			_listener.Start();
			Url = "http://127.0.0.1:" + ((IPEndPoint)_listener.LocalEndpoint).Port + "/";
			new Thread(Accept) { IsBackground = true }.Start();
		}

		/// <summary>The server's address, e.g. http://127.0.0.1:40123/.</summary>
		public string Url { get; }

		/// <summary>"GET /path?query" and, for a POST, the body after a blank.</summary>
		public IList<string> Requests
		{
			get { lock (_requests) return _requests.ToArray(); }
		}

		private void Accept()
		{
			try
			{
				while (true)
				{
					TcpClient client = _listener.AcceptTcpClient();
					ThreadPool.QueueUserWorkItem(_ => Serve(client));
				}
			}
			catch (Exception)
			{
				// stopped
			}
		}

		private void Serve(TcpClient client)
		{
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				var reader = new StreamReader(stream, Encoding.ASCII);
				string[] requestLine = (reader.ReadLine() ?? string.Empty).Split(' ');
				int length = 0;
				string header;
				while (!string.IsNullOrEmpty(header = reader.ReadLine()))
				{
					if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
						length = int.Parse(header.Substring(15).Trim());
				}
				var body = new char[length];
				for (int read = 0; read < length;)
					read += reader.Read(body, read, length - read);
				if (requestLine.Length < 2)
					return;

				var target = new Uri(new Uri(Url), requestLine[1]);
				lock (_requests)
					_requests.Add(requestLine[0] + " " + target.PathAndQuery + (length > 0 ? " " + new string(body) : string.Empty));

				string file = Path.GetFullPath(Path.Combine(_root, Uri.UnescapeDataString(target.AbsolutePath).TrimStart('/')));
				bool search = target.AbsolutePath == "/search.html";
				bool found = search || file.StartsWith(_root, StringComparison.Ordinal) && File.Exists(file);
				byte[] content = search ? Encoding.UTF8.GetBytes(SearchHits(target.Query))
					: found ? File.ReadAllBytes(file) : Encoding.UTF8.GetBytes("<html><body>Nicht gefunden</body></html>");
				string type = file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) ? "text/xml" : "text/html";
				byte[] head = Encoding.ASCII.GetBytes((found ? "HTTP/1.0 200 OK" : "HTTP/1.0 404 Not Found") + "\r\nContent-Type: " + type
					+ "; charset=utf-8\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
				stream.Write(head, 0, head.Length);
				stream.Write(content, 0, content.Length);
			}
		}

		/// <summary>
		/// The hit list of the search: the help items whose title or text holds the term of the query (no case), one
		/// paragraph each with the item's title; none without a term.
		/// </summary>
		private string SearchHits(string query)
		{
			string term = query.TrimStart('?').Split('&').Where(p => p.StartsWith("term=", StringComparison.Ordinal))
				.Select(p => Uri.UnescapeDataString(p.Substring(5).Replace('+', ' ')).Trim()).FirstOrDefault() ?? string.Empty;
			string folder = Path.Combine(_root, "help");
			var hits = new StringBuilder();
			string[] items = Directory.Exists(folder) && term.Length > 0 ? Directory.GetFiles(folder, "*.html") : new string[0];
			foreach (string item in items.OrderBy(f => f, StringComparer.Ordinal))
			{
				var page = new DomDocument(item, File.ReadAllText(item));
				if ((page.Title + " " + page.Text).IndexOf(term, StringComparison.OrdinalIgnoreCase) >= 0)
					hits.Append("<p>").Append(WebUtility.HtmlEncode(page.Title)).Append("</p>");
			}
			return "<html><head><title>Suchtreffer</title></head><body>" + hits + "</body></html>";
		}

		/// <summary>A proxy that sends the requests for these hosts here (the others go their way).</summary>
		public IWebProxy ProxyFor(params string[] hosts) => new Proxy(new Uri(Url), hosts);

		public void Dispose() => _listener.Stop();

		private sealed class Proxy : IWebProxy
		{
			private readonly Uri _server;
			private readonly string[] _hosts;

			public Proxy(Uri server, string[] hosts)
			{
				_server = server;
				_hosts = hosts;
			}

			public ICredentials Credentials { get; set; }

			public Uri GetProxy(Uri destination) => IsBypassed(destination) ? destination : _server;

			public bool IsBypassed(Uri host) => Array.IndexOf(_hosts, host.Host) < 0;
		}
	}
}
