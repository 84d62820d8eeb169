using System;
using System.Runtime.InteropServices;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.EricWrapper.NativeBindings
{
	/// <summary>
	/// Signature of the ERiC function EricHoleZertifikatEigenschaften.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate int EricHoleZertifikatEigenschaftenFunc(IntPtr zertifikatHandle, [MarshalAs(UnmanagedType.LPUTF8Str)] string pin, IntPtr rueckgabePuffer);
}
