using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.InteropServices;
using Lannetra.Components.ElsterAccess;
using Lannetra.Components.ElsterAppAdaptor;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.ElsterDataSupplier;
using Lannetra.Components.ElsterInterfaces.V2;
using Lannetra.Components.ElsterObjects;
using Lannetra.Components.ElsterUtilities;
using Helper = Lannetra.Components.ElsterObjects.Helper;

// ReSharper disable once CheckNamespace
namespace Lannetra.Components.ElsterSchema
{
    /// <summary>
    /// This is the interface one has to use if the ELSTER-Send should be invoked by an external application.
    /// </summary>
    [Guid("C391FDBD-7C6B-46DF-A7CB-9C5EEEC1CFDC")]
    [ComVisible(true)]
    public class ElsterComFactory : IElsterComFactory
    {
        /// <summary>
        /// First step: This function transfers the send request to ELSTER (assuming the XML-File passes the validation).
        /// If parentWindow Pointer is set, a dialog will pop up and the user must click OK.
        /// </summary>
        /// <param name="metadata"></param>
        /// <param name="xmlData"></param>
        /// <param name="taxtype"></param>
        /// <param name="assessmentperiod"></param>
        /// <param name="parentWindow"></param>
        /// <param name="guidOut"></param>
        /// <param name="errCode"></param>
        /// <param name="errText"></param>
        public void Send(IElsterMetadata metadata, string xmlData, int taxtype, int assessmentperiod, IntPtr parentWindow,
          out string guidOut, out int errCode, out string errText)
        {
            // All out values are set first so that every early return leaves defined results: an
            // empty guid, code 0 and empty text unless a later step overwrites them.
            guidOut = string.Empty;
            errCode = 0;
            errText = string.Empty;

            // Enum.IsDefined accepts only named members, so an int that combines flags without its
            // own name is rejected too. Bad values throw instead of being reported through
            // errCode.
            if (Enum.IsDefined(typeof(TaxTypes), taxtype) == false)
                throw new ArgumentOutOfRangeException("taxtype", "Use casted enumeration values!");
            TaxTypes myTaxType = (TaxTypes)taxtype;

            if (Enum.IsDefined(typeof(AssessmentPeriod), assessmentperiod) == false)
                throw new ArgumentOutOfRangeException("assessmentperiod", "Use casted enumeration values!");
            AssessmentPeriod myAssessmentPeriod = (AssessmentPeriod)assessmentperiod;

            // Stays null when validation is skipped. The schema path then loads it from the XML
            // itself.
            IElsterSchema elsterSchema = null;
            var error = new ElsterError();

            // ClientInfo aus Übergabeparameter erstellen
            IClientInfo clientInfo = GetClientInfo(metadata);

            // Validation runs only when the DisableValidation registry value reads false. When it
            // is skipped, the XML reaches the transmission step unchecked.
            if (Helper.GetElsterRegistryValue<bool>(@"\DisableValidation", true) == false)
            {
                // Wenn Validierung aktiv ist, XML-Datei prüfen
                if (ElsterSchemaWrapper.Validate(xmlData, myTaxType, myAssessmentPeriod, error, out elsterSchema) == false)
                {
                    // Validierung schlägt fehl
                    errCode = error.Errorcode;
                    errText = error.Errormessage;
                    return;
                }
            }

            // Combinations accepted by CheckArchitectureUsage go through the schema wrapper. All
            // others fall through to the AppAdaptor, the only path that uses parentWindow.
            if (CheckArchitectureUsage(myTaxType, myAssessmentPeriod))
            {
                // Übermittlung über ELSTER Schema Wrapper
                if (elsterSchema == null)
                    elsterSchema = ElsterSchemaWrapper.GetElsterSchema(xmlData, myTaxType, myAssessmentPeriod);

                Guid assignedGuid;
                // On failure guidOut stays empty, so callers cannot get a guid without a completed
                // transmission on this path.
                if (ElsterSchemaWrapper.Send(clientInfo, elsterSchema, myTaxType, error, out assignedGuid) == false)
                {
                    // Fehler bei ELSTER Versand
                    errCode = error.Errorcode;
                    errText = error.Errormessage;
                    return;
                }

                // The default Guid format is 32 hex digits in groups of 8-4-4-4-12, separated by
                // hyphens.
                guidOut = assignedGuid.ToString();

                return;
            }

            // Übermittlung über AppAdaptor
            string xmlMetadata = ((ElsterMetadata)metadata).ToXml();
            ElsterDbDeclarations.ErrorCode errorCode = default(ElsterDbDeclarations.ErrorCode);

            AppAdaptor appAdaptor = new AppAdaptor();

            // The adaptor gets the serialized metadata and the raw XML, and fills guidOut and
            // errText through ref.
            appAdaptor.SetData(xmlMetadata, xmlData, parentWindow, ref guidOut, ref errorCode, ref errText);

            // errCode carries the numeric value of the adaptor's ErrorCode enum.
            errCode = (int)errorCode;
            return;
        }

