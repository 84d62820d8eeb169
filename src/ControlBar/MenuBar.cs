using System.Runtime.InteropServices;

namespace ControlBar
{
	/// <summary>
	/// Coclass interface of the ControlBar type library (interop declaration): the menu bar, with its events through its default interface.
	/// </summary>
	[ComImport, Guid("C092C0B5-18F9-11D4-AA9F-204C4F4F5020"), CoClass(typeof(MenuBarClass))]
	public interface MenuBar : IMenu2, DMenuEvents_Event
	{
	}
}
