using System.Runtime.InteropServices;

namespace Lannetra.Components.ElsterFalconDataServer
{
	/// <summary>
	/// Identifies available methods in the VBA data provider library.
	/// </summary>
	[Guid("38D6AA77-5886-44C3-ADD0-D01C2F6813CF")]
	public enum DataProviderMethodCode
	{
		/// <summary>
		/// 'GetGuidList'
		/// </summary>
		MethodGetGuidList = 1,

		/// <summary>
		/// 'GetData'
		/// </summary>
		MethodGetData = 2,

		/// <summary>
		/// 'GetStatus'
		/// </summary>
		MethodGetStatus = 3,

		/// <summary>
		/// 'SetData'
		/// </summary>
		MethodSetData = 4,

		/// <summary>
		/// 'SetStatus'
		/// </summary>
		MethodSetStatus = 5,
	}
}
