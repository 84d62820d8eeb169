using System;
using System.Runtime.InteropServices;

namespace Lannetra.Components.EricWrapper.NativeBindings.EricTypes
{
	/// <summary>
	/// Certificate handle and PIN for signing and decoding (native struct).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class EricVerschluesselungsParameter
	{
		public IntPtr ZertifikatHandle;

		[MarshalAs(UnmanagedType.LPUTF8Str)]
		public string Pin;
	}
}
