using System.Runtime.InteropServices;

namespace ControlBar
{
	/// <summary>
	/// The wire form of an HBITMAP (wireHBITMAP of wtypes.idl), as the type library passes bitmaps (interop declaration).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct _userHBITMAP
	{
		public int fContext;
		public __MIDL_IWinTypes_0007 u;
	}
}
