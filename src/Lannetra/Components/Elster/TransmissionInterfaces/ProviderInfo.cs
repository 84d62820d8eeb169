namespace Lannetra.Components.Elster.TransmissionInterfaces
{
	/// <summary>
	/// The data transmitter (DatenLieferant) of a transmission: name and address.
	/// </summary>
	public class ProviderInfo
	{
		public string Name { get; set; }

		public string Street { get; set; }

		public string ZipCode { get; set; }

		public string City { get; set; }

		public string Email { get; set; }
	}
}
