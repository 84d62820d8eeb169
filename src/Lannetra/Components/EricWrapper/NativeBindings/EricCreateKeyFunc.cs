using System;
using System.Runtime.InteropServices;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.EricWrapper.NativeBindings
{
	/// <summary>
	/// Signature of the ERiC function EricCreateKey.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate int EricCreateKeyFunc([MarshalAs(UnmanagedType.LPUTF8Str)] string pin, [MarshalAs(UnmanagedType.LPUTF8Str)] string pfad, EricZertifikatsParameter zertifikatInfo);
}
