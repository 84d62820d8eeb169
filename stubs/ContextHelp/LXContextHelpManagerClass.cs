// Stand-in for the context-help manager's COM type library LxContextHelpManagerLib (outside code, the host
// application's help and portal manager): the coclass. It reads its help file (an XML file: application values
// and the portal info with its URLs), named in HKCU\Software\Tallatix\ContextHelp, value HelpFile, or handed to
// ReadHelpFile. The online state is a TCP connection to the portal's host. Requests that the real manager
// hands on to the application (links, searches, app actions, dialogs) are kept in Calls.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Xml;
using Microsoft.Win32;

namespace LxContextHelpManagerLib
{
	[Guid("68820346-BD05-464D-A421-72A87D11D1F5")]
	public class LXContextHelpManagerClass : ILXContextHelpManager
	{
		private readonly Dictionary<string, string> _values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, int> _markedAsRead = new Dictionary<string, int>();
		private XmlDocument _helpFile = new XmlDocument();
		private string _helpFilePath;

		public LXContextHelpManagerClass()
		{
			_helpFile.LoadXml("<lxdynhelp><portalinfo/></lxdynhelp>");
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Tallatix\ContextHelp"))
			{
				if (key?.GetValue("HelpFile") is string path && System.IO.File.Exists(path))
					ReadHelpFile(path);
			}
		}

		/// <summary>What was handed on to the application, one line a call, e.g. "SearchForHelp(Lohn)".</summary>
		public List<string> Calls { get; } = new List<string>();

		public int ApplicationWindow { get; set; }

		public int MarginRight => ToInt(GetApplicationValue("MarginRight"));

		public int MarginTop => ToInt(GetApplicationValue("MarginTop"));

		public string HtmlPath => GetApplicationValue("HtmlPath");

		public string GetHelpFile() => _helpFilePath;

		public void ReadHelpFile(string helpFile)
		{
			var document = new XmlDocument { XmlResolver = null };
			document.Load(helpFile);
			_helpFile = document;
			_helpFilePath = helpFile;
			_values.Clear();
			foreach (XmlElement value in document.SelectNodes("lxdynhelp/application/value"))
				_values[value.GetAttribute("name")] = value.InnerText;
		}

		public string GetPortalInfoXml() => _helpFile.SelectSingleNode("lxdynhelp/portalinfo")?.OuterXml ?? "<portalinfo/>";

		public void SetPortalInfoXml(string portalInfoXml)
		{
			XmlNode root = _helpFile.SelectSingleNode("lxdynhelp");
			XmlDocumentFragment fragment = _helpFile.CreateDocumentFragment();
			fragment.InnerXml = portalInfoXml;
			XmlNode old = root.SelectSingleNode("portalinfo");
			if (old != null)
				root.ReplaceChild(fragment, old);
			else
				root.AppendChild(fragment);
		}

		public string GetApplicationValue(string bstrSelect) => _values.TryGetValue(bstrSelect, out string value) ? value : string.Empty;

		public void SetApplicationValue(string bstrSelect, string bstrValue) => _values[bstrSelect] = bstrValue;

		/// <summary>Each #name# that names an application value is replaced by it.</summary>
		public string ReplaceTags(string bstrUrl)
		{
			if (bstrUrl == null)
				return null;
			return Regex.Replace(bstrUrl, "#([A-Za-z0-9_.]+)#", m => _values.TryGetValue(m.Groups[1].Value, out string value) ? Uri.EscapeDataString(value) : m.Value);
		}

		/// <summary>The URL of the portal info's url element with this id (number or UrlKey name), relative to portalbase2.</summary>
		public string GetUrl(int urlId)
		{
			foreach (XmlElement url in _helpFile.SelectNodes("lxdynhelp/portalinfo/url"))
			{
				string id = url.GetAttribute("id");
				if (id == urlId.ToString(CultureInfo.InvariantCulture) || id == ((UrlKey)urlId).ToString())
				{
					string baseUrl = _helpFile.SelectSingleNode("lxdynhelp/portalinfo/portalbase2")?.InnerText;
					return string.IsNullOrEmpty(baseUrl) ? url.InnerText : new Uri(new Uri(baseUrl), url.InnerText).ToString();
				}
			}
			return string.Empty;
		}

