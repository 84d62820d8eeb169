/*
 * Runs the portal window, the suggest box, the dialogs, the diagnostics view model and the help
 * caller against a local help center. HelpCenterFixture writes a folder of pages, a suggestion
 * list and a configuration file, starts HelpCenterServer on it, writes a help file whose portal
 * base is the server's URL, and points the registry at both. xUnit builds the fixture once for the
 * "Portal" collection and runs that collection's tests one at a time. Each PortalTests instance
 * creates a visible host form, a context-help manager loaded from that help file and a portal
 * window. It waits for asynchronous results by pumping the message loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using AxLxHtmlCtl;
using Lannetra.Common.WebHelp;
using LxContextHelpManagerLib;
using Microsoft.Win32;
using mshtml;
using Stubs.HelpCenter;
using Tallatix.Common.UI.PortalWindow;
using Xunit;
using Action = System.Action;
using Telemetry = Lannetra.Components.Telemetry.Telemetry;

namespace ElsterTests
{
	/// <summary>
	/// A help center (loopback server over a folder of pages), a help file that points the context-help manager at
	/// it, and the registry keys that name both. Shared by the portal tests, which run one after the other.
	/// </summary>
	public sealed class HelpCenterFixture : IDisposable
	{
		public HelpCenterFixture()
		{
			Folder = Path.Combine(Path.GetTempPath(), "PortalTests" + Guid.NewGuid().ToString("N"));
			// The HTML comments inside #diagnostics are the log the diagnostics test parses. "API
			// call" carries the pairs GetToken=ok and Benutzer with the company name, and "Open
			// frame" carries the single value service.html.
			Page("index.html", "Startseite", "<div id='diagnostics'><!--API call: [GetToken]: ok\n[Benutzer]: Muster GmbH--><p>x</p><!--Open frame: service.html--></div>");
			Page("service.html", "Service", "");
			Page("help/item.html", "Hilfe", "");
			// The search test expects "Finanzamt" to hit this page through its body text, and
			// "lohn" to hit the next page through its title.
			Page("help/ustva.html", "Umsatzsteuer-Voranmeldung", "<p>Monatlich an das Finanzamt</p>");
			Page("help/lsta.html", "Lohnsteuer-Anmeldung", "<p>Die einbehaltene Steuer</p>");
			Page("offline.html", "Keine Verbindung", "");
			Page("webhelp/elster/intro.htm", "Einführung", "");
			// Worked example for typing "lohn": Lohnsteuer (12) and lohnart (3) are kept.
			// Lohnkonto is dropped because its hits are no number, and Kirchensteuer because it
			// does not start with the typed text.
			Write("suggest.xml", "<suggestions><suggest hits='12' term='Lohnsteuer'/><suggest hits='viele' term='Lohnkonto'/>"
				+ "<suggest hits='3' term='lohnart'/><suggest hits='5' term='Kirchensteuer'/></suggestions>");
			// The settings dialog is expected to fetch this file through the proxy the settings
			// test installs. It then lists the portal configuration "Testsystem" next to the
			// current one.
			Write("pub/portal/dev/lxcontext_testsupport_urls.xml", "<lxdynhelp><portalinfo Name='Testsystem'><portalbase2>http://portal-test.example/</portalbase2></portalinfo></lxdynhelp>");
			Server = new HelpCenterServer(Folder);
			HelpFile = WriteHelpFile("LxContextHelp.xml", Server.Url);
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Tallatix\ContextHelp"))
				key.SetValue("HelpFile", HelpFile);
			// ShowHelp and HtmlHelpEmulation are expected to request topics below this prefix,
			// such as GET /webhelp/elster/intro.htm.
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Tallatix\WebHelp"))
				key.SetValue("Url", Server.Url + "webhelp/");
		}

		public string Folder { get; }
		public string HelpFile { get; }
		public HelpCenterServer Server { get; }

		private void Page(string name, string title, string body) => Write(name, $"<html><head><title>{title}</title></head><body>{body}</body></html>");

		private void Write(string name, string text)
		{
			string path = Path.Combine(Folder, name);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, text);
		}

		/// <summary>A help file whose portal lives at server (the no-connection page is a local file).</summary>
		public string WriteHelpFile(string name, string server)
		{
			XElement Url(UrlKey key, string url) => new XElement("url", new XAttribute("id", key), url);
			string path = Path.Combine(Folder, name);
			// Each application value is a "name=value" pair split at '='. The settings test
			// expects MaterialNr 4711, and the web help link carries matno=4711 and
			// components=Elster from these values. The no-connection page is an absolute file URI
			// rather than a portal path. #searchterm# in the suggest URL is replaced by the typed
			// text, giving GET /suggest.xml?term=lohn.
			new XDocument(new XElement("lxdynhelp",
				new XElement("application", new[] { "MaterialNr=4711", "Product=Lohn", "Version=1", "Application=Test", "Components=Elster" }
					.Select(v => new XElement("value", new XAttribute("name", v.Split('=')[0]), v.Split('=')[1]))),
				new XElement("portalinfo", new XElement("portalbase2", server),
					Url(UrlKey.Portal, "index.html"), Url(UrlKey.NoConnectionPage, new Uri(Path.Combine(Folder, "offline.html")).AbsoluteUri),
					Url(UrlKey.Suggest, "suggest.xml?term=#searchterm#")))).Save(path);
			return path;
		}

		public void Dispose()
		{
			Server.Dispose();
			Directory.Delete(Folder, true);
		}
	}

	[CollectionDefinition("Portal")]
	public class PortalCollection : ICollectionFixture<HelpCenterFixture>
	{
	}

	/// <summary>
	/// The portal window (011) as the host drives it, the search box, the advice and settings dialogs,
	/// the diagnostics view model and the web help (001).
	/// </summary>
	[Collection("Portal")]
	public class PortalTests : IDisposable
	{
		private readonly HelpCenterFixture _center;
		private readonly Form _host = new Form { Text = "Anwendung", Width = 1000, Height = 700 };
		private readonly LXContextHelpManagerClass _manager = new LXContextHelpManagerClass();
		private readonly PortalWindowImplementation40 _portal = new PortalWindowImplementation40();

		public PortalTests(HelpCenterFixture center)
		{
			_center = center;
			_manager.ReadHelpFile(center.HelpFile);
			// The host is shown before its handle is passed on as the application window and used
			// as owner of every portal window the tests open.
			_host.Show();
			_manager.ApplicationWindow = _host.Handle.ToInt32();
			_portal.SetContextHelpManager(_manager);
		}

		public void Dispose()
		{
			_portal.CloseWindow();
			_host.Dispose();
		}

		private int Owner => _host.Handle.ToInt32();

		/// <summary>
		/// Returns null when the portal has no window or its handle belongs to no WinForms form.
		/// </summary>
		private Form Window => Control.FromHandle(new IntPtr(_portal.GetHWnd())) as Form;

		private T Find<T>(string name) where T : Control => Window.Controls.Find(name, true).OfType<T>().Single();

		/// <summary>
		/// Polls up to 500 times with 10 ms sleeps, about five seconds plus event handling. Each
		/// round pumps messages so browser controls and timers can progress on this thread. The
		/// final Assert turns a timeout into a failed test.
		/// </summary>
		private static void Pump(Func<bool> until)
		{
			for (int i = 0; i < 500 && !until(); i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			Assert.True(until());
		}

		private string PageOf(string pane) => Find<AxLxHtmlControl>(pane).Page?.Url;

		/// <summary>Runs action while a modal dialog is open.</summary>
		private static void WhenModal(Action action)
		{
			// A WinForms timer ticks on the UI thread, so it fires inside the modal loop of the
			// dialog that the following call opens. It disposes itself on its first tick, so the
			// action runs once.
			var timer = new System.Windows.Forms.Timer { Interval = 300 };
			timer.Tick += (o, e) => { timer.Dispose(); action(); };
			timer.Start();
		}

		[Fact]
		public void PortalOpensWithToolbarAndBackForwardHomeFollowTheHistory()
		{
			// An empty URL opens the portal start page, which the help file sets to index.html.
			_portal.OpenBusinessPortal(Owner, string.Empty);
			Pump(() => PageOf("_leftLxHtmlControl") == _center.Server.Url + "index.html");
			Assert.True(Window.Visible);
			Assert.True(Find<Control>("_backButton").Visible);
			// A second call with a URL reuses the window and adds to its history, which Back,
			// Forward and Home then walk.
			_portal.OpenBusinessPortal(Owner, _center.Server.Url + "service.html");
			Pump(() => PageOf("_leftLxHtmlControl") == _center.Server.Url + "service.html");

			Find<Button>("_backButton").PerformClick();
			Pump(() => PageOf("_leftLxHtmlControl") == _center.Server.Url + "index.html");
			Find<Button>("_forwardButton").PerformClick();
			Pump(() => PageOf("_leftLxHtmlControl") == _center.Server.Url + "service.html");
			Find<Button>("_homeButton").PerformClick();
			Pump(() => PageOf("_leftLxHtmlControl") == _center.Server.Url + "index.html");

			_portal.CloseWindow();
			Assert.Equal(0, _portal.GetHWnd());
		}

		[Fact]
		public void HelpItemOpensNarrowWithTheItemInTheRightPane()
		{
			_portal.OpenHip(Owner, PortalWindowMode.Help, string.Empty, _center.Server.Url + "help/item.html", "item");
			Pump(() => PageOf("_rightLxHtmlControl") == _center.Server.Url + "help/item.html");
			Assert.True(Window.Width < 400);
		}

		[Fact]
		public void SearchWindowShowsTheHitListForTheTerm()
		{
			// the help center's hits: the help items whose title or text holds the term
			foreach (var (term, hits) in new[] { ("lohn", "Lohnsteuer-Anmeldung"), ("Finanzamt", "Umsatzsteuer-Voranmeldung"), ("xyz", "") })
			{
				string url = _center.Server.Url + "search.html?term=" + term;
				_portal.OpenSearchWindow(Owner, url, PortalWindowMode.Search, term);
				Pump(() => PageOf("_rightLxHtmlControl") == url);
				// The right pane's text is the help center's hit list. "xyz" finds nothing, so the
				// expected text is empty.
				Assert.Equal(hits, Find<AxLxHtmlControl>("_rightLxHtmlControl").Page.Text);
				Assert.Equal(term, Find<SuggestBox40>("_searchTextBox").Text);
			}
			Assert.True(Find<SuggestBox40>("_searchTextBox").Visible);
		}

		/// <summary>The user's keystrokes: each key is typed and then handled as the key-down the box receives.</summary>
		private sealed class TypedSuggestBox : SuggestBox40
		{
			public void Type(string text)
			{
				foreach (char c in text)
				{
					Text += c;
					// For letters, the Keys values equal the upper-case character codes: 'l'
					// becomes 'L' (76), which is Keys.L.
					OnKeyDown(new KeyEventArgs((Keys)char.ToUpperInvariant(c)));
				}
			}
		}

		[Fact]
		public void SuggestBoxFetchesSuggestionsAndKeepsThoseStartingWithTheTextThatHaveHits()
		{
			var box = new TypedSuggestBox();
			_host.Controls.Add(box);
			box.SetContextHelpManager(_manager);
			box.Type("lohn");
			SuggestPopupList list = null;
			// The popup list is looked for two levels below each open form. It counts as found
			// only once it holds items.
			Pump(() => (list = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Cast<Control>()).SelectMany(c => c.Controls.OfType<SuggestPopupList>())
				.FirstOrDefault(l => l.Items.Count > 0)) != null);
			Assert.Equal(new[] { "Lohnsteuer (12)", "lohnart (3)" }, list.Items.Cast<object>().Select(i => i.ToString()));
			Assert.Contains("GET /suggest.xml?term=lohn", _center.Server.Requests);

			box.StartSearch();
			// The manager records its calls, so a search started from the box shows up as
			// SearchForHelp with the typed text.
			Assert.Contains("SearchForHelp(lohn)", _manager.Calls);
		}

		[Fact]
		public void AdviceDialogReturnsTheChoiceOfEachOpening()
		{
			_portal.OpenBusinessPortal(Owner, string.Empty);
			// The page exposes its scripting callback as the named item "applicationcallback" only
			// after it has loaded, so the test waits for it first.
			Pump(() => Find<AxLxHtmlControl>("_leftLxHtmlControl").NamedItems.ContainsKey("applicationcallback"));
			var callback = (IApplicationCallback40)Find<AxLxHtmlControl>("_leftLxHtmlControl").NamedItems["applicationcallback"];

			// The page's script chooses the offline help while the dialog is open.
			WhenModal(() => callback.ShowOfflineHelp());
			// The first opening ends through the callback and yields UserClosedWindow. The second
			// is closed directly and yields Undefined, so each opening gets its own result.
			Assert.Equal(AdviceDialogResult.UserClosedWindow, _portal.OpenSearchOfflineAdvice(Owner));

			// The next time the user just closes it.
			WhenModal(() => Application.OpenForms.OfType<OfflineSearchAdvice>().Single().Close());
			Assert.Equal(AdviceDialogResult.Undefined, _portal.OpenSearchOfflineAdvice(Owner));
		}

		[Fact]
		public void SettingsDialogListsTheApplicationValuesAndThePortalConfigurations()
		{
			// DefaultWebProxy is process-wide, so the previous proxy is put back in finally, even
			// when an assert fails.
			IWebProxy proxy = WebRequest.DefaultWebProxy;
			WebRequest.DefaultWebProxy = _center.Server.ProxyFor("preview.download.vendor.example");
			try
			{
				using (var settings = new SettingsForm())
				{
					settings.Show();
					var values = (DataGridView)settings.Controls.Find("_DataGridApplicationValues", true).Single();
					var configurations = (ComboBox)settings.Controls.Find("_ComboBoxConfiguration", true).Single();
					Pump(() => configurations.Items.Count == 2);
					Assert.Contains(values.Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[0].Value == "MaterialNr" && (string)r.Cells[1].Value == "4711");
					Assert.Equal(new[] { "Aktuelle Konfiguration", "Testsystem" }, configurations.Items.Cast<object>().Select(i => configurations.GetItemText(i)));
				}
			}
			finally
			{
				WebRequest.DefaultWebProxy = proxy;
			}
		}

		[Fact]
		public void DiagnosticsViewModelListsTheLogEntriesOfThePage()
		{
			_portal.OpenBusinessPortal(Owner, string.Empty);
			Pump(() => PageOf("_leftLxHtmlControl") != null);

			var model = new DiagnosticsWindowViewModel(Find<AxLxHtmlControl>("_leftLxHtmlControl").HtmlDocument as HTMLDocument);

			Assert.Equal(new[] { "API call", "Open frame" }, model.LogItems.Select(i => i.Type));
			Assert.Equal(new[] { "GetToken=ok", "Benutzer=Muster GmbH" }, model.LogItems[0].Values.Select(v => v.Item1 + "=" + v.Item2));
			Assert.Equal("service.html", model.LogItems[1].Values.Single().Item2);
			Assert.True(model.HasData);
		}

		[Fact]
		public void ShowHelpIsShownOnTheWebWhenItAnswersElseLocallyAndRecordsTelemetry()
		{
			var factory = new ProductHelpCallerFactory();
			string chm = Path.Combine(_center.Folder, "lohn.chm");
			File.WriteAllText(chm, "chm");

			// elster.chm does not exist locally but its web topic is served, so the web is chosen.
			// lohn.chm exists and has no web topic, so help falls back to the local file.
			// Telemetry records each call as file_topic_ok or file_topic_fail.
			Assert.Equal(ProductHelpCallerFactory.HelpTargetLocation.Web, factory.ShowHelp(Path.Combine(_center.Folder, "elster.chm"), "intro.htm", true));
			Assert.Equal(ProductHelpCallerFactory.HelpTargetLocation.Local, factory.ShowHelp(chm, "start.htm", true));

			string[] fields = Telemetry.GetCurrentInstance().Records.Where(r => r.Name == "Global.WebHelp.Full").SelectMany(r => r.Fields).Select(f => f.Name).ToArray();
			Assert.Contains("elster.chm_intro.htm_ok", fields);
			Assert.Contains("lohn.chm_start.htm_fail", fields);
			// The smart link carries every product tag, the last one too.
			Assert.Contains(_center.Server.Requests, r => r.StartsWith("GET /webhelp/elster/intro.htm?matno=4711&") && r.EndsWith("&components=Elster"));
		}

		[Fact]
		public void HtmlHelpEmulationShowsTheTopicOfTheChmPath()
		{
			new ProductHelpCallerFactory().HtmlHelpEmulation(IntPtr.Zero, "elster.chm::/intro.htm>main", 0, 0);
			Assert.Contains(_center.Server.Requests, r => r.StartsWith("GET /webhelp/elster/intro.htm?"));
		}

		[Fact]
		public void OfflinePortalShowsTheNoConnectionPage()
		{
			var offline = new LXContextHelpManagerClass();
			// Port 0 lets the system pick a free port, and stopping the listener leaves nothing
			// there. Connections to it are refused, so the portal should fall back to the
			// no-connection page of the second help file.
			var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			offline.ReadHelpFile(_center.WriteHelpFile("Offline.xml", "http://127.0.0.1:" + closedPort + "/"));
			_portal.SetContextHelpManager(offline);

			_portal.OpenBusinessPortal(Owner, string.Empty);
			Pump(() => PageOf("_leftLxHtmlControl")?.EndsWith("offline.html") == true);
		}

		[Fact]
		public void MissingPageWhileOnlineShowsTheErrorWithItsStatus()
		{
			_portal.OpenBusinessPortal(Owner, _center.Server.Url + "fehlt.html");
			// A missing page on a reachable server gives an error page that names status code 404
			// and the requested URL.
			Pump(() => Find<AxLxHtmlControl>("_leftLxHtmlControl").Page?.Text.Contains("Statuscode: 404") == true);
			Assert.Contains(_center.Server.Url + "fehlt.html", Find<AxLxHtmlControl>("_leftLxHtmlControl").Page.Text);
		}

		[Fact]
		public void WithAutoCloseADialogWindowClosesWhenTheApplicationAsks()
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Tallatix\ContextHelp"))
				key.SetValue("AutoClose", "1");
			try
			{
				_portal.OpenHip(Owner, PortalWindowMode.News, string.Empty, _center.Server.Url + "help/item.html", "news");
				Pump(() => PageOf("_rightLxHtmlControl") != null);
				// The window is left open for more than a second before the application asks it to
				// close.
				Thread.Sleep(1100);
				_portal.CheckAutoCloseWindow();
				Pump(() => _portal.GetHWnd() == 0);
			}
			finally
			{
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Tallatix\ContextHelp"))
					key.DeleteValue("AutoClose", false);
			}
		}

		[Fact]
		public void ClosingAViewWindowIsDeferredAndFinished()
		{
			using (var form = new PortalWindowForm(PortalWindowMode.Display))
			{
				form.SetContextHelpManager(_manager);
				// CloseWindow on a view window only starts closing. IsClosing is true at once and
				// becomes false, with the form hidden, after the message loop has run.
				form.OpenBusinessPortalEx(Owner, string.Empty, false, string.Empty);
				form.CloseWindow();
				Assert.True(form.IsClosing);
				Pump(() => !form.IsClosing && !form.Visible);
			}
		}
	}
}
