namespace Lannetra.Components.Elster.TransmissionInterfaces
{
	/// <summary>
	/// The data provider (Datenlieferant) of a tax case.
	/// </summary>
	public class ProviderInfo : IProviderInfo
	{
		public string Name { get; set; }

		public string Street { get; set; }

		public string ZipCode { get; set; }

		public string City { get; set; }

		public string Email { get; set; }

		public string PhoneNumber { get; set; }
	}
}
