using System;
using System.Runtime.InteropServices;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.EricWrapper.NativeBindings
{
	/// <summary>
	/// Signature of the ERiC function EricDekodiereDaten.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate int EricDekodiereDatenFunc(IntPtr zertifikatHandle, [MarshalAs(UnmanagedType.LPUTF8Str)] string pin, [MarshalAs(UnmanagedType.LPUTF8Str)] string eingabe, IntPtr rueckgabePuffer);
}