		public int IsDebug() => ToInt(GetApplicationValue("Debug"));

		public void DebugOut(int outputType, string message) => Trace.WriteLine(message, "ContextHelp " + outputType);

		public int IsOnline()
		{
			string baseUrl = _helpFile.SelectSingleNode("lxdynhelp/portalinfo/portalbase2")?.InnerText;
			return string.IsNullOrEmpty(baseUrl) ? (int)enOnlineState.Unknown : CheckNavigationError(baseUrl);
		}

		public void RefreshOnlineState() => Calls.Add("RefreshOnlineState()");

		public void OpenInternetConnection() => Calls.Add("OpenInternetConnection()");

		/// <summary>Online when the URL's host takes a connection on its port.</summary>
		public int CheckNavigationError(string url)
		{
			try
			{
				var uri = new Uri(url);
				using (var client = new TcpClient())
				{
					IAsyncResult connect = client.BeginConnect(uri.Host, uri.Port, null, null);
					bool connected = connect.AsyncWaitHandle.WaitOne(2000) && client.Connected;
					return (int)(connected ? enOnlineState.Online : enOnlineState.Offline);
				}
			}
			catch (Exception)
			{
				return (int)enOnlineState.Offline;
			}
		}

		/// <summary>0 for the portal's host and the hosts of the domain white list, else 1.</summary>
		public int IsExternalUrl(string url)
		{
			if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
				return 0;
			var hosts = new List<string>();
			string baseUrl = _helpFile.SelectSingleNode("lxdynhelp/portalinfo/portalbase2")?.InnerText;
			if (Uri.TryCreate(baseUrl, UriKind.Absolute, out Uri portal))
				hosts.Add(portal.Host);
			foreach (XmlNode domain in _helpFile.SelectNodes("lxdynhelp/portalinfo/domainwhitelist/domain"))
				hosts.Add(domain.InnerText);
			return hosts.Exists(h => uri.Host.Equals(h, StringComparison.OrdinalIgnoreCase) || uri.Host.EndsWith("." + h, StringComparison.OrdinalIgnoreCase)) ? 0 : 1;
		}

		public void OpenApplicationLink(int link, string url) => Calls.Add($"OpenApplicationLink({(ApplicationLink)link}, {url})");

		public void SearchForHelp(string searchTerm) => Calls.Add($"SearchForHelp({searchTerm})");

		public void SearchForHelpEx(string searchTerm, int mode, string url, string helpItemId) => Calls.Add($"SearchForHelpEx({searchTerm}, {mode}, {url}, {helpItemId})");

		public void InvokeAppAction(string command) => Calls.Add($"InvokeAppAction({command})");

		public void OpenPortalWindowFAQ(string haufeIndex) => Calls.Add($"OpenPortalWindowFAQ({haufeIndex})");

		public void OpenPortalWindowTopThema(string haufeIndex) => Calls.Add($"OpenPortalWindowTopThema({haufeIndex})");

		public void OpenPortalWindowService(string haufeIndex) => Calls.Add($"OpenPortalWindowService({haufeIndex})");

		public void SetUserWantsDirectOfflineHelp(int wantsOfflineHelp) => SetApplicationValue("DirectOfflineHelp", wantsOfflineHelp.ToString(CultureInfo.InvariantCulture));

		public void SetMarkedAsReadStateById(string helpItemId, int markedAsRead) => _markedAsRead[helpItemId ?? string.Empty] = markedAsRead;

		public int IsMarkedAsReadById(string helpItemId) => _markedAsRead.TryGetValue(helpItemId ?? string.Empty, out int read) ? read : 0;

		public void ShowDebugSettingsDialog(DebugDialog dialog) => Calls.Add($"ShowDebugSettingsDialog({dialog})");

		public void PositionCollisionFree() => Calls.Add("PositionCollisionFree()");

		public void RegisterDialog(int hwnd, string dialogId) => Calls.Add($"RegisterDialog({dialogId})");

		public void ShowHelpAndNews(int hwnd, string dialogId) => Calls.Add($"ShowHelpAndNews({dialogId})");

		public int IsBlockingHelpAndNewsActive(int hwnd, string dialogId) => 0;

		private static int ToInt(string value) => int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result) ? result : 0;
	}
}
