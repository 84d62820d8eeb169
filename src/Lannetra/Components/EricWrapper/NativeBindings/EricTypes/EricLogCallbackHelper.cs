using System;
using System.Runtime.InteropServices;

namespace Lannetra.Components.EricWrapper.NativeBindings.EricTypes
{
	/// <summary>
	/// The native form of the log callback (UTF-8 texts, user data pointer).
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void EricLogCallbackHelper([MarshalAs(UnmanagedType.LPUTF8Str)] string category, int level, [MarshalAs(UnmanagedType.LPUTF8Str)] string message, IntPtr benutzerdaten);
}
