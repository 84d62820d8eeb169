// Stand-in for Janus Systems' WinForms grid (Janus.Windows.GridEX), which can't be had here: built on WinForms' DataGridView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Janus.Windows.GridEX
{
	/// <summary>The value list of a column: each cell value is shown as the text and image of its item.</summary>
	public class GridEXValueListItemCollection : IEnumerable<GridEXValueListItem>
	{
		private readonly List<GridEXValueListItem> _items = new List<GridEXValueListItem>();

		public int Count => _items.Count;

		/// <summary>The item at a position of the list.</summary>
		public GridEXValueListItem this[int index] => _items[index];

		public GridEXValueListItem Add(object value, string text, Image image)
		{
			var item = new GridEXValueListItem(value, text, image);
			_items.Add(item);
			return item;
		}

		public void Remove(GridEXValueListItem item)
		{
			_items.Remove(item);
		}

		/// <summary>The item whose value equals the cell value (numbers and enums compare by number).</summary>
		public GridEXValueListItem Find(object value)
		{
			if (value == null || value == DBNull.Value)
				return null;
			foreach (GridEXValueListItem item in _items)
			{
				if (Equals(item.Value, value) || (IsNumber(item.Value) && IsNumber(value) && Convert.ToInt64(item.Value) == Convert.ToInt64(value)))
					return item;
			}
			return null;
		}

		private static bool IsNumber(object o)
		{
			return o is Enum || o is int || o is long || o is short || o is byte;
		}

		public IEnumerator<GridEXValueListItem> GetEnumerator() => _items.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
	}
}
