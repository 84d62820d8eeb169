using Lannetra.Components.ElsterInterfaces.V2;

namespace Lannetra.Components.ElsterUtilities
{
	/// <summary>
	/// What identifies a tax case: company, kind, tax number or id, year and period.
	/// </summary>
	public class TaxCaseIdentifier
	{
		public string CompanyName { get; set; }
		public ElsterTaxType ElsterTaxType { get; set; }
		public string TaxNr { get; set; }
		public string TaxId { get; set; }
		public int Year { get; set; }
		public int Code { get; set; }
	}
}
