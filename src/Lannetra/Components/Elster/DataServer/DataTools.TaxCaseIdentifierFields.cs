/*
 * Reads identifying fields (tax type, tax number, year and a period code) out of submitted
 * tax-filing XML, and assembles stored filings of one type into a single list document. The
 * parsers first look for their entry element without a namespace, then under the v11 namespace,
 * and walk down through DatenTeil, Nutzdatenblock and Nutzdaten. Where a payload schema is
 * versioned, the code registers one prefix per candidate version in a single XmlNamespaceManager,
 * newest first, and keeps the prefix of the first match for the lookups that follow. Results come
 * back through ref or out parameters. The methods with a try block turn any exception into an
 * ElsterException with E_INVALIDDATA.
 */
#define TRACE
#define TESTING

namespace Lannetra.Components.Elster.DataServer
{
    using System;
	using System.Collections.Generic;
	using System.Xml;
    using System.Xml.XPath;
    using System.Text;
    using System.IO;
    using System.Security.Cryptography;
	using System.Reflection;
	using System.Diagnostics;
    using System.Linq;
    using Valvavel.Core.Persistence;
    using VALVAVEL.Core.Diagnostics.LoggingV4;
    using Lannetra.Components.Elster.DbDeclarations;
    using Lannetra.Components.Elster.DbUtilities;
    using Lannetra.Components.ElsterObjects;
	using static Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations;

    #region DataTools

    ///
    /// <summary>
    /// DataTools class
    /// </summary>
    ///
    public partial class DataTools
    {
        #region elster Helper Methods

