using System;
using System.Runtime.InteropServices;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.EricWrapper.NativeBindings
{
	/// <summary>
	/// Signature of the ERiC function EricChangePassword.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate int EricChangePasswordFunc([MarshalAs(UnmanagedType.LPUTF8Str)] string psePath, [MarshalAs(UnmanagedType.LPUTF8Str)] string oldPin, [MarshalAs(UnmanagedType.LPUTF8Str)] string newPin);
}
