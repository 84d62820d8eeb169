/*
 * Builds a fresh WinForms dialog on each Show from the protected fields that a subclass fills, and
 * runs it modally. The layout is a two-column table: the icon sits on the left, and the texts,
 * radio buttons, button row and footer sit on the right. Each button keeps its id in its Tag, and
 * a click copies that id into the form's Tag and closes the form, where Show reads it back.
 * WireCallback hooks the optional callback to the form's events so that the callback can stop a
 * button from closing the dialog. The form is disposed after every call, and VerificationChecked
 * is refreshed as it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lannetra.Components.GenerableTaskDialog
{
	/// <summary>
	/// Base of the generated task dialogs: a subclass sets the texts, buttons and icons in its fields, Show
	/// opens them as a modal WinForms dialog and returns the id of the button the user chose (the id of a
	/// custom button, or 1 OK, 2 Cancel, 4 Retry, 6 Yes, 7 No, 8 Close).
	/// </summary>
	public class TaskDialogBase
	{
		protected string windowTitle;
		protected string mainInstruction;
		protected string content;
		protected string verificationText;
		protected string expandedInformation;
		protected string expandedControlText;
		protected string collapsedControlText;
		protected string footer;
		protected TaskDialogUnsafeNativeMethods.TASKDIALOG_FLAGS flags;
		protected TaskDialogCommonButtons commonButtons;
		protected NativeDialogButton[] buttonArray;
		protected NativeDialogButton[] radioButtonArray;
		/// <summary>
		/// Matched against button ids, not positions. When no button has this id, the leftmost
		/// button becomes the accept button.
		/// </summary>
		protected int defaultButton;
		protected int defaultRadioButton;
		protected uint width;
		protected ETaskDialogIcon mainIcon;
		protected ETaskDialogIcon footerIcon;
		/// <summary>
		/// Only a TaskDialogCallback delegate is used. Any other object leaves the dialog without
		/// notifications.
		/// </summary>
		protected object callback;
		protected object callbackData;

		public Icon CustomMainIcon { get; set; }

		public Icon CustomFooterIcon { get; set; }

		/// <summary>
		/// The state of the verification check box after the last Show.
		/// </summary>
		public bool VerificationChecked { get; private set; }

		public int Show()
		{
			return Show(null);
		}

		public int Show(IWin32Window owner)
		{
			using (Form form = CreateForm())
			{
				form.ShowDialog(owner);
				// A close without a button click, such as the title-bar X, leaves Tag unset, so
				// Show returns 2 (Cancel).
				return form.Tag is int id ? id : 2;
			}
		}

		private Form CreateForm()
		{
			var form = new Form
			{
				Text = windowTitle,
				FormBorderStyle = FormBorderStyle.FixedDialog,
				MaximizeBox = false,
				MinimizeBox = false,
				ShowInTaskbar = false,
				StartPosition = FormStartPosition.CenterParent,
				AutoSize = true,
				AutoSizeMode = AutoSizeMode.GrowAndShrink,
				BackColor = SystemColors.Window,
				Name = "TaskDialog"
			};
			// A width of zero falls back to 420 pixels. Labels wrap at this width, and the footer
			// may be up to 60 pixels wider.
			int textWidth = width > 0 ? (int)width : 420;
			var layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Padding = new Padding(10) };
			// A custom icon takes precedence over mainIcon. With neither, no picture is added and
			// column 0 stays empty.
			Icon icon = CustomMainIcon ?? SystemIconOf(mainIcon);
			if (icon != null)
			{
				layout.Controls.Add(new PictureBox { Image = icon.ToBitmap(), Size = new Size(36, 36), SizeMode = PictureBoxSizeMode.CenterImage }, 0, 0);
			}
			var texts = new TableLayoutPanel { AutoSize = true, ColumnCount = 1, MaximumSize = new Size(textWidth + 10, 0) };
			AddText(texts, mainInstruction, new Font(form.Font.FontFamily, form.Font.Size * 1.3f), Color.DarkBlue, textWidth);
			AddText(texts, content, form.Font, SystemColors.ControlText, textWidth);
			AddText(texts, expandedInformation, form.Font, SystemColors.ControlText, textWidth);
			// Each radio button keeps its id in Tag for the callback. Only the one whose id equals
			// defaultRadioButton starts checked.
			foreach (NativeDialogButton radio in radioButtonArray ?? new NativeDialogButton[0])
			{
				texts.Controls.Add(new RadioButton { Text = radio.Text, AutoSize = true, Checked = radio.Id == defaultRadioButton, Tag = radio.Id });
			}
			layout.Controls.Add(texts, 1, 0);
			form.Controls.Add(layout);

			var buttons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, WrapContents = false, Dock = DockStyle.Fill, Padding = new Padding(8), BackColor = SystemColors.Control };
			CheckBox verification = null;
			if (!string.IsNullOrEmpty(verificationText))
			{
				verification = new CheckBox { Text = verificationText, AutoSize = true };
			}
			// Right to left: the common buttons come last, as in a Windows task dialog.
			AddCommonButton(form, buttons, TaskDialogCommonButtons.Close, 8, "Schließen");
			AddCommonButton(form, buttons, TaskDialogCommonButtons.Cancel, 2, "Abbrechen");
			AddCommonButton(form, buttons, TaskDialogCommonButtons.Retry, 4, "Wiederholen");
			AddCommonButton(form, buttons, TaskDialogCommonButtons.No, 7, "Nein");
			AddCommonButton(form, buttons, TaskDialogCommonButtons.Yes, 6, "Ja");
			AddCommonButton(form, buttons, TaskDialogCommonButtons.Ok, 1, "OK");
			// Custom buttons are added from last to first, so in the right-to-left row they read
			// left to right in array order, to the left of the common buttons.
			NativeDialogButton[] custom = buttonArray ?? new NativeDialogButton[0];
			for (int i = custom.Length - 1; i >= 0; i--)
			{
				AddButton(form, buttons, custom[i].Id, custom[i].Text);
			}
			// With no common or custom buttons, a plain OK with id 1 is added, so there is always
			// a button that closes the dialog.
			if (buttons.Controls.Count == 0)
			{
				AddButton(form, buttons, 1, "OK");
			}
			if (verification != null)
			{
				// Added last, so the check box sits at the far left of the button row.
				buttons.Controls.Add(verification);
			}
			layout.Controls.Add(buttons, 1, 1);
			if (!string.IsNullOrEmpty(footer))
			{
				layout.Controls.Add(new Label { Text = footer, AutoSize = true, Padding = new Padding(10), MaximumSize = new Size(textWidth + 60, 0) }, 1, 2);
			}

			// The default button is the one given, else the leftmost one.
			Button accept = null;
			Button leftmost = null;
			// Controls are visited in the order they were added, which is right to left on screen,
			// so the last Button seen is the leftmost one. With Yes and No and defaultButton 0,
			// Yes is accepted; with defaultButton 7, No is accepted.
			foreach (Control control in buttons.Controls)
			{
				if (control is Button button)
				{
					leftmost = button;
					if ((int)button.Tag == defaultButton)
					{
						accept = button;
					}
				}
			}
			form.AcceptButton = accept ?? leftmost;
			form.FormClosed += (s, e) =>
			{
				// Stays false when verificationText is empty, because then no check box exists.
				VerificationChecked = verification != null && verification.Checked;
			};
			WireCallback(form);
			return form;
		}

		private void AddCommonButton(Form form, Control parent, TaskDialogCommonButtons button, int id, string text)
		{
			// commonButtons is a flag set, and a button is added only when its bit is set.
			if ((commonButtons & button) != 0)
			{
				AddButton(form, parent, id, text);
			}
		}

		private static void AddButton(Form form, Control parent, int id, string text)
		{
			var button = new Button { Text = text, Tag = id, AutoSize = true, MinimumSize = new Size(90, 28) };
			button.Click += (s, e) =>
			{
				// Tag is set before Close so that the FormClosing handler and Show can read which
				// button was used.
				form.Tag = id;
				form.Close();
			};
			parent.Controls.Add(button);
		}

		private static void AddText(Control parent, string text, Font font, Color color, int textWidth)
		{
			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			// A zero height in MaximumSize leaves the height open, so the AutoSize label wraps at
			// textWidth and grows downward.
			parent.Controls.Add(new Label { Text = text, Font = font, ForeColor = color, AutoSize = true, MaximumSize = new Size(textWidth, 0), Margin = new Padding(3, 3, 3, 9) });
		}

		private static Icon SystemIconOf(ETaskDialogIcon icon)
		{
			switch (icon)
			{
				case ETaskDialogIcon.Warning:
					return SystemIcons.Warning;
				case ETaskDialogIcon.Error:
					return SystemIcons.Error;
				case ETaskDialogIcon.Information:
					return SystemIcons.Information;
				default:
					return null;
			}
		}

		/// <summary>The product's icon for a dialog.</summary>
		protected static Icon GetDatenschutzIcon(AllIcons icon)
		{
			return SystemIcons.Shield;
		}

		/// <summary>
		/// Reports the dialog's notifications to callback (a TaskDialogCallback): Created when it is shown,
		/// RadioButtonClicked, VerificationBoxStateChanged, and ButtonClicked before a button closes it (the
		/// callback returning true keeps the dialog open).
		/// </summary>
		private void WireCallback(Form form)
		{
			var notify = callback as TaskDialogCallback;
			if (notify == null)
			{
				return;
			}
			var active = new ActiveTaskDialog(form);
			form.Shown += (s, e) => notify(active, new TaskDialogNotificationArgs { Notification = ActiveTaskDialogNotification.Created }, callbackData);
			form.FormClosing += (s, e) =>
			{
				// Only button closes carry an int Tag, so closing by the title bar sends no
				// ButtonClicked. When the callback returns true, Tag is cleared and the close is
				// cancelled.
				if (form.Tag is int id && notify(active, new TaskDialogNotificationArgs { Notification = ActiveTaskDialogNotification.ButtonClicked, ButtonId = id }, callbackData))
				{
					form.Tag = null;
					e.Cancel = true;
				}
			};
			foreach (Control control in ActiveTaskDialog.AllControls(form))
			{
				if (control is RadioButton radio)
				{
					radio.CheckedChanged += (s, e) =>
					{
						// CheckedChanged also fires on the button that loses its check. This test
						// keeps it to one notification per selection.
						if (radio.Checked)
						{
							notify(active, new TaskDialogNotificationArgs { Notification = ActiveTaskDialogNotification.RadioButtonClicked, ButtonId = (int)radio.Tag }, callbackData);
						}
					};
				}
				else if (control is CheckBox box)
				{
					box.CheckedChanged += (s, e) => notify(active, new TaskDialogNotificationArgs { Notification = ActiveTaskDialogNotification.VerificationBoxStateChanged, VerificationFlagChecked = box.Checked }, callbackData);
				}
			}
		}
	}
}
