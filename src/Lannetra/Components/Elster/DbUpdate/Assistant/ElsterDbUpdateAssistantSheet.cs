/*
 * Runs the ELSTER database update wizard as a modal dialog, coordinated through marker files in
 * the data folder. UpdateRunning.txt acts as a lock: StartDbUpdateAssi refuses to open the wizard
 * while it exists, otherwise creates it before showing the pages, and the closing handler deletes
 * it. A dbuFailed file limits the wizard to the result page.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Lannetra.Components.Elster.DbUtilities;
using Tallatix.WizardFramework;

namespace Lannetra.Components.Elster.DbUpdate.Assistant
{
	public class ElsterDbUpdateAssistantSheet : WizardFormDPI
	{
		internal string _dataPath;

		private IContainer components;

		public string DataPath
		{
			get
			{
				return _dataPath;
			}
			// The setter reads ProgramId, so set ProgramId before DataPath.
			set
			{
				_dataPath = ElsterDatabasePath.ValidElsterDatabasePath(value, ProgramId);
			}
		}

		public string AppId { get; set; }

		public string ProgramId { get; set; }

		public bool OnlyPageResult { get; set; }

		public ElsterDbUpdateAssistantPageWelcome PageWelcome { get; private set; }

		public ElsterDbUpdateAssistantPageUpdate PageUpdate { get; private set; }

		public ElsterDbUpdateAssistantPageResult PageResult { get; private set; }

		public ElsterDbUpdateAssistantSheet()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Returns false only when no data path is set, and returns true both when an update is
		/// already running and after the wizard closes.
		/// </summary>
		public bool StartDbUpdateAssi()
		{
			if (string.IsNullOrEmpty(_dataPath))
			{
				return false;
			}
			SetButtonVisibility(Buttons.BtnHelp, isVisible: false);
			string strFileName = "UpdateRunning.txt";
			string strFilePath = Path.Combine(_dataPath, strFileName);
			if (File.Exists(strFilePath))
			{
				MessageBox.Show("Es wird gerade ein Update Ihrer ELSTER Datenbank durchgeführt. Sobald dieses erfolgreich durchgeführt wurde, können Sie wie gewohnt mit ELSTER weiterarbeiten.");
				return true;
			}
			File.WriteAllText(strFilePath, "Update running");
			SetButtonState(Buttons.BtnCancel, disabled: false);
			SetButtonState(Buttons.BtnBack, disabled: false);
			InitializePages();
			// Subscribed before ShowDialog so that closing the wizard deletes the lock file.
			FormClosing += OnAssistantSheetClosing;
			PerformDPIAdaption();
			Select(0);
			ShowDialog();
			return true;
		}

		private void InitializePages()
		{
			PageWelcome = new ElsterDbUpdateAssistantPageWelcome();
			PageUpdate = new ElsterDbUpdateAssistantPageUpdate();
			PageResult = new ElsterDbUpdateAssistantPageResult();
			PageWelcome.Initialize();
			// The update page gets the result page, and the result page gets this sheet.
			PageUpdate.Initialize(_dataPath, AppId, PageResult);
			PageResult.Initialize(this);
			if (File.Exists(Path.Combine(DataPath, "dbuFailed")))
			{
				OnlyPageResult = true;
			}
			else
			{
				OnlyPageResult = false;
			}
			try
			{
				if (!OnlyPageResult)
				{
					Add(PageWelcome.Title, PageWelcome);
					Add(PageUpdate.Title, PageUpdate);
				}
				Add(PageResult.Title, PageResult);
			}
			catch
			{
				// Disposes all three pages, whether they were added or not, then rethrows.
				PageWelcome.Dispose();
				PageUpdate.Dispose();
				PageResult.Dispose();
				throw;
			}
		}

		private void OnAssistantSheetClosing(object sender, FormClosingEventArgs e)
		{
			string filename = "UpdateRunning.txt";
			string fileName = Path.Combine(_dataPath, filename);
			// After a support request has finished or failed, the close goes ahead without further
			// checks.
			if (File.Exists(Path.Combine(DataPath, "DasiAnfordernDone")) || File.Exists(Path.Combine(DataPath, "DasiAnfordernFailed")))
			{
				RemoveFileIfExisting(fileName);
				return;
			}
			// After a failed update, an invalid non-empty mail address blocks closing. With an
			// empty address the DasiAnfordern dialog may be offered, and a result of 101 from it
			// also keeps the wizard open.
			if (PageResult != null && !PageResult.updateSucceeded)
			{
				bool mail = PageResult.MailIsEmpty();
				if (!PageResult.Validate() && !mail)
				{
					new InvalidMailTaskDialog().Show();
					e.Cancel = true;
					RemoveFileIfExisting(fileName);
					return;
				}
				if (mail && (!File.Exists(Path.Combine(DataPath, "DasiAnfordernFailed")) || !File.Exists(Path.Combine(DataPath, "DasiAnfordernSucceeded"))) && new DasiAnfordernTaskDialog().Show() == 101)
				{
					e.Cancel = true;
					RemoveFileIfExisting(fileName);
					return;
				}
			}
			RemoveFileIfExisting(fileName);
		}

		private static void RemoveFileIfExisting(string pathFile)
		{
			if (File.Exists(pathFile))
			{
				File.Delete(pathFile);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			AutoScaleDimensions = new System.Drawing.SizeF(120f, 120f);
			ClientSize = new System.Drawing.Size(980, 621);
			ControlBox = false;
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
			base.Mode = Mode.Wizard97;
			Name = "ElsterDbUpdateAssistantSheet";
			Text = "ELSTER Datenbank Update";
			ResumeLayout(performLayout: false);
		}
	}
}
