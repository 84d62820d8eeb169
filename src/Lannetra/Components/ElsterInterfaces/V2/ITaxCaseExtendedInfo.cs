namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// Result and protocol that come with a tax case already processed elsewhere.
	/// </summary>
	public interface ITaxCaseExtendedInfo
	{
		string Result { get; set; }
		string Protocol { get; set; }
	}
}
