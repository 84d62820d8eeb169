using System;

namespace Lannetra.Components.EricWrapper.NativeBindings.EricTypes
{
	/// <summary>
	/// What EricBearbeiteVorgang does with the data (flags, handed on as uint).
	/// </summary>
	[Flags]
	public enum EricBearbeitung : uint
	{
		Validierung = 1 << 1,
		EricVorschauDrucken = Validierung | 1 << 5,
	}
}
