namespace Lannetra.Components.Elster.TransmissionInterfaces
{
	/// <summary>
	/// The characteristics of the certificate a tax case is or was sent with.
	/// </summary>
	public interface ICertificateProperties
	{
	}
}