        /// <summary>
        /// Finds the Anmeldungssteuern element of a UStVA or LStA filing and sets taxType from its
        /// version or art attribute. It then reads the case's year, Zeitraum and Steuernummer
        /// through GetIdentifierFieldsOfAstTaxCase. When an element on the path is missing, the ref
        /// values keep what the caller passed in, and taxId is not written here.
        /// </summary>
        private static void GetTaxCaseIdentifierFieldsOfAstData(
            System.Xml.XmlNode taxData,
            ref string taxType,
            ref string taxNr,
            ref string taxId,
            ref int year,
            ref int code)
        {
            // Any exception below ends in the catch and is rethrown as an ElsterException with
            // E_INVALIDDATA. This includes the null reference from a null taxData or from a
            // missing art attribute.
            try
            {
                // An empty prefix means the envelope has no namespace. It becomes elsterV11: only
                // when the v11 lookup is needed.
                string scheme = string.Empty;

                // switch namespace
                XmlDocument xmlDoc = new XmlDocument();
                // The manager takes its name table from a new, empty document. Every prefix
                // registered below goes into this one manager.
                XmlNamespaceManager nsmgrElster = new XmlNamespaceManager(xmlDoc.NameTable);

                // An unprefixed name in XPath matches only elements with no namespace, so this
                // first try finds an envelope without one. The v11 lookup follows only if this
                // fails.
                XmlNode nodeElster = taxData.SelectSingleNode("Elster");
                if (nodeElster == null)
                {
                    nsmgrElster.AddNamespace("elsterV11", "http://www.elster.de/elsterxml/schema/v11");
                    scheme = "elsterV11" + ":";
                    nodeElster = taxData.SelectSingleNode(scheme + "Elster", nsmgrElster);
                }

                if (nodeElster != null)
                {
                    // Holds the prefix under which Anmeldungssteuern is found. It stays the
                    // envelope prefix unless a version loop below replaces it, and the Steuerfall
                    // lookups and the UStVA test depend on it.
                    string nameSpaceAstDaten = scheme;
                    XmlNode nodeDatenTeil = nodeElster.SelectSingleNode(scheme + "DatenTeil", nsmgrElster);
                    if (nodeDatenTeil != null)
                    {
                        XmlNode nodeNutzdatenblock = nodeDatenTeil.SelectSingleNode(scheme + "Nutzdatenblock", nsmgrElster);

                        if (nodeNutzdatenblock != null)
                        {
                            XmlNode nodeNutzdaten = nodeNutzdatenblock.SelectSingleNode(scheme + "Nutzdaten", nsmgrElster);

                            // The newest version tried is the one for the year after the current
                            // one. For a current year N, both loops try N+1 down to 2021.
                            int jahrMax = DateTime.Now.Year + 1;

                            if (nodeNutzdaten != null)
                            {
                                // First try: Anmeldungssteuern under the envelope prefix, which is
                                // either none or elsterV11.
                                XmlNode nodeTaxCaseType = nodeNutzdaten.SelectSingleNode(scheme + "Anmeldungssteuern", nsmgrElster);

                                if (nodeTaxCaseType == null)
                                {
                                    // Probes the UStVA namespace of each year from jahrMax down to
                                    // 2021 and stops at the first match, so the newest version
                                    // present wins. Each year gets its own prefix, such as
                                    // Ustva2022, so the earlier registrations stay valid.
                                    for (int jahr = jahrMax; jahr >= 2021; jahr--)
                                    {
                                        string urlNameSpaceAst = string.Format("http://finkonsens.de/elster/elsteranmeldung/ustva/v{0}", jahr.ToString("d4"));
                                        string nameSpaceAst = string.Format("Ustva{0}", jahr.ToString("d4"));
                                        nameSpaceAstDaten = nameSpaceAst + ":";
                                        nsmgrElster.AddNamespace(nameSpaceAst, urlNameSpaceAst);

                                        nodeTaxCaseType = nodeNutzdaten.SelectSingleNode(nameSpaceAstDaten + "Anmeldungssteuern", nsmgrElster);
                                        if (nodeTaxCaseType != null)
                                        {
                                            break;
                                        }
                                    }
                                }

                                // Reached only when no UStVA version matched. The same descending
                                // search then runs over the LStA namespaces, with prefixes such as
                                // Lsta2022.
                                if (nodeTaxCaseType == null)
                                {
                                    for (int jahr = jahrMax; jahr >= 2021; jahr--)
                                    {
                                        string urlNameSpaceAst = string.Format(
                                            "http://finkonsens.de/elster/elsteranmeldung/lsta/v{0}",
                                            jahr.ToString("d4"));
                                        string nameSpaceAst = string.Format("Lsta{0}", jahr.ToString("d4"));
                                        nameSpaceAstDaten = nameSpaceAst + ":";
                                        nsmgrElster.AddNamespace(nameSpaceAst, urlNameSpaceAst);

                                        nodeTaxCaseType = nodeNutzdaten.SelectSingleNode(nameSpaceAstDaten + "Anmeldungssteuern", nsmgrElster);
                                        if (nodeTaxCaseType != null)
                                        {
                                            break;
                                        }
                                    }
                                }

                                // If no namespace matched, nothing below runs and all ref values
                                // stay as passed.
                                if (nodeTaxCaseType != null)
                                {
                                    if (nodeTaxCaseType.Attributes != null)
                                    {
                                        // Without a version attribute, taxType keeps the caller's
                                        // value, yet the Steuerfall lookup below still runs.
                                        XmlAttribute attribute = nodeTaxCaseType.Attributes["version"];
                                        if (attribute != null)
                                        {
                                            int versionNr;
                                            // A version number from 2021 to 2100 derives the type
                                            // from the prefix. Any other number, or a non-numeric
                                            // value, takes the art attribute instead. If art is
                                            // missing, GetNamedItem returns null and the InnerText
                                            // access throws, which the catch rewraps.
                                            if (Int32.TryParse(attribute.InnerText, out versionNr))
                                            {
                                                // vanilla konform (Ustva/ Lsta)
                                                if (versionNr >= 2021 && versionNr <= 2100)
                                                {
                                                    // Prefixes from the UStVA loop look like Ustva2023:,
                                                    // so they contain Ustva20. A match found with no
                                                    // prefix, with elsterV11:, or with any Lsta prefix
                                                    // yields LStA here.
                                                    taxType = nameSpaceAstDaten.Contains("Ustva20") ? "UStVA" : "LStA";
                                                }
                                                else
                                                {
                                                    // vanilla verstösst möglicherweise gegen vanilla
                                                    taxType = nodeTaxCaseType.Attributes.GetNamedItem("art").InnerText;
                                                }
                                            }
                                            else
                                            {
                                                // vanilla verstösst möglicherweise gegen vanilla
                                                taxType = nodeTaxCaseType.Attributes.GetNamedItem("art").InnerText;
                                            }
                                        }
                                    }

                                    // Steuerfall is looked up with the same prefix as
                                    // Anmeldungssteuern, since both sit in the namespace that
                                    // matched.
                                    XmlNode nodeSteuerfall = nodeTaxCaseType.SelectSingleNode(nameSpaceAstDaten + "Steuerfall", nsmgrElster);

                                    if (nodeSteuerfall != null)
                                    {
                                        // Only the exact value LStA takes this branch. UStVA, and
                                        // any other value taken from the art attribute, go to the
                                        // else branch.
                                        if (taxType == "LStA")
                                        {
                                            XmlNode nodeSteuerfallart = nodeSteuerfall.SelectSingleNode(nameSpaceAstDaten + "Lohnsteueranmeldung", nsmgrElster);
                                            if (nodeSteuerfallart != null)
                                            {
                                                // The helper first resets year and code to -1 and
                                                // taxNr to empty. Values the caller passed in are
                                                // therefore lost even when the child elements are
                                                // missing.
                                                GetIdentifierFieldsOfAstTaxCase(nodeSteuerfallart, nsmgrElster, nameSpaceAstDaten, ref year, ref code, ref taxNr);
                                            }
                                        }
                                        else
                                        {
                                            XmlNode nodeSteuerfallart = nodeSteuerfall.SelectSingleNode(nameSpaceAstDaten + "Umsatzsteuervoranmeldung", nsmgrElster);
                                            if (nodeSteuerfallart != null)
                                            {
                                                GetIdentifierFieldsOfAstTaxCase(nodeSteuerfallart, nsmgrElster, nameSpaceAstDaten, ref year, ref code, ref taxNr);
                                            }
                                            else
                                            {
                                                // A leading // searches the whole document from its
                                                // root, not just below nodeTaxCaseType. It returns
                                                // the first Dauerfristverlaengerung under this
                                                // prefix.
                                                nodeSteuerfallart = nodeTaxCaseType.SelectSingleNode("//" + nameSpaceAstDaten + "Dauerfristverlaengerung", nsmgrElster);
                                                if (nodeSteuerfallart != null)
                                                {
                                                    GetIdentifierFieldsOfAstTaxCase(nodeSteuerfallart, nsmgrElster, nameSpaceAstDaten, ref year, ref code, ref taxNr);
                                                    // taxType is set after the helper call because the
                                                    // helper does not touch it. Dauerfristverlaengerung
                                                    // and Umsatzsteuersondervorauszahlung both report
                                                    // UStDV.
                                                    taxType = "UStDV";
                                                }
                                                else
                                                {
                                                    nodeSteuerfallart = nodeTaxCaseType.SelectSingleNode("//" + nameSpaceAstDaten + "Umsatzsteuersondervorauszahlung", nsmgrElster);
                                                    if (nodeSteuerfallart != null)
                                                    {
                                                        GetIdentifierFieldsOfAstTaxCase(nodeSteuerfallart, nsmgrElster, nameSpaceAstDaten, ref year, ref code, ref taxNr);
                                                        taxType = "UStDV";
                                                    }
                                                }
                                            }
                                        }

                                        // code is still -1 here in two cases: the helper ran but
                                        // found no Zeitraum, or no helper ran and the caller
                                        // passed -1. It then becomes 19. An unparsable Zeitraum
                                        // leaves 0, not -1, because TryParse writes 0 on failure.
                                        if (code == -1)
                                        {
                                            code = 19;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A StackFrame created without arguments describes the method it is created in, so
                // the message names this method.
                StackFrame sf = new StackFrame();
                throw new ElsterException(string.Format("Illegal XmlData Value in method {0}!", sf.GetMethod()), ElsterDbDeclarations.ElsterHresult.E_INVALIDDATA);
            }
        }

        /// <summary>
        /// Reads the employer name, tax number and period of one or more LStB certificates, or of
        /// an LStB cancellation message, and returns the resulting year. lstbTaxData supplies the
        /// name table for the namespace manager. When taxData is null it returns -1 without
        /// touching any ref value. Otherwise it returns year, which keeps the passed-in value when
        /// no matching element raises or replaces it.
        /// </summary>
        public int GetTaxCaseIdentifierFieldsOfLstbData(
            System.Xml.XmlNode taxData,
            System.Xml.XmlNameTable lstbTaxData,
            long bundesLandId,
            ref string firma1,
            ref string taxType,
            ref string taxNr,
            ref string taxId,
            ref int year,
            ref int code)
        {
            CheckIfObjectIsDisposed();

            if (taxData == null)
            {
                return -1;
            }

            try
            {
                string scheme = string.Empty;
                // With an empty prefix this is //DatenTeil, which finds DatenTeil anywhere in the
                // document as long as it has no namespace.
                XmlNode nodeDatenTeil = taxData.SelectSingleNode("//" + scheme + "DatenTeil");
                XmlNamespaceManager nsmgrElster = new XmlNamespaceManager(lstbTaxData);

                if (nodeDatenTeil == null)
                {
                    nsmgrElster.AddNamespace("elsterV11", "http://www.elster.de/elsterxml/schema/v11");
                    scheme = "elsterV11" + ":";
                    nodeDatenTeil = taxData.SelectSingleNode("//" + scheme + "DatenTeil", nsmgrElster);
                }

                if (nodeDatenTeil != null)
                {
                    // These lookups also start with //. Each one searches the whole document, not
                    // just the node it is called on.
                    XmlNode nodeNutzdatenblock = nodeDatenTeil.SelectSingleNode("//" + scheme + "Nutzdatenblock", nsmgrElster);

                    if (nodeNutzdatenblock != null)
                    {
                        XmlNode nodeNutzdaten = nodeNutzdatenblock.SelectSingleNode("//" + scheme + "Nutzdaten", nsmgrElster);
                        if (nodeNutzdaten != null)
                        {
                            // First try uses the envelope prefix. If it finds nothing, the two
                            // loops below probe the versioned schemas.
                            XmlNodeList nodeList = nodeNutzdaten.SelectNodes("//" + scheme + "Lohnsteuerbescheinigung", nsmgrElster);

                            if (nodeList == null || nodeList.Count == 0)
                            {
                                // Newer schemas: yearCodeMin 22 is the smallest two-digit year
                                // code probed here. yearCodeMax is DateTime.Now.Year - 1999,
                                // capped at 50 and raised to at least 22, so the loop runs at
                                // least once. If that difference is 26, codes 26 down to 22 are
                                // tried.
                                int yearCodeMin = 22;
                                int yearCodeMax = Math.Max(yearCodeMin, Math.Min(DateTime.Now.Year - 1999, 50)); // function is working for the next 30 years
                                for (int yearCode = yearCodeMax; yearCode >= yearCodeMin; yearCode--)
                                {
                                    for (int monthCode = 1; monthCode <= 2; monthCode++)
                                    {
                                        // The code packs the year code and month code together.
                                        // For example, yearCode 26 with monthCode 1 gives 2601,
                                        // the prefix elsterlohn2601, and a namespace whose version
                                        // segment is 2026 followed by 01. monthCode only takes 1
                                        // and 2, and variant 1 is tried before variant 2.
                                        int taxCaseTypeCode = 100 * yearCode + monthCode;
                                        scheme = "elsterlohn" + taxCaseTypeCode.ToString("d4") + ":";
                                        string urlNameSpaceAst = string.Format("http://finkonsens.de/rms/elo/lstb/v{0}", ((2000 + yearCode).ToString("d4") + monthCode.ToString("d2")));
                                        nsmgrElster.AddNamespace("elsterlohn" + taxCaseTypeCode.ToString("d4"), urlNameSpaceAst);

                                        nodeList = nodeNutzdaten.SelectNodes("//" + scheme + "Lohnsteuerbescheinigung", nsmgrElster);

                                        if (nodeList != null && nodeList.Count > 0)
                                        {
                                            // The inner break only leaves the month loop. The
                                            // check after it is needed to leave the year loop too;
                                            // otherwise the next yearCode would overwrite scheme
                                            // and nodeList.
                                            break;
                                        }
                                    }
                                    if (nodeList != null && nodeList.Count > 0)
                                    {
                                        break;
                                    }
                                }
                            }

                            // Older schemas use a namespace whose version segment is the
                            // four-digit year, a dash and the two-digit month code, with year
                            // codes from 10 upward. The prefixes are built the same way as above,
                            // so a prefix like elsterlohn2601 is bound again here to the older
                            // namespace.
                            if (nodeList == null || nodeList.Count == 0)
                            {
                                int yearCodeMin = 10;
                                int yearCodeMax = Math.Max(yearCodeMin, Math.Min(DateTime.Now.Year - 1999, 50)); // function is working for the next 30 years
                                for (int yearCode = yearCodeMax; yearCode >= yearCodeMin; yearCode--)
                                {
                                    for (int monthCode = 1; monthCode <= 2; monthCode++)
                                    {
                                        int taxCaseTypeCode = 100 * yearCode + monthCode;
                                        scheme = "elsterlohn" + taxCaseTypeCode.ToString("d4") + ":";
                                        string urlNameSpaceAst = string.Format("http://www.elsterlohn.de/{0}/XMLSchema", ((2000 + yearCode).ToString("d4") + "-" + monthCode.ToString("d2")));
                                        nsmgrElster.AddNamespace("elsterlohn" + taxCaseTypeCode.ToString("d4"), urlNameSpaceAst);

                                        nodeList = nodeNutzdaten.SelectNodes("//" + scheme + "Lohnsteuerbescheinigung", nsmgrElster);

                                        if (nodeList != null && nodeList.Count > 0)
                                        {
                                            break;
                                        }
                                    }
                                    if (nodeList != null && nodeList.Count > 0)
                                    {
                                        break;
                                    }
                                }
                            }

                            // scheme now holds the prefix under which the certificates were found,
                            // and every child lookup below uses it.
                            if (nodeList != null && nodeList.Count > 0)
                            {
                                // Every certificate in the list is processed. firma1 and taxNr end
                                // up with the values of the last certificate that has an
                                // Arbeitgeber, while year can only grow.
                                for (int index = 0; index < nodeList.Count; index++)
                                {
                                    XmlNode nodeLstb = nodeList.Item(index);

                                    XmlNode nodeBesteuerungsgrundlagen = nodeLstb.SelectSingleNode(scheme + "Besteuerungsgrundlagen", nsmgrElster);

                                    if (nodeBesteuerungsgrundlagen != null)
                                    {
                                        // taxType becomes LStB only when a certificate has
                                        // Besteuerungsgrundlagen. Otherwise it keeps the value
                                        // passed in.
                                        taxType = "LStB";

                                        XmlNode nodeArbeitgeber = nodeBesteuerungsgrundlagen.SelectSingleNode(scheme + "Arbeitgeber", nsmgrElster);
                                        if (nodeArbeitgeber != null)
                                        {
                                            XmlNode nodeName = nodeArbeitgeber.SelectSingleNode(scheme + "ArbGName", nsmgrElster);
                                            if (nodeName != null)
                                            {
                                                firma1 = nodeName.InnerText;
                                            }
                                            string stnr = string.Empty;
                                            XmlNode nodeStnr = nodeArbeitgeber.SelectSingleNode(scheme + "ArbGStNr", nsmgrElster);
                                            if (nodeStnr != null)
                                            {
                                                stnr = nodeStnr.InnerText;
                                            }
                                            // An absent ArbGStNr passes an empty string together
                                            // with bundesLandId, so taxNr is replaced whenever an
                                            // Arbeitgeber element exists.
                                            taxNr = GetFederalTaxNr(stnr, bundesLandId);
                                        }
                                    }

                                    XmlNode nodeDauer = nodeLstb.SelectSingleNode(scheme + "Dauer", nsmgrElster);
                                    if (nodeDauer != null)
                                    {
                                        XmlNode nodeDateFrom = nodeDauer.SelectSingleNode(scheme + "Anfang", nsmgrElster);
                                        if (nodeDateFrom != null)
                                        {
                                            // code - 10000 * trunc(code / 10000) keeps the last
                                            // four digits of a non-negative code. For example,
                                            // 1011231 gives 1231, a four-digit code is kept whole,
                                            // and -1 stays -1. monatMax is computed the same way
                                            // from the unchanged code.
                                            int monatMin = code - 10000 * (int)Math.Truncate((double)code / 10000);
                                            string dateFrom = nodeDateFrom.InnerText;
                                            // GetLowerDateCode may rewrite dateFrom in place. Only
                                            // a four-character result is used below.
                                            GetLowerDateCode(ref dateFrom, monatMin);

                                            string dateTo = string.Empty;
                                            XmlNode nodeDateTo = nodeDauer.SelectSingleNode(scheme + "Ende", nsmgrElster);
                                            if (nodeDateTo != null)
                                            {
                                                dateTo = nodeDateTo.InnerText;

                                                int monatMax = code - 10000 * (int)Math.Truncate((double)code / 10000);
                                                GetHigherDateCode(ref dateTo, monatMax);
                                            }
                                            // Both date texts must end up four characters long.
                                            // They are then packed as from * 10000 + to, so 0101
                                            // and 1231 give 1011231. A missing Ende leaves dateTo
                                            // empty and skips this step, and a failed TryParse
                                            // contributes 0.
                                            if (dateFrom.Length == 4 && dateTo.Length == 4)
                                            {
                                                Int32.TryParse(dateFrom, out var dateFromCode);
                                                Int32.TryParse(dateTo, out var dateToCode);
                                                code = dateFromCode * 10000 + dateToCode;
                                            }
                                        }

                                        XmlAttributeCollection attributes = nodeDauer.Attributes;
                                        // The jahr attribute raises year only when it is at least
                                        // 2006 and greater than the current value, so across
                                        // several certificates the largest such year wins. An
                                        // unparsable value yields 0 and is ignored.
                                        if (attributes != null && attributes.GetNamedItem("jahr") != null)
                                        {
                                            int yearAttribute;
                                            Int32.TryParse(attributes.GetNamedItem("jahr").InnerText, out yearAttribute);
                                            if (yearAttribute >= 2006 && yearAttribute > year)
                                            {
                                                year = yearAttribute;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Reached when no certificate was found. Both loops then ran to
                                // the end, so scheme still holds the last prefix tried,
                                // elsterlohn1002, and the first cancellation lookup uses that
                                // namespace.
                                string stweSchema = scheme;
                                nodeList = nodeNutzdaten.SelectNodes("//" + stweSchema + "LStBStorno", nsmgrElster);

                                if (nodeList == null || nodeList.Count == 0)
                                {
                                    stweSchema = "elsterlohnStorno" + ":";
                                    // Second try: the newer cancellation schema, bound to the
                                    // prefix elsterlohnStorno.
                                    nsmgrElster.AddNamespace("elsterlohnStorno", "http://finkonsens.de/rms/elo/lstbstorno/v2");
                                    nodeList = nodeNutzdaten.SelectNodes("//" + stweSchema + "LStBStorno", nsmgrElster);
                                }

                                if (nodeList == null || nodeList.Count == 0)
                                {
                                    stweSchema = "elsterlohnStorno" + ":";
                                    // Last try: the same prefix is bound again, this time to the
                                    // V1 cancellation schema.
                                    nsmgrElster.AddNamespace("elsterlohnStorno", "http://www.elsterlohn.de/LStBStornoV1/XMLSchema");
                                    nodeList = nodeNutzdaten.SelectNodes("//" + stweSchema + "LStBStorno", nsmgrElster);
                                }

                                if (nodeList != null && nodeList.Count > 0)
                                {
                                    // Each cancellation sets the outputs again. With several
                                    // LStBStorno nodes, the last one decides code and year, and
                                    // also firma1 and taxNr when it has an Arbeitgeber.
                                    for (int index = 0; index < nodeList.Count; index++)
                                    {
                                        taxType = "LStB";

                                        XmlNode nodeLstbStorno = nodeList.Item(index);
                                        // The three checks below throw InvalidDataException when a
                                        // node is missing. The outer catch turns that into an
                                        // ElsterException.
                                        if (nodeLstbStorno == null)
                                        {
                                            throw new InvalidDataException("Kein Zugriff auf LStBStorno-Knoten möglich");
                                        }

                                        XmlNode nodeAnweisung = nodeLstbStorno.SelectSingleNode(stweSchema + "Anweisung", nsmgrElster);
                                        if (nodeAnweisung == null)
                                        {
                                            throw new InvalidDataException("Kein Zugriff auf Anweisung-Knoten möglich");
                                        }

                                        XmlNode nodeRefKmId = nodeAnweisung.SelectSingleNode(stweSchema + "RefKmId", nsmgrElster);
                                        if (nodeRefKmId == null)
                                        {
                                            throw new InvalidDataException("Kein Zugriff auf Referenz-Km-ID-Knoten möglich");
                                        }
                                        // RefKmId is split on dashes. Only the seventh part is
                                        // used below, and it needs at least eight characters.
                                        string[] refKmIdParts = nodeRefKmId.InnerText.Split('-');

                                        // firma1 und taxNr:
                                        XmlNode nodeArbeitgeber = nodeLstbStorno.SelectSingleNode(stweSchema + "Arbeitgeber", nsmgrElster);

                                        if (nodeArbeitgeber != null)
                                        {
                                            XmlNode nodeName = nodeArbeitgeber.SelectSingleNode(stweSchema + "ArbGName", nsmgrElster);
                                            if (nodeName != null)
                                            {
                                                firma1 = nodeName.InnerText;
                                            }
                                            string stnr = string.Empty;
                                            XmlNode nodeStnr = nodeArbeitgeber.SelectSingleNode(stweSchema + "ArbGStNr", nsmgrElster);
                                            if (nodeStnr != null)
                                            {
                                                stnr = nodeStnr.InnerText;
                                            }
                                            taxNr = GetFederalTaxNr(stnr, bundesLandId);
                                        }

                                        // code is built from 0101 followed by characters 6–7 and
                                        // then 4–5 of that part, and year comes from characters
                                        // 0–3. A part 12345678 gives code 1017856 and year 1234.
                                        // Fewer than seven parts, or a shorter part, throws, and
                                        // the catch rewraps the exception.
                                        int.TryParse("0101" + refKmIdParts[6].Substring(6, 2) + refKmIdParts[6].Substring(4, 2), out code);
                                        // year:
                                        int.TryParse(refKmIdParts[6].Substring(0, 4), out year);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                StackFrame sf = new StackFrame();
                throw new ElsterException(string.Format("Illegal XmlData Value in method {0}!", sf.GetMethod()), ElsterDbDeclarations.ElsterHresult.E_INVALIDDATA);
            }

            return year;
        }

        /// <summary>
        /// Reads Jahr, Zeitraum and Steuernummer below the given case element, using the caller's
        /// prefix and manager. All three outputs are reset first (year and code to -1, taxNr to
        /// empty). A missing element leaves its reset value, and an unparsable number leaves 0 from
        /// TryParse.
        /// </summary>
        private static void GetIdentifierFieldsOfAstTaxCase(
            XmlNode nodeSteuerfallart,
            XmlNamespaceManager nsmgrElster,
            string scheme,
            ref int year,
            ref int code,
            ref string taxNr)
        {
            try
            {
                year = -1;
                code = -1;
                taxNr = string.Empty;

                if (nodeSteuerfallart != null)
                {
                    XmlNode nodeJahr = nodeSteuerfallart.SelectSingleNode(scheme + "Jahr", nsmgrElster);
                    if (nodeJahr != null)
                    {
                        Int32.TryParse(nodeJahr.InnerText, out year);
                    }

                    XmlNode nodeZeitraum = nodeSteuerfallart.SelectSingleNode(scheme + "Zeitraum", nsmgrElster);
                    if (nodeZeitraum != null)
                    {
                        Int32.TryParse(nodeZeitraum.InnerText, out code);
                    }

                    XmlNode nodeTaxNr = nodeSteuerfallart.SelectSingleNode(scheme + "Steuernummer", nsmgrElster);
                    if (nodeTaxNr != null)
                    {
                        taxNr = nodeTaxNr.InnerText;
                    }
                }
            }
            catch (Exception ex)
            {
                StackFrame sf = new StackFrame();
                throw new ElsterException(string.Format("Illegal XmlData Value in method {0}!", sf.GetMethod()), ElsterDbDeclarations.ElsterHresult.E_INVALIDDATA);
            }
        }

        /// <summary>
        /// Returns in value the text of the first non-empty element named fieldName. It searches
        /// the whole document under the envelope prefix first, then inside each LStB certificate
        /// under its versioned prefix. value is empty when taxData is null or when no non-empty
        /// match exists. fieldName goes straight into the XPath expression, so it has to be a plain
        /// element name.
        /// </summary>
        public void GetSingleLstbTaxCaseDataField(XmlNode taxData, XmlNameTable lstbTaxData, string fieldName, out string value)
        {
            CheckIfObjectIsDisposed();

            value = string.Empty;

            if (taxData == null)
            {
                return;
            }

            try
            {
                string scheme = string.Empty;
                XmlNode nodeDatenTeil = taxData.SelectSingleNode("//" + scheme + "DatenTeil");
                XmlNamespaceManager nsmgrElster = new XmlNamespaceManager(lstbTaxData);

                if (nodeDatenTeil == null)
                {
                    nsmgrElster.AddNamespace("elsterV11", "http://www.elster.de/elsterxml/schema/v11");
                    scheme = "elsterV11" + ":";
                    nodeDatenTeil = taxData.SelectSingleNode("//" + scheme + "DatenTeil", nsmgrElster);
                }

                if (nodeDatenTeil != null)
                {
                    // This // lookup searches the whole document. A hit with empty text does not
                    // end the method; the certificate search below follows.
                    XmlNode nodeKomponente = nodeDatenTeil.SelectSingleNode("//" + scheme + fieldName, nsmgrElster);
                    if (nodeKomponente != null)
                    {
                        value = nodeKomponente.InnerText;
                        if (!string.IsNullOrEmpty(value))
                        {
                            return;
                        }
                    }

                    XmlNode nodeNutzdatenblock = nodeDatenTeil.SelectSingleNode("//" + scheme + "Nutzdatenblock", nsmgrElster);

                    if (nodeNutzdatenblock != null)
                    {
                        XmlNode nodeNutzdaten = nodeNutzdatenblock.SelectSingleNode("//" + scheme + "Nutzdaten", nsmgrElster);
                        if (nodeNutzdaten != null)
                        {
                            XmlNodeList nodeList = nodeNutzdaten.SelectNodes("//" + scheme + "Lohnsteuerbescheinigung", nsmgrElster);

                            // The same version probing as in GetTaxCaseIdentifierFieldsOfLstbData
                            // runs here, leaving scheme as the prefix of the schema that matched.
                            if (nodeList == null || nodeList.Count == 0)
                            {
                                int yearCodeMin = 22;
                                int yearCodeMax = Math.Max(yearCodeMin, Math.Min(DateTime.Now.Year - 1999, 50)); // function is working for the next 30 years
                                for (int yearCode = yearCodeMax; yearCode >= yearCodeMin; yearCode--)
                                {
                                    for (int monthCode = 1; monthCode <= 2; monthCode++)
                                    {
                                        int taxCaseTypeCode = 100 * yearCode + monthCode;
                                        scheme = "elsterlohn" + taxCaseTypeCode.ToString("d4") + ":";
                                        string urlNameSpaceAst = string.Format("http://finkonsens.de/rms/elo/lstb/v{0}", ((2000 + yearCode).ToString("d4") + monthCode.ToString("d2")));
                                        nsmgrElster.AddNamespace("elsterlohn" + taxCaseTypeCode.ToString("d4"), urlNameSpaceAst);

                                        nodeList = nodeNutzdaten.SelectNodes("//" + scheme + "Lohnsteuerbescheinigung", nsmgrElster);

                                        if (nodeList != null && nodeList.Count > 0)
                                        {
                                            break;
                                        }
                                    }
                                    if (nodeList != null && nodeList.Count > 0)
                                    {
                                        break;
                                    }
                                }
                            }

                            if (nodeList == null || nodeList.Count == 0)
                            {
                                int yearCodeMin = 10;
                                int yearCodeMax = Math.Max(yearCodeMin, Math.Min(DateTime.Now.Year - 1999, 50)); // function is working for the next 30 years
                                for (int yearCode = yearCodeMax; yearCode >= yearCodeMin; yearCode--)
                                {
                                    for (int monthCode = 1; monthCode <= 2; monthCode++)
                                    {
                                        int taxCaseTypeCode = 100 * yearCode + monthCode;
                                        scheme = "elsterlohn" + taxCaseTypeCode.ToString("d4") + ":";
                                        string urlNameSpaceAst = string.Format("http://www.elsterlohn.de/{0}/XMLSchema", ((2000 + yearCode).ToString("d4") + "-" + monthCode.ToString("d2")));
                                        nsmgrElster.AddNamespace("elsterlohn" + taxCaseTypeCode.ToString("d4"), urlNameSpaceAst);

                                        nodeList = nodeNutzdaten.SelectNodes("//" + scheme + "Lohnsteuerbescheinigung", nsmgrElster);

                                        if (nodeList != null && nodeList.Count > 0)
                                        {
                                            break;
                                        }
                                    }
                                    if (nodeList != null && nodeList.Count > 0)
                                    {
                                        break;
                                    }
                                }
                            }

                            if (nodeList != null && nodeList.Count > 0)
                            {
                                for (int index = 0; index < nodeList.Count; index++)
                                {
                                    XmlNode nodeLstb = nodeList.Item(index);

                                    // The leading .// limits the search to descendants of this
                                    // certificate, unlike the // lookups above. The first
                                    // certificate with non-empty text for fieldName wins.
                                    XmlNode nodeKomponente1 = nodeLstb.SelectSingleNode(".//" + scheme + fieldName, nsmgrElster);
                                    if (nodeKomponente1 != null)
                                    {
                                        value = nodeKomponente1.InnerText;
                                        if (!string.IsNullOrEmpty(value))
                                        {
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                StackFrame sf = new StackFrame();
                throw new ElsterException(string.Format("Illegal XmlData Value in method {0}!", sf.GetMethod()), ElsterDbDeclarations.ElsterHresult.E_INVALIDDATA);
            }
        }

        /// <summary>
        /// Classifies employee registration, deregistration, data provider change and change list
        /// retrieval messages, then reads their identifiers. The transfer header decides first. The
        /// payload elements set the type only while taxType is still empty.
        /// </summary>
        private void GetTaxCaseIdentifierFieldsOfElstamData(
            System.Xml.XmlNode taxData,
            ref string taxType,
            ref string taxNr,
            ref string taxId,
            ref int year,
            ref int code)
        {
            try
            {
                string scheme = string.Empty;
                // With an empty prefix this finds only an Elster child of taxData that has no
                // namespace. The v11 prefix is registered only when this fails.
                XmlNode nodeElster = taxData.SelectSingleNode(scheme + "Elster");

                // switch namespace
                XmlDocument xmlDoc = new XmlDocument();
                XmlNamespaceManager nsmgrElster = new XmlNamespaceManager(xmlDoc.NameTable);

                if (nodeElster == null)
                {
                    nsmgrElster.AddNamespace("elsterV11", "http://www.elster.de/elsterxml/schema/v11");
                    scheme = "elsterV11" + ":";
                    nodeElster = taxData.SelectSingleNode(scheme + "Elster", nsmgrElster);
                }

                if (nodeElster != null)
                {
                    XmlNode nodeTransferHeader = nodeElster.SelectSingleNode(scheme + "TransferHeader", nsmgrElster);
                    if (nodeTransferHeader != null)
                    {
                        XmlNode nodeVerfahren = nodeTransferHeader.SelectSingleNode(scheme + "Verfahren", nsmgrElster);
                        XmlNode nodeDatenArt = nodeTransferHeader.SelectSingleNode(scheme + "DatenArt", nsmgrElster);
                        if (nodeVerfahren != null && nodeDatenArt != null)
                        {
                            string verfahren = nodeVerfahren.InnerText;
                            // Only the combinations below set taxType, and a match overwrites
                            // whatever taxType held. Any other Verfahren or DatenArt leaves the
                            // caller's value in place.
                            switch (verfahren)
                            {
                                case "ElsterDatenabholung":
                                    {
                                        if (nodeDatenArt.InnerText == "ElsterLohn2Daten")
                                        {
                                            taxType = "ElstamAenListAbh";
                                        }
                                    }
                                    break;
                                case "ElsterLohn2":
                                    {
                                        switch (nodeDatenArt.InnerText)
                                        {
                                            case "DUeAnmelden":
                                                taxType = "ElstamAn";
                                                break;
                                            case "DUeAbmelden":
                                                taxType = "ElstamAb";
                                                break;
                                            case "DUeUmmelden":
                                                taxType = "ElstamUm";
                                                break;
                                        }
                                    }
                                    break;
                            }
                        }
                    }

                    // The payload search runs whether or not a transfer header was found.
                    XmlNode nodeDatenTeil = nodeElster.SelectSingleNode(scheme + "DatenTeil", nsmgrElster);

                    if (nodeDatenTeil != null)
                    {
                        XmlNode nodeNutzdatenblock = nodeDatenTeil.SelectSingleNode(scheme + "Nutzdatenblock", nsmgrElster);

                        if (nodeNutzdatenblock != null)
                        {
                            XmlNode nodeNutzdaten = nodeNutzdatenblock.SelectSingleNode(scheme + "Nutzdaten", nsmgrElster);

                            if (nodeNutzdaten != null)
                            {
                                // Each request element below is tried first under the shared
                                // elsterlohn2 namespace and then under its own request namespace.
                                nsmgrElster.AddNamespace("elsterlohn2", "http://www.elster.de/elo2/datenuebermittler");
                                nsmgrElster.AddNamespace("Elo2AnAnmelden", "http://www.elster.de/elo2/datenuebermittler/ArbeitnehmerAnmeldenRequest");
                                nsmgrElster.AddNamespace("Elo2AnAbmelden", "http://www.elster.de/elo2/datenuebermittler/ArbeitnehmerAbmeldenRequest");
                                nsmgrElster.AddNamespace("Elo2AnAg", "http://www.elster.de/elo2/datenuebermittler/anmelden/Arbeitgeber");
                                nsmgrElster.AddNamespace("Elo2AnAn", "http://www.elster.de/elo2/datenuebermittler/anmelden/Arbeitnehmer");
                                nsmgrElster.AddNamespace("Elo2DueWe", "http://www.elster.de/elo2/datenuebermittler/DatenuebermittlerWechselRequest");
                                string nameSpaceElstam = "elsterlohn2" + ":";
                                string nameSpaceAn = "Elo2AnAnmelden" + ":";
                                string nameSpaceAb = "Elo2AnAbmelden" + ":";
                                string nameSpaceWe = "Elo2DueWe" + ":";
                                string nameSpaceAg = "Elo2AnAg" + ":";
                                string nameSpaceEn = "Elo2AnAn" + ":";
                                XmlNode nodeElsterElster = nodeNutzdaten.SelectSingleNode(nameSpaceElstam + "ArbeitnehmerAnmeldenRequest", nsmgrElster);
                                if (nodeElsterElster == null)
                                {
                                    nodeElsterElster = nodeNutzdaten.SelectSingleNode(nameSpaceAn + "ArbeitnehmerAnmeldenRequest", nsmgrElster);
                                }

                                // The chain stops at the first request found. A type already set
                                // from the transfer header is kept.
                                if (nodeElsterElster != null)
                                {
                                    taxType = string.IsNullOrEmpty(taxType) ? "ElstamAn" : taxType;
                                }
                                else
                                {
                                    nodeElsterElster = nodeNutzdaten.SelectSingleNode(nameSpaceElstam + "ArbeitnehmerAbmeldenRequest", nsmgrElster);
                                    if (nodeElsterElster == null)
                                    {
                                        nodeElsterElster = nodeNutzdaten.SelectSingleNode(nameSpaceAb + "ArbeitnehmerAbmeldenRequest", nsmgrElster);
                                    }
                                    if (nodeElsterElster != null)
                                    {
                                        taxType = string.IsNullOrEmpty(taxType) ? "ElstamAb" : taxType;
                                    }
                                    else
                                    {
                                        nodeElsterElster = nodeNutzdaten.SelectSingleNode(nameSpaceElstam + "DatenuebermittlerWechselRequest", nsmgrElster);
                                        if (nodeElsterElster == null)
                                        {
                                            nodeElsterElster = nodeNutzdaten.SelectSingleNode(nameSpaceWe + "DatenuebermittlerWechselRequest", nsmgrElster);
                                        }
                                        if (nodeElsterElster != null)
                                        {
                                            taxType = string.IsNullOrEmpty(taxType) ? "ElstamUm" : taxType;
                                        }
                                        else
                                        {
                                            // Datenabholung is looked up under the envelope
                                            // prefix, not under an elsterlohn2 prefix. If the node
                                            // is found while taxType is already set, that type is
                                            // kept, and the node is still passed on below.
                                            nodeElsterElster = nodeNutzdaten.SelectSingleNode(scheme + "Datenabholung", nsmgrElster);
                                            if (nodeElsterElster != null && string.IsNullOrEmpty(taxType))
                                            {
                                                taxType = "ElstamAenListAbh";
                                            }
                                        }
                                    }
                                }

                                // When no payload element matched, the identifiers keep the
                                // caller's values. Otherwise GetSingleElstamDataFields resets year
                                // and code and reads them from the node.
                                if (nodeElsterElster != null)
                                {
                                    GetSingleElstamDataFields(nodeElsterElster, nsmgrElster, taxType, ref taxNr, ref taxId, ref year, ref code);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                StackFrame sf = new StackFrame();
                throw new ElsterException(string.Format("Illegal XmlData Value in method {0}!", sf.GetMethod()), ElsterDbDeclarations.ElsterHresult.E_INVALIDDATA);
            }
        }

        /// <summary>
        /// Fills taxNr, year and code from one payload element according to taxType. year and code
        /// start at -1 and stay there when no usable date is found. taxNr keeps the caller's value
        /// unless an attribute supplies one, and taxId is not written here.
        /// </summary>
        private static void GetSingleElstamDataFields(
            XmlNode nodeElstam,
            XmlNamespaceManager nsmgr,
            string taxType,
            ref string taxNr,
            ref string taxId,
            ref int year,
            ref int code)
        {
            year = -1;
            code = -1;
            if (taxType == "ElstamAenListAbh")
            {
                // elsterV11 is registered only when the envelope was found in the v11 namespace,
                // so Anfrage is searched with the same prefix that matched the envelope.
                string anfragePrefix = nsmgr.HasNamespace("elsterV11") ? "elsterV11" + ":" : string.Empty;
                XmlNode nodeAnfrage = nodeElstam.SelectSingleNode(anfragePrefix + "Anfrage", nsmgr);
                if (nodeAnfrage != null)
                {
                    XmlAttributeCollection attributes = nodeAnfrage.Attributes;
                    if (attributes != null && attributes.GetNamedItem("agstnr") != null)
                    {
                        taxNr = attributes.GetNamedItem("agstnr").InnerText;
                    }
                }
                // For change-list retrieval no date is read. year becomes the current year and
                // code becomes 19, and the return skips the employee lookups.
                year = DateTime.Now.Year;
                code = 19;
                return;
            }

            // The prefixes elsterlohn2an and elsterlohn2ab name the same namespaces as
            // Elo2AnAnmelden and Elo2AnAbmelden. They are added to the caller's manager alongside
            // its existing prefixes.
            string nameSpaceElsterAn = "elsterlohn2" + "an";
            string urlNameSpaceElsterAn = "http://www.elster.de/elo2/datenuebermittler" + "/ArbeitnehmerAnmeldenRequest";
            nsmgr.AddNamespace(nameSpaceElsterAn, urlNameSpaceElsterAn);
            string nameSpaceElsterAnNode = nameSpaceElsterAn + ":";
            string nameSpaceElsterAb = "elsterlohn2" + "ab";
            string urlNameSpaceElsterAb = "http://www.elster.de/elo2/datenuebermittler" + "/ArbeitnehmerAbmeldenRequest";
            nsmgr.AddNamespace(nameSpaceElsterAb, urlNameSpaceElsterAb);

            string nameSpaceElsterAbNode = nameSpaceElsterAb + ":";
            XmlAttributeCollection attributesElstam = nodeElstam.Attributes;
            if (attributesElstam != null)
            {
                if (attributesElstam.GetNamedItem("stnrAG") != null)
                {
                    taxNr = attributesElstam.GetNamedItem("stnrAG").InnerText;
                }

                // Only a data provider change reads refDatumAG. The employee date read below can
                // still overwrite the year and code it gives.
                if (taxType == "ElstamUm" && attributesElstam.GetNamedItem("refDatumAG") != null)
                {
                    GetYearAndCodeFromYyyyMmDdString(attributesElstam.GetNamedItem("refDatumAG").InnerText, ref year, ref code);
                }
            }
            // Arbeitnehmer is looked for in the registration namespace first, then in the
            // deregistration namespace.
            XmlNode nodeArbeitnehmer = nodeElstam.SelectSingleNode(nameSpaceElsterAnNode + "Arbeitnehmer", nsmgr);
            if (nodeArbeitnehmer == null)
            {
                nodeArbeitnehmer = nodeElstam.SelectSingleNode(nameSpaceElsterAbNode + "Arbeitnehmer", nsmgr);
            }

            if (nodeArbeitnehmer != null)
            {
                XmlAttributeCollection attributesArbeitnehmer = nodeArbeitnehmer.Attributes;
                if (attributesArbeitnehmer != null)
                {
                    string attributeArbeitnehmer = "beschaeftigungsbeginn";
                    // Deregistration uses abmeldeDatum. Every other type, ElstamUm included, uses
                    // beschaeftigungsbeginn.
                    if (taxType == "ElstamAb")
                    {
                        attributeArbeitnehmer = "abmeldeDatum";
                    }
                    if (attributesArbeitnehmer.GetNamedItem(attributeArbeitnehmer) != null)
                    {
                        GetYearAndCodeFromYyyyMmDdString(attributesArbeitnehmer.GetNamedItem(attributeArbeitnehmer).InnerText, ref year, ref code);
                    }
                }
            }
        }

        /// <summary>
        /// Sets year from the first four characters and code from the next two of an
        /// eight-character yyyyMMdd text. Other lengths change nothing, and non-digit characters
        /// make int.Parse throw. A year outside 2000–2100 leaves both values unchanged. A month
        /// outside 1–12 sets code to 19, so 20501399 gives year 2050 and code 19.
        /// </summary>
        private static void GetYearAndCodeFromYyyyMmDdString(string datum, ref int year, ref int code)
        {
            if (datum.Length != 8)
            {
                return;
            }

            int jahr = int.Parse(datum.Substring(0, 4));
            if (jahr >= 2000 && jahr <= 2100)
            {
                year = jahr;
                int monat = int.Parse(datum.Substring(4, 2));
                if (monat >= 1 && monat <= 12)
                {
                    code = monat;
                }
                else
                {
                    code = 19;
                }
            }
        }
        /// <summary>
        /// Loads the query entities selected by tax type, year, code and company guid, and joins
        /// their Data fields into one document. Each record is wrapped in an LSta element inside an
        /// LStaListe element. xmlData stays empty when the query returns no rows or when building
        /// the text runs out of memory.
        /// </summary>
        private void GetTaxDataQueryEntitiesWithTaxTypeSinceYearCode(
            string companyGuid,
            ElsterDbDeclarations.TaxType taxType,
            int year,
            int code,
            out string xmlData)
        {
            xmlData = string.Empty;
            string taxTypeAsString = GetTaxTypeAsString(taxType);
            var parameters = new SqlParameterCollection
            {
                new SqlParameter(TaxDataSubsetQueryEntity.Parameters.TAXTYPE, taxTypeAsString),
                new SqlParameter(TaxDataSubsetQueryEntity.Parameters.YEAR, year),
                new SqlParameter(TaxDataSubsetQueryEntity.Parameters.CODE, code),
                new SqlParameter(TaxDataSubsetQueryEntity.Parameters.COMPANYGUID, companyGuid),
            };

            // The query and every ExecGetField call run inside this scope, which is disposed when
            // the block ends.
            using (var scope = new EntityContextScope(this.SqLiteEntityContext))
            {
                var queryEntities = new QueryEntityAccessor<TaxDataSubsetQueryEntity>();
                IList<TaxDataSubsetQueryEntity> taxDataSubsetQueryEntities = queryEntities.LoadEntities(
                    parameters,
                    TaxDataSubsetQueryEntity.Selects.SelectTaxDataQueryEntitiesWithTaxTypeSinceYearCode);

                if (taxDataSubsetQueryEntities.Count > 0)
                {
                    try
                    {
                        StringBuilder taxData = new StringBuilder();
                        taxData.Append("<LStaListe>");

                        for (int index = 0; index < taxDataSubsetQueryEntities.Count; index++)
                        {
                            taxData.Append("<LSta>");
                            string singleTaxData = string.Empty;
                            // Each record's Data text is fetched by its Guid and appended as is,
                            // without escaping. The resulting list is well-formed XML only if
                            // every Data text is.
                            ExecGetField(taxDataSubsetQueryEntities[index].Guid, "Data", ref singleTaxData);
                            taxData.Append(singleTaxData);
                            taxData.Append("</LSta>");
                        }

                        if (taxData.Length != 0)
                        {
                            taxData.Append("</LStaListe>");
                            xmlData = taxData.ToString(0, taxData.Length);
                        }
                    }
                    catch (OutOfMemoryException)
                    {
                        // An OutOfMemoryException while building the text is logged and swallowed,
                        // so xmlData stays empty. The log text is cut to its first 30 characters,
                        // and with this method's long name the full text is longer than that.
                        var position = string.Format("OutOfMem: {0}", System.Reflection.MethodBase.GetCurrentMethod().Name);
                        Log.Trace(position.Substring(0, 30));
                    }
                }
            }
        }
        #endregion
    }
    #endregion
}
