// Stand-in for Janus Systems' WinForms edit controls (Janus.Windows.EditControls), which can't be had here: built on WinForms' ComboBox.
namespace Janus.Windows.EditControls
{
	public enum ComboStyle
	{
		Combo,
		DropDownList
	}
}
