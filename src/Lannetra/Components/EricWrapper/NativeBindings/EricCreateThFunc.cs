using System;
using System.Runtime.InteropServices;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.EricWrapper.NativeBindings
{
	/// <summary>
	/// Signature of the ERiC function EricCreateTh.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate int EricCreateThFunc(IntPtr xml, IntPtr verfahren, IntPtr datenart, IntPtr vorgang, IntPtr testmerker, IntPtr herstellerId, IntPtr datenLieferant, IntPtr versionClient, IntPtr publicKey, IntPtr rueckgabePuffer);
}
