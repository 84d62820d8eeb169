// Stand-in for Janus Systems' WinForms grid (Janus.Windows.GridEX), which can't be had here: built on WinForms' DataGridView.
namespace Janus.Windows.GridEX
{
	public class SizingColumnEventArgs : ColumnActionEventArgs
	{
		public SizingColumnEventArgs(GridEXColumn column, int proposedWidth) : base(column)
		{
			ProposedWidth = proposedWidth;
		}

		public int ProposedWidth { get; }
	}
}
