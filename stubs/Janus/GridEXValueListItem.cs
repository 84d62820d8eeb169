// Stand-in for Janus Systems' WinForms grid (Janus.Windows.GridEX), which can't be had here: built on WinForms' DataGridView.
using System.Drawing;

namespace Janus.Windows.GridEX
{
	public class GridEXValueListItem
	{
		public GridEXValueListItem(object value, string text, Image image)
		{
			Value = value;
			Text = text;
			Image = image;
		}

		public object Value { get; }
		public string Text { get; }
		public Image Image { get; }
	}
}