        /// <summary>
        /// In some cases this is very useful. Xml-Files that were just created by some ERP-Systems, are often not wellformed. If it is just an doubled DOCTYPE def,
        /// it will work by validation, when you use this method first.
        /// </summary>
        /// <param name="metadata"></param>
        /// <param name="xmlData"></param>
        /// <param name="taxtype"></param>
        /// <param name="assessmentperiod"></param>
        /// <param name="parentWindow"></param>
        /// <param name="errCode"></param>
        /// <param name="errText"></param>
        public void Validate(IElsterMetadata metadata, string xmlData, int taxtype, int assessmentperiod, IntPtr parentWindow, out int errCode, out string errText)
        {
            // Results are written only when validation is enabled. With DisableValidation read as
            // true, the call reports code 0 and empty text.
            errCode = 0;
            errText = string.Empty;

            if (Enum.IsDefined(typeof(TaxTypes), taxtype) == false)
                throw new ArgumentOutOfRangeException("taxtype", "Use casted enumeration values!");
            TaxTypes myTaxType = (TaxTypes)taxtype;

            if (Enum.IsDefined(typeof(AssessmentPeriod), assessmentperiod) == false)
                throw new ArgumentOutOfRangeException("assessmentperiod", "Use casted enumeration values!");
            AssessmentPeriod myAssessmentPeriod = (AssessmentPeriod)assessmentperiod;

            var error = new ElsterError();

            if (Helper.GetElsterRegistryValue<bool>(@"\DisableValidation", true) == false)
            {
                // Wenn Validierung aktiv ist, XML-Datei prüfen
                IElsterSchema elsterSchema;
                // The parsed schema is discarded here; only the error fields are passed back.
                ElsterSchemaWrapper.Validate(xmlData, myTaxType, myAssessmentPeriod, error, out elsterSchema);

                // Errormessage starts null in ElsterError, so errText can come back null rather
                // than empty unless Validate set a message.
                errCode = error.Errorcode;
                errText = error.Errormessage;
            }
        }

        /// <summary>
        /// In some special cases like SEPA SDD, Bavaria needs to know the local tax number (federal state tax number) for a company. So we have this function
        /// for Bavaria and other states in future.
        /// </summary>
        /// <param name="federalTaxNumber"></param>
        /// <param name="taxNumber"></param>
        public void GetTaxNumberInNotificationOfTheFederalState(string federalTaxNumber, out string taxNumber)
        {
            // Each of these helpers opens its own EricAccess and disposes it before returning, so
            // nothing is kept between calls.
            using (EricAccess eric = new EricAccess())
            {
                taxNumber = new EricUtilitiesMethods(eric).GetTaxNumberInNotificationOfTheFederalState(federalTaxNumber);
            }
        }

        /// <summary>
        /// Because in future it could be impossible to reference the eric dll in a normal way because of used Windows Store features, like the SEPA API
        /// we created this function to get the eric version gently in future. By the way, you can always reference the ElsterAccess assembly to call the functions
        /// but this could break something in future updates.
        /// </summary>
        /// <param name="version"></param>
        public void GetEricVersion(out string version)
        {
            using (EricAccess eric = new EricAccess())
            {
                version = new EricUtilitiesMethods(eric).EricVersion.ToString(2);
            }
        }

        /// <summary>
        /// Because in future it could be impossible to reference the eric dll in a normal way because of used Windows Store features, like the SEPA API
        /// we created this function to get the eric version gently in future. By the way, you can always reference the ElsterAccess assembly to call the functions
        /// but this could break something in future updates.
        /// </summary>
        /// <param name="version"></param>
        public void GetEricLongVersion(out string version)
        {
            using (EricAccess eric = new EricAccess())
            {
                version = new EricUtilitiesMethods(eric).EricVersion.ToString();
            }
        }

        /// <summary>
        /// Returns the file version of the library. Like the helpers around it, it opens and
        /// releases EricAccess on each call.
        /// </summary>
        public void GetEricFileVersion(out string version)
        {
            using (EricAccess eric = new EricAccess())
            {
                version = new EricUtilitiesMethods(eric).EricFileVersion.ToString();
            }
        }

