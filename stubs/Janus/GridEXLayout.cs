// Stand-in for Janus Systems' WinForms grid (Janus.Windows.GridEX), which can't be had here: built on WinForms' DataGridView.
using System.Collections.Generic;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// A grid layout: LayoutString is XML, GridEXLayoutData/RootTable with Columns (one element per column: Key,
	/// Caption, DataMember, ColumnType, Width, Visible, ButtonText, FormatString) and SortKeys (one element per key: Column,
	/// SortOrder).
	/// </summary>
	public class GridEXLayout
	{
		public List<JanusLayoutReference> LayoutReferences { get; } = new List<JanusLayoutReference>();
		public string LayoutString { get; set; }
	}
}
