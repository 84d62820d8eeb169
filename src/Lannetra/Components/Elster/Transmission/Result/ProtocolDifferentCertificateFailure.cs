namespace Lannetra.Components.Elster.Transmission.Result
{
	/// <summary>
	/// The protocol can only be fetched with the certificate that sent the data; ErrorMessage says what to do.
	/// </summary>
	public class ProtocolDifferentCertificateFailure : LstbProtocolFailure
	{
	}
}
