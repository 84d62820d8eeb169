// Stand-in for Janus Systems' WinForms grid (Janus.Windows.GridEX), which can't be had here: built on WinForms' DataGridView.
namespace Janus.Windows.GridEX
{
	public class GridEXCellCollection
	{
		private readonly GridEXRow _row;

		internal GridEXCellCollection(GridEXRow row)
		{
			_row = row;
		}

		public GridEXCell this[string key] => new GridEXCell(_row, key);
	}
}
