// Stand-in for Janus Systems' WinForms grid (Janus.Windows.GridEX), which can't be had here: built on WinForms' DataGridView.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using JSortOrder = Janus.Windows.GridEX.SortOrder;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// The grid: its columns come from the layout string of DesignTimeLayout; it shows DataMember of
	/// DataSource through a DataView that carries the sort keys and the filter. Check column, value lists
	/// with images, link and button columns; raises the row, column and cell events of the Janus grid.
	/// </summary>
	public class GridEX : DataGridView
	{
		private readonly HashSet<DataRow> _checkedRows = new HashSet<DataRow>();
		private readonly Dictionary<DataRow, Dictionary<string, string>> _cellTexts = new Dictionary<DataRow, Dictionary<string, string>>();
		private object _dataSource;
		private string _dataMember;
		private DataView _view;
		private GridEXLayout _layout;
		private int _internal;
		private bool _mouseDown;
		private bool _cancelClick;

		public GridEX()
		{
			RootTable = new GridEXTable(this);
			AutoGenerateColumns = false;
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			AllowUserToOrderColumns = true;
			AllowUserToResizeRows = false;
			RowHeadersVisible = false;
			ReadOnly = true;
			SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			BackgroundColor = SystemColors.Window;
		}

		public event RowLoadEventHandler FormattingRow;
		public event ColumnActionEventHandler ColumnMoved;
		public event ColumnActionEventHandler ColumnButtonClick;
		public event ColumnActionEventHandler ColumnHeaderClick;
		public event ColumnActionEventHandler LinkClicked;
		public event SizingColumnEventHandler SizingColumn;
		public event CurrentCellChangingEventHandler CurrentCellChanging;
		public event EventHandler SortKeysChanged;

		/// <summary>
		/// AllowEdit is only stored in this stub, and the constructor keeps the grid read-only
		/// whatever its value, unlike the Janus grid, which lets cells be edited when AllowEdit is
		/// True.
		/// </summary>
		public InheritableBoolean AllowEdit { get; set; }
		/// <summary>
		/// GroupByBoxVisible is only stored in this stub, which draws no group-by box, unlike the
		/// Janus grid, which shows that box above the columns when it is true.
		/// </summary>
		public bool GroupByBoxVisible { get; set; }
		public ImageList ImageList { get; set; }
		public GridEXTable RootTable { get; }
		/// <summary>
		/// CurrentTable always gives RootTable in this stub, unlike the Janus grid, whose current
		/// table is that of the current row and can be a child table in a hierarchical layout.
		/// </summary>
		public GridEXTable CurrentTable => RootTable;

		/// <summary>Columns fill the grid's width.</summary>
		public bool ColumnAutoResize
		{
			get { return AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.Fill; }
			set { Internally(() => AutoSizeColumnsMode = value ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None); }
		}

		public GridEXLayout DesignTimeLayout
		{
			get { return _layout; }
			set
			{
				_layout = value;
				LoadLayout(value?.LayoutString);
			}
		}

		public new object DataSource
		{
			get { return _dataSource; }
			set
			{
				_dataSource = value;
				Bind();
			}
		}

		public new string DataMember
		{
			get { return _dataMember; }
			set
			{
				_dataMember = value;
				Bind();
			}
		}

		/// <summary>The record rows that the filter lets through, in display order.</summary>
		public GridEXRow[] GetRows()
		{
			return Rows.Cast<DataGridViewRow>().Select(ToGridRow).Where(r => r != null).ToArray();
		}

		public void MoveFirst()
		{
			DataGridViewColumn first = Columns.GetFirstColumn(DataGridViewElementStates.Visible);
			if (Rows.Count > 0 && first != null)
				CurrentCell = Rows[0].Cells[first.Index];
		}

		#region layout and binding

		private void LoadLayout(string layoutString)
		{
			Columns.Clear();
			RootTable.Columns.Clear();
			if (string.IsNullOrEmpty(layoutString))
				return;

			XElement table = XElement.Parse(layoutString).Element("RootTable");
			foreach (XElement c in table.Element("Columns").Elements())
			{
				string key = (string)c.Element("Key");
				var type = (ColumnType)Enum.Parse(typeof(ColumnType), (string)c.Element("ColumnType") ?? "Text");
				string dataMember = (string)c.Element("DataMember");
				DataGridViewColumn column;
				switch (type)
				{
					case ColumnType.CheckBox:
						column = new DataGridViewCheckBoxColumn();
						break;
					case ColumnType.Link:
						column = new DataGridViewLinkColumn();
						break;
					case ColumnType.Button:
						column = new DataGridViewButtonColumn { Text = (string)c.Element("ButtonText"), UseColumnTextForButtonValue = true };
						break;
					default:
						column = new DataGridViewTextBoxColumn();
						break;
				}
				column.Name = key;
				column.HeaderText = (string)c.Element("Caption") ?? "";
				column.DataPropertyName = type == ColumnType.Button || type == ColumnType.CheckBox ? null : dataMember;
				column.SortMode = DataGridViewColumnSortMode.Programmatic;
				column.Width = (int?)c.Element("Width") ?? 100;
				column.Visible = (bool?)c.Element("Visible") ?? true;
				column.DefaultCellStyle.Format = (string)c.Element("FormatString");
				Columns.Add(column);
				RootTable.Columns.Add(new GridEXColumn(this, column, key, dataMember ?? key, type));
			}
			XElement sortKeys = table.Element("SortKeys");
			if (sortKeys != null)
			{
				foreach (XElement k in sortKeys.Elements())
				{
					GridEXColumn column = RootTable.Columns[(string)k.Element("Column")];
					var order = (JSortOrder)Enum.Parse(typeof(JSortOrder), (string)k.Element("SortOrder") ?? "Ascending");
					RootTable.SortKeys.Add(new GridEXSortKey(column, order));
				}
			}
		}

		private void Bind()
		{
			DataTable table = _dataSource as DataTable;
			if (_dataSource is DataSet set && !string.IsNullOrEmpty(_dataMember))
				table = set.Tables[_dataMember];
			_checkedRows.Clear();
			_cellTexts.Clear();
			_view = table == null ? null : new DataView(table);
			ApplyView();
			base.DataSource = _view;
			RaiseFormattingRows();
		}

		/// <summary>Sort keys and filter into the DataView.</summary>
		internal void ApplyView()
		{
			foreach (GridEXColumn column in RootTable.Columns)
				column.GridColumn.HeaderCell.SortGlyphDirection = System.Windows.Forms.SortOrder.None;
			foreach (GridEXSortKey key in RootTable.SortKeys)
				key.Column.GridColumn.HeaderCell.SortGlyphDirection = key.SortOrder == JSortOrder.Ascending ? System.Windows.Forms.SortOrder.Ascending : System.Windows.Forms.SortOrder.Descending;
			if (_view == null)
				return;
			_view.Sort = string.Join(", ", RootTable.SortKeys.Where(k => _view.Table.Columns.Contains(k.Column.DataMember))
				.Select(k => "[" + k.Column.DataMember + "]" + (k.SortOrder == JSortOrder.Ascending ? " ASC" : " DESC")));
			_view.RowFilter = RootTable.FilterCondition?.ToRowFilter() ?? "";
			RaiseFormattingRows();
		}

		private void RaiseFormattingRows()
		{
			if (FormattingRow == null)
				return;
			foreach (GridEXRow row in GetRows())
				FormattingRow(this, new RowLoadEventArgs(row));
		}

		private GridEXRow ToGridRow(DataGridViewRow row)
		{
			var view = row.DataBoundItem as DataRowView;
			return view == null ? null : new GridEXRow(this, view);
		}

		internal void Internally(Action action)
		{
			_internal++;
			try
			{
				action();
			}
			finally
			{
				_internal--;
			}
		}

		internal bool IsRowChecked(DataRow row) => _checkedRows.Contains(row);

		internal void SetRowChecked(DataRow row, bool value)
		{
			if (value)
				_checkedRows.Add(row);
			else
				_checkedRows.Remove(row);
			Invalidate();
		}

		internal string GetCellText(GridEXRow row, string key)
		{
			Dictionary<string, string> texts;
			string text;
			if (_cellTexts.TryGetValue(row.Row, out texts) && texts.TryGetValue(key, out text))
				return text;
			GridEXColumn column = RootTable.Columns[key];
			return column != null && row.Row.Table.Columns.Contains(column.DataMember) ? Convert.ToString(row.Row[column.DataMember]) : null;
		}

		internal void SetCellText(GridEXRow row, string key, string text)
		{
			Dictionary<string, string> texts;
			if (!_cellTexts.TryGetValue(row.Row, out texts))
				_cellTexts[row.Row] = texts = new Dictionary<string, string>();
			texts[key] = text;
			Invalidate();
		}

		private GridEXColumn ColumnAt(int index)
		{
			return index < 0 ? null : RootTable.Columns.FirstOrDefault(c => c.GridColumn.Index == index);
		}

		#endregion

		#region display

		protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
		{
			base.OnCellFormatting(e);
			GridEXColumn column = ColumnAt(e.ColumnIndex);
			GridEXRow row = e.RowIndex >= 0 && e.RowIndex < Rows.Count ? ToGridRow(Rows[e.RowIndex]) : null;
			if (column == null || row == null)
				return;
			if (column.ColumnType == ColumnType.CheckBox)
			{
				e.Value = row.IsChecked;
				e.FormattingApplied = true;
			}
			else if (column.ColumnType == ColumnType.Link || column.ColumnType == ColumnType.Text)
			{
				Dictionary<string, string> texts;
				string text;
				if (_cellTexts.TryGetValue(row.Row, out texts) && texts.TryGetValue(column.Key, out text))
				{
					e.Value = text;
					e.FormattingApplied = true;
				}
			}
		}

		protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
		{
			base.OnCellPainting(e);
			GridEXColumn column = ColumnAt(e.ColumnIndex);
			if (e.RowIndex < 0 || column == null)
				return;
			bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
			if (column.ColumnType == ColumnType.CheckBox)
			{
				GridEXRow row = ToGridRow(Rows[e.RowIndex]);
				PaintCellBackground(e, selected);
				var box = new Rectangle(e.CellBounds.X + (e.CellBounds.Width - 13) / 2, e.CellBounds.Y + (e.CellBounds.Height - 13) / 2, 13, 13);
				ControlPaint.DrawCheckBox(e.Graphics, box, row != null && row.IsChecked ? ButtonState.Checked | ButtonState.Flat : ButtonState.Normal | ButtonState.Flat);
				e.Handled = true;
				return;
			}
			// text cells are painted here too: Mono's DataGridView draws their '&' as a mnemonic prefix
			GridEXValueListItem item = column.HasValueList ? column.ValueList.Find(e.Value) : null;
			if (item == null && !(Columns[e.ColumnIndex] is DataGridViewTextBoxColumn))
				return;
			PaintCellBackground(e, selected);
			int x = e.CellBounds.X + 2;
			if (item?.Image != null)
			{
				int size = Math.Min(16, e.CellBounds.Height - 2);
				e.Graphics.DrawImage(item.Image, new Rectangle(x, e.CellBounds.Y + (e.CellBounds.Height - size) / 2, size, size));
				x += size + 3;
			}
			var textBounds = new Rectangle(x, e.CellBounds.Y, e.CellBounds.Right - x, e.CellBounds.Height);
			TextRenderer.DrawText(e.Graphics, item != null ? item.Text : e.FormattedValue as string, e.CellStyle.Font, textBounds,
				selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
			e.Handled = true;
		}

		private static void PaintCellBackground(DataGridViewCellPaintingEventArgs e, bool selected)
		{
			using (var brush = new SolidBrush(selected ? e.CellStyle.SelectionBackColor : e.CellStyle.BackColor))
				e.Graphics.FillRectangle(brush, e.CellBounds);
			e.Paint(e.ClipBounds, DataGridViewPaintParts.Border);
		}

		#endregion

		#region events

		protected override void OnMouseDown(MouseEventArgs e)
		{
			_mouseDown = true;
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			_mouseDown = false;
		}

		protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
		{
			_cancelClick = false;
			if (e.RowIndex >= 0)
			{
				GridEXColumn column = ColumnAt(e.ColumnIndex);
				var args = new CurrentCellChangingEventArgs(ToGridRow(Rows[e.RowIndex]), column);
				CurrentCellChanging?.Invoke(this, args);
				_cancelClick = args.Cancel;
				if (args.Cancel)
					return;
				if (column != null && column.ColumnType == ColumnType.CheckBox && args.Row != null)
					args.Row.IsChecked = !args.Row.IsChecked;
			}
			base.OnCellMouseDown(e);
		}

		protected override void OnCellContentClick(DataGridViewCellEventArgs e)
		{
			base.OnCellContentClick(e);
			GridEXColumn column = ColumnAt(e.ColumnIndex);
			if (e.RowIndex < 0 || column == null || _cancelClick)
				return;
			if (column.ColumnType == ColumnType.Link)
				LinkClicked?.Invoke(this, new ColumnActionEventArgs(column));
			else if (column.ColumnType == ColumnType.Button)
				ColumnButtonClick?.Invoke(this, new ColumnActionEventArgs(column));
		}

		protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
		{
			base.OnColumnHeaderMouseClick(e);
			GridEXColumn column = ColumnAt(e.ColumnIndex);
			if (column == null)
				return;
			ColumnHeaderClick?.Invoke(this, new ColumnActionEventArgs(column));
			if (column.ColumnType == ColumnType.CheckBox || column.ColumnType == ColumnType.Button)
				return;
			GridEXSortKey current = RootTable.SortKeys.FirstOrDefault(k => k.Column == column);
			JSortOrder order = current != null && current.SortOrder == JSortOrder.Ascending ? JSortOrder.Descending : JSortOrder.Ascending;
			RootTable.SortKeys.Clear();
			RootTable.SortKeys.Add(new GridEXSortKey(column, order));
			SortKeysChanged?.Invoke(this, EventArgs.Empty);
		}

		protected override void OnColumnDisplayIndexChanged(DataGridViewColumnEventArgs e)
		{
			base.OnColumnDisplayIndexChanged(e);
			GridEXColumn column = ColumnAt(e.Column.Index);
			if (_internal == 0 && _mouseDown && column != null)
				ColumnMoved?.Invoke(this, new ColumnActionEventArgs(column));
		}

		protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
		{
			base.OnColumnWidthChanged(e);
			GridEXColumn column = ColumnAt(e.Column.Index);
			if (_internal == 0 && _mouseDown && column != null)
				SizingColumn?.Invoke(this, new SizingColumnEventArgs(column, e.Column.Width));
		}

		#endregion

		#region used by tests and by hosts that drive the grid without a mouse

		/// <summary>Does what a click on a cell does: current cell change, check toggle, link or button.</summary>
		public void ClickCell(GridEXRow row, string columnKey)
		{
			int rowIndex = Rows.Cast<DataGridViewRow>().ToList().FindIndex(r => r.DataBoundItem == row.DataRow);
			GridEXColumn column = RootTable.Columns[columnKey];
			OnCellMouseDown(new DataGridViewCellMouseEventArgs(column.GridColumn.Index, rowIndex, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
			OnCellContentClick(new DataGridViewCellEventArgs(column.GridColumn.Index, rowIndex));
		}

		/// <summary>Does what a click on a column header does.</summary>
		public void ClickColumnHeader(string columnKey)
		{
			GridEXColumn column = RootTable.Columns[columnKey];
			OnColumnHeaderMouseClick(new DataGridViewCellMouseEventArgs(column.GridColumn.Index, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
		}

		/// <summary>Does what a user's drag of a column's border or of the column does.</summary>
		public void DragColumn(string columnKey, int position, int width)
		{
			GridEXColumn column = RootTable.Columns[columnKey];
			_mouseDown = true;
			try
			{
				column.Position = position;
				ColumnMoved?.Invoke(this, new ColumnActionEventArgs(column));
				column.GridColumn.Width = width;
			}
			finally
			{
				_mouseDown = false;
			}
		}

		#endregion
	}
}
