namespace Lannetra.Components.Elster.TransmissionInterfaces
{
	/// <summary>
	/// The data provider (Datenlieferant) of a tax case.
	/// </summary>
	public interface IProviderInfo
	{
		string Name { get; set; }

		string Street { get; set; }

		string ZipCode { get; set; }

		string City { get; set; }

		string Email { get; set; }

		string PhoneNumber { get; set; }
	}
}
