using System;
using System.Runtime.InteropServices;

namespace ControlBar
{
	/// <summary>
	/// The union of _userHBITMAP (wtypes.idl): an in-process handle or a remote bitmap (interop declaration).
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Pack = 4)]
	public struct __MIDL_IWinTypes_0007
	{
		[FieldOffset(0)]
		public int hInproc;
		[FieldOffset(0)]
		public IntPtr hRemote;
		[FieldOffset(0)]
		public long hInproc64;
	}
}
