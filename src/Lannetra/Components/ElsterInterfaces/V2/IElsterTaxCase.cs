namespace Lannetra.Components.ElsterInterfaces.V2
{
	/// <summary>
	/// A tax case of the ELSTER object model: kind, period and its sending XML.
	/// </summary>
	public interface IElsterTaxCase
	{
		ElsterTaxType TaxType { get; }
		int Year { get; }
		int Code { get; }
		bool IsCorrection { get; }
		string TaxIdentNr { get; }

		string SerializeSending();
	}
}
