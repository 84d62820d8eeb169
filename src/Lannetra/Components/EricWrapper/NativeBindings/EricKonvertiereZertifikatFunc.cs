using System;
using System.Runtime.InteropServices;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.EricWrapper.NativeBindings
{
	/// <summary>
	/// Signature of the ERiC function EricKonvertiereZertifikat.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate int EricKonvertiereZertifikatFunc([MarshalAs(UnmanagedType.LPUTF8Str)] string pin, [MarshalAs(UnmanagedType.LPUTF8Str)] string pse);
}
