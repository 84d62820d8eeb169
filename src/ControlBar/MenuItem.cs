using System.Runtime.InteropServices;

namespace ControlBar
{
	/// <summary>
	/// Coclass interface of the ControlBar type library (interop declaration): a menu item through its default interface.
	/// </summary>
	[ComImport, Guid("25BEBB57-3C60-11D4-9A0C-0050DA48B0F0"), CoClass(typeof(MenuItemClass))]
	public interface MenuItem : IMenuItem
	{
	}
}
