/*
 * Factory of the ERiC access objects for sending, checks, federal-state numbers, and the tax
 * offices of one federal-state number passed in.
 */
namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// Creates the ERiC access objects.
	/// </summary>
	public interface IElsterAccessCreator
	{
		IElsterExecuteOperation CreateElsterExecuteOperation();
		IEricUtilities CreateEricUtilities();
		IElsterTaxOfficeFedStateNumbers CreateEricHoleFinanzamtLandNummern();
		IElsterTaxOffices CreateEricHoleFinanzaemter(string taxOfficeFedStateNumber);
	}
}