        /// <summary>
        /// Helper method for SEPA SDD. Avoids usage of EricAccess-Assembly directly.
        /// </summary>
        /// <param name="iban"></param>
        /// <param name="valid"></param>
        public void IsIbanValid(string iban, out bool valid)
        {
            using (EricAccess eric = new EricAccess())
            {
                valid = new EricUtilitiesMethods(eric).IsIbanValid(iban);
            }
        }

        /// <summary>
        /// Helper method for SEPA SDD. Avoids usage of EricAccess-Assembly directly.
        /// </summary>
        /// <param name="bic"></param>
        /// <param name="valid"></param>
        public void IsBicValid(string bic, out bool valid)
        {
            using (EricAccess eric = new EricAccess())
            {
                valid = new EricUtilitiesMethods(eric).IsBicValid(bic);
            }
        }

        /// <summary>
        /// Helper method for SEPA SDD. Avoids usage of EricAccess-Assembly directly.
        /// </summary>
        /// <param name="taxId"></param>
        /// <param name="valid"></param>
        public void IsTaxIdValid(string taxId, out bool valid)
        {
            using (EricAccess eric = new EricAccess())
            {
                valid = new EricUtilitiesMethods(eric).IsTaxIdValid(taxId);
            }
        }

        /// <summary>
        /// Helper method for SEPA SDD. Avoids usage of EricAccess-Assembly directly.
        /// </summary>
        /// <param name="federalTaxNumber"></param>
        /// <param name="valid"></param>
        public void IsFederalTaxNumberValid(string federalTaxNumber, out bool valid)
        {
            using (EricAccess eric = new EricAccess())
            {
                valid = new EricUtilitiesMethods(eric).IsFederalTaxNumberValid(federalTaxNumber);
            }
        }

        /// <summary>
        /// Helper method for SEPA SDD. Avoids usage of EricAccess-Assembly directly.
        /// </summary>
        /// <param name="federalTaxOfficeNumber"></param>
        /// <param name="valid"></param>
        public void IsFederalTaxOfficeNumberValid(string federalTaxOfficeNumber, out bool valid)
        {
            using (EricAccess eric = new EricAccess())
            {
                valid = new EricUtilitiesMethods(eric).IsFederalTaxOfficeNumberValid(federalTaxOfficeNumber);
            }
        }

        /// <summary>
        /// Checks the architecture for usage.
        /// </summary>
        /// <param name="taxtype">The taxtype.</param>
        /// <param name="assessmentperiod">The assessmentperiod.</param>
        /// <returns></returns>
        private static bool CheckArchitectureUsage(TaxTypes taxtype, AssessmentPeriod assessmentperiod)
        {
            Type elsterNewArchitectureXmlType;
            // A combination reported as supported wins. The registry is consulted only when it is
            // not.
            var isNewArchitecture = ElsterSchemaWrapper.TryGetSupportedElsterType(taxtype, assessmentperiod, out elsterNewArchitectureXmlType);
            if (isNewArchitecture == false)
            {
                // Override default, supported TaxTypes by registry
                int useNewArchitecture = Helper.GetElsterRegistryValue<int>(@"\UseNewArchitecture", 0);
                TaxTypes newArchitectureTaxTypes;
                // Enum.TryParse succeeds for any numeric string, even for values without a named
                // member, so any integer from the registry is taken as it is.
                if (Enum.TryParse<TaxTypes>(useNewArchitecture.ToString(CultureInfo.InvariantCulture), out newArchitectureTaxTypes))
                {
                    // HasFlag is true when all bits of taxtype are set in the registry value. With
                    // 6, tax types of value 2, 4 or 6 qualify and one of value 1 does not. A tax
                    // type of value 0 would qualify for any registry value.
                    if (newArchitectureTaxTypes.HasFlag(taxtype))
                    {
                        // The override applies only to None or to the period whose numeric value
                        // equals the current calendar year. Other periods keep the AppAdaptor
                        // path.
                        if (assessmentperiod == AssessmentPeriod.None || assessmentperiod == (AssessmentPeriod)DateTime.Today.Year)
                        {
                            isNewArchitecture = true;   // Use for current assessment period
                        }
                    }
                }
            }
            return isNewArchitecture;
        }

