// Stand-in for Janus Systems' WinForms grid (Janus.Windows.GridEX), which can't be had here: built on WinForms' DataGridView.
using System.Collections;
using System.Collections.Generic;

namespace Janus.Windows.GridEX
{
	/// <summary>The sort keys of a table; each change re-sorts the rows.</summary>
	public class GridEXSortKeyCollection : IEnumerable<GridEXSortKey>
	{
		private readonly List<GridEXSortKey> _keys = new List<GridEXSortKey>();
		private readonly GridEX _grid;

		internal GridEXSortKeyCollection(GridEX grid)
		{
			_grid = grid;
		}

		public int Count => _keys.Count;

		public void Clear()
		{
			_keys.Clear();
			_grid.ApplyView();
		}

		public void Add(GridEXSortKey key)
		{
			if (key?.Column == null)
				return;
			_keys.Add(key);
			_grid.ApplyView();
		}

		public IEnumerator<GridEXSortKey> GetEnumerator() => _keys.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => _keys.GetEnumerator();
	}
}
