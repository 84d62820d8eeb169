/*
 * A read-only record of one tax office. Every field is a string, so numbers such as ZIP codes,
 * account numbers and BuFa numbers are kept as text.
 */
namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// The data of a tax office: address, contact, banks, opening hours.
	/// </summary>
	public interface ITaxOfficeData
	{
		string FedTaxOfficeNr { get; }
		string TaxOfficeName { get; }
		string AppendixTaxOfficeName { get; }
		string Street { get; }
		string HouseNr { get; }
		string ZipCode { get; }
		string Town { get; }
		string Phone { get; }
		string Fax { get; }
		string ZipCodeKeyAccount { get; }
		string ZipCodeLockbox { get; }
		string LockboxNr { get; }
		/// <summary>
		/// Two bank connections follow, one with the suffix 1 and one with the suffix Local; each
		/// ends with the BuFa number of the office that owns the account.
		/// </summary>
		string BankCode1 { get; }
		string AccountNr1 { get; }
		string BankName1 { get; }
		string Iban1 { get; }
		string Bic1 { get; }
		string AccountOwner1FedTaxOfficeNr { get; }
		string BankCodeLocal { get; }
		string AccountNrLocal { get; }
		string BankNameLocal { get; }
		string IbanLocal { get; }
		string BicLocal { get; }
		string AccountOwnerLocalFedTaxOfficeNr { get; }
		string OpeningTime { get; }
		string EMailAddress { get; }
		string Remark { get; }
		string CentralOfficeFedTaxOfficeNr { get; }
		string CentralOfficeBranchOffices { get; }
		string Url { get; }
	}
}
