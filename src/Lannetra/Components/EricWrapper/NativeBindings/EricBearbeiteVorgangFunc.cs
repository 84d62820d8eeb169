using System;
using System.Runtime.InteropServices;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.EricWrapper.NativeBindings
{
	/// <summary>
	/// Signature of the ERiC function EricBearbeiteVorgang.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate int EricBearbeiteVorgangFunc(IntPtr datenpuffer, IntPtr datenartVersion, uint bearbeitung, EricDruckParameter druckParameter, EricVerschluesselungsParameter cryptoParameter, EricTransferParameter transferHandle, IntPtr rueckgabeXmlPuffer, IntPtr serverantwortXmlPuffer);
}
