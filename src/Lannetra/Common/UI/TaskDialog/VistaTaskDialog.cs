/*
 * Builds a task dialog as a WinForms form on each Show call, stacking its parts in a one-column
 * table. Command and common buttons are registered by id in a dictionary that is shared with the
 * VistaActiveTaskDialog handed to Callback, so the callback can enable or disable them. Every user
 * action goes through Notify. When the callback returns true for a button click, the dialog stays
 * open; otherwise the button's id becomes the result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Lannetra.Common.UI.TaskDialog
{
	/// <summary>
	/// A task dialog drawn with WinForms: title, main instruction, content, radio and command buttons,
	/// expandable details, verification box, footer and the common buttons. Show returns the id of the
	/// button that closed it (Cancel, 2, when it is closed otherwise).
	/// </summary>
	public class VistaTaskDialog
	{
		/// <summary>
		/// Group 1 is the href and group 2 the link text; the lazy match lets several anchors in
		/// one string match separately.
		/// </summary>
		private static readonly Regex Link = new Regex("<a\\s+href=\"([^\"]*)\"\\s*>(.*?)</a>", RegexOptions.IgnoreCase);

		public string WindowTitle { get; set; }
		public string MainInstruction { get; set; }
		public string Content { get; set; }
		public string Footer { get; set; }
		public string ExpandedInformation { get; set; }
		public string CollapsedControlText { get; set; }
		public string VerificationText { get; set; }
		public bool ExpandFooterArea { get; set; }
		public bool EnableHyperlinks { get; set; }
		public bool AllowDialogCancellation { get; set; }
		public VistaTaskDialogCommonButtons CommonButtons { get; set; }
		public VistaTaskDialogButton[] Buttons { get; set; }
		public VistaTaskDialogButton[] RadioButtons { get; set; }
		public int DefaultButton { get; set; }
		public int DefaultRadioButton { get; set; }
		public VistaTaskDialogIcon MainIcon { get; set; }
		public Icon CustomMainIcon { get; set; }
		public uint Width { get; set; }
		public VistaTaskDialogCallback Callback { get; set; }
		public object CallbackData { get; set; }

		public int Show(IntPtr owner)
		{
			// A zero handle gives no owner, so the form is centred on the screen instead of on its
			// parent.
			return Show(owner == IntPtr.Zero ? null : (IWin32Window)Control.FromHandle(owner) ?? NativeWindow.FromHandle(owner));
		}

		public int Show(IWin32Window owner)
		{
			// Only a closing button changes this, so closing the form any other way returns 2.
			int result = 2;
			// Width is scaled by 7/4 with a floor of 380: a Width of 0 gives 380, and 300 gives
			// 525.
			int width = Math.Max(380, (int)Width * 7 / 4);
			// An id used twice keeps the button that was registered last.
			var buttons = new Dictionary<int, Control>();
			using (var form = new Form())
			{
				var active = new VistaActiveTaskDialog(form, buttons);
				form.Text = WindowTitle ?? "";
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.MinimizeBox = form.MaximizeBox = false;
				form.ShowInTaskbar = false;
				form.StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
				form.AutoSize = true;
				form.AutoSizeMode = AutoSizeMode.GrowAndShrink;

				var body = new TableLayoutPanel { ColumnCount = 1, AutoSize = true, Padding = new Padding(10), Dock = DockStyle.Fill };
				form.Controls.Add(body);

				var head = new FlowLayoutPanel { FlowDirection = FlowDirection.LeftToRight, AutoSize = true, WrapContents = false };
				// CustomMainIcon takes precedence over MainIcon.
				Icon icon = CustomMainIcon ?? IconOf(MainIcon);
				if (icon != null)
					head.Controls.Add(new PictureBox { Image = icon.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize });
				if (!string.IsNullOrEmpty(MainInstruction))
					head.Controls.Add(new Label { Text = MainInstruction, AutoSize = true, MaximumSize = new Size(width - 60, 0), ForeColor = Color.FromArgb(0, 51, 153), Font = new Font(SystemFonts.MessageBoxFont.FontFamily, 11f) });
				body.Controls.Add(head);
				if (!string.IsNullOrEmpty(Content))
					body.Controls.Add(TextControl(Content, width, active));

				if (!string.IsNullOrEmpty(ExpandedInformation))
				{
					// The details start hidden, and each click on the toggle link flips their
					// visibility.
					var details = new Label { Text = ExpandedInformation, AutoSize = true, MaximumSize = new Size(width - 30, 0), Visible = false };
					var toggle = new LinkLabel { Text = string.IsNullOrEmpty(CollapsedControlText) ? "Details" : CollapsedControlText, AutoSize = true };
					toggle.LinkClicked += (s, e) => details.Visible = !details.Visible;
					body.Controls.Add(toggle);
					body.Controls.Add(details);
				}

				if (RadioButtons != null)
				{
					foreach (VistaTaskDialogButton radio in RadioButtons)
					{
						// Checked is set before the handler is attached, so marking the default
						// radio button raises no notification.
						var box = new RadioButton { Text = radio.ButtonText, AutoSize = true, Checked = radio.ButtonId == DefaultRadioButton };
						int id = radio.ButtonId;
						box.CheckedChanged += (s, e) =>
						{
							// CheckedChanged also fires on the button that loses the check, so
							// only the newly checked one notifies.
							if (((RadioButton)s).Checked)
								Notify(active, new VistaTaskDialogNotificationArgs { Notification = VistaTaskDialogNotification.RadioButtonClicked, ButtonId = id });
						};
						body.Controls.Add(box);
					}
				}

				if (Buttons != null)
				{
					foreach (VistaTaskDialogButton command in Buttons)
						body.Controls.Add(DialogButton(form, active, buttons, command.ButtonId, command.ButtonText.TrimEnd('\n'), width - 30, r => result = r));
				}

				CheckBox verification = null;
				if (!string.IsNullOrEmpty(VerificationText))
				{
					verification = new CheckBox { Text = VerificationText, AutoSize = true, MaximumSize = new Size(width - 30, 0) };
					verification.CheckedChanged += (s, e) => Notify(active, new VistaTaskDialogNotificationArgs { Notification = VistaTaskDialogNotification.VerificationBoxStateChanged, VerificationFlagChecked = verification.Checked });
				}

				var bar = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, WrapContents = false, MinimumSize = new Size(width - 20, 0) };
				// The ids are the Win32 dialog ids (IDOK 1, IDCANCEL 2, IDRETRY 4, IDYES 6, IDNO
				// 7, IDCLOSE 8). Because the bar runs right to left, Close ends up rightmost and
				// OK leftmost: Ok with Cancel shows OK, then Abbrechen.
				foreach (var common in new[] { Tuple.Create(VistaTaskDialogCommonButtons.Close, 8, "Schließen"), Tuple.Create(VistaTaskDialogCommonButtons.Cancel, 2, "Abbrechen"), Tuple.Create(VistaTaskDialogCommonButtons.Retry, 4, "Wiederholen"), Tuple.Create(VistaTaskDialogCommonButtons.No, 7, "Nein"), Tuple.Create(VistaTaskDialogCommonButtons.Yes, 6, "Ja"), Tuple.Create(VistaTaskDialogCommonButtons.Ok, 1, "OK") })
				{
					if ((CommonButtons & common.Item1) != 0)
						bar.Controls.Add(DialogButton(form, active, buttons, common.Item2, common.Item3, 0, r => result = r));
				}
				if (verification != null)
					bar.Controls.Add(verification);
				body.Controls.Add(bar);

				if (!string.IsNullOrEmpty(Footer))
					body.Controls.Add(TextControl(Footer, width, active));

				Control defaultButton;
				// DefaultButton takes effect only when its id matched a registered button.
				if (buttons.TryGetValue(DefaultButton, out defaultButton) && defaultButton is Button)
					form.AcceptButton = (Button)defaultButton;
				// Created is sent once the form is shown and all buttons exist, so the callback
				// can already call EnableButton.
				form.Shown += (s, e) => Notify(active, new VistaTaskDialogNotificationArgs { Notification = VistaTaskDialogNotification.Created });
				form.ShowDialog(owner);
			}
			return result;
		}

		private Control DialogButton(Form form, VistaActiveTaskDialog active, Dictionary<int, Control> buttons, int id, string text, int width, Action<int> setResult)
		{
			// Common buttons pass a width of 0 and get a centred minimum of 80; command buttons
			// get their wider width and left-aligned text.
			var button = new Button { Text = text, AutoSize = true, MinimumSize = new Size(Math.Max(width, 80), 0), TextAlign = width > 0 ? ContentAlignment.MiddleLeft : ContentAlignment.MiddleCenter };
			button.Click += (s, e) =>
			{
				// A callback that returns true keeps the dialog open and leaves the result
				// unchanged.
				if (Notify(active, new VistaTaskDialogNotificationArgs { Notification = VistaTaskDialogNotification.ButtonClicked, ButtonId = id }))
					return;
				setResult(id);
				form.Close();
			};
			buttons[id] = button;
			return button;
		}

		private Control TextControl(string text, int width, VistaActiveTaskDialog active)
		{
			// Without EnableHyperlinks, or without any anchor, the text is shown as it is, markup
			// included.
			if (!EnableHyperlinks || !Link.IsMatch(text))
				return new Label { Text = text, AutoSize = true, MaximumSize = new Size(width - 30, 0) };

			var label = new LinkLabel { AutoSize = true, MaximumSize = new Size(width - 30, 0) };
			string plain = "";
			var links = new List<Tuple<int, int, string>>();
			int last = 0;
			foreach (Match m in Link.Matches(text))
			{
				// Trace: for Siehe <a href="x">hier</a>. the plain text becomes "Siehe ", then a
				// link starts at 6 with length 4 and data x, and the label reads Siehe hier.
				plain += text.Substring(last, m.Index - last);
				links.Add(Tuple.Create(plain.Length, m.Groups[2].Value.Length, m.Groups[1].Value));
				plain += m.Groups[2].Value;
				last = m.Index + m.Length;
			}
			label.Text = plain + text.Substring(last);
			// Clears the LinkLabel's default link over the whole text, so that only the anchors
			// are clickable.
			label.Links.Clear();
			foreach (var link in links)
				label.Links.Add(link.Item1, link.Item2, link.Item3);
			// The href reaches the callback as Hyperlink; the callback's return value is ignored
			// here.
			label.LinkClicked += (s, e) => Notify(active, new VistaTaskDialogNotificationArgs { Notification = VistaTaskDialogNotification.HyperlinkClicked, Hyperlink = (string)e.Link.LinkData });
			return label;
		}

		private bool Notify(VistaActiveTaskDialog active, VistaTaskDialogNotificationArgs args)
		{
			// Without a callback this is false, so every button closes the dialog.
			return Callback != null && Callback(active, args, CallbackData);
		}

		private static Icon IconOf(VistaTaskDialogIcon icon)
		{
			switch (icon)
			{
				case VistaTaskDialogIcon.Warning:
					return SystemIcons.Warning;
				case VistaTaskDialogIcon.Error:
					return SystemIcons.Error;
				case VistaTaskDialogIcon.Information:
					return SystemIcons.Information;
				case VistaTaskDialogIcon.Question:
					return SystemIcons.Question;
				// Any other value shows no icon.
				default:
					return null;
			}
		}
	}
}
