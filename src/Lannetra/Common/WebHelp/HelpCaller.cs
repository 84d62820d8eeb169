/*
 * Shows a help target from a chm file and prefers web help. ShowHelp builds a web address from the
 * registered base URL and the product info provider, and opens it only when a request gets status
 * 200 within five seconds. Otherwise it opens the local chm file, or reports Unknown when that
 * file is also missing. HtmlHelpEmulation splits HtmlHelp-style calls into a file and a target and
 * routes them through ShowHelp. Every open goes through the shell, so the system's registered
 * viewer handles it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using Microsoft.Win32;
using VALVAVEL.Core.Diagnostics.LoggingV4;
using static Lannetra.Common.WebHelp.ProductHelpCallerFactory;

namespace Lannetra.Common.WebHelp
{
	/// <summary>
	/// The managed help framework: shows a help target on the web help when it answers (address in
	/// HKLM\SOFTWARE\Tallatix\WebHelp, value Url; page URL/help name/target?matno=..&amp;smart-link text), else from the
	/// local chm file, each in the viewer the system has for it.
	/// </summary>
	public class HelpCaller
	{
		private static readonly Logger ValvavelLogger = LogManager.GetCurrentClassLogger();
		private const string WebHelpKey = @"SOFTWARE\Tallatix\WebHelp";

		// HtmlHelp commands (htmlhelp.h)
		private const int HH_DISPLAY_TOPIC = 0x0000;
		private const int HH_DISPLAY_TOC = 0x0001;
		private const int HH_DISPLAY_INDEX = 0x0002;
		private const int HH_DISPLAY_SEARCH = 0x0003;
		private const int HH_HELP_CONTEXT = 0x000F;
		private const int HH_CLOSE_ALL = 0x0012;

		private static HelpCaller _instance;

		public static HelpCaller Instance => _instance ?? (_instance = new HelpCaller());

		public HelpTargetLocation ShowHelp(string chmFilePath, string target, bool isTargetHelpPage)
		{
			string helpName = Path.GetFileNameWithoutExtension(chmFilePath);
			// Null when no base URL is registered or no product info provider is set, which sends
			// the call straight to the local file.
			string webUrl = GetWebHelpUrl(helpName, target);
			if (webUrl != null && IsAnswering(webUrl))
			{
				Open(webUrl);
				return HelpTargetLocation.Web;
			}

			// A path without extension gets .chm, so "Help" becomes "Help.chm", while "Help.txt"
			// is kept as given.
			string localFile = Path.HasExtension(chmFilePath) ? chmFilePath : chmFilePath + ".chm";
			if (File.Exists(localFile))
			{
				// The file::/topic form makes the shell open the chm at that page; an empty target
				// opens the file itself.
				Open(string.IsNullOrEmpty(target) ? localFile : localFile + "::/" + target);
				return HelpTargetLocation.Local;
			}
			return HelpTargetLocation.Unknown;
		}

		/// <summary>
		/// The HtmlHelp_A calls: a topic ("file.chm::/topic.htm"), the contents, index or search, a context id
		/// (data), or closing all help windows. Returns 0 when the help was shown.
		/// </summary>
		public int HtmlHelpEmulation(IntPtr hWndCaller, string chmFilePath, int hhCommand, int data)
		{
			// Closing reports success without doing anything.
			if (hhCommand == HH_CLOSE_ALL)
				return 0;
			if (string.IsNullOrEmpty(chmFilePath))
				return -1;

			string file = chmFilePath;
			string target = string.Empty;
			// Example: "help.chm::/topic.htm>main" is first cut at '>' to "help.chm::/topic.htm",
			// then split at "::" into file "help.chm" and target "topic.htm", with leading slashes
			// trimmed.
			int window = file.IndexOf('>');
			if (window >= 0)
				file = file.Substring(0, window);
			int separator = file.IndexOf("::", StringComparison.Ordinal);
			if (separator >= 0)
			{
				target = file.Substring(separator + 2).TrimStart('/', '\\');
				file = file.Substring(0, separator);
			}

			switch (hhCommand)
			{
				case HH_DISPLAY_TOPIC:
				case HH_DISPLAY_TOC:
				case HH_DISPLAY_INDEX:
				case HH_DISPLAY_SEARCH:
					break;
				case HH_HELP_CONTEXT:
					// The context id becomes the target, so 42 turns into "42". For the display
					// commands the parsed topic is kept, and contents, index and search are not
					// told apart.
					target = data.ToString(System.Globalization.CultureInfo.InvariantCulture);
					break;
				default:
					return -1;
			}
			// -1 when neither web nor local help could be used, 0 otherwise.
			return ShowHelp(file, target, false) == HelpTargetLocation.Unknown ? -1 : 0;
		}

		private static string GetWebHelpUrl(string helpName, string target)
		{
			try
			{
				string baseUrl;
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(WebHelpKey))
				{
					baseUrl = key?.GetValue("Url") as string;
				}
				IProductInfoProvider provider = StaticConfiguration.ProductInfoProvider;
				if (string.IsNullOrEmpty(baseUrl) || provider == null)
					return null;
				// Trailing slashes of the base are trimmed so one slash joins each part. Help
				// name, target and material number are escaped, but the smart-link text is
				// appended as is and must already be a valid query fragment.
				return baseUrl.TrimEnd('/') + "/" + Uri.EscapeDataString(helpName) + "/" + Uri.EscapeDataString(target ?? string.Empty)
					+ "?matno=" + Uri.EscapeDataString(provider.GetMatNoForHelpCall()) + "&" + provider.GetSmartLinkText();
			}
			catch (Exception ex)
			{
				// Any failure, such as registry access or a provider throwing, is logged and falls
				// back to local help.
				ValvavelLogger.Error(ex, "WebHelp: " + ex.Message);
				return null;
			}
		}

		private static bool IsAnswering(string url)
		{
			try
			{
				var request = (HttpWebRequest)WebRequest.Create(url);
				// The timeout is in milliseconds. An error status such as 404 also comes from
				// GetResponse as a WebException and counts as not answering.
				request.Timeout = 5000;
				using (var response = (HttpWebResponse)request.GetResponse())
				{
					return response.StatusCode == HttpStatusCode.OK;
				}
			}
			catch (WebException ex)
			{
				ValvavelLogger.Debug("WebHelp not reached: " + ex.Message);
				return false;
			}
		}

		private static void Open(string target)
		{
			try
			{
				// UseShellExecute hands the URL or chm path to the shell's associated program.
				// Failures are only logged, so ShowHelp still reports the location it chose.
				Process.Start(new ProcessStartInfo(target) { UseShellExecute = true });
			}
			catch (Exception ex)
			{
				ValvavelLogger.Error(ex, "No viewer for " + target + ": " + ex.Message);
			}
		}
	}
}
