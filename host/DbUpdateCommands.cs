using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Lannetra.Components.Elster.DataServer;
using static Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations;
using Lannetra.Components.Elster.DbUpdate.Assistant;
using Lannetra.Components.Elster.LstbStateChecker;
using Tallatix.WizardFramework;
using DataServerProvider = Lannetra.Components.Elster.DataProvider.DataServerProvider;

namespace ElsterHost
{
	/// <summary>
	/// The update assistant that takes the old Elster.sdb over into Magpie.sdb, as the ELSTER panels start it,
	/// and the LStB state check on the Magpie database. With --auto the host clicks through the windows
	/// itself (Weiter, Fertig stellen, the default button of a task dialog, OK) after MS milliseconds each.
	/// </summary>
	internal static class DbUpdateCommands
	{
		[Command("dbupdate", "dbupdate [DATAPATH] [APPID] [--auto [MS]]   job 10: update the old ELSTER database into Magpie.sdb with the assistant")]
		private static int DbUpdate(string[] args)
		{
			string[] plain = args.TakeWhile(a => a != "--auto").ToArray();
			StartAutoClicker(args);
			var assistant = new ElsterDbUpdateAssistant
			{
				DataPath = plain.Length > 0 ? Path.GetFullPath(plain[0]) : Installation.FolderSetting("DataPath"),
				AppId = plain.Length > 1 ? plain[1] : Installation.Setting("AppId")
			};
			bool usable = assistant.StartElsterDbUpdate(IntPtr.Zero);
			string elsterPath = Path.Combine(assistant.DataPath, "Elster");
			Console.WriteLine("ELSTER Datenbank nutzbar: " + (usable ? "ja" : "nein"));
			foreach (string marker in new[] { "dbuDone", "Elster._sdbDeprecated", "dbuFailed", "Magpie.sdb", "Elster.sdb" })
			{
				Console.WriteLine(marker + ": " + (File.Exists(Path.Combine(elsterPath, marker)) ? "vorhanden" : "-"));
			}
			return usable ? 0 : 1;
		}

		[Command("lstb-check", "lstb-check [--first-run] [--dismiss] [--auto [MS]]   job 11: set back accepted LStB cases whose protocol says 'not yet processed', show the notice")]
		private static int LstbCheck(string[] args)
		{
			StartAutoClicker(args);
			if (args.Contains("--first-run"))
			{
				// What the installation of the version that brings the check leaves: the check has not run yet.
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Tallatix\Elektronische Steueranmeldung\Optionen", true))
				{
					key?.DeleteValue("ShowLstbHasWrongStates", false);
				}
			}
			IDataServer server = DataServerProvider.GetInitializedDataServer(Installation.FolderSetting("DataPath"), Installation.Setting("AppId"));
			var checker = new LstbStateChecker();
			checker.Init(server);
			if (args.Contains("--dismiss"))
			{
				checker.DeactivateChecker();
				Console.WriteLine("Hinweis wird nicht mehr angezeigt.");
				return 0;
			}
			Console.WriteLine("Zurückgesetzt: " + (checker.CheckTaxCases() ? "ja" : "nein"));
			foreach (var taxCase in server.GetProminentTaxDataFieldList().Where(c => checker.IsLstbStateErrorCase(Guid.Parse(c.Guid))))
			{
				Console.WriteLine(taxCase.Guid + " " + taxCase.TaxType + " " + taxCase.Status + " " + taxCase.Firma1);
			}
			if (checker.NeedToShowNotification)
			{
				checker.ShowNotification(IntPtr.Zero, true);
				Console.WriteLine("Hinweis angezeigt.");
			}
			return 0;
		}

		[Command("lstb-protocol", "lstb-protocol GUID FILE   job 11: store the protocol that the transmission program fetched for a case")]
		private static int LstbProtocol(string[] args)
		{
			IDataServer server = DataServerProvider.GetInitializedDataServer(Installation.FolderSetting("DataPath"), Installation.Setting("AppId"));
			server.SetSingleTaxDataField(args[0], "Protocol", File.ReadAllText(args[1]), out ErrorCode errCode, out string errorText);
			Console.WriteLine(errCode == ErrorCode.NoError ? "Protokoll gespeichert." : errCode + ": " + errorText);
			return errCode == ErrorCode.NoError ? 0 : 1;
		}

		/// <summary>
		/// With --auto [MS]: every MS milliseconds (default 500) the open wizard is moved on (Weiter, else
		/// Fertig stellen) and any other open dialog is closed with its default button.
		/// </summary>
		private static void StartAutoClicker(string[] args)
		{
			int index = Array.IndexOf(args, "--auto");
			if (index < 0)
				return;
			int delay;
			if (index + 1 >= args.Length || !int.TryParse(args[index + 1], out delay))
				delay = 500;
			var timer = new Timer { Interval = delay };
			timer.Tick += (s, e) =>
			{
				var forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
				// A dialog in front of the wizard first: its default button.
				Form dialog = forms.LastOrDefault(f => !(f is WizardFormDPI) && f.AcceptButton != null);
				if (dialog != null)
				{
					Click(dialog, dialog.AcceptButton as Button);
					return;
				}
				foreach (Form wizard in forms.OfType<WizardFormDPI>())
				{
					Control next = wizard.Controls.Find("btnNext", true).FirstOrDefault();
					Control finish = wizard.Controls.Find("btnFinish", true).FirstOrDefault();
					Control target = next != null && next.Enabled ? next : finish != null && finish.Enabled ? finish : null;
					Click(wizard, target as Button);
				}
			};
			timer.Start();
		}

		/// <summary>
		/// Clicks after the timer's tick has returned: a click may open a modal window of its own.
		/// </summary>
		private static void Click(Form form, Button button)
		{
			if (button != null)
				form.BeginInvoke(new Action(button.PerformClick));
		}
	}
}
