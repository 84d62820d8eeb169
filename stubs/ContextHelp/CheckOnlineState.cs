// Stand-in for the context-help manager's COM type library LxContextHelpManagerLib (outside code, the host
// application's help and portal manager): what a page asks for with RefreshPage.
namespace LxContextHelpManagerLib
{
	public enum CheckOnlineState
	{
		RefreshCurrentPage = 0,
		CheckAgain = 1,
		Connect = 2,
	}
}
