using System;
using System.Drawing;
using System.Windows.Forms;

namespace Tallatix.Common.UI.ViewHeader
{
	/// <summary>
	/// The header of the host's views: the view's title (MainText), an optional detail text, and on the right the
	/// optional buttons (time mode, year, month, custom) and the close button. Clicked is raised for a button.
	/// </summary>
	public class ViewHeaderControl40 : UserControl
	{
		private readonly Label _mainText = new Label { AutoSize = false, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, Padding = new Padding(12, 0, 0, 0) };
		private readonly Label _detailText = new Label { AutoSize = true, Dock = DockStyle.Right, TextAlign = ContentAlignment.MiddleRight, Visible = false };
		private readonly Button _close = new Button { Text = "X", Dock = DockStyle.Right, Width = 32, FlatStyle = FlatStyle.Flat, Visible = false };

		public ViewHeaderControl40()
		{
			_mainText.Font = new Font(Font.FontFamily, 14f);
			_close.FlatAppearance.BorderSize = 0;
			_close.Click += (s, e) => Clicked?.Invoke(this, new ViewHeaderEventArgs("Close"));
			Controls.Add(_mainText);
			Controls.Add(_detailText);
			Controls.Add(_close);
		}

		public event EventHandler<ViewHeaderEventArgs> Clicked;

		public string MainText
		{
			get { return _mainText.Text; }
			set { _mainText.Text = value; }
		}

		public string DetailText
		{
			get { return _detailText.Text; }
			set { _detailText.Text = value; }
		}

		public bool UseDetailText
		{
			get { return _detailText.Visible; }
			set { _detailText.Visible = value; }
		}

		public bool UseCloseButton
		{
			get { return _close.Visible; }
			set { _close.Visible = value; }
		}

		public EllipsisPositions EllipsisPosition { get; set; }
		public Color DialogColor { get; set; }
		public Color ForeColorDropDown { get; set; }
		public string CustomText { get; set; }
		public string MonthText { get; set; }
		public string TimeModeText { get; set; }
		public string YearText { get; set; }
		public int SelectedCustom { get; set; }
		public int SelectedMonth { get; set; }
		public int SelectedTimeMode { get; set; }
		public int SelectedYear { get; set; }
		public bool UseCustomButton { get; set; }
		public bool UseMonthButton { get; set; }
		public bool UseTimeModeButton { get; set; }
		public bool UseYearButton { get; set; }

		/// <summary>The look of the 2009 products: the header on the dialog colour, the title in dark blue.</summary>
		public void SetLook2009()
		{
			BackColor = DialogColor;
			_mainText.ForeColor = Color.FromArgb(0, 51, 102);
		}
	}
}
