using System;
using System.Runtime.InteropServices;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.EricWrapper.NativeBindings
{
	/// <summary>
	/// Signature of the ERiC function EricGetErrormessagesFromXmlAnswer.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate int EricGetErrormessagesFromXmlAnswerFunc(IntPtr xml, IntPtr transferticketPuffer, IntPtr returncodeTHPuffer, IntPtr fehlertextTHPuffer, IntPtr returncodesUndFehlertexteNDHXmlPuffer);
}
