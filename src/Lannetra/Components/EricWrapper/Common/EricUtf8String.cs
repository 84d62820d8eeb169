using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Lannetra.Components.EricWrapper.Common
{
	/// <summary>
	/// A string as zero-terminated UTF-8 in native memory, valid until Dispose; null gives a null pointer.
	/// </summary>
	public sealed class EricUtf8String : IDisposable
	{
		public EricUtf8String(string text)
		{
			if (text == null)
				return;
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			Utf8Ptr = Marshal.AllocHGlobal(bytes.Length + 1);
			Marshal.Copy(bytes, 0, Utf8Ptr, bytes.Length);
			Marshal.WriteByte(Utf8Ptr, bytes.Length, 0);
		}

		public IntPtr Utf8Ptr { get; private set; }

		public void Dispose()
		{
			if (Utf8Ptr == IntPtr.Zero)
				return;
			Marshal.FreeHGlobal(Utf8Ptr);
			Utf8Ptr = IntPtr.Zero;
		}
	}
}
