// Stand-in for Janus Systems' WinForms grid (Janus.Windows.GridEX), which can't be had here: built on WinForms' DataGridView.
namespace Janus.Windows.GridEX
{
	/// <summary>How a column shows its cells; read from the layout string.</summary>
	public enum ColumnType
	{
		Text,
		CheckBox,
		Link,
		Button
	}
}
