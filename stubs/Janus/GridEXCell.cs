// Stand-in for Janus Systems' WinForms grid (Janus.Windows.GridEX), which can't be had here: built on WinForms' DataGridView.
namespace Janus.Windows.GridEX
{
	public class GridEXCell
	{
		private readonly GridEXRow _row;
		private readonly string _key;

		internal GridEXCell(GridEXRow row, string key)
		{
			_row = row;
			_key = key;
		}

		/// <summary>The text the cell shows; set, it replaces the bound value in the display.</summary>
		public string Text
		{
			get { return _row.Grid.GetCellText(_row, _key); }
			set { _row.Grid.SetCellText(_row, _key, value); }
		}
	}
}
