using System;
using System.Runtime.InteropServices;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.EricWrapper.NativeBindings
{
	/// <summary>
	/// Signature of the ERiC function EricInitialisiere.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate int EricInitialisiere([MarshalAs(UnmanagedType.LPUTF8Str)] string pluginPfad, [MarshalAs(UnmanagedType.LPUTF8Str)] string logPfad);
}
