using System;
using Lannetra.Components.ElsterAccess;
using Lannetra.Components.ElsterAccess.ElsterHoleFinanzamtLandNummern;
using Lannetra.Components.ElsterAccess.ElsterHoleFinanzaemter;
using Lannetra.Components.ElsterInterfaces.V2;

namespace Lannetra.Components.Elster.DbUtilities
{
    /// <summary>
    /// Helper class for Elster tax numbers
    /// </summary>
    public class TaxNr
    {
        private static IElsterTaxOfficeFedStateNumbers _fedStateList;
        /// <summary>
        /// The index is the tax district number and the value is the federal state number. Several
        /// districts can share one state.
        /// </summary>
        private static readonly int[] BuFinBezToBuLaNr = { 0, // BFB 00 => BW
            1, // BFB 01 => BY
            1, // BFB 02 => BY
            2, // BFB 03 => B
            3, // BFB 04 => BB
            4, // BFB 05 => HB
            5, // BFB 06 => HH
            6, // BFB 07 => HE
            7, // BFB 08 => NI
            8, // BFB 09 => MV
            9, // BFB 10 => NW
            9, // BFB 11 => NW
            9, // BFB 12 => NW
            10, // BFB 13 => RP
            11, // BFB 14 => SL
            12, // BFB 15 => SN
            13, // BFB 16 => ST
            14, // BFB 17 => SH
            15 // BFB 18 => TH
        };
        private const int FinanzbezirkAnzahl = 19;

        /// <summary>
        /// Returns the fed state list
        /// </summary>
        public static IElsterTaxOfficeFedStateNumbers GetTaxOfficeFedStateNumbers
        {
            get
            {
                // Built on first access and cached in a static field. Later calls never reload it.
                if (_fedStateList == null)
                {
                    using (var ericAccess = new EricAccess())
                    {
                        _fedStateList = EricHoleFinanzamtLandNummern.CreateEricHoleFinanzamtLandNummern(ericAccess);
                    }
                }

                return _fedStateList;
            }
        }

        /// <summary>
        /// Checks if the given tax number contains a proper "Bundesfinanzamtsnummer"
        /// </summary>
        /// <param name="bundesland">which value indicates which "Bundesland" is used on the client </param>
        /// <param name="taxnr">the tax number of the client</param>
        /// <returns>true when there is a "Bundesfinanzamtsnummer" included in the given String of chracter s</returns>
        public static bool IsBundesFinanzamtsNrIncludedInTaxNumber(int bundesland, string taxnr)
        {
            // -1 means no federal state is known, so no federal tax office number can be present.
            if (bundesland == -1 || string.IsNullOrEmpty(taxnr))
            {
                return false;
            }

            const bool ergebnis = true;
            // False for state 2 when the number is 8 characters long, 9 with a space, or 10 with
            // two adjacent spaces. Also false for state 1 when the number starts with "___".
            // Everything else counts as included.
            if ((bundesland == 2 && (taxnr.Length == 8 || (taxnr.Length == 9 && taxnr.IndexOf(' ') >= 0) || (taxnr.Length == 10 && taxnr.IndexOf("  ", StringComparison.CurrentCulture) >= 0))) || (bundesland == 1 && taxnr.StartsWith("___")))
            {
                return false;
            }

            return ergebnis;
        }

        /// <summary>
        /// Calculates the "Finanzbezirk" for "Bundesland"
        /// </summary>
        /// <param name="bundesland">the "Bundesland" for which the "Finanzbezirk" shall be returned</param>
        /// <returns>the "Finanzbezirk" for the given "Bundesland"</returns>
        public static int GetBundesFinanzBezirk(int bundesland)
        {
            var fiBeNr = 0;

            // Returns the first district mapped to the state. Example: state 9 gives 10, although
            // 11 and 12 also map to 9. An unmatched state gives -1.
            for (fiBeNr = 0; fiBeNr < FinanzbezirkAnzahl; fiBeNr++)
            {
                if (GetBuLaNrFromBuFinBez(fiBeNr) == bundesland)
                {
                    break;
                }
            }

            if (fiBeNr >= FinanzbezirkAnzahl)
            {
                fiBeNr = -1;
            }

            return fiBeNr;
        }

