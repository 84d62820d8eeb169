namespace Lannetra.Components.Elster.TransmissionInterfaces
{
	/// <summary>
	/// The characteristics of the certificate a tax case is or was sent with.
	/// </summary>
	public interface ICertificateProperties
	{
		/// <summary>
		/// The characteristics with their XML special characters escaped, as the configuration stores them.
		/// </summary>
		string EscapedProperties { get; }

		/// <summary>
		/// Days from today to the end of the certificate's validity (GueltigBis); -1 where the characteristics give none.
		/// </summary>
		int RemainingValidityInDays { get; }
	}
}
