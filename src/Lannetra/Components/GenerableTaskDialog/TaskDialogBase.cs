using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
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
		protected int defaultButton;
		protected int defaultRadioButton;
		protected uint width;
		protected ETaskDialogIcon mainIcon;
		protected ETaskDialogIcon footerIcon;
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
				BackColor = SystemColors.Window,
				Name = "TaskDialog"
			};
			int textWidth = width > 0 ? (int)width : 420;
			const int left = 64;
			int y = 16;
			Icon icon = CustomMainIcon ?? SystemIconOf(mainIcon);
			if (icon != null)
			{
				form.Controls.Add(new PictureBox { Image = icon.ToBitmap(), Location = new Point(16, 14), Size = new Size(36, 36), SizeMode = PictureBoxSizeMode.CenterImage });
			}
			y = AddText(form, mainInstruction, new Font(form.Font.FontFamily, form.Font.Size * 1.3f), Color.DarkBlue, left, y, textWidth);
			y = AddText(form, content, form.Font, SystemColors.ControlText, left, y, textWidth);
			y = AddText(form, expandedInformation, form.Font, SystemColors.ControlText, left, y, textWidth);
			foreach (NativeDialogButton radio in radioButtonArray ?? new NativeDialogButton[0])
			{
				form.Controls.Add(new RadioButton { Text = radio.Text, AutoSize = true, Location = new Point(left, y), Checked = radio.Id == defaultRadioButton, Tag = radio.Id });
				y += 26;
			}
			int formWidth = left + textWidth + 16;

			// The button row: the custom buttons and the common buttons, right-aligned as in a Windows task
			// dialog; the verification check box on its left.
			var buttons = new List<Button>();
			foreach (NativeDialogButton button in buttonArray ?? new NativeDialogButton[0])
			{
				buttons.Add(CreateButton(form, button.Id, button.Text));
			}
			AddCommonButton(form, buttons, TaskDialogCommonButtons.Ok, 1, "OK");
			AddCommonButton(form, buttons, TaskDialogCommonButtons.Yes, 6, "Ja");
			AddCommonButton(form, buttons, TaskDialogCommonButtons.No, 7, "Nein");
			AddCommonButton(form, buttons, TaskDialogCommonButtons.Retry, 4, "Wiederholen");
			AddCommonButton(form, buttons, TaskDialogCommonButtons.Cancel, 2, "Abbrechen");
			AddCommonButton(form, buttons, TaskDialogCommonButtons.Close, 8, "Schließen");
			if (buttons.Count == 0)
			{
				buttons.Add(CreateButton(form, 1, "OK"));
			}
			var buttonBar = new Panel { BackColor = SystemColors.Control, Location = new Point(0, y + 8), Width = formWidth };
			int x = formWidth - 12;
			for (int i = buttons.Count - 1; i >= 0; i--)
			{
				x -= buttons[i].Width;
				buttons[i].Location = new Point(x, 10);
				buttonBar.Controls.Add(buttons[i]);
				x -= 8;
			}
			if (x < 16)
			{
				// Too many or too long buttons for one row: they go below each other.
				int rowY = 10;
				foreach (Button button in buttons)
				{
					button.Location = new Point(formWidth - 12 - button.Width, rowY);
					rowY += button.Height + 6;
				}
			}
			int barHeight = buttons.Max(b => b.Bottom) + 10;
			CheckBox verification = null;
			if (!string.IsNullOrEmpty(verificationText))
			{
				verification = new CheckBox { Text = verificationText, AutoSize = true, Location = new Point(16, barHeight) };
				buttonBar.Controls.Add(verification);
				barHeight += 28;
			}
			buttonBar.Height = barHeight;
			form.Controls.Add(buttonBar);
			y = buttonBar.Bottom;
			if (!string.IsNullOrEmpty(footer))
			{
				y = AddText(form, footer, form.Font, SystemColors.ControlText, 16, y + 8, formWidth - 32);
			}
			form.ClientSize = new Size(formWidth, y);

			// The default button is the one given, else the first one.
			form.AcceptButton = buttons.FirstOrDefault(b => (int)b.Tag == defaultButton) ?? buttons[0];
			form.FormClosed += (s, e) =>
			{
				VerificationChecked = verification != null && verification.Checked;
			};
			WireCallback(form);
			return form;
		}

		private void AddCommonButton(Form form, List<Button> buttons, TaskDialogCommonButtons button, int id, string text)
		{
			if ((commonButtons & button) != 0)
			{
				buttons.Add(CreateButton(form, id, text));
			}
		}

		private static Button CreateButton(Form form, int id, string text)
		{
			var button = new Button { Text = text, Tag = id, Height = 28 };
			button.Width = Math.Max(90, TextRenderer.MeasureText(text, button.Font).Width + 24);
			button.Click += (s, e) =>
			{
				form.Tag = id;
				form.Close();
			};
			return button;
		}

		private static int AddText(Form form, string text, Font font, Color color, int left, int y, int textWidth)
		{
			if (string.IsNullOrEmpty(text))
			{
				return y;
			}
			int height = TextRenderer.MeasureText(text, font, new Size(textWidth, 0), TextFormatFlags.WordBreak).Height + 4;
			form.Controls.Add(new Label { Text = text, Font = font, ForeColor = color, Location = new Point(left, y), Size = new Size(textWidth, height) });
			return y + height + 10;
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
						if (radio.Checked)
						{
							notify(active, new TaskDialogNotificationArgs { Notification = ActiveTaskDialogNotification.RadioButtonClicked, ButtonId = (int)radio.Tag }, callbackData);
						}
					};
				}
				else if (control is CheckBox box)
				{
					box.CheckedChanged += (s, e) => notify(active, new TaskDialogNotificationArgs { Notification = ActiveTaskDialogNotification.VerificationBoxStateChanged }, callbackData);
				}
			}
		}
	}
}
