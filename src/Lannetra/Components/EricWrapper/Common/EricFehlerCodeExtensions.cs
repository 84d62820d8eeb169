using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.EricWrapper.Common
{
	public static class EricFehlerCodeExtensions
	{
		/// <summary>
		/// The native int result as EricFehlerCode (codes without a name keep their number).
		/// </summary>
		public static EricFehlerCode ToEricFehlerCode(this int result)
		{
			return (EricFehlerCode)result;
		}
	}
}
