using System;
using System.Runtime.InteropServices;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.EricWrapper.NativeBindings
{
	/// <summary>
	/// Signature of the ERiC function EricPruefeZertifikatPin.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate int EricPruefeZertifikatPinFunc([MarshalAs(UnmanagedType.LPUTF8Str)] string pathToKeystore, [MarshalAs(UnmanagedType.LPUTF8Str)] string pin, uint keyType);
}
