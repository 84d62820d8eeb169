namespace Lannetra.Components.IbanBicConverter
{
	/// <summary>
	/// A bank account as both IBAN and bank code with account number, with the bank's BIC and name.
	/// </summary>
	public class IbanBicConverterResponse
	{
		public bool Success { get; set; }
		public string Iban { get; set; } = string.Empty;
		public string Bic { get; set; } = string.Empty;
		public string BankName { get; set; } = string.Empty;
		public string BankCode { get; set; } = string.Empty;
		public string AccountNumber { get; set; } = string.Empty;
	}
}
