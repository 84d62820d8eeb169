namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// A tax office of a list: BuFa number and name.
	/// </summary>
	public interface ITaxOffice
	{
		string FedTaxOfficeNrField { get; }
		string NameField { get; }
	}
}
