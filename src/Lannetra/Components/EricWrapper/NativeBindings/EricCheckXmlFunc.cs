using System;
using System.Runtime.InteropServices;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.EricWrapper.NativeBindings
{
	/// <summary>
	/// Signature of the ERiC function EricCheckXml.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate int EricCheckXmlFunc(IntPtr xml, IntPtr datenartVersion, IntPtr fehlertextPuffer);
}
