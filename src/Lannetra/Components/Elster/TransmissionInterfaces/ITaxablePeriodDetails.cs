namespace Lannetra.Components.Elster.TransmissionInterfaces
{
	/// <summary>
	/// The taxable period of a send case as display text: ToString() in the case's own form (month,
	/// quarter or year), ToString(type) as month or year.
	/// </summary>
	public interface ITaxablePeriodDetails
	{
		string ToString();

		string ToString(TaxablePeriodType type);
	}
}
