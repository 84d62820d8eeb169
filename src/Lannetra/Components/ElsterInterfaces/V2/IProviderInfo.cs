namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// The provider settings of a tax case that the host hands in.
	/// </summary>
	public interface IProviderInfo
	{
		bool TestmerkerSetByApp { get; set; }
	}
}
