using System.Runtime.InteropServices;

namespace ControlBar
{
	/// <summary>
	/// The events of the source interface DMenuEvents as .NET events (interop declaration); DMenuEvents_EventProvider
	/// connects them to the menu bar's connection point.
	/// </summary>
	[ComEventInterface(typeof(DMenuEvents), typeof(DMenuEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	public interface DMenuEvents_Event
	{
		event DMenuEvents_OnInitMenuEventHandler OnInitMenu;

		event DMenuEvents_OnBeforeMenuItemChangeEventHandler OnBeforeMenuItemChange;

		event DMenuEvents_OnMenuItemChangeEventHandler OnMenuItemChange;
	}
}
