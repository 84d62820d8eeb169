using System.Runtime.InteropServices;

namespace ControlBar
{
	/// <summary>
	/// Tool bar data handed to IOleMenuBar.ToggleOleMenu (interop declaration). Its fields are defined in the
	/// ControlBar type library, which is not part of the project; nothing here calls that method.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct tbData_t
	{
	}
}
