// Stand-in for Janus Systems' WinForms grid (Janus.Windows.GridEX), which can't be had here: built on WinForms' DataGridView.
using System.Data;

namespace Janus.Windows.GridEX
{
	/// <summary>A record row of the grid, bound to a row of its data source.</summary>
	public class GridEXRow
	{
		internal GridEXRow(GridEX grid, DataRowView rowView)
		{
			Grid = grid;
			DataRow = rowView;
			Cells = new GridEXCellCollection(this);
		}

		internal GridEX Grid { get; }

		/// <summary>The bound DataRowView.</summary>
		public object DataRow { get; }

		internal DataRow Row => ((DataRowView)DataRow).Row;

		public RowType RowType => RowType.Record;

		public GridEXCellCollection Cells { get; }

		public bool IsChecked
		{
			get { return Grid.IsRowChecked(Row); }
			set { Grid.SetRowChecked(Row, value); }
		}
	}
}
