using System;
using System.Drawing;
using System.Net.Mail;
using System.Windows.Forms;
using Tallatix.WizardFramework;

namespace Lannetra.Components.Elster.DbUpdate.Assistant
{
	/// <summary>
	/// Shows the outcome of the update. After a failed update (also one of an earlier start, marked by
	/// dbuFailed) it asks for the e-mail address under which the support can request the data backup.
	/// </summary>
	public class ElsterDbUpdateAssistantPageResult : ElsterDbUpdateAssistantPageBase
	{
		/// <summary>
		/// True once the update has run through.
		/// </summary>
		public bool updateSucceeded;

		private ElsterDbUpdateAssistantSheet _sheet;

		private Label labelResult;

		private Label labelMail;

		private TextBox textBoxMail;

		public ElsterDbUpdateAssistantPageResult()
		{
			InitializeComponent();
		}

		public void Initialize(ElsterDbUpdateAssistantSheet sheet)
		{
			_sheet = sheet;
			SetResult(false);
		}

		/// <summary>
		/// Sets the outcome of the update and the texts that tell it.
		/// </summary>
		public void SetResult(bool succeeded)
		{
			updateSucceeded = succeeded;
			labelSubtitle.Text = succeeded ? "Das Update wurde erfolgreich durchgeführt" : "Das Update ist fehlgeschlagen";
			labelResult.Text = succeeded
				? "Ihre ELSTER Datenbank wurde aktualisiert. Sie können wie gewohnt mit ELSTER weiterarbeiten."
				: "Ihre ELSTER Datenbank konnte nicht aktualisiert werden. Die ELSTER Funktionen stehen bis zur Bearbeitung durch unseren Support nicht zur Verfügung.\n\nBitte erfassen Sie Ihre E-Mailadresse, damit unser Support Ihre Datensicherung anfordern kann.";
			labelMail.Visible = !succeeded;
			textBoxMail.Visible = !succeeded;
		}

		protected internal override void OnPageActivated()
		{
			// The update cannot be repeated from here.
			SetButtonEnabledFlag(Buttons.BtnBack | Buttons.BtnCancel, false, true);
		}

		/// <summary>
		/// The e-mail address entered for the support request.
		/// </summary>
		public string Mail
		{
			get { return textBoxMail.Text.Trim(); }
		}

		public bool MailIsEmpty()
		{
			return string.IsNullOrEmpty(Mail);
		}

		/// <summary>
		/// Checks the e-mail address entered.
		/// </summary>
		public new bool Validate()
		{
			try
			{
				return new MailAddress(Mail).Address == Mail && Mail.IndexOf('.', Mail.IndexOf('@')) > 0;
			}
			catch (FormatException)
			{
				return false;
			}
			catch (ArgumentException)
			{
				return false;
			}
		}

		private void InitializeComponent()
		{
			labelResult = new Label();
			labelMail = new Label();
			textBoxMail = new TextBox();
			SuspendLayout();
			labelTitle.Text = "Ergebnis";
			labelResult.Location = new Point(37, 172);
			labelResult.Name = "labelResult";
			labelResult.Size = new Size(531, 100);
			labelMail.AutoSize = true;
			labelMail.Location = new Point(37, 290);
			labelMail.Name = "labelMail";
			labelMail.Text = "E-Mailadresse:";
			textBoxMail.Location = new Point(160, 287);
			textBoxMail.Name = "textBoxMail";
			textBoxMail.Size = new Size(408, 23);
			Controls.Add(labelResult);
			Controls.Add(labelMail);
			Controls.Add(textBoxMail);
			Name = "ElsterDbUpdateAssistantPageResult";
			ResumeLayout(false);
		}
	}
}
