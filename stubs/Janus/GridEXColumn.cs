// Stand-in for Janus Systems' WinForms grid (Janus.Windows.GridEX), which can't be had here: built on WinForms' DataGridView.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
	public class GridEXColumn
	{
		private readonly GridEX _grid;
		private GridEXValueListItemCollection _valueList;

		internal GridEXColumn(GridEX grid, DataGridViewColumn column, string key, string dataMember, ColumnType columnType)
		{
			_grid = grid;
			GridColumn = column;
			Key = key;
			DataMember = dataMember;
			ColumnType = columnType;
			HeaderStyle = new GridEXFormatStyle(this);
		}

		internal DataGridViewColumn GridColumn { get; }

		public string Key { get; }
		public string DataMember { get; }
		public ColumnType ColumnType { get; }
		public string Caption => GridColumn.HeaderText;
		public GridEXFormatStyle HeaderStyle { get; }

		public int Position
		{
			get { return GridColumn.DisplayIndex; }
			set
			{
				// moved as on .NET: Mono's DataGridView puts a column on a taken display index before or after the one there
				// by column order (one short when moving right); it takes any index, so each column is put last in the new order
				var order = _grid.Columns.Cast<DataGridViewColumn>().Where(c => c != GridColumn).OrderBy(c => c.DisplayIndex).ToList();
				order.Insert(System.Math.Max(0, System.Math.Min(value, order.Count)), GridColumn);
				_grid.Internally(() => order.ForEach(c => c.DisplayIndex = order.Count));
			}
		}

		public int Width
		{
			get { return GridColumn.Width; }
			set { _grid.Internally(() => GridColumn.Width = System.Math.Max(value, GridColumn.MinimumWidth)); }
		}

		public bool Visible
		{
			get { return GridColumn.Visible; }
			set { GridColumn.Visible = value; }
		}

		public bool HasValueList
		{
			get { return _valueList != null; }
			set { _valueList = value ? (_valueList ?? new GridEXValueListItemCollection()) : null; }
		}

		public GridEXValueListItemCollection ValueList => _valueList;

		public bool IsSorted => _grid.RootTable.SortKeys.Any(k => k.Column == this);

		public void AutoSize()
		{
			if (_grid.ColumnAutoResize)
				return;
			_grid.Internally(() => _grid.AutoResizeColumn(GridColumn.Index, DataGridViewAutoSizeColumnMode.AllCells));
		}

		internal void ApplyHeaderStyle()
		{
			Font font = _grid.Font;
			GridColumn.HeaderCell.Style.Font = HeaderStyle.FontBold == TriState.True ? new Font(font, FontStyle.Bold) : null;
		}
	}
}
