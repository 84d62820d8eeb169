/*
 * Wraps the configuration XML of an Elster data server in an XDocument and exposes typed reads and
 * writes of its settings: signature PIN, send-case GUIDs, data transmitter address, certificates
 * and HTTPS proxy. Setters change only the in-memory document, and Save serialises it and writes
 * it back through DataServerProvider.WriteConfigData. Members using Single need exactly one
 * matching element and throw otherwise. Members using SingleOrDefault tolerate a missing element
 * and fall back to null, false or a default, but still throw on duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Globalization;
using Lannetra.Components.Elster.TransmissionInterfaces;
using Lannetra.Components.ElsterInternals;
using Lannetra.Components.ElsterUtilities;
using VALVAVEL.Core.Diagnostics.LoggingV4;

namespace Tallatix.Elster.DataServer.Provider
{
    public class ConfigDataProvider : IConfigDataProvider
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Stays null when Create receives null or empty text, and every member assumes a parsed
        /// document.
        /// </summary>
        private readonly XDocument _configData;

        public static IConfigDataProvider Create(IElsterDataServer dataServer)
        {
            return new ConfigDataProvider(DataServerProvider.GetConfigData(dataServer));
        }

        public static IConfigDataProvider Create(string config)
        {
            return new ConfigDataProvider(config);
        }

        /// <summary>
        /// Mirrors the SignaturSavePin element as "1" or "0". Any other stored value reads as
        /// false.
        /// </summary>
        public bool PinIsStored
        {
            get
            {
                var node = _configData.Descendants("SignaturSavePin").Single();
                return node.Value == "1";
            }

            set
            {
                var node = _configData.Descendants("SignaturSavePin").Single();
                node.Value = value ? "1" : "0";
            }
        }

        public string Pin
        {
            // An empty SignaturPin element reads as null. Otherwise the stored text is decrypted
            // with ElsterEncryption.
            get
            {
                var pinNode = _configData.Descendants("SignaturPin").Single();
                return string.IsNullOrEmpty(pinNode.Value)
                    ? null
                    : ElsterEncryption.DecryptString(pinNode.Value);
            }

            set
            {
                // Clearing the PIN also sets the save flag to "0", and storing one sets it to "1"
                // before the encrypted text is written. This keeps the flag and the PIN element
                // consistent.
                if (value == null)
                {
                    PinIsStored = false;
                    var pinNode = _configData.Descendants("SignaturPin").Single();
                    pinNode.Value = string.Empty;
                }
                else
                {
                    PinIsStored = true;
                    var pinNode = _configData.Descendants("SignaturPin").Single();
                    pinNode.Value = ElsterEncryption.EncryptString(value);
                }
            }
        }

        public IEnumerable<Guid> SendCaseGuids
        {
            // Evaluated lazily: the single SendCase element is looked up, and each GUID parsed,
            // only when the result is enumerated. Guid.Parse throws at that point on malformed
            // text.
            get { return _configData.Descendants("SendCase").Single().Descendants("GUID").Select(guidNode => Guid.Parse(guidNode.Value)); }
        }

        /// <summary>
        /// Reads the SendungsLieferant block, which must occur exactly once. Any of its six child
        /// elements that is missing becomes an empty string in the result.
        /// </summary>
        public IProviderInfo GetDataTransmitter()
        {
            var lieferantNode = _configData.Descendants("SendungsLieferant").Single();
            var nameNode = lieferantNode.Element("Name");
            var streetNode = lieferantNode.Element("Strasse");
            var zipCodeNode = lieferantNode.Element("Plz");
            var cityNode = lieferantNode.Element("Ort");
            var phoneNumberNode = lieferantNode.Element("Tel");
            var emailNode = lieferantNode.Element("Email");

            return TransformToDataProvider(nameNode, streetNode, zipCodeNode, cityNode, phoneNumberNode, emailNode);
        }

        public IEnumerable<XElement> SoftwareCertificates
        {
            // Collects the child elements of every HistoryItemList in the document, in document
            // order.
            get { return _configData.Descendants("HistoryItemList").Elements(); }
        }

        public XElement FirstSoftwareCertificate
        {
            get { return SoftwareCertificates.FirstOrDefault(); }
        }

        /// <summary>
        /// True only when a Signatur element exists and its text is exactly "1". More than one
        /// Signatur element throws.
        /// </summary>
        public bool IsCertificateUsed
        {
            get
            {
                var signNode = _configData.Descendants("Signatur").SingleOrDefault();
                return signNode != null && !string.IsNullOrEmpty(signNode.Value) && signNode.Value == "1";
            }
        }

        public string StickCertificate
        {
            get
            {
                var stickNode = _configData.Descendants("StickName").SingleOrDefault();
                return stickNode != null && !string.IsNullOrEmpty(stickNode.Value) ? stickNode.Value : null;
            }
        }

        /// <summary>
        /// Needs exactly one HistoryItemList. Its existing children are removed before the given
        /// elements are appended in order, so the list is replaced rather than merged.
        /// </summary>
        public void SetSoftwareCertificates(IEnumerable<XElement> certificates)
        {
            var histories = _configData.Descendants("HistoryItemList").Single();
            histories.Elements().Remove();

            foreach (var certificate in certificates)
            {
                histories.Add(certificate);
            }
        }

        public void Save(IElsterDataServer dataServer)
        {
            DataServerProvider.WriteConfigData(dataServer, _configData.ToString());
        }

        public ICertificateProperties GetActiveCertificateProperties()
        {
            // Returns null when no CertificateCharacteristics element exists. Otherwise the
            // element's text is passed to CertificateProperties.Create together with the whole
            // document.
            var certificateCharacteristicsNode = _configData.Descendants("CertificateCharacteristics").SingleOrDefault();

            return certificateCharacteristicsNode != null
                       ? CertificateProperties.Create(certificateCharacteristicsNode.Value, _configData, true)
                       : null;
        }

        /// <summary>
        /// Does nothing when the CertificateCharacteristics element is missing. In that case the
        /// change is not recorded, and Save writes the document without it.
        /// </summary>
        public void SetActiveCertificateProperties(ICertificateProperties properties)
        {
            var certificateCharacteristicsNode = _configData.Descendants("CertificateCharacteristics").SingleOrDefault();
            if (certificateCharacteristicsNode != null)
            {
                certificateCharacteristicsNode.Value = properties.EscapedProperties;
            }
        }

        /// <summary>
        /// Enum.Parse here is case-sensitive, accepts numeric text, and throws ArgumentException
        /// for any other SignaturType value.
        /// </summary>
        public CertificateType ActiveCertificateType
        {
            get
            {
                var certificateTypeNode = _configData.Descendants("SignaturType").Single();
                var typeValue = certificateTypeNode.Value;
                var type = (CertificateType)Enum.Parse(typeof(CertificateType), typeValue);
                return type;
            }
        }

        /// <summary>
        /// Returns null unless UseProxy is "1". UseURL then chooses between the Url and UrlPort
        /// pair and the IP and Port pair; for example, UseProxy "1" with UseURL "0" builds host-IP
        /// settings from IP and Port. A missing host gives null, and a missing port gives -1.
        /// </summary>
        public IProxySettings GetProxySettings()
        {
            if (!UseProxy(_configData)) return null;
            if (!UseUrl(_configData))
                return ProxySettings.CreateSettingsForHostIp(GetHost(_configData, false), GetPort(_configData, false), NeedsAuthentification(_configData));

            return ProxySettings.CreateSettingsForHostUrl(GetHost(_configData, true), GetPort(_configData, true), NeedsAuthentification(_configData));
        }

        /// <summary>
        /// Defaults to true when the element is absent or its text does not convert to a boolean.
        /// Only the second case logs a warning.
        /// </summary>
        public bool ProviderIsCompany
        {
            get
            {
                var isCompanyNode = _configData.Descendants("ProviderIsCompany").SingleOrDefault();
                if (isCompanyNode == null)
                    return true;

                var isCompanyValue = (bool?)new ExtendedBooleanTypeConverter().ConvertFrom(isCompanyNode.Value);
                if (isCompanyValue == null)
                {
                    Log.Warn(CultureInfo.InvariantCulture, "No valid boolean value found for \"ProviderIsCompany\" in the config xml: {0}", isCompanyNode.Value);
                    return true;
                }

                return isCompanyValue.Value;
            }
        }

        /// <summary>
        /// An iterator, so nothing is read until it is enumerated. It yields the remaining validity
        /// only when active certificate properties exist, then always the certificate type, then
        /// the stick name (possibly null) only for Stick certificates. This gives one to three
        /// values.
        /// </summary>
        public IEnumerable<EngelHelper.ComparisonValue> CertificateComparisonValues
        {
            get
            {
                var currentProperties = GetActiveCertificateProperties();
                if (currentProperties != null)
                {
                    yield return EngelHelper.CreateForCertificateRemainingValidity(currentProperties.RemainingValidityInDays);
                }

                var type = ActiveCertificateType;
                yield return EngelHelper.CreateForCertificateType(type);

                if (type == CertificateType.Stick)
                {
                    yield return EngelHelper.CreateForCertificateName(StickCertificate);
                }

            }
        }

        private ConfigDataProvider(string config)
        {
            _configData = !string.IsNullOrEmpty(config) ? XDocument.Parse(config) : null;
        }

        /// <summary>
        /// Each null element maps to an empty string, so no property of the result is null.
        /// </summary>
        private static IProviderInfo TransformToDataProvider(XElement name, XElement street, XElement zipCode, XElement city, XElement phoneNumber, XElement email)
        {
            return new ProviderInfo()
                       {
                           Name = name == null ? string.Empty : name.Value,
                           Street = street == null ? string.Empty : street.Value,
                           ZipCode = zipCode == null ? string.Empty : zipCode.Value,
                           City = city == null ? string.Empty : city.Value,
                           PhoneNumber = phoneNumber == null ? string.Empty : phoneNumber.Value,
                           Email = email == null ? string.Empty : email.Value
                       };
        }

        private static bool UseProxy(XContainer config)
        {
            var proxyUseNode = config.Descendants("ProxyHttps").Descendants("UseProxy").SingleOrDefault();
            return proxyUseNode != null && proxyUseNode.Value == "1";
        }

        private static bool UseUrl(XContainer config)
        {
            var proxyUseNode = config.Descendants("ProxyHttps").Descendants("UseURL").SingleOrDefault();
            return proxyUseNode != null && proxyUseNode.Value == "1";
        }

        private static bool NeedsAuthentification(XContainer config)
        {
            var authNode = config.Descendants("ProxyHttps").Descendants("AuthentifyProxy").SingleOrDefault();
            return authNode != null && authNode.Value == "1";
        }

        private static string GetHost(XContainer config, bool useUrl)
        {
            var hostNode = config.Descendants("ProxyHttps").Descendants(useUrl ? "Url" : "IP").SingleOrDefault();
            return hostNode != null ? hostNode.Value : null;
        }

        /// <summary>
        /// int.Parse throws for a port element that is present but not numeric. Only an absent
        /// element yields -1.
        /// </summary>
        private static int GetPort(XContainer config, bool useUrl)
        {
            var hostNode = config.Descendants("ProxyHttps").Descendants(useUrl ? "UrlPort" : "Port").SingleOrDefault();
            return hostNode != null ? int.Parse(hostNode.Value, CultureInfo.InvariantCulture) : -1;
        }
    }
}
