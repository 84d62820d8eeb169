using System;
using System.Drawing;
using System.Windows.Forms;
using Tallatix.WizardFramework;

namespace Lannetra.Components.Elster.DbUpdate.Assistant
{
	/// <summary>
	/// Runs the update of the old ELSTER database into the Magpie database (ElsterDbUpdate) as soon as it is
	/// shown, with its progress, and hands the outcome to the result page. Weiter is offered when it is done.
	/// </summary>
	public class ElsterDbUpdateAssistantPageUpdate : ElsterDbUpdateAssistantPageBase
	{
		private ProgressBar progressBarUpdate;

		private Label labelState;

		private string _dataPath;

		private string _appId;

		private ElsterDbUpdateAssistantPageResult _pageResult;

		private bool _updateStarted;

		public ElsterDbUpdateAssistantPageUpdate()
		{
			InitializeComponent();
		}

		public void Initialize(string dataPath, string appId, ElsterDbUpdateAssistantPageResult pageResult)
		{
			_dataPath = dataPath;
			_appId = appId;
			_pageResult = pageResult;
		}

		protected internal override void OnPageActivated()
		{
			if (_updateStarted)
			{
				// The update runs once; coming back here only offers to go on.
				SetButtonEnabledFlag(Buttons.BtnBack | Buttons.BtnCancel, false, true);
				return;
			}
			SetButtonEnabledFlag(Buttons.BtnBack | Buttons.BtnNext | Buttons.BtnCancel, false, true);
			// Runs after the page has been drawn.
			BeginInvoke(new Action(RunUpdate));
		}

		private void RunUpdate()
		{
			_updateStarted = true;
			labelState.Text = "Das Update der ELSTER Datenbank wird durchgeführt. Bitte warten ...";
			labelState.Refresh();
			var update = new ElsterDbUpdate { DataPath = _dataPath, AppId = _appId };
			bool succeeded = update.StartDbUpdateToMagpie(progressBarUpdate);
			if (succeeded)
			{
				update.FinishDbUpdateToMagpie();
				progressBarUpdate.Value = progressBarUpdate.Maximum;
			}
			_pageResult.SetResult(succeeded);
			labelState.Text = succeeded
				? "Das Update wurde abgeschlossen. Klicken Sie auf \"Weiter\"."
				: "Das Update konnte nicht durchgeführt werden. Klicken Sie auf \"Weiter\".";
			SetButtonEnabledFlag(Buttons.BtnNext, true, true);
		}

		private void InitializeComponent()
		{
			progressBarUpdate = new ProgressBar();
			labelState = new Label();
			SuspendLayout();
			labelTitle.Text = "Update";
			labelSubtitle.Text = "Ihre ELSTER Datenbank wird aktualisiert";
			progressBarUpdate.Location = new Point(37, 172);
			progressBarUpdate.Name = "progressBarUpdate";
			progressBarUpdate.Size = new Size(531, 23);
			labelState.Location = new Point(37, 210);
			labelState.Name = "labelState";
			labelState.Size = new Size(531, 60);
			Controls.Add(progressBarUpdate);
			Controls.Add(labelState);
			Name = "ElsterDbUpdateAssistantPageUpdate";
			ResumeLayout(false);
		}
	}
}
