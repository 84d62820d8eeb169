using System;
using System.Drawing;
using System.Windows.Forms;

namespace Valvavel.Components.ElsterControl20
{
	/// <summary>
	/// Asks for the year of the ELSTER history to show, between a lowest and a highest year (the highest is
	/// preselected; closing the dialog keeps it).
	/// </summary>
	public class YearSelectComboboxDialog : Form
	{
		private readonly ComboBox _years = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 36), Width = 120 };

		public YearSelectComboboxDialog(int minYear, int maxYear)
		{
			Text = "ELSTER-Historie Zeitraumauswahl";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = MaximizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(300, 110);
			for (int year = maxYear; year >= minYear; year--)
			{
				_years.Items.Add(year);
			}
			_years.SelectedIndex = 0;
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(204, 72) };
			Controls.Add(new Label { Text = "Bitte wählen Sie das Jahr aus:", AutoSize = true, Location = new Point(12, 12) });
			Controls.Add(_years);
			Controls.Add(ok);
			AcceptButton = ok;
		}

		public int ChosenYear => (int)_years.SelectedItem;
	}
}
