using Lannetra.Components.ElsterInterfaces.V2;

namespace Lannetra.Components.ElsterObjects
{
	/// <summary>
	/// The provider settings of a tax case: test sending and the data supplier.
	/// </summary>
	public class ProviderInfo : IProviderInfo
	{
		public bool TestmerkerSetByApp { get; set; }
		public IElsterDataSupplier ElsterDataSupplier { get; set; }
	}
}
