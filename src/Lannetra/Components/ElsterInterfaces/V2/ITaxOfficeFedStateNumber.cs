namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// One federal-state number of the tax offices and its name.
	/// </summary>
	public interface ITaxOfficeFedStateNumber
	{
		string TaxOfficeCountryNr { get; }
		string Name { get; }
	}
}
