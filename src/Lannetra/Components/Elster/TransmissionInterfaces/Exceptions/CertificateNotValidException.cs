using System;

namespace Lannetra.Components.Elster.TransmissionInterfaces.Exceptions
{
	/// <summary>
	/// The certificate cannot be used (damaged, expired or not a certificate); thrown by the certificate and PIN checks.
	/// </summary>
	[Serializable]
	public class CertificateNotValidException : Exception
	{
		public CertificateNotValidException()
		{
		}

		public CertificateNotValidException(string message)
			: base(message)
		{
		}

		public CertificateNotValidException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
