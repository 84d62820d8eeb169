using System;
using System.Runtime.InteropServices;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.EricWrapper.NativeBindings
{
	/// <summary>
	/// Signature of the ERiC function EricHoleZertifikatFingerabdruck.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate int EricHoleZertifikatFingerabdruckFunc(EricVerschluesselungsParameter cryptoParameter, IntPtr fingerabdruckPuffer, IntPtr signaturPuffer);
}
