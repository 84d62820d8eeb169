// Stand-in for Janus Systems' WinForms controls (Janus.Windows.GridEX, outside code that can't be had here):
// how a NumericEditBox formats its value.
namespace Janus.Windows.GridEX
{
	public enum NumericEditFormatMask
	{
		Default,
		General,
		Currency,
		Percent
	}
}
