// Stand-in for Janus Systems' WinForms grid (Janus.Windows.GridEX), which can't be had here: built on WinForms' DataGridView.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Janus.Windows.GridEX
{
	public class GridEXColumnCollection : IEnumerable<GridEXColumn>
	{
		private readonly List<GridEXColumn> _columns = new List<GridEXColumn>();

		public int Count => _columns.Count;

		/// <summary>The column with this key, or null.</summary>
		public GridEXColumn this[string key] => _columns.FirstOrDefault(c => c.Key == key);

		public GridEXColumn this[int index] => _columns[index];

		internal void Add(GridEXColumn column) => _columns.Add(column);

		internal void Clear() => _columns.Clear();

		public IEnumerator<GridEXColumn> GetEnumerator() => _columns.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => _columns.GetEnumerator();
	}
}
