// Stand-in for the context-help manager's COM type library LxContextHelpManagerLib (outside code, the host
// application's help and portal manager): the dialogs of ShowDebugSettingsDialog.
namespace LxContextHelpManagerLib
{
	public enum DebugDialog
	{
		Connectiontests = 0,
		Debug = 1,
	}
}
