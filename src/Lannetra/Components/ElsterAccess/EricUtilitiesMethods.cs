/*
 * Wraps the native ERiC check and format calls, which it reaches through the facade taken from the
 * EricAccess given to the constructor. Each member turns the native result code into a bool or a
 * string, and only Successful counts as success. Tax number formatting and the tax office number
 * check reject empty or wrongly sized input before any native call.
 */
using System;
using Lannetra.Components.EricWrapper;
using Lannetra.Components.EricWrapper.NativeBindings;
using EricTypes = Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.ElsterAccess
{
    /// <summary>
    /// Hilfsfunktionen des ERiC-Moduls (Prüfungen und Formatierungen).
    /// </summary>
    public sealed class EricUtilitiesMethods
    {
        private readonly IEricFacade _eric;

        public EricUtilitiesMethods(EricAccess ericAccess)
        {
            // With a null EricAccess, _eric stays null, so any member that reaches it needs a
            // non-null EricAccess.
            if (ericAccess != null)
                _eric = ericAccess.Eric;
        }

        /// <summary>
        /// Liefert die Steuernummer im Format des Bundeslandes zur 13-stelligen Bundes-Steuernummer.
        /// </summary>
        public string GetTaxNumberInNotificationOfTheFederalState(string federalTaxNumber)
        {
            if (string.IsNullOrEmpty(federalTaxNumber))
                return string.Empty;
            // Only the 13-character federal form is passed on; a 10-character input returns an
            // empty string without a native call.
            if (federalTaxNumber.Length != 13)
                return string.Empty;
            // Every non-Successful code gives an empty string, so callers cannot tell invalid
            // input from a native failure.
            if (_eric.NativeBindings.EricFormatStNr(federalTaxNumber, out string formattedTaxNumber) != EricTypes.EricFehlerCode.Successful)
                return string.Empty;
            return formattedTaxNumber;
        }

        public Version EricVersion => _eric.Version;

        public Version EricFileVersion => _eric.FileVersion;

        /// <summary>
        /// No local checks; the input goes straight to the native check.
        /// </summary>
        public bool IsIbanValid(string iban) =>
            _eric.NativeBindings.EricPruefeIban(iban) == EricTypes.EricFehlerCode.Successful;

        public bool IsBicValid(string bic) =>
            _eric.NativeBindings.EricPruefeBic(bic) == EricTypes.EricFehlerCode.Successful;

        public bool IsTaxIdValid(string taxId) =>
            _eric.NativeBindings.EricPruefeIdentifikationsMerkmal(taxId) == EricTypes.EricFehlerCode.Successful;

        public bool IsFederalTaxNumberValid(string federalTaxNumber) =>
            _eric.NativeBindings.EricPruefeSteuernummer(federalTaxNumber) == EricTypes.EricFehlerCode.Successful;

        public bool IsFederalTaxOfficeNumberValid(string federalTaxOfficeNumber)
        {
            if (string.IsNullOrEmpty(federalTaxOfficeNumber))
                return false;
            // Either 4 or 13 characters are accepted; a 5-character input returns false without a
            // native call.
            if (federalTaxOfficeNumber.Length != 13 && federalTaxOfficeNumber.Length != 4)
                return false;
            return _eric.NativeBindings.EricPruefeBuFaNummer(federalTaxOfficeNumber) == EricTypes.EricFehlerCode.Successful;
        }
    }
}
