using System;
using System.Runtime.InteropServices;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.EricWrapper.NativeBindings
{
	/// <summary>
	/// Signature of the ERiC function EricHoleFinanzaemter.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate int EricHoleFinanzaemterFunc([MarshalAs(UnmanagedType.LPUTF8Str)] string finanzamtLandNummer, IntPtr rueckgabePuffer);
}
