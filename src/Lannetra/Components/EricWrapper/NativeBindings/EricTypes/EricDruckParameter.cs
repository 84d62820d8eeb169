using System.Runtime.InteropServices;

namespace Lannetra.Components.EricWrapper.NativeBindings.EricTypes
{
	/// <summary>
	/// Print settings of EricBearbeiteVorgang (native struct: two uint32, two UTF-8 char pointers).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class EricDruckParameter
	{
		public uint Vorschau;

		public uint ErsteSeite;

		[MarshalAs(UnmanagedType.LPUTF8Str)]
		public string PdfName;

		[MarshalAs(UnmanagedType.LPUTF8Str)]
		public string FussText;
	}
}
