// Stand-in for Janus Systems' WinForms grid (Janus.Windows.GridEX), which can't be had here: built on WinForms' DataGridView.
namespace Janus.Windows.GridEX
{
	public class GridEXSortKey
	{
		public GridEXSortKey(GridEXColumn column, SortOrder sortOrder)
		{
			Column = column;
			SortOrder = sortOrder;
		}

		public GridEXColumn Column { get; }
		public SortOrder SortOrder { get; }
	}
}
