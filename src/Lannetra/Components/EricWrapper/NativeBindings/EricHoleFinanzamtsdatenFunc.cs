using System;
using System.Runtime.InteropServices;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.EricWrapper.NativeBindings
{
	/// <summary>
	/// Signature of the ERiC function EricHoleFinanzamtsdaten.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate int EricHoleFinanzamtsdatenFunc([MarshalAs(UnmanagedType.LPUTF8Str)] string bufaNr, IntPtr rueckgabePuffer);
}
