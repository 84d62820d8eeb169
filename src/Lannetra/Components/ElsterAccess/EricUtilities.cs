using Lannetra.Components.ElsterInterfaces.V2;

namespace Lannetra.Components.ElsterAccess
{
    /// <summary>
    /// Components with neccessary methods of elster api.
    /// </summary>
    public class EricUtilities : IEricUtilities
    {
        private readonly EricUtilitiesMethods _eric;

        /// <summary>
        /// Initializes a new instance of the <see cref="EricUtilities"/> class.
        /// </summary>
        /// <param name="eric">Eric instanz.</param>
        public EricUtilities(EricAccess eric)
        {
            // All calls go through a helper built on the given EricAccess, so these utilities use
            // the same lazily created facade as their creator.
            _eric = new EricUtilitiesMethods(eric);
        }

        /// <summary>
        /// Gets the file number (tax office number) of the tax re am based on the a personalized VaSt notification segment
        /// tax number.
        /// </summary>
        /// <param name="federalTaxNumber">The federal tax number.</param>
        /// <returns>
        /// The converted tax number or null for further issues.
        /// </returns>
        public string GetTaxNumberInNotificationOfTheFederalState(string federalTaxNumber)
        {
            // A null result means the tax number could not be converted, as stated above; callers
            // must check for it.
            return _eric.GetTaxNumberInNotificationOfTheFederalState(federalTaxNumber);
        }

        /// <summary>
        /// Gets the EricVersion
        /// </summary>
        /// <returns>
        /// EricVersion as string, result might be converted to another
        /// type by third party.
        /// </returns>
        public string GetEricVersion()
        {
            return _eric.EricVersion.ToString(2);
        }

        /// <summary>
        /// Gets the EricLongVersion
        /// </summary>
        /// <returns>
        /// eahx_XXX.YYY, result might be converted to an any
        /// type by third party, which supports string.
        /// </returns>
        public string GetEricLongVersion()
        {
            return _eric.EricVersion.ToString();
        }

        /// <summary>
        /// Gets the EricFileVersion
        /// </summary>
        /// <returns>
        /// EricFileVersion.VersionMajorNumber.VersionMinorNumber.VersionRevisionNumber.VersionBuildNumber,
        /// result might be converted to an any type by
        /// third party, which supports string.
        /// </returns>
        public string GetEricFileVersion()
        {
            // This reports the file version of the library, which may differ from the version
            // reported by GetEricLongVersion.
            return _eric.EricFileVersion.ToString();
        }

        /// <summary>
        /// Gets, if an IBAN is valid.
        /// </summary>
        /// <param name="iban">IBAN.</param>
        /// <returns>True, if valid.</returns>
        public bool IsIbanValid(string iban)
        {
            // The check is delegated entirely to the Eric helper; this wrapper adds no formatting
            // or null handling of its own.
            return _eric.IsIbanValid(iban);
        }

        /// <summary>
        /// Gets, if a BIC is valid.
        /// </summary>
        /// <param name="bic">BIC.</param>
        /// <returns>True, if valid.</returns>
        public bool IsBicValid(string bic)
        {
            return _eric.IsBicValid(bic);
        }

        /// <summary>
        /// Checks the correctness of the identification number (so-called tax-id).
        /// </summary>
        /// <param name="taxId">tax ID.</param>
        /// <returns>
        /// True if IDNr is correct.
        /// </returns>
        public bool IsTaxIdValid(string taxId)
        {
            return _eric.IsTaxIdValid(taxId);
        }

        /// <summary>
        /// Check whether it is a federal tax number.
        /// </summary>
        /// <param name="federalTaxNumber">Federal tax number.</param>
        /// <returns>True for valid federal tax number, false otherwise.</returns>
        public bool IsFederalTaxNumberValid(string federalTaxNumber)
        {
            return _eric.IsFederalTaxNumberValid(federalTaxNumber);
        }

        /// <summary>
        /// Check Federal tax office number.
        /// </summary>
        /// <param name="federalTaxOfficeNumber">Federal tax office number.</param>
        /// <returns>True for valid federal tax office number, false otherwise.</returns>
        public bool IsFederalTaxOfficeNumberValid(string federalTaxOfficeNumber)
        {
            return _eric.IsFederalTaxOfficeNumberValid(federalTaxOfficeNumber);
        }
    }
}
