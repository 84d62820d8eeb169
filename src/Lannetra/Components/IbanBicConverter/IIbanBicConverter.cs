namespace Lannetra.Components.IbanBicConverter
{
	/// <summary>
	/// Checks IBANs and converts between an IBAN and the German bank code with account number.
	/// </summary>
	public interface IIbanBicConverter
	{
		EnumIbanConverterStatus CheckIban(string iban);

		/// <summary>
		/// Bank code and account number of a valid German IBAN; Success false for any other.
		/// </summary>
		IbanBicConverterResponse RetrieveAccountNumberAndBankCode(string iban);

		/// <summary>
		/// IBAN and BIC of a German bank code (known to the BLZ database) and account number; the country code
		/// may be empty for Germany.
		/// </summary>
		IbanBicConverterResponse RetrieveIbanAndBic(string bankCode, string accountNumber, string countryCode);
	}
}
