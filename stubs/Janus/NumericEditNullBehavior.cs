// Stand-in for Janus Systems' WinForms controls (Janus.Windows.GridEX, outside code that can't be had here):
// what a NumericEditBox holds when its text is empty.
namespace Janus.Windows.GridEX
{
	public enum NumericEditNullBehavior
	{
		AllowDBNull,
		ValueAndTextAreNull,
		ZeroAsNull
	}
}
