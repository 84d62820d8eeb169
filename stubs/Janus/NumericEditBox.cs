// Stand-in for Janus Systems' WinForms controls (Janus.Windows.GridEX.EditControls.NumericEditBox, outside code
// that can't be had here): a text box for a number. Only digits can be typed (keys that a KeyPress handler of the
// owner has not handled yet); Value is the number in the text, or null for an empty text when NullBehavior says so.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
	public class NumericEditBox : TextBox
	{
		private Janus.Windows.GridEX.BorderStyle _borderStyle = Janus.Windows.GridEX.BorderStyle.Sunken;
		private Color _enabledBackColor;

		public NumericEditBox()
		{
			_enabledBackColor = BackColor;
		}

		public new Janus.Windows.GridEX.BorderStyle BorderStyle
		{
			get { return _borderStyle; }
			set
			{
				_borderStyle = value;
				base.BorderStyle = value == Janus.Windows.GridEX.BorderStyle.None ? System.Windows.Forms.BorderStyle.None
					: value == Janus.Windows.GridEX.BorderStyle.Flat ? System.Windows.Forms.BorderStyle.FixedSingle
					: System.Windows.Forms.BorderStyle.Fixed3D;
			}
		}

		public int DecimalDigits { get; set; }

		public Color DisabledBackColor { get; set; } = SystemColors.Control;

		public NumericEditFormatMask FormatMask { get; set; }

		public NumericEditNullBehavior NullBehavior { get; set; }

		[Browsable(false)]
		public object Value
		{
			get
			{
				decimal number;
				if (decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out number))
					return number;
				return NullBehavior == NumericEditNullBehavior.AllowDBNull ? (object)DBNull.Value
					: NullBehavior == NumericEditNullBehavior.ZeroAsNull ? (object)0m : null;
			}
			set
			{
				Text = value == null || value == DBNull.Value ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (!e.Handled && !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
				e.Handled = true;
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			if (!Enabled)
				_enabledBackColor = BackColor;
			BackColor = Enabled ? _enabledBackColor : DisabledBackColor;
			base.OnEnabledChanged(e);
		}
	}
}
