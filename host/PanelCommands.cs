using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Linq;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using Janus.Windows.GridEX;
using Lannetra.Components.ElsterUiLibrary;

namespace ElsterHost
{
	/// <summary>
	/// The ELSTER panel in a window of the host, as the host application shows it. The host answers
	/// the panel's rights requests from its setting ElsterRights (granted or refused), takes SetActiveControlId
	/// and closes its window on CloseClick. Steps given on the command line are then done one after the other,
	/// as a user would, and the list is printed after each.
	/// </summary>
	internal static class PanelCommands
	{
		private const string Steps = "steps: click:TEXT (a button, also of a dialog), tick:TEXT (a check box), cell:ROW:COLUMN, header:COLUMN, filter:NAME=VALUE, "
			+ "drag:COLUMN:POSITION:WIDTH, menu:TEXT, tab:outbox|history, shot:FILE.png";

		[Command("panel", "panel [outbox|history] [STEP...]   the ELSTER panel (002) in a host window; " + Steps)]
		private static int Panel(string[] args)
		{
			GermanHost();
			bool granted = !string.Equals(Installation.Setting("ElsterRights"), "refused", StringComparison.OrdinalIgnoreCase);
			// the host application works on its ELSTER store with its app id; the data server keeps both for the process
			DataServerCommands.Open().Dispose();
			var panel = new Tallatix.Components.ElsterControl.ElsterTabContainer { Dock = DockStyle.Fill };
			panel.ElsterRights += (string request, ref bool retval) =>
			{
				retval = granted;
				Console.WriteLine("ElsterRights " + (granted ? "erteilt" : "verweigert") + ": " + request);
			};
			panel.SetActiveControlId += id => Console.WriteLine("SetActiveControlId " + id);
			var run = new StepRunner("ELSTER Zentrale", panel);
			panel.CloseClick += () =>
			{
				Console.WriteLine("CloseClick");
				run.Form.Close();
			};
			bool history = args.FirstOrDefault() == "history";
			run.Tab = show => { if (show == "history") panel.ShowHistory(); else panel.ShowOutbox(); };
			run.Run(history ? "history" : "outbox", args.Where(a => a != "outbox" && a != "history"));
			return 0;
		}

		[Command("panel20", "panel20 [tab|single] [outbox|history] [STEP...]   the 2.0 containers (017) after SetDataPath and SetAppId; tab: also preview:ROW (PrintPreview of a row's case)")]
		private static int Panel20(string[] args)
		{
			GermanHost();
			string dataPath = Installation.FolderSetting("DataPath");
			string appId = Installation.Setting("PanelAppId");
			bool single = args.Contains("single");
			bool history = args.Contains("history");
			Control container;
			Action<string> show;
			Action<string, int> preview = null;
			if (single)
			{
				var c = new Valvavel.Components.ElsterControl20.ElsterContainer { Dock = DockStyle.Fill };
				c.SetDataPath(dataPath);
				c.SetAppId(appId);
				container = c;
				show = s => { if (s == "history") c.ShowHistory(); else c.ShowOutbox(); };
			}
			else
			{
				var c = new Valvavel.Components.ElsterControl20.ElsterTabContainer { Dock = DockStyle.Fill };
				c.SetDataPath(dataPath);
				c.SetAppId(appId);
				container = c;
				show = s => { if (s == "history") c.ShowHistory(); else c.ShowOutbox(); };
				preview = c.PrintPreview;
			}
			var run = new StepRunner("ELSTER 2.0", container) { Tab = show, Preview = preview };
			run.Run(history ? "history" : "outbox", args.Where(a => a != "tab" && a != "single" && a != "outbox" && a != "history"));
			return 0;
		}

		/// <summary>The host application runs in German (month names of the periods, dates).</summary>
		private static void GermanHost()
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("de-DE");
			Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = CultureInfo.DefaultThreadCurrentCulture;
		}

		/// <summary>Shows the panel in a host window of a fixed size, does the steps 1.5 s apart, then closes after AutoCloseSeconds.</summary>
		private sealed class StepRunner
		{
			private readonly Queue<string> _steps = new Queue<string>();
			private int _waited;

			public StepRunner(string title, Control panel)
			{
				Form = new Form { Text = title, ClientSize = new Size(1000, 640), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };
				Form.Controls.Add(panel);
			}

			public Form Form { get; }
			public Action<string> Tab { get; set; }
			/// <summary>The host's print preview of a case (ElsterTabContainer20.PrintPreview: GUID, parent window).</summary>
			public Action<string, int> Preview { get; set; }

			public void Run(string first, IEnumerable<string> steps)
			{
				// the host shows the outbox first; another tab is chosen once the outbox has loaded
				if (first != "outbox")
					_steps.Enqueue("tab:" + first);
				foreach (string step in steps)
					_steps.Enqueue(step);
				Form.Shown += (s, e) =>
				{
					Tab("outbox");
					After(1500, Next);
				};
				Application.Run(Form);
			}

			/// <summary>A one-shot timer of its own: a step that opens a modal dialog keeps its timer busy, the next step needs another.</summary>
			private static void After(int milliseconds, Action action)
			{
				var timer = new Timer { Interval = milliseconds };
				timer.Tick += (o, a) =>
				{
					timer.Stop();
					timer.Dispose();
					action();
				};
				timer.Start();
			}

