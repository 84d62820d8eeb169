using System.Xml.Linq;
using Lannetra.Components.Elster.TransmissionInterfaces;

namespace Lannetra.Components.Elster.DataProvider
{
	/// <summary>
	/// Typed view of the ELSTER configuration XML of a data server.
	/// </summary>
	public interface IConfigDataProvider
	{
		/// <summary>
		/// The first software certificate of the certificate history, or null.
		/// </summary>
		XElement FirstSoftwareCertificate { get; }

		CertificateType ActiveCertificateType { get; }
	}
}
