// Stand-in for Janus Systems' WinForms grid (Janus.Windows.GridEX), which can't be had here: built on WinForms' DataGridView.
namespace Janus.Windows.GridEX
{
	public class GridEXTable
	{
		private readonly GridEX _grid;

		internal GridEXTable(GridEX grid)
		{
			_grid = grid;
			SortKeys = new GridEXSortKeyCollection(grid);
		}

		public GridEXColumnCollection Columns { get; } = new GridEXColumnCollection();
		public GridEXSortKeyCollection SortKeys { get; }
		internal GridEXFilterCondition FilterCondition { get; private set; }

		/// <summary>Shows only the rows that meet the condition (an empty condition shows all).</summary>
		public void ApplyFilter(GridEXFilterCondition condition)
		{
			FilterCondition = condition;
			_grid.ApplyView();
		}
	}
}
