/*
 * Each check returns a bool for one kind of identifier. The string methods give ERiC's three
 * version texts and a federal tax number in its state's notation.
 */
namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// Checks and formatting of ERiC, and its versions.
	/// </summary>
	public interface IEricUtilities
	{
		string GetTaxNumberInNotificationOfTheFederalState(string federalTaxNumber);
		string GetEricVersion();
		string GetEricLongVersion();
		string GetEricFileVersion();
		bool IsIbanValid(string iban);
		bool IsBicValid(string bic);
		bool IsTaxIdValid(string taxId);
		bool IsFederalTaxNumberValid(string federalTaxNumber);
		bool IsFederalTaxOfficeNumberValid(string federalTaxOfficeNumber);
	}
}