        /// <summary>
        /// Returns the "Bundesland" for a given "FinanzBezirk"
        /// </summary>
        /// <param name="buFinBez">the "Finanzbezirk" for which the "Bundesland" shall be calculated</param>
        /// <returns>the "Bundesland" for a given "FinanzBezirk"</returns>
        public static int GetBuLaNrFromBuFinBez(int buFinBez)
        {
            return buFinBez >= 0 && buFinBez < FinanzbezirkAnzahl ? BuFinBezToBuLaNr[buFinBez] : -1;
        }

        /// <summary>
        /// Calculates the "Bundesfinanzamtsnummer"
        /// </summary>
        /// <param name="buFinBez">the "Finanzbezirk" for which the "Bundesfinanzamtsnummer" nr shall be calculated</param>
        /// <param name="steuerNr">the tax number for which the "Bundesfinanzamtsnummer" shall be calculated</param>
        /// <returns>the "Bundesfinanzamtsnummer"</returns>
        public static string GetBundesFinanzamtNr(int buFinBez, string steuerNr)
        {
            var fiAmtNr = string.Empty;

            if (buFinBez < 0 || buFinBez > FinanzbezirkAnzahl)
            {
                return "";
            }

            // Only the part before the first space is used. Without a space, the whole number is used.
            var spacePos = steuerNr.IndexOf(' ');
            if (spacePos >= 0)
            {
                steuerNr = steuerNr.Substring(0, spacePos);
            }

            // For district 7 only the last two characters of that part are kept.
            if (buFinBez == 7)
            {
                steuerNr = steuerNr.Substring(steuerNr.Length - 2);
            }

            var laenderKennz = GetCountryKey(buFinBez);

            // Missing leading characters are taken from the country key. Example: with a key
            // starting "91", the prefix "45" gives "9145" and "123" gives "9123". Other lengths
            // give "0000".
            switch (steuerNr.Length)
            {
                case 2:
                    fiAmtNr = laenderKennz.Substring(0, 2) + steuerNr;
                    break;
                case 3:
                    fiAmtNr = laenderKennz.Substring(0, 1) + steuerNr;
                    break;
                case 4:
                    fiAmtNr = steuerNr;
                    break;
                default:
                    fiAmtNr = "0000";
                    break;
            }

            return fiAmtNr;
        }

        /// <summary>
        /// Calculates the country key eg "DE11" or "DE10"
        /// </summary>
        /// <param name="buFinBez">the "Finanzbezirk" for which the country key shall be calculated</param>
        /// <returns>the country key</returns>
        public static string GetCountryKey(int buFinBez)
        {
            // Indexes the cached state list by district. Out of range returns an empty string.
            return buFinBez >= 0 && buFinBez <= FinanzbezirkAnzahl ? GetTaxOfficeFedStateNumbers.FedStateArray()[buFinBez].TaxOfficeCountryNr : "";
        }

        /// <summary>
        /// Returns the tax office data for a given fed tax office number
        /// </summary>
        /// <param name="fedStateNr">the fed tax office number of the queried tax office</param>
        /// <returns>the data of the tax office</returns>
        public static ITaxOfficeData GetFinanzamtDaten(string fedStateNr)
        {
            using (var ericAccess = new EricAccess())
            {
                // The first two characters select the list of tax offices to query, so fedStateNr
                // needs at least two characters.
                var finanzaemter = EricHoleFinanzaemter.CreateEricHoleFinanzaemter(ericAccess, fedStateNr.Substring(0, 2));

                if (finanzaemter != null)
                {
                    var anzahl = finanzaemter.TaxOfficeArray().Length;

                    for (var i = 0; i < anzahl; i++)
                    {
                        var taxOfficeNr = finanzaemter.TaxOfficeArray()[i].FedTaxOfficeNrField;

                        if (taxOfficeNr == fedStateNr)
                        {
                            return finanzaemter.ElsterGetTaxOfficeData(taxOfficeNr);
                        }
                    }
                }
            }

            // Reached when the query returned null or no office number matched exactly.
            return null;
        }
    }
}
