// Stand-in for Janus Systems' WinForms edit controls (Janus.Windows.EditControls), which can't be had here: built on WinForms' ComboBox.
namespace Janus.Windows.EditControls
{
	public class UIComboBoxItem
	{
		public UIComboBoxItem(string text, object value)
		{
			Text = text;
			Value = value;
		}

		public string Text { get; }
		public object Value { get; }

		public override string ToString() => Text;
	}
}
