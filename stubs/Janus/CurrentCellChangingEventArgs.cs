// Stand-in for Janus Systems' WinForms grid (Janus.Windows.GridEX), which can't be had here: built on WinForms' DataGridView.
using System.ComponentModel;

namespace Janus.Windows.GridEX
{
	public class CurrentCellChangingEventArgs : CancelEventArgs
	{
		public CurrentCellChangingEventArgs(GridEXRow row, GridEXColumn column)
		{
			Row = row;
			Column = column;
		}

		public GridEXRow Row { get; }
		public GridEXColumn Column { get; }
	}
}
