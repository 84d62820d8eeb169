using System.Drawing;
using System.Windows.Forms;

namespace Tallatix.WizardFramework
{
	/// <summary>
	/// A page of a wizard form with a header of title and subtitle.
	/// </summary>
	public class HeaderWizardPage : UserControl
	{
		protected Label labelTitle;

		protected Label labelSubtitle;

		public HeaderWizardPage()
		{
			labelTitle = new Label();
			labelSubtitle = new Label();
			var header = new Panel { Dock = DockStyle.Top, Height = 60, BackColor = SystemColors.Window, Name = "panelHeader" };
			SuspendLayout();
			labelTitle.AutoSize = true;
			labelTitle.Font = new Font(Font, FontStyle.Bold);
			labelTitle.Location = new Point(10, 5);
			labelTitle.Name = "labelTitle";
			labelSubtitle.AutoSize = true;
			labelSubtitle.Location = new Point(10, 29);
			labelSubtitle.Name = "labelSubtitle";
			labelTitle.BackColor = SystemColors.Window;
			labelSubtitle.BackColor = SystemColors.Window;
			// Wizard 97: a white header band with title and subtitle above the page's body.
			Controls.Add(labelTitle);
			Controls.Add(labelSubtitle);
			Controls.Add(header);
			ResumeLayout(false);
		}

		/// <summary>
		/// The title of the page, shown in its header.
		/// </summary>
		public string Title
		{
			get { return labelTitle.Text; }
			set { labelTitle.Text = value; }
		}

		/// <summary>
		/// The wizard form that shows this page; set by WizardFormDPI.Add.
		/// </summary>
		public WizardFormDPI Wizard { get; internal set; }

		/// <summary>
		/// Enables or disables buttons of the wizard while this page is shown, and shows or hides them.
		/// </summary>
		public void SetButtonEnabledFlag(Buttons buttons, bool enabled, bool visible)
		{
			if (Wizard == null)
			{
				return;
			}
			Wizard.SetButtonState(buttons, disabled: !enabled);
			Wizard.SetButtonVisibility(buttons, isVisible: visible);
		}

		/// <summary>
		/// Called by the wizard each time the page becomes the shown one.
		/// </summary>
		protected internal virtual void OnPageActivated()
		{
		}
	}
}