        /// <summary>
        /// Gets the ClientInfo.
        /// </summary>
        /// <param name="metadata">The elster metadata.</param>
        /// <returns></returns>
        private static IClientInfo GetClientInfo(IElsterMetadata metadata)
        {
            // Send calls this before validation, so a null metadata throws even when the XML would
            // fail validation.
            if (metadata == null)
                throw new ArgumentNullException("metadata");

            // Only the concrete ElsterMetadata is accepted. Any other implementation throws
            // InvalidCastException.
            ElsterMetadata elsterMetadata = (ElsterMetadata)metadata;

            var clientInfo = new ClientInfo
            {
                Bundesland = elsterMetadata.FederalState,
                SteuerNr = elsterMetadata.TaxNo,
                SteuerIdentNr = elsterMetadata.TaxId,
                FirmaId = elsterMetadata.CompanyId,
                Firma1 = elsterMetadata.Company1,
                Firma2 = elsterMetadata.Company2,
                Strasse = elsterMetadata.Street,
                Hausnr = elsterMetadata.HouseNo,
                HausnrZusatz = elsterMetadata.HouseNoExtension,
                Plz = elsterMetadata.PostalCode,
                Ort = elsterMetadata.Town,
                Telefon = elsterMetadata.Phone,
                Email = elsterMetadata.Email,
                Web = elsterMetadata.Web,
                Empfaenger = elsterMetadata.Receiver,
                DatenLieferant = elsterMetadata.DataSupplier,
                DateAbrech = elsterMetadata.AccountingDate,
                UserIdAuthor = elsterMetadata.UserIdAuthor,
                Provider = new ProviderInfo
                {
                    TestmerkerSetByApp = elsterMetadata.IsTestSending,
                    ElsterDataSupplier = new DataSupplier()
                    {
                        Name = elsterMetadata.DataSupplierName,
                        Strasse = elsterMetadata.DataSupplierStreet,
                        Plz = elsterMetadata.DataSupplierPostalCode,
                        Ort = elsterMetadata.DataSupplierTown,
                        Telefon = elsterMetadata.DataSupplierPhone,
                        Email = elsterMetadata.DataSupplierEmail
                    }
                },
                ProductInfo = new ProductInfo
                {
                    AppId = elsterMetadata.ProductInfoAppId,
                    DataPath = elsterMetadata.ProductInfoDataPath,
                    PgmId = elsterMetadata.ProductInfoPgmId,
                    Version = elsterMetadata.ProductInfoVersion,
                    AppTitle = elsterMetadata.ProductInfoAppTitle,
                    UserIdAuthor = elsterMetadata.ProductInfoUserIdAuthor,
                    HerstellerId = elsterMetadata.ProductInfoProducerId,
                    MaterialNumber = elsterMetadata.ProductInfoMaterialNumber
                },
                VeranlagungsZeitraum = new VeranlagungsZeitraum
                {
                    Year = elsterMetadata.AssessmentPeriodYear,
                    Code = elsterMetadata.AssessmentPeriodCode
                }
            };
            // A blank or whitespace value leaves FirmaGuid at its default. A non-empty string that
            // is not a valid Guid throws FormatException.
            if (string.IsNullOrWhiteSpace(elsterMetadata.CompanyGuid) == false)
                clientInfo.FirmaGuid = new Guid(elsterMetadata.CompanyGuid);

            // Begin and end are copied only when set; otherwise ClientInfo keeps its own defaults.
            if (elsterMetadata.AssessmentPeriodBegin.HasValue)
                clientInfo.WirtschaftsjahrVon = elsterMetadata.AssessmentPeriodBegin.Value;
            if (elsterMetadata.AssessmentPeriodEnd.HasValue)
                clientInfo.WirtschaftsjahrBis = elsterMetadata.AssessmentPeriodEnd.Value;

            return clientInfo;
        }
    }

    /// <summary>
    /// This class is copy from Datenabholung Version 1.1.5 and has some small changes.
    /// This is the structure to the antiquated interface normal users don't need to use. It will remain for downward compatibility, but will no longer be extended..
    /// </summary>
    public class ElsterError
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ElsterError"/> class.
        /// </summary>
        public ElsterError()
        {
            // 0 means no error. Errormessage is left null.
            Errorcode = 0;
        }

        /// <summary>
        /// For more error codes see: Eric_TransferApi.pdf
        /// Gets or sets the errorcode.
        /// </summary>
        /// <value>
        /// The errorcode.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Errorcode")]
        public int Errorcode { get; set; }

        /// <summary>
        /// Gets or sets the errormessage.
        /// </summary>
        /// <value>
        /// The errormessage.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Errormessage")]
        public string Errormessage { get; set; }
    }
}
