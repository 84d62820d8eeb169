namespace Lannetra.Components.Elster.TransmissionInterfaces
{
	/// <summary>
	/// The form in which ITaxablePeriodDetails.ToString shows a period.
	/// </summary>
	public enum TaxablePeriodType
	{
		Monat,
		Jahr
	}
}
