/*
 * Tests ElsterDbUpdateAssistant, which takes an old Elster.sdb in the data folder's Elster
 * subfolder over into Magpie.sdb. Each test gets a new temporary data folder and may fill an old
 * database through the old DataServer. It then runs the assistant with a timer that clicks through
 * the wizard and its dialogs. Afterwards it checks the marker files (dbuDone, dbuFailed,
 * Elster._sdbDeprecated, UpdateRunning.txt) and reads the new database through the Magpie data
 * server. The "DataServer" collection keeps these tests from running alongside others in that
 * collection.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.DbUpdate.Assistant;
using Lannetra.Components.GenerableTaskDialog;
using Tallatix.Elster.DataServer;
using Tallatix.WizardFramework;
using Xunit;
using DataServer = Tallatix.Elster.DataServer.DataServer;
using MagpieProvider = Lannetra.Components.Elster.DataProvider.DataServerProvider;

namespace ElsterTests
{
	/// <summary>
	/// The update assistant takes a data folder's Elster.sdb over into Magpie.sdb, as the ELSTER panels start it.
	/// A timer plays the user: Weiter, Fertig stellen, and the default button of a dialog in front.
	/// </summary>
	[Collection("DataServer")]
	public class DbUpdateTests : IDisposable
	{
		private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "ElsterDbUpdateTest" + Guid.NewGuid().ToString("N"));

		public DbUpdateTests()
		{
			ElsterInstallation.Ensure();
			Directory.CreateDirectory(_dataPath);
		}

		public void Dispose()
		{
			Directory.Delete(_dataPath, true);
		}

		private string Elster(string file) => Path.Combine(_dataPath, "Elster", file);

		/// <summary>
		/// StartElsterDbUpdate returns only when the assistant ends, and the timer ticks on the UI
		/// thread meanwhile. On each tick, a visible non-wizard form with a default button wins:
		/// onDialog sees it, then that button is clicked. Otherwise each wizard is passed to
		/// onWizard, and then Next is clicked, or Finish if Next is disabled, or nothing.
		/// BeginInvoke posts the click, so a dialog it opens runs after the tick handler has
		/// returned. Disposing the timer stops the clicking once the assistant is done.
		/// </summary>
		private static bool RunAssistant(string dataPath, Action<WizardFormDPI> onWizard = null, Action<Form> onDialog = null)
		{
			using (var timer = new Timer { Interval = 100 })
			{
				timer.Tick += (s, e) =>
				{
					var forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
					// The last visible form in OpenForms is taken, so the dialog furthest in front
					// is answered first.
					Form dialog = forms.LastOrDefault(f => !(f is WizardFormDPI) && f.AcceptButton != null);
					if (dialog != null)
					{
						onDialog?.Invoke(dialog);
						dialog.BeginInvoke(new Action(((Button)dialog.AcceptButton).PerformClick));
						return;
					}
					foreach (WizardFormDPI wizard in forms.OfType<WizardFormDPI>())
					{
						onWizard?.Invoke(wizard);
						Control next = wizard.Controls.Find("btnNext", true).First();
						Control finish = wizard.Controls.Find("btnFinish", true).First();
						var target = (Button)(next.Enabled ? next : finish.Enabled ? finish : null);
						if (target != null)
							wizard.BeginInvoke(new Action(target.PerformClick));
					}
				};
				timer.Start();
				return new ElsterDbUpdateAssistant { DataPath = dataPath, AppId = "LG" }.StartElsterDbUpdate(IntPtr.Zero);
			}
		}

		[Fact]
		public void TheOldDatabaseIsTakenOverOnceWithItsCasesConfigurationAndSendQueue()
		{
			string lsta;
			using (DataServer old = OldDataServerTests.Open(_dataPath))
			{
				// The old database gets a configuration and two cases; the LStA case's GUID is
				// kept to find it in the taken-over configuration.
				old.SetData(DataProviderActionType.ActionSetDataAddChgConfig, string.Empty, out string guids, string.Empty, ElsterInstallation.Config, out Tallatix.Elster.DataServer.ErrorCode errCode, out string errorText);
				OldDataServerTests.Add(old, ElsterInstallation.TaxCase("UStVA", 3), out errCode);
				lsta = OldDataServerTests.Add(old, ElsterInstallation.TaxCase("LStA", 3), out errCode);
			}

			Assert.True(RunAssistant(_dataPath));

			// A successful update leaves dbuDone and renames Elster.sdb to Elster._sdbDeprecated,
			// so no Elster.sdb remains.
			Assert.True(File.Exists(Elster("dbuDone")));
			Assert.True(File.Exists(Elster("Elster._sdbDeprecated")));
			Assert.False(File.Exists(Elster("Elster.sdb")));
			using (var magpie = (MagpieDataServer)MagpieProvider.GetInitializedDataServer(_dataPath, "LG"))
			{
				Assert.Equal(2, magpie.GetProminentTaxDataFieldList().Count(c => c.Firma1 == "Muster GmbH"));
				magpie.GetData(Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations.DataProviderActionType.ActionGetDataFromConfig, string.Empty, out string guids, string.Empty, out string config);
				Assert.Contains("<DatenBereitsteller><Name>Muster GmbH</Name>", config);
				Assert.Contains("<GUID>" + lsta + "</GUID>", config);
			}

			// A second run must show no wizard and leave Magpie.sdb's write time unchanged, so a
			// finished update isn't repeated.
			DateTime done = File.GetLastWriteTimeUtc(Elster("Magpie.sdb"));
			bool wizardShown = false;
			Assert.True(RunAssistant(_dataPath, w => wizardShown = true));
			Assert.False(wizardShown);
			Assert.Equal(done, File.GetLastWriteTimeUtc(Elster("Magpie.sdb")));
		}

		[Fact]
		public void AfterAFailedUpdateOnlyTheResultPageIsShownAndTheDatabaseStaysUnusable()
		{
			using (DataServer old = OldDataServerTests.Open(_dataPath))
			{
				OldDataServerTests.Add(old, ElsterInstallation.TaxCase("UStVA", 6), out Tallatix.Elster.DataServer.ErrorCode errCode);
			}
			// The dbuFailed marker makes the assistant treat the folder as a failed update before
			// it starts.
			File.WriteAllText(Elster("dbuFailed"), "dbuFailed");
			int pages = 0;
			string[] inside = null;

			// Closing without an e-mail address asks whether to end without a support request: its buttons lie in the window.
			Assert.False(RunAssistant(_dataPath, w => pages = w.Pages.Count, d =>
			{
				Rectangle client = d.RectangleToScreen(d.ClientRectangle);
				inside = ActiveTaskDialog.AllControls(d).OfType<Button>().Where(b => client.Contains(b.RectangleToScreen(b.ClientRectangle))).Select(b => b.Text).ToArray();
			}));

			Assert.Equal(1, pages);
			Assert.Equal(new[] { "Assistent ohne Supportanfrage beenden", "E-Mailadresse erfassen" }, inside);
			// After the failure no Magpie.sdb is made, Elster.sdb is kept, and no
			// UpdateRunning.txt is left.
			Assert.False(File.Exists(Elster("Magpie.sdb")));
			Assert.True(File.Exists(Elster("Elster.sdb")));
			Assert.False(File.Exists(Elster("UpdateRunning.txt")));
		}

		[Fact]
		public void AFolderWithoutAnOldDatabaseNeedsNoUpdate()
		{
			bool wizardShown = false;

			// An empty data folder lets the assistant return true without a wizard and without
			// writing dbuDone.
			Assert.True(RunAssistant(_dataPath, w => wizardShown = true));

			Assert.False(wizardShown);
			Assert.False(File.Exists(Elster("dbuDone")));
		}
	}
}
