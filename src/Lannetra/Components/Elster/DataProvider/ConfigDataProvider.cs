/*
 * Parses a data server's ELSTER configuration XML once and answers certificate questions from it.
 * Each lookup matches elements by name anywhere in the document. Create either fetches the XML
 * through DataServerProvider or takes it as given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.TransmissionInterfaces;
using Lannetra.Components.ElsterInternals;
using Lannetra.Components.ElsterUtilities;

namespace Lannetra.Components.Elster.DataProvider
{
	/// <summary>
	/// Wraps one parsed configuration XML (ElsterDaten/Zentrale) of a data server.
	/// </summary>
	public class ConfigDataProvider : IConfigDataProvider
	{
		private readonly XDocument _configData;

		private ConfigDataProvider(string config)
		{
			// Parse throws on malformed XML, so Create fails instead of returning a provider.
			_configData = XDocument.Parse(config);
		}

		public static IConfigDataProvider Create(IDataServer dataServer)
		{
			return new ConfigDataProvider(DataServerProvider.GetConfigData(dataServer));
		}

		public static IConfigDataProvider Create(string config)
		{
			return new ConfigDataProvider(config);
		}

		public XElement FirstSoftwareCertificate
		{
			// The first child of the first HistoryItemList, or null when there is none.
			get { return _configData.Descendants("HistoryItemList").Elements().FirstOrDefault(); }
		}

		public CertificateType ActiveCertificateType
		{
			// Single() throws where the configuration has no SignaturType, Enum.Parse where it names no type.
			get { return (CertificateType)Enum.Parse(typeof(CertificateType), _configData.Descendants("SignaturType").Single().Value); }
		}

		public bool IsCertificateUsed
		{
			get
			{
				// SingleOrDefault throws if the configuration holds more than one Signatur
				// element; a missing one means no certificate.
				XElement signNode = _configData.Descendants("Signatur").SingleOrDefault();
				return signNode != null && signNode.Value == "1";
			}
		}

		public IEnumerable<EngelHelper.ComparisonValue> CertificateComparisonValues
		{
			get
			{
				// The values are produced lazily, so parsing errors and the ActiveCertificateType
				// exceptions appear only while the sequence is enumerated.
				XElement characteristics = _configData.Descendants("CertificateCharacteristics").SingleOrDefault();
				CertificateProperties properties = characteristics != null ? CertificateProperties.Create(characteristics.Value, _configData, true) : null;
				if (properties != null)
				{
					// Remaining validity comes only when CertificateCharacteristics exists. The
					// type always follows, then the stick name for stick certificates.
					yield return EngelHelper.CreateForCertificateRemainingValidity(properties.RemainingValidityInDays);
				}

				CertificateType type = ActiveCertificateType;
				yield return EngelHelper.CreateForCertificateType(type);
				if (type == CertificateType.Stick)
				{
					XElement stickNode = _configData.Descendants("StickName").SingleOrDefault();
					// A missing or empty StickName is passed on as null.
					yield return EngelHelper.CreateForCertificateName(string.IsNullOrEmpty(stickNode?.Value) ? null : stickNode.Value);
				}
			}
		}
	}
}
