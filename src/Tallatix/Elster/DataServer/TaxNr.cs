/*
 * Maps between state numbers, federal tax-district indexes and four-character federal tax office
 * numbers, and fetches tax office data through EricAccess. District indexes run from 0 to 18 and
 * turn into state numbers through a fixed table, and GetBundesFinanzBezirk reverses that by
 * searching the table. GetBundesFinanzamtNr builds an office number from the leading part of a tax
 * number plus the district's country key. GetCountryKey reads that key from a state-number list
 * that is loaded on first use and then kept in a static field. GetFinanzamtDaten opens its own
 * access on each call.
 */
using System;
using Lannetra.Components.ElsterInterfaces.V2;
using Lannetra.Components.ElsterAccess;
using Lannetra.Components.ElsterAccess.ElsterHoleFinanzamtLandNummern;
using Lannetra.Components.ElsterAccess.ElsterHoleFinanzaemter;
using Lannetra.Components.ElsterUtilities;

namespace Tallatix.Elster.DataServer
{
    public class TaxNr
    {
        /// <summary>
        /// Filled on the first read of GetTaxOfficeFedStateNumbers and reused after that; the
        /// EricAccess used to load it is disposed as soon as the list is created.
        /// </summary>
        static IElsterTaxOfficeFedStateNumbers _fedStateList;
        /// <summary>
        /// Equals the length of BuFinBezToBuLaNr, and every district range check in this class uses
        /// it, so the two must change together.
        /// </summary>
        private const int FinanzbezirkAnzahl = 19;

        public static IElsterTaxOfficeFedStateNumbers GetTaxOfficeFedStateNumbers
        {
            get 
            {
                
                if (_fedStateList == null)
                {
                    using (EricAccess eric = new EricAccess())
                    {
                        _fedStateList = EricHoleFinanzamtLandNummern.CreateEricHoleFinanzamtLandNummern(eric);
                    }
                }
                
                return _fedStateList;
            }
        }

        private static readonly string ProgPath = RegUtil.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Tallatix\\Elektronische Steueranmeldung\\Verzeichnisse\\Prog");
        /// <summary>
        /// Indexed by district, and several districts share one state: indexes 10, 11 and 12 all
        /// give 9, and indexes 1 and 2 both give 1.
        /// </summary>
        private static readonly int[] BuFinBezToBuLaNr = new int[] { 0, 1, 1, 2, 3, 4, 5, 6, 7, 8, 9, 9, 9, 10, 11, 12, 13, 14, 15 };

        #region Methods

        public static bool IsBundesFinanzamtsNrIncludedInTaxNumber(int bundesland, string taxnr)
        {
            if (bundesland == -1 || string.IsNullOrEmpty(taxnr))
            {
                return false;
            }
            else
            {
                // For state 2, an 8-character number, a 9-character one containing a space, or a
                // 10-character one containing a double space counts as lacking the office number;
                // for state 1, so does a number starting with three underscores. Every other
                // non-empty number counts as including it.
                if (((bundesland == 2) &&(taxnr.Length == 8 ||
                    (taxnr.Length == 9 && taxnr.IndexOf(' ') >= 0) ||
                    (taxnr.Length == 10 && taxnr.IndexOf("  ", StringComparison.CurrentCulture) >= 0))) ||
                    (bundesland == 1 && taxnr.StartsWith("___")))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Returns the first district that maps to the state, so state 9 gives 10 and never 11 or
        /// 12; a state missing from the table, such as 16, gives -1.
        /// </summary>
        public static int GetBundesFinanzBezirk(int bundesland)
        {
            int i = 0;
            for (; i < FinanzbezirkAnzahl; i++)
            {
                if (GetBuLaNrFromBuFinBez(i) == bundesland)
                {
                    break;
                }
            }

            if (i >= FinanzbezirkAnzahl)
            {
                i = -1;
            }

            return i;
        }

        public static int GetBuLaNrFromBuFinBez(int buFinBez)
        {
            if (buFinBez >= 0 && buFinBez < FinanzbezirkAnzahl)
            {
                return BuFinBezToBuLaNr[buFinBez];
            }
            return -1;
        }

        public static string GetBundesFinanzamtNr(int iBuFinBez, string strSteuerNr)
        {
            string retval = string.Empty;

            if (iBuFinBez < 0 || iBuFinBez >= FinanzbezirkAnzahl)
            {
                // finanzbezirksnummer ungültig!
                return "";
            }

            // Keeps only the text before the first space; a tax number with no space is kept whole.
            int spaceIndex = strSteuerNr.IndexOf(' ');
            if (spaceIndex >= 0)
            {
                strSteuerNr = strSteuerNr.Substring(0, spaceIndex);
            }

            // District 7 keeps only the last two characters, which then take the two-character
            // path below; for example "12345" becomes "45". A part shorter than two characters
            // makes Substring throw.
            if (iBuFinBez == 7)
            {
                strSteuerNr = strSteuerNr.Substring(strSteuerNr.Length - 2);
            }

            string countryKey = GetCountryKey(iBuFinBez);

            // Two digits get the first two characters of the country key, three digits the first
            // one, so both give four characters; e.g. key "28xx" and "15" give "2815". Four digits
            // are the office number itself, any other length gives "0000".
            switch (strSteuerNr.Length)
            {
                case 2:
                    retval = countryKey.Substring(0, 2) + strSteuerNr;
                    break;
                case 3:
                    retval = countryKey.Substring(0, 1) + strSteuerNr;
                    break;
                case 4:
                    retval = strSteuerNr;
                    break;
                default:
                    retval = "0000";
                    break;
            }
            return retval;
        }

        public static string GetCountryKey(int iBuFinBez)
        {
            if (iBuFinBez >= 0 && iBuFinBez < FinanzbezirkAnzahl)
            {
                // The first call loads the state list through EricAccess, so this can open an
                // access even when called from GetBundesFinanzamtNr.
                return GetTaxOfficeFedStateNumbers.FedStateArray()[iBuFinBez].TaxOfficeCountryNr;
            }

            return "";
        }
        #endregion

        #region Static Methods

        public static ITaxOfficeData GetFinanzamtDaten(string fedStateNr)
        {
            using (EricAccess eric = new EricAccess())
            {
                // Offices are fetched by state from the first two characters, then matched on the
                // whole string. If no office matches exactly, or if the fetch returns null, the
                // method returns null.
                var holen = EricHoleFinanzaemter.CreateEricHoleFinanzaemter(eric, fedStateNr.Substring(0, 2));
                if (holen != null)
                {
                    int count = holen.TaxOfficeArray().Length;
                    for (int idx = 0; idx < count; idx++)
                    {
                        string fedTaxNr = holen.TaxOfficeArray()[idx].FedTaxOfficeNrField;
                        if (fedTaxNr == fedStateNr)
                        {
                            return holen.ElsterGetTaxOfficeData(fedTaxNr);
                        }
                    }
                }
            }

            return null;
        }

        #endregion

        public TaxNr() { }
    }
}
