// Stand-in for Janus Systems' WinForms grid (Janus.Windows.GridEX), which can't be had here: built on WinForms' DataGridView.
namespace Janus.Windows.GridEX
{
	public class GridEXFormatStyle
	{
		private readonly GridEXColumn _column;

		internal GridEXFormatStyle(GridEXColumn column)
		{
			_column = column;
		}

		private TriState _fontBold = TriState.Empty;

		public TriState FontBold
		{
			get { return _fontBold; }
			set
			{
				_fontBold = value;
				_column.ApplyHeaderStyle();
			}
		}
	}
}
