namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// The federal-state numbers of the tax offices (Finanzamt-Landnummern).
	/// </summary>
	public interface IElsterTaxOfficeFedStateNumbers
	{
		ITaxOfficeFedStateNumber[] FedStateArray();
	}
}
