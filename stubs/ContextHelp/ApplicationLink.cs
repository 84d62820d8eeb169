// Stand-in for the context-help manager's COM type library LxContextHelpManagerLib (outside code, the host
// application's help and portal manager): the kinds of links OpenApplicationLink hands to the application.
namespace LxContextHelpManagerLib
{
	public enum ApplicationLink
	{
		GuiPortal = 1,
	}
}
