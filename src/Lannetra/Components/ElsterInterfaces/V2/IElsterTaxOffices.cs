namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// The tax offices of a federal state and the data of each.
	/// </summary>
	public interface IElsterTaxOffices
	{
		ITaxOffice[] TaxOfficeArray();
		ITaxOfficeData ElsterGetTaxOfficeData(string fedTaxOfficeNumber);
	}
}
