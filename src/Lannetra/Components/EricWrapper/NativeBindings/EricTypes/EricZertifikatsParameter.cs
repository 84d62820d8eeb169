using System.Runtime.InteropServices;

namespace Lannetra.Components.EricWrapper.NativeBindings.EricTypes
{
	/// <summary>
	/// Native parameter struct of ERiC; the code hands it on without setting members.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class EricZertifikatsParameter
	{
	}
}
