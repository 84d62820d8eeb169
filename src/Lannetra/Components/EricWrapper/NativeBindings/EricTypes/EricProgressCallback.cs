using System;
using System.Runtime.InteropServices;

namespace Lannetra.Components.EricWrapper.NativeBindings.EricTypes
{
	/// <summary>
	/// Progress report of ERiC: step id, position and maximum.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void EricProgressCallback(uint id, uint position, uint maximum, IntPtr benutzerdaten);
}
