/*
 * Drives the portal window and help components through a Session. Each command queues steps, which
 * are actions with optional labels. Run starts the session, runs the message loop until the main
 * window closes, then prints the calls the context-help manager received and the requests the help
 * center served. Session.Start writes a help file that points at the help center's URL and records
 * it and the web-help URL in the registry. It then creates the main window, the context-help
 * manager and the portal implementation, in that order. Steps run on WinForms timers 1.5 s apart,
 * and the state after each labelled step is printed at the next tick. ShowHelp and HtmlHelp use
 * the session only for its setup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml.Linq;
using AxLxHtmlCtl;
using Lannetra.Common.WebHelp;
using LxContextHelpManagerLib;
using Microsoft.Win32;
using Stubs.HelpCenter;
using Tallatix.Common.UI.PortalWindow;
using Action = System.Action;

namespace ElsterHost
{
	/// <summary>
	/// The portal window (011) and the web help (001). The host application's context-help manager
	/// reads its help file, which points at the help center: a loopback server over host/Portal. Windows stay open
	/// until closed, or AutoCloseSeconds after the last step.
	/// </summary>
	internal static class PortalCommands
	{
		/// <summary>
		/// Opens the given URL, or an empty one, then a second help-center page so the portal has
		/// history, then presses back, forward and home.
		/// </summary>
		[Command("portal", "portal [URL]   open the business portal (job 31), then back, forward and home through its history")]
		private static int Portal(string[] args)
		{
			return Run(false, s =>
			{
				s.Step(() => s.Impl.OpenBusinessPortal(s.Owner, args.Length > 0 ? args[0] : string.Empty), "Portal geöffnet");
				s.Step(() => s.Impl.OpenBusinessPortal(s.Owner, s.Server.Url + "service.html"), "zweite Seite");
				s.Step(() => s.Click("_backButton"), "Zurück");
				s.Step(() => s.Click("_forwardButton"), "Vorwärts");
				s.Step(() => s.Click("_homeButton"), "Home");
			});
		}

		[Command("help", "help ITEM   show a help item (host/Portal/help/ITEM.html) in the narrow window (job 31)")]
		private static int Help(string[] args)
		{
			string item = args.Length > 0 ? args[0] : "elster-versand";
			// For example, item elster-versand opens Server.Url + "help/elster-versand.html"; the
			// item also goes to OpenHip as its last argument.
			return Run(false, s => s.Step(() => s.Impl.OpenHip(s.Owner, PortalWindowMode.Help, string.Empty, s.Server.Url + "help/" + item + ".html", item), "Hilfe " + item));
		}

		[Command("search", "search TERM   open the search window with its hit list for TERM (job 31)")]
		private static int Search(string[] args)
		{
			string term = args.Length > 0 ? args[0] : "Lohnsteuer";
			// The term is URL-escaped only in the query, so Lohn steuer becomes
			// term=Lohn%20steuer, and it goes raw to the window as its search text.
			return Run(false, s => s.Step(() => s.Impl.OpenSearchWindow(s.Owner, s.Server.Url + "search.html?term=" + Uri.EscapeDataString(term), PortalWindowMode.Search, term), "Suche " + term));
		}

		[Command("suggest", "suggest TEXT   type TEXT into the search box: suggestions from the help center, filtered (job 32)")]
		private static int Suggest(string[] args)
		{
			string text = args.Length > 0 ? args[0] : "lohn";
			return Run(false, s =>
			{
				// The box is created now but added to the main window only in the first step, once
				// the message loop is running.
				var box = new KeyboardSuggestBox { Location = new System.Drawing.Point(20, 20), Width = 240 };
				s.Step(() =>
				{
					s.MainForm.Controls.Add(box);
					box.SetContextHelpManager(s.Manager);
					box.Focus();
					box.Type(text);
					Console.WriteLine("getippt: " + text);
				}, null);
				s.Step(() =>
				{
					// The popup is found by its type name and its list one control level down;
					// when either is missing, keine is printed.
					Form popup = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "SuggestPopup");
					ListBox list = popup?.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<ListBox>()).FirstOrDefault();
					Console.WriteLine("Vorschläge: " + (list == null ? "keine" : string.Join(", ", list.Items.Cast<object>())));
				}, null);
				s.Step(() => box.StartSearch(), null);
			});
		}

		[Command("advice", "advice [offline]   the offline search advice dialog; with 'offline' the page chooses the offline help (job 33)")]
		private static int Advice(string[] args)
		{
			// Only the exact argument offline enables the third step.
			bool offline = args.Length > 0 && args[0] == "offline";
			return Run(false, s =>
			{
				s.Step(() => s.Impl.OpenBusinessPortal(s.Owner, string.Empty), "Portal geöffnet");
				// The dialog's return value is printed once it closes.
				s.Step(() => Console.WriteLine("Ergebnis: " + s.Impl.OpenSearchOfflineAdvice(s.Owner)), null);
				if (offline)
				{
					// The portal page's script: applicationcallback.ShowOfflineHelp()
					s.Step(() => ((IApplicationCallback40)s.Find<AxLxHtmlControl>("_leftLxHtmlControl").NamedItems["applicationcallback"]).ShowOfflineHelp(), "Seite: Offline-Hilfe gewählt");
				}
			});
		}

		[Command("settings", "settings   the settings dialog: application values and portal configurations (job 34)")]
		private static int Settings(string[] args)
		{
			return Run(false, s => s.Step(() => s.Impl.OpenSettingsDialog(), null));
		}

		[Command("diagnostics", "diagnostics   portal in debug mode, DebugInfo menu, diagnostics log window of the page (job 34; WPF, Windows only)")]
		private static int Diagnostics(string[] args)
		{
			return Run(true, s =>
			{
				s.Step(() => s.Impl.OpenBusinessPortal(s.Owner, string.Empty), "Portal geöffnet");
				s.Step(() => s.Click("_debugButton"), "DebugInfo");
				// The user clicks its last item, "Servicecloud Diagnose...": the log window of the page (WPF).
				s.Step(() =>
				{
					// The debug menu is a private field of PortalWindowForm, read by reflection
					// from the form that holds the debug button.
					var menu = (ContextMenuStrip)typeof(PortalWindowForm).GetField("_debugMenu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
						.GetValue(s.Find<Control>("_debugButton").FindForm());
					// A FileNotFoundException from the click is reported rather than thrown, so
					// the session still ends normally.
					try
					{
						menu.Items[6].PerformClick();
					}
					catch (FileNotFoundException ex)
					{
						Console.WriteLine("Diagnosefenster: WPF fehlt hier (läuft nur unter Windows): " + ex.Message);
					}
				}, null);
			});
		}

		[Command("showhelp", "showhelp CHM TARGET   context help through ProductHelpCallerFactory: web help, else the local chm; telemetry (job 35)")]
		private static int ShowHelp(string[] args)
		{
			// The session is used only for its setup, so the help file, registry values and help
			// center exist; no steps are queued and no message loop runs.
			using (Session s = Session.Start(false))
			{
				var factory = new ProductHelpCallerFactory();
				Console.WriteLine("ShowHelp: " + factory.ShowHelp(args.Length > 0 ? args[0] : "elster.chm", args.Length > 1 ? args[1] : "intro.htm", true));
				Console.WriteLine("Web-Hilfe angefragt: " + string.Join("; ", s.Server.Requests));
				PrintTelemetry();
			}
			return 0;
		}

		[Command("htmlhelp", "htmlhelp CHM[::/TOPIC] [COMMAND [DATA]]   the HtmlHelp_A emulation (job 35; COMMAND 0 topic, 15 context id, 18 close all)")]
		private static int HtmlHelp(string[] args)
		{
			using (Session s = Session.Start(false))
			{
				// COMMAND and DATA default to 0 and are parsed as integers, so non-numeric text
				// throws.
				int command = args.Length > 1 ? int.Parse(args[1]) : 0;
				int data = args.Length > 2 ? int.Parse(args[2]) : 0;
				new ProductHelpCallerFactory().HtmlHelpEmulation(IntPtr.Zero, args.Length > 0 ? args[0] : "elster.chm::/intro.htm", command, data);
				Console.WriteLine("Web-Hilfe angefragt: " + string.Join("; ", s.Server.Requests));
			}
			return 0;
		}

		/// <summary>
		/// The search box as the host embeds it, with the user's keystrokes: each key is typed and then handled as
		/// the key-down the box receives.
		/// </summary>
		private sealed class KeyboardSuggestBox : SuggestBox40
		{
			public void Type(string text)
			{
				foreach (char c in text)
				{
					// Each character is appended and the caret moved to the end before the key
					// event, so the box sees the text as after a real keystroke. The key code is
					// the upper-case character, e.g. l gives Keys.L.
					Text += c;
					SelectionStart = Text.Length;
					OnKeyDown(new KeyEventArgs((Keys)char.ToUpperInvariant(c)));
				}
			}
		}

		private static void PrintTelemetry()
		{
			// Prints each record the current telemetry instance holds, with its fields as
			// name=value pairs.
			foreach (var record in Lannetra.Components.Telemetry.Telemetry.GetCurrentInstance().Records)
				Console.WriteLine("Telemetrie: " + record.Name + " " + string.Join(", ", record.Fields.Select(f => f.Name + "=" + f.Value)));
		}

		private static int Run(bool debug, Action<Session> steps)
		{
			using (Session s = Session.Start(debug))
			{
				// The steps are only queued here; RunSteps executes them inside the message loop.
				steps(s);
				s.RunSteps();
				Console.WriteLine("Aufgerufen beim Kontexthilfe-Manager: " + string.Join("; ", s.Manager.Calls));
				Console.WriteLine("Anfragen an das Help-Center: " + string.Join("; ", s.Server.Requests));
			}
			return 0;
		}

		/// <summary>
		/// The host application's side: its main window, the help center, the context-help manager and the portal window.
		/// </summary>
		private sealed class Session : IDisposable
		{
			/// <summary>
			/// Each entry pairs a step's action with its label; a null label means no state is
			/// printed after that step.
			/// </summary>
			private readonly Queue<KeyValuePair<Action, string>> _steps = new Queue<KeyValuePair<Action, string>>();
			/// <summary>
			/// The label of the step that ran last, printed at the next tick once its pages have
			/// had time to load.
			/// </summary>
			private string _label;

			public HelpCenterServer Server { get; private set; }
			public LXContextHelpManagerClass Manager { get; private set; }
			public PortalWindowImplementation40 Impl { get; private set; }
			public Form MainForm { get; private set; }
			/// <summary>
			/// The main window's handle, passed as an int wherever an owner window is expected.
			/// </summary>
			public int Owner => MainForm.Handle.ToInt32();

			public static Session Start(bool debug)
			{
				var s = new Session();
				s.Server = new HelpCenterServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Portal"));
				// The settings dialog fetches its portal templates from a fixed address: the help center answers for it.
				WebRequest.DefaultWebProxy = s.Server.ProxyFor(Installation.Setting("PortalTemplateHost"));
				string helpFile = Path.Combine(Installation.FolderSetting("ElsterDataPath"), "LxContextHelp.xml");
				// The debug flag is written into the help file as Debug 1 or 0.
				WriteHelpFile(helpFile, s.Server.Url, debug);
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Tallatix\ContextHelp"))
					key.SetValue("HelpFile", helpFile);
				using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Tallatix\WebHelp"))
					key.SetValue("Url", s.Server.Url + "webhelp/");

				s.MainForm = new Form { Text = "Anwendung", Width = 1100, Height = 800, StartPosition = FormStartPosition.Manual, Location = new System.Drawing.Point(0, 0) };
				s.MainForm.Show();
				// The manager is bound to the main window before the portal implementation
				// receives it.
				s.Manager = new LXContextHelpManagerClass { ApplicationWindow = s.MainForm.Handle.ToInt32() };
				s.Impl = new PortalWindowImplementation40();
				s.Impl.SetContextHelpManager(s.Manager);
				return s;
			}

			private static void WriteHelpFile(string path, string server, bool debug)
			{
				XElement Value(string name, string value) => new XElement("value", new XAttribute("name", name), value);
				XElement Url(UrlKey key, string url) => new XElement("url", new XAttribute("id", key), url);
				// The help file names the server URL as portalbase2 and the single allowed domain
				// 127.0.0.1. Each url entry names a page; the three offline entries share
				// offline.html, and the suggest entry carries a #searchterm# placeholder.
				new XDocument(new XElement("lxdynhelp",
					new XElement("application", Value("MaterialNr", "4711"), Value("ApplicationNr", "12"), Value("Product", "Lohn"), Value("Version", "2026.1"),
						Value("Application", "ElsterHost"), Value("Components", "Elster"), Value("HtmlPath", "ElsterHilfe"), Value("Debug", debug ? "1" : "0"),
						Value("MarginRight", "20"), Value("MarginTop", "40")),
					new XElement("portalinfo",
						new XElement("portalbase2", server),
						new XElement("businessplatforminfo", "lokal"),
						new XElement("domainwhitelist", new XElement("domain", "127.0.0.1")),
						Url(UrlKey.Portal, "index.html"), Url(UrlKey.Content, "content.html"), Url(UrlKey.NoConnectionPage, "offline.html"),
						Url(UrlKey.CheckConnectionPage, "offline.html"), Url(UrlKey.NoConnectionSearchPage, "offline.html"),
						Url(UrlKey.Suggest, "suggest.xml?term=#searchterm#")))).Save(path);
			}

			public void Step(Action action, string label) => _steps.Enqueue(new KeyValuePair<Action, string>(action, label));

			/// <summary>Runs the steps one after the other (1.5 s apart), then keeps the windows open until closed or AutoCloseSeconds.</summary>
			public void RunSteps()
			{
				// The first step comes 1.5 s after the main window is shown; Application.Run
				// returns when the main window closes.
				Schedule(1500);
				Application.Run(MainForm);
			}

			/// <summary>A timer of its own each time: a step that shows a modal dialog is still in its tick.</summary>
			private void Schedule(int milliseconds)
			{
				var timer = new Timer { Interval = milliseconds };
				timer.Tick += (o, e) =>
				{
					// Disposing stops the timer, so each timer ticks exactly once.
					timer.Dispose();
					NextStep();
				};
				timer.Start();
			}

			private void NextStep()
			{
				// The state of the previous step, now that its pages are loaded.
				if (_label != null)
					Print(_label);
				_label = null;
				// With no steps left, each tick closes the topmost visible window. Closing a
				// dialog or the portal window schedules another tick in 0.5 s, and closing the
				// main window ends Application.Run.
				if (_steps.Count == 0)
				{
					// Closes the topmost window first; a modal dialog returns to the step that opened it.
					Form last = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
					last?.Close();
					if (last != null && last != MainForm)
						Schedule(500);
					return;
				}
				KeyValuePair<Action, string> step = _steps.Dequeue();
				// The next tick is scheduled before the step runs, because a step that shows a
				// modal dialog does not return until the dialog closes. After the last step a tick
				// follows only when AutoCloseSeconds is above 0, e.g. 30 gives 30000 ms; otherwise
				// the windows stay open.
				int autoClose = int.Parse(Installation.Setting("AutoCloseSeconds") ?? "0");
				if (_steps.Count > 0)
					Schedule(1500);
				else if (autoClose > 0)
					Schedule(autoClose * 1000);
				_label = step.Value;
				step.Key();
			}

			private void Print(string label)
			{
				// Impl.GetHWnd gives the portal window's handle; when no live form belongs to it,
				// that is printed instead of the state.
				Form form = Control.FromHandle(new IntPtr(Impl.GetHWnd())) as Form;
				if (form == null || form.IsDisposed)
				{
					Console.WriteLine(label + ": kein Portalfenster");
					return;
				}
				AxLxHtmlControl left = Find<AxLxHtmlControl>("_leftLxHtmlControl");
				AxLxHtmlControl right = Find<AxLxHtmlControl>("_rightLxHtmlControl");
				string Page(AxLxHtmlControl c) => c?.Page == null ? "-" : c.Page.Title + " <" + c.Page.Url + ">";
				string Enabled(string name) => Find<Control>(name)?.Enabled == true ? "an" : "aus";
				Console.WriteLine($"{label}: Fenster {form.Width}x{form.Height} bei {form.Left},{form.Top}; links {Page(left)}; rechts {Page(right)}; "
					+ $"Zurück {Enabled("_backButton")}, Vorwärts {Enabled("_forwardButton")}");
			}

			public T Find<T>(string name) where T : Control
			{
				Form form = Control.FromHandle(new IntPtr(Impl.GetHWnd())) as Form;
				// Searches the portal form's whole control tree by name and returns null when
				// there is no form or no control of type T.
				return form?.Controls.Find(name, true).OfType<T>().FirstOrDefault();
			}

			/// <summary>
			/// A button that cannot be found is silently skipped.
			/// </summary>
			public void Click(string button) => Find<Button>(button)?.PerformClick();

			public void Dispose()
			{
				// The portal window is closed before the help center is disposed.
				Impl.CloseWindow();
				Server.Dispose();
			}
		}
	}
}
