// Stand-in for Janus Systems' WinForms grid (Janus.Windows.GridEX), which can't be had here: built on WinForms' DataGridView.
using System;

namespace Janus.Windows.GridEX
{
	public class ColumnActionEventArgs : EventArgs
	{
		public ColumnActionEventArgs(GridEXColumn column)
		{
			Column = column;
		}

		public GridEXColumn Column { get; }
	}
}
