using System;
using System.Runtime.InteropServices;
using System.Text;
using Lannetra.Components.EricWrapper.NativeBindings;

namespace Lannetra.Components.EricWrapper.Common
{
	/// <summary>
	/// A return buffer of ERiC (EricRueckgabepufferErzeugen): native functions write UTF-8 text into it,
	/// Inhalt reads it as a string, Dispose releases it.
	/// </summary>
	public sealed class EricUTF8Buffer : IDisposable
	{
		private readonly IEricNativeBindings _bindings;

		public EricUTF8Buffer(IEricNativeBindings bindings)
		{
			_bindings = bindings;
			Handle = bindings.EricRueckgabepufferErzeugen();
		}

		public IntPtr Handle { get; private set; }

		public string Inhalt
		{
			get
			{
				if (Handle == IntPtr.Zero)
					return string.Empty;
				int length = _bindings.EricRueckgabepufferLaenge(Handle);
				IntPtr content = _bindings.EricRueckgabepufferInhalt(Handle);
				if (length <= 0 || content == IntPtr.Zero)
					return string.Empty;
				var bytes = new byte[length];
				Marshal.Copy(content, bytes, 0, length);
				return Encoding.UTF8.GetString(bytes);
			}
		}

		public void Dispose()
		{
			if (Handle == IntPtr.Zero)
				return;
			_bindings.EricRueckgabepufferFreigeben(Handle);
			Handle = IntPtr.Zero;
		}
	}
}
