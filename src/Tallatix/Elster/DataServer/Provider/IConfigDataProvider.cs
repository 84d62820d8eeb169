using Lannetra.Components.Elster.TransmissionInterfaces;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using static Lannetra.Components.ElsterUtilities.EngelHelper;

namespace Tallatix.Elster.DataServer.Provider
{
	/// <summary>
	/// Methods to read and write config setting to large data storage. Config setting can be stored in ini oder xml format.
	/// </summary>	
	public interface IConfigDataProvider
	{
		/// <summary>
		/// Tells apart a stored PIN from an unset one without reading Pin itself.
		/// </summary>
		bool PinIsStored { get; }

		string Pin { get; set; }

		IEnumerable<Guid> SendCaseGuids { get; }

		IEnumerable<XElement> SoftwareCertificates { get; }
		/// <summary>
		/// The first entry of SoftwareCertificates, exposed as a shortcut for single-certificate
		/// setups.
		/// </summary>
		XElement FirstSoftwareCertificate { get; }

		bool IsCertificateUsed { get; }
		string StickCertificate { get; }

		CertificateType ActiveCertificateType { get; }
		IEnumerable<ComparisonValue> CertificateComparisonValues { get; }

		ICertificateProperties GetActiveCertificateProperties();
		void SetActiveCertificateProperties(ICertificateProperties properties);

		bool ProviderIsCompany { get; }
		IProviderInfo GetDataTransmitter();
		IProxySettings GetProxySettings();

		void SetSoftwareCertificates(IEnumerable<XElement> certificates);

		/// <summary>
		/// Persists the settings through the given data server, which must already be initialized.
		/// </summary>
		void Save(IElsterDataServer dataServer);
	}
}
