// Stand-in for Janus Systems' WinForms grid (Janus.Windows.GridEX), which can't be had here: built on WinForms' DataGridView.
using System;

namespace Janus.Windows.GridEX
{
	public class RowLoadEventArgs : EventArgs
	{
		public RowLoadEventArgs(GridEXRow row)
		{
			Row = row;
		}

		public GridEXRow Row { get; }
	}
}
