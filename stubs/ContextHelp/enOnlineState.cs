// Stand-in for the context-help manager's COM type library LxContextHelpManagerLib (outside code, the host
// application's help and portal manager): the answers of IsOnline and CheckNavigationError.
namespace LxContextHelpManagerLib
{
	public enum enOnlineState
	{
		Offline = 0,
		Online = 1,
		Unknown = 2,
		UserInteraction = 3,
	}
}
