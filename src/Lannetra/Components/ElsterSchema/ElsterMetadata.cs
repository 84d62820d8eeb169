/*
 * Holds the metadata of an ELSTER send request and converts it to and from an XML record whose
 * root is ElsDat, using XmlSerializer. Plain typed properties marked XmlIgnore are skipped by the
 * serializer. Several string properties (FullStreet, the two period dates, the test flag and the
 * end date) are what actually get written and read, and each one converts to or from a typed
 * backing property. ToXml writes the current object as UTF-8 text. SetData parses such text into a
 * new instance and copies every property that carries XmlElementAttribute onto this one, so
 * properties without that attribute keep their current values.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Serialization;
using Lannetra.Components.ElsterUtilities;

namespace Lannetra.Components.ElsterSchema
{
    /// <summary>
    /// Represents the COM exposed metadata of an ELSTER send request.
    /// </summary>
    [Guid("EAA850AF-E60E-4447-B1AF-0E2A64F89B7F")]
    [ComVisible(true)]
    [XmlRoot("ElsDat")]
    public class ElsterMetadata : IElsterMetadata
    {
        /// <summary>
        /// XmlSerializer also calls this constructor when it deserializes, so every parsed instance
        /// starts with version "1.0" before the attribute is read.
        /// </summary>
        public ElsterMetadata()
        {
            ElsterDataVersion = "1.0";
        }

        /// <summary>
        /// Written as the version attribute of the root. It carries XmlAttribute rather than
        /// XmlElement, so SetData never copies it and this object keeps its own value.
        /// </summary>
        [XmlAttribute("version")]
        public string ElsterDataVersion { get; set; }

        [XmlElement(ElementName = "BundesLand")]
        public int FederalState { get; set; }

        [XmlElement(ElementName = "SteuerNr")]
        public string TaxNo { get; set; }

        /// <summary>
        /// Not serialized. The SteuerIdentNr element is written from TaxIdNo instead, and nothing
        /// in this class links the two properties.
        /// </summary>
        [XmlIgnore]
        public string TaxId { get; set; }

        [XmlElement(ElementName = "FirmaGuid")]
        public string CompanyGuid { get; set; }

        [XmlElement(ElementName = "FirmaId")]
        public int CompanyId { get; set; }

        [XmlElement(ElementName = "Firma1")]
        public string Company1 { get; set; }

        [XmlElement(ElementName = "Firma2")]
        public string Company2 { get; set; }

        /// <summary>
        /// The getter joins the three ignored address parts with single spaces. For example,
        /// "Hauptstr.", "5" and "a" give "Hauptstr. 5 a". A blank Street gives an empty string even
        /// when a house number is set, and the extension is appended only after a house number.
        /// </summary>
        [XmlElement(ElementName = "Strasse")]
        public string FullStreet
        {
            get
            {
                string result = string.Empty;
                if (string.IsNullOrWhiteSpace(Street) == false)
                {
                    result = Street;
                    if (string.IsNullOrWhiteSpace(HouseNo) == false)
                    {
                        result = string.Format(CultureInfo.InvariantCulture, "{0} {1}", result, HouseNo);
                        if (string.IsNullOrWhiteSpace(HouseNoExtension) == false)
                        {
                            result = string.Format(CultureInfo.InvariantCulture, "{0} {1}", result, HouseNoExtension);
                        }
                    }
                }
                return result;
            }
            set
            {
                // Every read of this element overwrites all three parts with AddressParser's
                // result, so a round trip keeps the parts only as far as the parser splits the
                // joined string the same way.
                var result = AddressParser.Parse(value, true);
                Street = result.Street;
                HouseNo = result.HouseNumber;
                HouseNoExtension = result.AddressAddition;
            }
        }

        /// <summary>
        /// Street and its two siblings reach the XML only through FullStreet.
        /// </summary>
        [XmlIgnore]
        public string Street { get; set; }

        [XmlIgnore]
        public string HouseNo { get; set; }

        [XmlIgnore]
        public string HouseNoExtension { get; set; }

        [XmlElement(ElementName = "Plz")]
        public string PostalCode { get; set; }

        [XmlElement(ElementName = "Ort")]
        public string Town { get; set; }

        [XmlElement(ElementName = "Tel")]
        public string Phone { get; set; }

        [XmlElement(ElementName = "Email")]
        public string Email { get; set; }

        [XmlElement(ElementName = "Web")]
        public string Web { get; set; }

        /// <summary>
        /// Receiver and DataSupplier are not serialized. ElsterComFactory copies them into
        /// ClientInfo directly.
        /// </summary>
        [XmlIgnore]
        public string Receiver { get; set; }

        [XmlIgnore]
        public string DataSupplier { get; set; }

        /// <summary>
        /// Written as yyyyMMdd in the invariant culture, so 1 January 2015 becomes "20150101". With
        /// no date the getter returns null, and XmlSerializer then leaves the element out.
        /// </summary>
        [XmlElement(ElementName = "DatWVonJahr")]
        public string AssessmentPeriodBeginAsString
        {
            get
            {
                if (AssessmentPeriodBegin.HasValue)
                    return AssessmentPeriodBegin.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                return null;
            }
            set
            {
                DateTime parsed;
                // The yyyyMMdd form that the getter writes, else parsed with the current culture.
                // Null or unparseable input clears the date instead of throwing.
                if (DateTime.TryParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed) || DateTime.TryParse(value, out parsed))
                    AssessmentPeriodBegin = parsed;
                else
                    AssessmentPeriodBegin = null;
            }
        }

        [XmlIgnore]
        public DateTime? AssessmentPeriodBegin { get; set; }

        [XmlElement(ElementName = "DatWBisJahr")]
        public string AssessmentPeriodEndAsString
        {
            get
            {
                if (AssessmentPeriodEnd.HasValue)
                    return AssessmentPeriodEnd.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                return null;
            }
            set
            {
                DateTime parsed;
                // Follows the same rules as the begin date: exact yyyyMMdd first, then the current
                // culture, and null when neither parse succeeds.
                if (DateTime.TryParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed) || DateTime.TryParse(value, out parsed))
                    AssessmentPeriodEnd = parsed;
                else
                    AssessmentPeriodEnd = null;
            }
        }

        [XmlIgnore]
        public DateTime? AssessmentPeriodEnd { get; set; }

        [XmlElement(ElementName = "DateAbrech")]
        public string AccountingDate { get; set; }

        [XmlElement(ElementName = "UserIDAuthor")]
        public string UserIdAuthor { get; set; }

        /// <summary>
        /// Written as "0" or "1" from IsTestSending.
        /// </summary>
        [XmlElement(ElementName = "Test")]
        public string IsTestSendingAsString
        {
            get
            {
                if (IsTestSending == false)
                    return "0";
                return "1";
            }
            set
            {
                // The accepted spellings depend on ExtendedBooleanTypeConverter. When it returns
                // null, IsTestSending keeps its previous value instead of being reset.
                var converter = new ExtendedBooleanTypeConverter();
                object backValue = converter.ConvertFrom(value);
                if (backValue != null)
                    IsTestSending = (bool)backValue;
            }
        }

        [XmlIgnore]
        public bool IsTestSending { get; set; }

        /// <summary>
        /// The data supplier fields are not serialized. They reach the send path only through
        /// ElsterComFactory, which copies them into a DataSupplier object.
        /// </summary>
        [XmlIgnore]
        public string DataSupplierName { get; set; }

        [XmlIgnore]
        public string DataSupplierStreet { get; set; }

        [XmlIgnore]
        public string DataSupplierPostalCode { get; set; }

        [XmlIgnore]
        public string DataSupplierTown { get; set; }

        [XmlIgnore]
        public string DataSupplierPhone { get; set; }

        [XmlIgnore]
        public string DataSupplierEmail { get; set; }

        [XmlElement(ElementName = "AppId")]
        public string ProductInfoAppId { get; set; }

        [XmlElement(ElementName = "DataPath")]
        public string ProductInfoDataPath { get; set; }

        [XmlElement(ElementName = "PgmID")]
        public string ProductInfoPgmId { get; set; }

        [XmlElement(ElementName = "PgmVersion")]
        public string ProductInfoVersion { get; set; }

        [XmlElement(ElementName = "PgmName")]
        public string ProductInfoName { get; set; }

        [XmlElement(ElementName = "AppTitle")]
        public string ProductInfoAppTitle { get; set; }

        [XmlIgnore]
        public string ProductInfoUserIdAuthor { get; set; }

        [XmlIgnore]
        public string ProductInfoProducerId { get; set; }

        [XmlElement(ElementName = "Materialnummer")]
        public string ProductInfoMaterialNumber { get; set; }

        /// <summary>
        /// The year and code are not serialized. ElsterComFactory copies them into ClientInfo's
        /// VeranlagungsZeitraum.
        /// </summary>
        [XmlIgnore]
        public int AssessmentPeriodYear { get; set; }

        [XmlIgnore]
        public int AssessmentPeriodCode { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Dat")]
        [XmlElement(ElementName = "DatEndElsSend")]
        public string DatEndElsSendAsString
        {
            // The time is cut off and the date is written in the invariant general format, so 10
            // March 2015 becomes "03/10/2015 00:00:00". default(DateTime) stands for unset and
            // yields null, which omits the element.
            get { return (DatEndElsSend == default(DateTime) ? null : DatEndElsSend.Date.ToString(CultureInfo.InvariantCulture)); }
            set
            {
                DateTime date;
                // Read in the invariant culture it is written in, else in the current culture.
                // Unparseable input resets the value to default(DateTime), which reads back as
                // unset.
                DatEndElsSend = DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) || DateTime.TryParse(value, out date) ? date : default(DateTime);
            }
        }

        /// <summary>
        /// default(DateTime) marks this value as unset.
        /// </summary>
        [XmlIgnore]
        public DateTime DatEndElsSend { get; set; }

        [XmlElement(ElementName = "SteuerIdentNr")]
        public string TaxIdNo { get; set; }

        [XmlElement(ElementName = "Guid")]
        public string Guid { get; set; }

        [XmlElement(ElementName = "HerstellerId")]
        public string HerstellerId { get; set; }

        [XmlElement(ElementName = "RegPath")]
        public string ApplicationRegPath { get; set; }

        public string ToXml()
        {
            using (var memoryStream = new MemoryStream())
            {
                // Zeichenkodierung festlegen, damit keine Standard-Kodierung verwendet wird (UTF-16).
                var writer = new StreamWriter(memoryStream, new UTF8Encoding());

                // Namensräume ohne ns0-Attribut initialisieren
                var nameSpaces = new XmlSerializerNamespaces();
                // An empty prefix mapped to an empty namespace stops the serializer from adding
                // the xsi and xsd namespace declarations to the root.
                nameSpaces.Add(string.Empty, string.Empty);

                // XML-Datensatz erstellen
                var serializer = new XmlSerializer(typeof(ElsterMetadata));
                serializer.Serialize(writer, this, nameSpaces);

                // The bytes are decoded as UTF-8, matching the encoding the writer was given.
                return Encoding.UTF8.GetString(memoryStream.ToArray());
            }
        }

        /// <summary>
        /// Null input fails in GetBytes, and XML that is not well formed makes Deserialize throw,
        /// so the caller must handle both.
        /// </summary>
        public void SetData(string xmlMetadata)
        {
            using (var memoryStream = new MemoryStream(new UTF8Encoding().GetBytes(xmlMetadata)))
            {
                var serializer = new XmlSerializer(typeof(ElsterMetadata));
                var metadata = serializer.Deserialize(memoryStream) as ElsterMetadata;
                // A null result returns early and leaves this object unchanged.
                if (metadata == null)
                    return;

                // Alle Werte in das aktuelle Metadata-Object kopieren
                foreach (var propertyInfo in typeof(ElsterMetadata).GetProperties())
                {
                    // Only XmlElement properties are copied, so the version attribute and every
                    // XmlIgnore value stay as they were. The string views are copied through their
                    // getters and setters, which re-runs the conversions: for example, the address
                    // is joined from the parsed instance and then split again by AddressParser on
                    // this one.
                    if (propertyInfo.GetCustomAttributes(typeof(XmlElementAttribute), false).Any())
                    {
                        propertyInfo.SetValue(this, propertyInfo.GetValue(metadata, null), null);
                    }
                }
            }
        }
    }
}
