using System;
using System.Runtime.InteropServices;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.EricWrapper.NativeBindings
{
	/// <summary>
	/// Signature of the ERiC function EricGetHandleToCertificate.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate EricFehlerCode EricGetHandleToCertificateFunc(out IntPtr zertifikatHandle, out uint infoPinSupport, [MarshalAs(UnmanagedType.LPUTF8Str)] string pathToKeystore);
}
