using System.Collections.Generic;
using System.Xml.Linq;
using Lannetra.Components.Elster.TransmissionInterfaces;
using Lannetra.Components.ElsterUtilities;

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

		/// <summary>
		/// A certificate is chosen in the configuration (Signatur "1").
		/// </summary>
		bool IsCertificateUsed { get; }

		/// <summary>
		/// The chosen certificate as the context help's notices compare it: remaining validity, type, the stick's name.
		/// </summary>
		IEnumerable<EngelHelper.ComparisonValue> CertificateComparisonValues { get; }
	}
}
