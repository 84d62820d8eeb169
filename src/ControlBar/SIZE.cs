using System.Runtime.InteropServices;

namespace ControlBar
{
	/// <summary>
	/// Win32 SIZE as the ControlBar type library uses it (interop declaration).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct SIZE
	{
		public int cx;
		public int cy;
	}
}
