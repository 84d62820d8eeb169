using System;
using System.Runtime.InteropServices;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.EricWrapper.NativeBindings
{
	/// <summary>
	/// Signature of the ERiC function EricPruefeIdentifikationsMerkmal.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate int EricPruefeIdentifikationsMerkmalFunc([MarshalAs(UnmanagedType.LPUTF8Str)] string steuerId);
}