			private void Next()
			{
				GridEX grid = Visible<GridEX>().FirstOrDefault();
				// the lists load in the background: wait for them (at most 20 s)
				if ((grid == null || grid.DataSource == null || !grid.Enabled) && _waited++ < 40 && Application.OpenForms.Count == 1)
				{
					After(500, Next);
					return;
				}
				_waited = 0;
				if (_steps.Count == 0)
				{
					PrintList();
					int autoClose = int.Parse(Installation.Setting("AutoCloseSeconds") ?? "0");
					if (autoClose > 0)
						After(autoClose * 1000, CloseTopmost);
					return;
				}
				string step = _steps.Dequeue();
				After(1500, Next);
				Console.WriteLine("> " + step);
				Do(step);
				PrintList();
			}

			/// <summary>Closes the topmost window; a modal dialog returns to the step that opened it.</summary>
			private static void CloseTopmost()
			{
				Form last = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
				if (last == null)
					return;
				After(1000, CloseTopmost);
				last.Close();
			}

			private void Do(string step)
			{
				string[] part = step.Split(new[] { ':' }, 2);
				string value = part.Length > 1 ? part[1] : string.Empty;
				GridEX grid = Visible<GridEX>().FirstOrDefault();
				switch (part[0])
				{
					case "click":
						Button button = Visible<Button>().LastOrDefault(b => b.Text.Replace("&", "") == value);
						if (button == null)
							Console.WriteLine("keine Schaltfläche " + value);
						button?.PerformClick();
						break;
					case "tick":
						CheckBox box = Visible<CheckBox>().LastOrDefault(b => b.Text.Replace("&", "").StartsWith(value, StringComparison.Ordinal));
						if (box != null)
							box.Checked = !box.Checked;
						break;
					case "cell":
						string[] cell = value.Split(':');
						grid.ClickCell(grid.GetRows()[int.Parse(cell[0])], cell[1]);
						break;
					case "header":
						grid.ClickColumnHeader(value);
						break;
					case "drag":
						string[] drag = value.Split(':');
						grid.DragColumn(drag[0], int.Parse(drag[1]), int.Parse(drag[2]));
						break;
					case "filter":
						string[] filter = value.Split(new[] { '=' }, 2);
						Visible<FilterOneControl>().First(f => f.Name == filter[0]).SelectedValue = filter[1];
						break;
					case "menu":
						// the open menu runs this step in its loop: the item is chosen with the keys (Down to it, Enter), which
						// close the menu and click the item as a user's choice does
						int item = grid.ContextMenu.MenuItems.Cast<MenuItem>().ToList().FindIndex(m => m.Text == value);
						foreach (Keys key in Enumerable.Repeat(Keys.Down, item + 1).Concat(new[] { Keys.Enter }))
						{
							Message down = Message.Create(grid.Handle, 0x100, (IntPtr)key, IntPtr.Zero);
							grid.PreProcessMessage(ref down);
						}
						break;
					case "tab":
						Tab(value);
						break;
					case "preview":
						if (Preview == null)
							goto default;
						Preview(Convert.ToString(((System.Data.DataRowView)grid.GetRows()[int.Parse(value)].DataRow)["Guid"]), (int)Form.Handle);
						break;
					case "shot":
						using (Process import = Process.Start("import", "-window root " + value))
							import.WaitForExit();
						break;
					default:
						Console.WriteLine("unbekannter Schritt " + step);
						break;
				}
			}

			private void PrintList()
			{
				GridEX grid = Visible<GridEX>().FirstOrDefault();
				if (grid == null)
					return;
				foreach (GridEXRow row in grid.GetRows())
				{
					Console.WriteLine("  [{0}] {1}", row.IsChecked ? "x" : " ", string.Join(" | ",
						new[] { "Status", "Company", "TaxTypeText", "Period", "User", "DeliverDate", "Actions" }.Select(k => Text(grid, row, k))));
				}
				Console.WriteLine("  ({0} Zeilen)", grid.GetRows().Length);
			}

			private static string Text(GridEX grid, GridEXRow row, string key)
			{
				GridEXColumn column = grid.RootTable.Columns[key];
				string text = row.Cells[key].Text;
				if (column != null && column.HasValueList)
				{
					var view = (System.Data.DataRowView)row.DataRow;
					return column.ValueList.Find(view[column.DataMember])?.Text ?? text;
				}
				return text;
			}

			private static IEnumerable<T> Visible<T>() where T : Control
			{
				return Application.OpenForms.Cast<Form>().Where(f => f.Visible).SelectMany(f => All(f)).OfType<T>().Where(c => c.Visible && c.Parent != null && VisibleUp(c));
			}

			private static bool VisibleUp(Control c)
			{
				for (; c != null; c = c.Parent)
					if (!c.Visible)
						return false;
				return true;
			}

			private static IEnumerable<Control> All(Control parent)
			{
				foreach (Control c in parent.Controls)
				{
					yield return c;
					foreach (Control child in All(c))
						yield return child;
				}
			}
		}
	}
}
