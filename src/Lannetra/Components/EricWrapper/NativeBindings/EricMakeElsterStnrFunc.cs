using System;
using System.Runtime.InteropServices;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.EricWrapper.NativeBindings
{
	/// <summary>
	/// Signature of the ERiC function EricMakeElsterStnr.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate int EricMakeElsterStnrFunc([MarshalAs(UnmanagedType.LPUTF8Str)] string steuernrBescheid, [MarshalAs(UnmanagedType.LPUTF8Str)] string landesnr, [MarshalAs(UnmanagedType.LPUTF8Str)] string bundesfinanzamtsnr, IntPtr rueckgabePuffer);
}
