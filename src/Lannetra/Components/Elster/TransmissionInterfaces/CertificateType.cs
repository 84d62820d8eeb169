namespace Lannetra.Components.Elster.TransmissionInterfaces
{
	/// <summary>
	/// The kind of certificate that signs the transmission (stored as the number in SignaturType of the configuration).
	/// </summary>
	public enum CertificateType
	{
		Test,
		Productive,
		Stick
	}
}
