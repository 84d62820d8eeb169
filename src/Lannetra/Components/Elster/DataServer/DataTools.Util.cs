/*
 * Reads tax records and configuration through an entity context opened over SqLiteEntityContext,
 * and turns them into XML strings or out values. It also pulls identifying fields out of tax case
 * XML, maps two-letter codes to numeric keys, and copies configuration XML onto database entities.
 * The record methods build parameter collections, load query entities and then assemble an XML
 * list or a comma-separated GUID list. The XML readers walk fixed element paths and try namespaces
 * in turn: first unqualified, then a versioned namespace, then dated namespaces from next year
 * back to 2021. Results come back through ref and out parameters, so callers read a value only
 * when the matching node was found. The configuration writer only sets entity properties and calls
 * the accessors; it does not save anything itself.
 */
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.Elster.DbUtilities;
using Valvavel.Core.Persistence;
using VALVAVEL.Core.Diagnostics.LoggingV4;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;

namespace Lannetra.Components.Elster.DataServer
{
    public partial class DataTools
    {
        #region GetTax

        /// <summary>
        /// Builds an XML list with one record per matching row for the given company, tax type and
        /// year. Each row's GUID is passed to ExecGetField to fetch its "Data" field. When nothing
        /// matches, or an OutOfMemoryException is caught, xmlData stays an empty string rather than
        /// an empty list element.
        /// </summary>
        private void GetTaxDataQueryEntitiesWithTaxTypeSincePayrollDate(string companyGuid, ElsterDbDeclarations.TaxType taxType, int year, out string xmlData)
        {
            // An out parameter must be assigned on every path. This gives both early exits, the
            // empty result and the caught exception, an empty string.
            xmlData = string.Empty;
            string taxTypeAsString = GetTaxTypeAsString(taxType);
            // All loading below runs while this scope is open. ExecGetField is also called inside
            // it, so the field reads use the same SQLite context.
            using (new EntityContextScope(SqLiteEntityContext))
            {
                var entityAccessor = new QueryEntityAccessor<TaxDataSubsetQueryEntity>();

                // The three values are bound as named parameters of the predefined select. The tax
                // type goes in as the text from GetTaxTypeAsString, not as the enum value.
                SqlParameterCollection sqlParameters = new SqlParameterCollection();
                sqlParameters.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.TAXTYPE, taxTypeAsString));
                sqlParameters.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.YEAR, year));
                sqlParameters.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.COMPANYGUID, companyGuid));

                // Returns every row the select yields; its Guid is the only value this method
                // uses.
                IList<TaxDataSubsetQueryEntity> resultList = entityAccessor.LoadEntities(
                        sqlParameters,
                        TaxDataSubsetQueryEntity.Selects.SelectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate
                    );

                // A count of zero leaves xmlData as string.Empty, so callers can test for an empty
                // string instead of parsing an empty list.
                if (resultList.Count <= 0)
                {
                    return;
                }

                try
                {
                    var sbXmlData = new StringBuilder();
                    // The list is wrapped in a single root element so that the concatenated
                    // records form one well-formed XML document.
                    sbXmlData.Append("<LStaListe>");

                    for (int idx = 0; idx < resultList.Count; ++idx)
                    {
                        sbXmlData.Append("<LSta>");
                        string xmlSingleData = string.Empty;
                        // Each record's stored data is inserted as it comes back, with no
                        // escaping, so it must already be XML for the result to parse. For two
                        // rows the result has the form
                        // <LStaListe><LSta>…</LSta><LSta>…</LSta></LStaListe>.
                        ExecGetField(resultList[idx].Guid, "Data", ref xmlSingleData);
                        sbXmlData.Append(xmlSingleData);
                        sbXmlData.Append("</LSta>");
                    }
                    if (sbXmlData.Length > 0)
                    {
                        sbXmlData.Append("</LStaListe>");
                        // xmlData is assigned only here, after the closing tag has been added. An
                        // exception thrown while building the list therefore never produces a
                        // partly built string.
                        xmlData = sbXmlData.ToString(0, sbXmlData.Length);
                    }
                }

                catch (OutOfMemoryException)
                {
                    // The trace text is the current method's name behind a fixed prefix, trimmed
                    // to its first 30 characters.
                    string msg = string.Format("OutOfMem: {0}",
                      MethodBase.GetCurrentMethod().Name);
                    Log.Trace(msg.Substring(0, 30));
                }
            }
        }

        #endregion

        #region GetData

        /// <summary>
        /// Returns the Anzahl value of a single count entity, or 0 when no entity is loaded. The
        /// flag chooses between two predefined loaders, one of them for the count one year ago.
        /// </summary>
        public int ExecGetTaxDataCount(bool oneYearAgo)
        {
            int iNumber = 0;
            using (new EntityContextScope(SqLiteEntityContext))
            {
                // Both loaders are static on TaxDataCount and run inside the entity scope opened
                // just above.
                TaxDataCount taxDataCount = oneYearAgo ?
                    TaxDataCount.LoadEntityTaxDataCountOneYearAgo() :
                    TaxDataCount.LoadEntityTaxDataCount();
                // A null result counts as zero rather than as an error.
                if (taxDataCount != null)
                {
                    iNumber = taxDataCount.Anzahl;
                }
            }
            return iNumber;
        }
        #endregion

        #region Execute Method ChangeScaleOption

        /// <summary>
        /// Adds or removes one scale option in the stored configuration by reading the
        /// configuration XML, editing its ScaleOption element and writing the whole document back.
        /// The options are kept as one string joined with ";". Any exception is reported as
        /// WriteAccessFailed together with a German message; errCode and errText may also be
        /// overwritten by ExecSetData.
        /// </summary>
        internal void ExecChangeScaleOption(string scaleOption, bool set, out ElsterDbDeclarations.ErrorCode errCode, out string errText)
        {
            try
            {
                // Both out values are set first, so the early returns below report NoError even
                // though nothing is written.
                errCode = ElsterDbDeclarations.ErrorCode.NoError;
                errText = string.Empty;

                string ret = string.Empty;
                // The configuration is read with empty GUID and tax arguments and comes back as an
                // XML string in ret. An empty or malformed string makes LoadXml throw, and the
                // catch below handles that.
                ExecGetData(ElsterDbDeclarations.DataProviderActionType.ActionGetDataFromConfig, string.Empty, string.Empty, ref ret);
                XmlDocument xmlDocRet = new XmlDocument();
                xmlDocRet.LoadXml(ret);
                XmlNode xmlElsterDatenNodeRet = xmlDocRet.SelectSingleNode("ElsterDaten");
                // Without ElsterDaten or Zentrale the method returns without writing. A missing
                // Konfiguration or ScaleOption, by contrast, still leads to the unchanged document
                // being written back.
                if (xmlElsterDatenNodeRet == null)
                {
                    return;
                }
                XmlNode xmlZentraleNodeRet = xmlElsterDatenNodeRet.SelectSingleNode("Zentrale");
                if (xmlZentraleNodeRet == null)
                {
                    return;
                }
                XmlNode xmlKonfigurationNodeRet = xmlZentraleNodeRet.SelectSingleNode("Konfiguration");
                if (xmlKonfigurationNodeRet != null)
                {
                    XmlNode xmlScaleOptionNodeRet = xmlKonfigurationNodeRet.SelectSingleNode("ScaleOption");
                    if (xmlScaleOptionNodeRet != null)
                    {
                        string optionsString = xmlScaleOptionNodeRet.InnerText;
                        // Setting is idempotent. If the text is already present nothing changes;
                        // otherwise it is appended with a separator, so "A" plus "B" becomes
                        // "A;B", and an empty string plus "B" becomes "B" with no leading
                        // separator.
                        if (set)
                        {
                            if (!optionsString.Contains(scaleOption))
                            {
                                if (!string.IsNullOrEmpty(optionsString)) optionsString += ";";
                                optionsString += scaleOption;
                            }
                        }
                        else
                        {
                            // Every occurrence of the option text is removed, which leaves doubled
                            // separators behind. For example, removing "B" from "A;B;C" first
                            // gives "A;;C".
                            optionsString = optionsString.Replace(scaleOption, string.Empty);
                            // The doubled separators are collapsed repeatedly until none remain,
                            // so "A;;C" becomes "A;C".
                            while (optionsString.Contains(";;"))
                            {
                                optionsString = optionsString.Replace(";;", ";");
                            }
                            // A string reduced to a lone separator is stored as empty.
                            if (optionsString == ";")
                            {
                                optionsString = string.Empty;
                            }
                        }
                        xmlScaleOptionNodeRet.InnerText = optionsString;
                    }
                }

                string guid = string.Empty;
                string tax = string.Empty;
                string xmlStrGet = string.Empty;
                string password = string.Empty;
                string errToken = string.Empty;
                string errDetails = string.Empty;
                // The edited document is serialised in full. ExecSetData replaces the stored
                // configuration with it, not only the ScaleOption element.
                xmlStrGet = xmlDocRet.OuterXml;
                // The guid, password and error arguments are passed by ref, so the write can set
                // errCode, errToken, errText and errDetails. Its errCode and errText are what the
                // caller receives.
                ExecSetData(ElsterDbDeclarations.DataProviderActionType.ActionSetDataAddChgConfig, string.Empty, ref guid, tax, xmlStrGet, ref password, ref errCode,
                                        ref errToken, ref errText, ref errDetails);
            }
            catch (Exception exp)
            {
                // Any failure while reading, parsing or writing ends up here. The German text says
                // the scale option could not be saved and adds the exception message.
                errCode = ElsterDbDeclarations.ErrorCode.WriteAccessFailed;
                errText = "Die Skalenoption konnte nicht gespeichert werden.\n" + "Fehlermeldung: " + exp.Message;
                return;
            }
        }

        #endregion

        #region Methods related to IsTaxDataAvailable

        /// <summary>
        /// Finds the GUIDs of the tax cases for a company that have the given tax type and status.
        /// It returns them as one comma-separated string together with their count. No match gives
        /// an empty string and a count of 0.
        /// </summary>
        private void GetIsTaxCaseOfGivenCompanyTaxTypeStatusAvailable(string companyGuid, ElsterDbDeclarations.TaxType taxType, ElsterDbDeclarations.StatusIDs status, out string guidListOut, out int nrOfItems)
        {
            guidListOut = string.Empty;
            nrOfItems = 0;
            // Both the tax type and the status are bound as text produced by helper methods, not
            // as the enum values.
            string taxTypeAsString = GetTaxTypeAsString(taxType);
            string statusText = GetStatusText(status);
            using (new EntityContextScope(SqLiteEntityContext))
            {
                var entityAccessor = new QueryEntityAccessor<GuidQueryEntity>();
                SqlParameterCollection sqlParameters = new SqlParameterCollection();
                sqlParameters.Add(new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeAsString));
                sqlParameters.Add(new SqlParameter(GuidQueryEntity.Parameters.STATUS, statusText));
                sqlParameters.Add(new SqlParameter(GuidQueryEntity.Parameters.COMPANYGUID, companyGuid));

                IList<GuidQueryEntity> resultList = entityAccessor.LoadEntities(
                        sqlParameters,
                        GuidQueryEntity.Selects.SelectTaxCaseOfGivenCompanyTaxTypeStatusAvailable
                    );
                // When nothing matches, the initial values stay: an empty list and zero items.
                if (resultList.Count <= 0)
                {
                    return;
                }

                // The count is set before the string is built, so if an OutOfMemoryException is
                // caught below, nrOfItems still holds the row count while guidListOut stays empty.
                nrOfItems = resultList.Count;
                try
                {
                    StringBuilder returnQueryResult = new StringBuilder();

                    foreach (GuidQueryEntity entity in resultList)
                    {
                        // Each GUID is followed by a comma, including the last one.
                        returnQueryResult.Append(entity.Guid);
                        returnQueryResult.Append(",");
                    }

                    if (returnQueryResult.Length > 0)
                    {
                        // Dropping the final character removes the trailing comma, so the rows g1
                        // and g2 yield "g1,g2".
                        guidListOut = returnQueryResult.ToString(0, returnQueryResult.Length - 1);
                    }
                }

                catch (OutOfMemoryException)
                {
                    // The trace text is the current method's name behind a fixed prefix, trimmed
                    // to its first 30 characters.
                    string msg = string.Format("OutOfMem: {0}",
                      MethodBase.GetCurrentMethod().Name);
                    Log.Trace(msg.Substring(0, 30));
                }
            }
        }

        #endregion

        #region Get TaxType, TaxNr, TaxId, Year, Quart/Period from Tax Data

        /// <summary>
        /// Reads tax type, tax number, ID, year and period code from an Elster document. It handles
        /// the older Jahressteuererklaerung form and the newer dated E50 and E77 forms. Values
        /// whose nodes are missing keep whatever the caller passed in. Any exception during the
        /// walk is rethrown as an ElsterException with the InvalidParameter code.
        /// </summary>
        private static void GetTaxCaseIdentifierFieldsOfElsterErklaerung(XmlNode taxData, ref string taxType, ref string taxNr, ref string taxId, ref int year, ref int code)
        {
            try
            {
                // An empty prefix means elements are first looked up without a namespace. The
                // prefix changes only when that lookup fails.
                string prefix = string.Empty;

                XmlNode elsterNode = taxData.SelectSingleNode(prefix + "Elster");
                var doc = new XmlDocument();
                // The manager is built on the name table of a new, empty document. It is still
                // passed to every later lookup, even when the prefix is empty.
                var nsmgr = new XmlNamespaceManager(doc.NameTable);
                // Documents that declare the versioned Elster namespace do not match the
                // unqualified name, so the lookup is repeated with the elsterV11 prefix bound to
                // that namespace.
                if (elsterNode == null)
                {
                    nsmgr.AddNamespace("elsterV11", "http://www.elster.de/elsterxml/schema/v11");
                    prefix = "elsterV11" + ":";
                    elsterNode = taxData.SelectSingleNode(prefix + "Elster", nsmgr);
                }
                if (elsterNode != null)
                {
                    XmlNode datenTeilNode = elsterNode.SelectSingleNode(prefix + "DatenTeil", nsmgr);
                    if (datenTeilNode != null)
                    {
                        XmlNode nutzdatenBlockNode = datenTeilNode.SelectSingleNode(prefix + "Nutzdatenblock", nsmgr);
                        if (nutzdatenBlockNode != null)
                        {
                            XmlNode nutzdatenNode = nutzdatenBlockNode.SelectSingleNode(prefix + "Nutzdaten", nsmgr);
                            if (nutzdatenNode != null)
                            {
                                // The older layout keeps its header under Jahressteuererklaerung.
                                // Only when that node is absent are the dated E50 and E77 layouts
                                // tried.
                                XmlNode jahrSteuerErklaerungNode = nutzdatenNode.SelectSingleNode(prefix + "Jahressteuererklaerung", nsmgr);
                                if (jahrSteuerErklaerungNode != null)
                                {
                                    // The helper resets year and code to -1 before reading, so
                                    // callers see -1 when the header has no usable Zeitraum.
                                    GetSingleDeprecatedElsterErklaerungDataFields(jahrSteuerErklaerungNode, nsmgr, ref taxType, ref taxNr, ref taxId, ref year, ref code);
                                }
                                else
                                {
                                    // The dated namespace is unknown in advance. Candidates are
                                    // therefore tried from next year down to 2021, and the first
                                    // version whose E50 element exists is used.
                                    XmlNode e50Node = null;
                                    var date = DateTime.Now;
                                    // In 2025, for example, the loop binds Uste2026, Uste2025 and
                                    // so on down to Uste2021. The d4 format keeps the year at four
                                    // digits in both the URI and the prefix.
                                    for (int i = date.Year + 1; i >= 2021; i--)
                                    {
                                        string uri = "http://finkonsens.de/elster/elstererklaerung/ust/e50/v" + i.ToString("d4");
                                        string urlnr = "Uste" + i.ToString("d4");
                                        prefix = urlnr + ":";
                                        // Each prefix is registered on the shared manager before
                                        // it is used. The manager therefore builds up every tried
                                        // binding, and these stay visible to the helper that
                                        // receives it.
                                        nsmgr.AddNamespace(urlnr, uri);
                                        e50Node = nutzdatenNode.SelectSingleNode(prefix + "E50", nsmgr);
                                        if (e50Node != null)
                                        {
                                            GetSingleElsterErklaerungDataFields(e50Node, nsmgr, ref taxType, ref taxNr, ref taxId, ref year, ref code);
                                            break;
                                        }
                                    }
                                    // The E77 layout is tried only when no E50 element was found
                                    // for any year from next year down to 2021.
                                    if (e50Node == null)
                                    {
                                        XmlNode e77Node = null;
                                        date = DateTime.Now;
                                        // This loop works like the E50 search, with Euer prefixes
                                        // and the E77 element.
                                        for (int i = date.Year + 1; i >= 2021; i--)
                                        {
                                            string uri = "http://finkonsens.de/elster/elstererklaerung/euer/e77/v" + i.ToString("d4");
                                            string urlnr = "Euer" + i.ToString("d4");
                                            prefix = urlnr + ":";
                                            nsmgr.AddNamespace(urlnr, uri);
                                            e77Node = nutzdatenNode.SelectSingleNode(prefix + "E77", nsmgr);
                                            if (e77Node != null)
                                            {
                                                GetSingleElsterEuerDataFields(e77Node, nsmgr, ref taxType, ref taxNr, ref taxId, ref year, ref code);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                var stackTraceLine = new StackFrame();
                // Every failure is turned into one exception type with the InvalidParameter error
                // code. The message names the method taken from a StackFrame created here; the
                // original exception is not attached.
                throw new ElsterException(string.Format("Illegal XmlData Value in method {0}!", stackTraceLine.GetMethod()), (int)ElsterDbDeclarations.ErrorCode.InvalidParameter);
            }
        }

        /// <summary>
        /// Reads identifier fields from a record that wraps its data in Verwaltung and RealData
        /// sections. Verwaltung/LX_Elsa supplies the tax number and ID. RealData holds an Elster
        /// document whose DatenArt decides the tax type: "ZMDO" gives "Zm" with year and period
        /// from the mzr row, and "Bilanz" gives "Ebilanz" with the year taken from the XBRL data.
        /// Any exception is rethrown as an ElsterException.
        /// </summary>
        private void GetTaxCaseIdentifierFieldsOfFurtherTaxCases(XmlNode taxData, ref string taxType, ref string taxNr, ref string taxId, ref int year, ref int code)
        {
            try
            {
                string prefix = string.Empty;

                // Both the Verwaltung and RealData sections are optional. Each one is read
                // independently of the other.
                XmlNode verwNode = taxData.SelectSingleNode(prefix + "Verwaltung");
                if (verwNode != null)
                {
                    XmlNode lxElsaNode = verwNode.SelectSingleNode(prefix + "LX_Elsa");
                    if (lxElsaNode != null)
                    {
                        string taxNummer = string.Empty;
                        string bulaNummer = string.Empty;
                        XmlNode steuerNrNode = lxElsaNode.SelectSingleNode(prefix + "SteuerNr");
                        if (steuerNrNode != null) taxNummer = steuerNrNode.InnerText;
                        XmlNode bundeslandNode = lxElsaNode.SelectSingleNode(prefix + "BundesLand");
                        if (bundeslandNode != null) bulaNummer = bundeslandNode.InnerText;
                        long bulaNr;
                        // A missing or non-numeric BundesLand value is passed on as -1 rather than
                        // stopping the method.
                        if (!long.TryParse(bulaNummer, out bulaNr))
                        {
                            bulaNr = -1;
                        }
                        // taxNr is always replaced here when LX_Elsa exists, even if SteuerNr is
                        // missing, in which case an empty number goes to GetFederalTaxNr.
                        taxNr = GetFederalTaxNr(taxNummer, bulaNr);
                        XmlNode steuerIdNode = lxElsaNode.SelectSingleNode(prefix + "SteuerId");
                        if (steuerIdNode != null) taxId = steuerIdNode.InnerText;
                    }
                }

                //RealData node may exist or not
                XmlNode realDataNode = taxData.SelectSingleNode(prefix + "RealData");
                if (realDataNode != null)
                {
                    XmlNode elsterNode = realDataNode.SelectSingleNode(prefix + "Elster");
                    var doc = new XmlDocument();
                    var nsmgr = new XmlNamespaceManager(doc.NameTable);
                    // As in the Elster declaration reader, a document in the versioned Elster
                    // namespace is only found on the second lookup, with the elsterV11 prefix.
                    if (elsterNode == null)
                    {
                        nsmgr.AddNamespace("elsterV11", "http://www.elster.de/elsterxml/schema/v11");
                        prefix = "elsterV11" + ":";
                        elsterNode = realDataNode.SelectSingleNode(prefix + "Elster", nsmgr);
                    }
                    if (elsterNode != null)
                    {
                        XmlNode elsterTransferHeaderNode = elsterNode.SelectSingleNode(prefix + "TransferHeader", nsmgr);
                        if (elsterTransferHeaderNode != null)
                        {
                            XmlNode elsterDatenArtNode = elsterTransferHeaderNode.SelectSingleNode(prefix + "DatenArt", nsmgr);
                            if (elsterDatenArtNode != null)
                            {
                                // The comparison is exact and case-sensitive. Any DatenArt other
                                // than "ZMDO" or "Bilanz" leaves all ref values unchanged.
                                if (elsterDatenArtNode.InnerText.Equals("ZMDO"))
                                {
                                    // The tax type is set as soon as the DatenArt matches, even if
                                    // the deeper nodes holding year and period are missing.
                                    taxType = "Zm";
                                    XmlNode elsterDatenTeilNode = elsterNode.SelectSingleNode(prefix + "DatenTeil", nsmgr);
                                    if (elsterDatenTeilNode != null)
                                    {
                                        XmlNode elsterNutzdatenBlockNode = elsterDatenTeilNode.SelectSingleNode(prefix + "Nutzdatenblock", nsmgr);
                                        if (elsterNutzdatenBlockNode != null)
                                        {
                                            XmlNode nutzdatenNode = elsterNutzdatenBlockNode.SelectSingleNode(prefix + "Nutzdaten", nsmgr);
                                            if (nutzdatenNode != null)
                                            {
                                                XmlNode zmNode = nutzdatenNode.SelectSingleNode(prefix + "zm", nsmgr);
                                                if (zmNode != null)
                                                {
                                                    XmlNode unternehmerNode = zmNode.SelectSingleNode(prefix + "unternehmer", nsmgr);
                                                    if (unternehmerNode != null)
                                                    {
                                                        XmlNode zmZeilenNode = unternehmerNode.SelectSingleNode(prefix + "zm-zeilen", nsmgr);
                                                        if (zmZeilenNode != null)
                                                        {
                                                            // Only the first mzr row under zm-zeilen is read.
                                                            // Its quart and jahr supply the period code and
                                                            // year.
                                                            XmlNode mzrNode = zmZeilenNode.SelectSingleNode(prefix + "mzr", nsmgr);
                                                            if (mzrNode != null)
                                                            {
                                                                XmlNode quartalNode = mzrNode.SelectSingleNode(prefix + "quart", nsmgr);
                                                                if (quartalNode != null)
                                                                {
                                                                    // A failed TryParse writes 0 to code, so the
                                                                    // explicit -1 is needed to mark a value that could
                                                                    // not be read.
                                                                    if (!int.TryParse(quartalNode.InnerText, out code))
                                                                    {
                                                                        code = -1;
                                                                    }
                                                                    else
                                                                    {
                                                                        // The raw quart value is mapped into another code
                                                                        // range. Values 1 to 4 and 11 to 14 gain 40 (2
                                                                        // becomes 42, 13 becomes 53), 5 becomes 19, and 21
                                                                        // to 32 lose 20 (23 becomes 3). Every other number
                                                                        // becomes -1.
                                                                        switch (code)
                                                                        {
                                                                            case 1:
                                                                            case 2:
                                                                            case 3:
                                                                            case 4: code += 40; break;
                                                                            case 5: code = 19; break;
                                                                            case 11:
                                                                            case 12:
                                                                            case 13:
                                                                            case 14: code += 40; break;
                                                                            case 21:
                                                                            case 22:
                                                                            case 23:
                                                                            case 24:
                                                                            case 25:
                                                                            case 26:
                                                                            case 27:
                                                                            case 28:
                                                                            case 29:
                                                                            case 30:
                                                                            case 31:
                                                                            case 32: code -= 20; break;
                                                                            default: code = -1; break;
                                                                        }
                                                                    }
                                                                }
                                                                // The year is read independently of quart. It is -1
                                                                // if the text does not parse and keeps the caller's
                                                                // value if the node is missing.
                                                                XmlNode jahrNode = mzrNode.SelectSingleNode(prefix + "jahr", nsmgr);
                                                                if (jahrNode != null)
                                                                {
                                                                    if (!int.TryParse(jahrNode.InnerText, out year))
                                                                    {
                                                                        year = -1;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // This check is a separate if, but DatenArt cannot equal both
                                // strings, so at most one branch runs.
                                if (elsterDatenArtNode.InnerText.Equals("Bilanz"))
                                {
                                    taxType = "Ebilanz";
                                    XmlNode elsterDatenTeilNode = elsterNode.SelectSingleNode(prefix + "DatenTeil", nsmgr);
                                    if (elsterDatenTeilNode != null)
                                    {
                                        XmlNode elsterNutzdatenBlockNode = elsterDatenTeilNode.SelectSingleNode(prefix + "Nutzdatenblock", nsmgr);
                                        if (elsterNutzdatenBlockNode != null)
                                        {
                                            XmlNode nutzdatenNode = elsterNutzdatenBlockNode.SelectSingleNode(prefix + "Nutzdaten", nsmgr);
                                            if (nutzdatenNode != null)
                                            {
                                                // The prefix is reset because the XBRL element is
                                                // looked up in its own namespace, not in the Elster
                                                // one.
                                                prefix = string.Empty;
                                                // An XPath expression that starts with // searches
                                                // from the root of the owning document, so an xbrl
                                                // element anywhere in that document matches, not
                                                // only one below RealData.
                                                XmlNode xbrlNode = realDataNode.SelectSingleNode("//" + prefix + "xbrl");
                                                if (xbrlNode == null)
                                                {
                                                    nsmgr.AddNamespace("Xbrl2003", "http://www.xbrl.org/2003/instance");
                                                    prefix = "Xbrl2003" + ":";
                                                    xbrlNode = realDataNode.SelectSingleNode("//" + prefix + "xbrl", nsmgr);
                                                }
                                                if (xbrlNode != null)
                                                {
                                                    // {0} is replaced by the current prefix, either
                                                    // empty or "Xbrl2003:", so the same pattern finds
                                                    // instant elements at any depth inside each context
                                                    // element.
                                                    var list = xbrlNode.SelectNodes(String.Format("./{0}context//{0}instant", prefix), nsmgr);
                                                    if (list != null)
                                                    {
                                                        foreach (XmlNode timeInstantNode in list)
                                                        {
                                                            string timeInstant = timeInstantNode.InnerText;
                                                            if (!string.IsNullOrEmpty(timeInstant))
                                                            {
                                                                // The year is taken from the first four characters,
                                                                // so an instant such as "2023-12-31" gives 2023.
                                                                // Text shorter than four characters throws, which
                                                                // the outer catch turns into an ElsterException.
                                                                if (!int.TryParse(timeInstant.Substring(0, 4), out year))
                                                                {
                                                                    year = -1;
                                                                }
                                                                else
                                                                {
                                                                    code = 19;	// unknown period code, just set to arbotrary value
                                                                    // The first instant whose year parses ends the
                                                                    // search. Earlier instants that failed leave year at
                                                                    // -1 only until a later one succeeds.
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                var stackTraceLine = new StackFrame();
                throw new ElsterException(string.Format("Illegal XmlData Value in method {0}!", stackTraceLine.GetMethod()), (int)ElsterDbDeclarations.ErrorCode.InvalidParameter);
            }
        }

        /// <summary>
        /// Reads the header fields of the older Jahressteuererklaerung layout from its Vorsatz
        /// element. The tax type comes from the unterfallart attribute; tax number, ID and year
        /// come from child elements. year and code are reset to -1 first, while the string values
        /// keep the caller's values when their nodes are missing.
        /// </summary>
        private static void GetSingleDeprecatedElsterErklaerungDataFields(XmlNode nodeJahressteuererklaerung, XmlNamespaceManager nsmgr, ref string taxType, ref string taxNr, ref string taxId, ref int year, ref int code)
        {
            year = -1;
            code = -1;

            string prefix = string.Empty;
            // Vorsatz is looked up without a namespace first and then under the elsterV11 prefix.
            // The prefix found is reused for every child lookup below.
            XmlNode elsterErklaerungNode = nodeJahressteuererklaerung.SelectSingleNode(prefix + "Vorsatz");
            if (elsterErklaerungNode == null)
            {
                nsmgr.AddNamespace("elsterV11", "http://www.elster.de/elsterxml/schema/v11");
                prefix = "elsterV11" + ":";
                elsterErklaerungNode = nodeJahressteuererklaerung.SelectSingleNode(prefix + "Vorsatz", nsmgr);
            }
            if (elsterErklaerungNode != null)
            {
                XmlAttributeCollection xmlAttribColl = elsterErklaerungNode.Attributes;
                if (xmlAttribColl != null)
                {
                    string taxTypeValue = string.Empty;
                    // In this layout the subcase is an attribute. Only "50" and "77" are
                    // recognised; any other value leaves taxType unchanged.
                    if (xmlAttribColl.GetNamedItem("unterfallart") != null)
                    {
                        taxTypeValue = xmlAttribColl.GetNamedItem("unterfallart").InnerText;
                        // Trimming lets a value with surrounding spaces, such as " 50 ", still
                        // match.
                        taxTypeValue = taxTypeValue.Trim();
                        switch (taxTypeValue)
                        {
                            case "50": taxType = "UstE"; break;
                            case "77": taxType = "EueR"; break;
                            default: break;
                        }
                    }
                }

                XmlNode stNrNode = elsterErklaerungNode.SelectSingleNode(prefix + "StNr", nsmgr);
                if (stNrNode != null)
                    taxNr = stNrNode.InnerText;
                XmlNode idNode = elsterErklaerungNode.SelectSingleNode(prefix + "ID", nsmgr);
                if (idNode != null)
                    taxId = idNode.InnerText;
                XmlNode zeitraumNode = elsterErklaerungNode.SelectSingleNode(prefix + "Zeitraum", nsmgr);
                if (zeitraumNode != null)
                {
                    // The period code is set only when the year parses. A failed TryParse writes 0
                    // to year, so in that case year is 0, not -1, and code stays -1.
                    if (int.TryParse(zeitraumNode.InnerText, out year))
                    {
                        code = 19;	// unknown period code, just set to arbotrary value
                    }
                }
            }
        }

        /// <summary>
        /// Reads the header fields of a declaration node from its Vorsatz element, trying dated E50
        /// namespaces first and then dated E77 namespaces. The tax type comes from an Unterfallart
        /// child element, unlike the attribute used by the older layout. year and code start at -1;
        /// code becomes 19 only when Zeitraum parses as a number.
        /// </summary>
        private static void GetSingleElsterErklaerungDataFields(XmlNode nodeErkl, XmlNamespaceManager nsmgr, ref string taxType, ref string taxNr, ref string taxId, ref int year, ref int code)
        {
            year = -1;
            code = -1;

            string prefix = string.Empty;
            // An unqualified Vorsatz is accepted first. Otherwise the prefix left by the
            // successful loop is the one used for all child lookups.
            XmlNode vorsatzNode = nodeErkl.SelectSingleNode(prefix + "Vorsatz");
            if (vorsatzNode == null)
            {
                const int year2021 = 2021;
                var date = DateTime.Now;
                // The search runs from next year down to 2021 and stops at the first version whose
                // Vorsatz element exists. The prefixes are added to the caller's manager and stay
                // registered after the call.
                for (int i = date.Year + 1; i >= year2021; i--)
                {
                    string uri = "http://finkonsens.de/elster/elstererklaerung/ust/e50/v" + i.ToString("d4");
                    string urlnr = "Uste" + i.ToString("d4");
                    prefix = urlnr + ":";
                    nsmgr.AddNamespace(urlnr, uri);
                    vorsatzNode = nodeErkl.SelectSingleNode(prefix + "Vorsatz", nsmgr);
                    if (vorsatzNode != null)
                        break;
                }
            }
            // The E77 namespaces are the fallback when no E50 version matched. When both fail, all
            // ref values except year and code keep the caller's values.
            if (vorsatzNode == null)
            {
                const int year2021 = 2021;
                var date = DateTime.Now;
                for (int i = date.Year + 1; i >= year2021; i--)
                {
                    string uri = "http://finkonsens.de/elster/elstererklaerung/euer/e77/v" + i.ToString("d4");
                    string urlnr = "Euer" + i.ToString("d4");
                    prefix = urlnr + ":";
                    nsmgr.AddNamespace(urlnr, uri);
                    vorsatzNode = nodeErkl.SelectSingleNode(prefix + "Vorsatz", nsmgr);
                    if (vorsatzNode != null)
                        break;
                }
            }
            if (vorsatzNode != null)
            {
                XmlNode unterfallartNode = vorsatzNode.SelectSingleNode(prefix + "Unterfallart", nsmgr);
                if (unterfallartNode != null)
                {
                    // The value is matched exactly, without trimming, so "50" and "77" must appear
                    // with no surrounding whitespace.
                    switch (unterfallartNode.InnerText)
                    {
                        case "50": taxType = "UstE"; break;
                        case "77": taxType = "EueR"; break;
                        default: break;
                    }
                }
                XmlNode stNrNode = vorsatzNode.SelectSingleNode(prefix + "StNr", nsmgr);
                if (stNrNode != null)
                    taxNr = stNrNode.InnerText;
                XmlNode idNode = vorsatzNode.SelectSingleNode(prefix + "ID", nsmgr);
                if (idNode != null)
                    taxId = idNode.InnerText;
                XmlNode zeitraumNode = vorsatzNode.SelectSingleNode(prefix + "Zeitraum", nsmgr);
                if (zeitraumNode != null)
                {
                    // As in the older layout, a failed parse leaves year at 0 and code at -1, and
                    // only a parsed year sets code to 19.
                    if (int.TryParse(zeitraumNode.InnerText, out year))
                    {
                        code = 19;	// unknown period code, just set to arbotrary value
                    }
                }
            }
        }

        /// <summary>
        /// Reads the header fields of an E77 node from its Vorsatz element. The lookup is
        /// unqualified first, then tries the dated Euer namespaces from next year down to 2021.
        /// year and code start at -1; code becomes 19 only when Zeitraum parses as a number.
        /// </summary>
        private static void GetSingleElsterEuerDataFields(XmlNode nodeE77, XmlNamespaceManager nsmgr, ref string taxType, ref string taxNr, ref string taxId, ref int year, ref int code)
        {
            #region Initialization
            year = -1;
            code = -1;
            #endregion

            string prefix = string.Empty;
            // This first lookup does not pass the manager, so it matches only a Vorsatz element
            // that has no namespace.
            XmlNode vorsatzNode = nodeE77.SelectSingleNode(prefix + "Vorsatz");
            if (vorsatzNode == null)
            {
                const int year2021 = 2021;
                var date = DateTime.Now;
                // For example, in 2024 the Euer2025 binding is tried first and Euer2021 last. The
                // first Vorsatz found ends the search and fixes the prefix for the child lookups.
                for (int i = date.Year + 1; i >= year2021; i--)
                {
                    string uri = "http://finkonsens.de/elster/elstererklaerung/euer/e77/v" + i.ToString("d4");
                    string urlnr = "Euer" + i.ToString("d4");
                    prefix = urlnr + ":";
                    nsmgr.AddNamespace(urlnr, uri);
                    vorsatzNode = nodeE77.SelectSingleNode(prefix + "Vorsatz", nsmgr);
                    if (vorsatzNode != null)
                        break;
                }
            }
            if (vorsatzNode != null)
            {
                XmlNode unterfallartNode = vorsatzNode.SelectSingleNode(prefix + "Unterfallart", nsmgr);
                if (unterfallartNode != null)
                {
                    // The value is matched exactly, without trimming. An unrecognised value leaves
                    // taxType as the caller passed it.
                    switch (unterfallartNode.InnerText)
                    {
                        case "50": taxType = "UstE"; break;
                        case "77": taxType = "EueR"; break;
                        default: break;
                    }
                }
                XmlNode stNrNode = vorsatzNode.SelectSingleNode(prefix + "StNr", nsmgr);
                if (stNrNode != null)
                    taxNr = stNrNode.InnerText;
                XmlNode idNode = vorsatzNode.SelectSingleNode(prefix + "ID", nsmgr);
                if (idNode != null)
                    taxId = idNode.InnerText;
                XmlNode zeitraumNode = vorsatzNode.SelectSingleNode(prefix + "Zeitraum", nsmgr);
                if (zeitraumNode != null)
                {
                    // A failed parse leaves year at 0 and code at -1. Only a parsed year sets code
                    // to 19.
                    if (int.TryParse(zeitraumNode.InnerText, out year))
                    {
                        code = 19;	// unknown period code, just set to arbotrary value
                    }
                }
            }
        }

        #endregion

        #region Get Buc and BuLa informations

        /// <summary>
        /// Maps a two-letter code to a key and a number with the same value, from 0 to 15. Matching
        /// is exact and case-sensitive, and both "ND" and "NI" give 8. Any other input, including
        /// null, leaves the defaults of "-1" and -1.
        /// </summary>
        public void GetBuLaKeyFromBuLaShortString(string buLaShortString, out string buLaKey, out long buLaNr)
        {
            // The disposal check runs before any out value is assigned, so when it throws the
            // caller gets no result.
            CheckIfObjectIsDisposed();

            // These defaults are the result for any code not listed below. The checks are separate
            // ifs, but since the codes differ, at most one of them matches.
            buLaKey = "-1";
            buLaNr = -1;
            if (buLaShortString == "BW")
            {
                buLaKey = "0";
                buLaNr = 0;
            }
            if (buLaShortString == "BY")
            {
                buLaKey = "1";
                buLaNr = 1;
            }
            if (buLaShortString == "BE")
            {
                buLaKey = "2";
                buLaNr = 2;
            }
            if (buLaShortString == "BB")
            {
                buLaKey = "3";
                buLaNr = 3;
            }
            if (buLaShortString == "HB")
            {
                buLaKey = "4";
                buLaNr = 4;
            }
            if (buLaShortString == "HH")
            {
                buLaKey = "5";
                buLaNr = 5;
            }
            if (buLaShortString == "HE")
            {
                buLaKey = "6";
                buLaNr = 6;
            }
            if (buLaShortString == "MV")
            {
                buLaKey = "7";
                buLaNr = 7;
            }
            // Two spellings share one key. Both "ND" and "NI" give "8" and 8.
            if (buLaShortString == "ND" || buLaShortString == "NI")
            {
                buLaKey = "8";
                buLaNr = 8;
            }
            if (buLaShortString == "NW")
            {
                buLaKey = "9";
                buLaNr = 9;
            }
            if (buLaShortString == "RP")
            {
                buLaKey = "10";
                buLaNr = 10;
            }
            if (buLaShortString == "SL")
            {
                buLaKey = "11";
                buLaNr = 11;
            }
            if (buLaShortString == "SN")
            {
                buLaKey = "12";
                buLaNr = 12;
            }
            if (buLaShortString == "ST")
            {
                buLaKey = "13";
                buLaNr = 13;
            }
            if (buLaShortString == "SH")
            {
                buLaKey = "14";
                buLaNr = 14;
            }
            if (buLaShortString == "TH")
            {
                buLaKey = "15";
                buLaNr = 15;
            }
        }
        #endregion

        #region WriteConfigDataToDb
        /// <summary>
        /// Copies the sections of a configuration XML node onto the general entity and its related
        /// accessors. It covers Konfiguration, DatenBereitsteller, SendungsLieferant with its
        /// certificate history, SendCase and ProxyHttps. A missing section leaves the matching
        /// entity properties unchanged, and nothing is saved here.
        /// </summary>
        private void WriteConfigDataToDb(GeneralEntity generalEntity, EntityAccessor<SendCasesEntity> entityAccessorSendCases, EntityAccessor<CertificatesEntity> entityAccessorCertificates, XmlNode node)
        {
            XmlNode konfigurationNode = node.SelectSingleNode("Konfiguration");
            // The certificate characteristics come from Konfiguration but are stored only inside
            // the SendungsLieferant branch. Without that section the value is read and then
            // dropped.
            string certificateChars = String.Empty;
            if (konfigurationNode != null)
            {
                generalEntity.ScaleOption = GetStringFromChildNode(konfigurationNode, "ScaleOption");
                string retVersion = string.Empty;
                // The Version text is passed through GetHighestVersion, and its out value is what
                // gets stored.
                GetHighestVersion(GetStringFromChildNode(konfigurationNode, "Version"), out retVersion);
                generalEntity.Version = retVersion;
                certificateChars = GetStringFromChildNode(konfigurationNode, "CertificateCharacteristics");
            }

            XmlNode datBereitsNode = node.SelectSingleNode("DatenBereitsteller");
            string datBereitsName = string.Empty;
            string datBereitsStrasse = string.Empty, datBereitsPlz = string.Empty, datBereitsOrt = string.Empty,
               datBereitsTel = string.Empty, datBereitsEmail = string.Empty, datBereitsWeb = string.Empty;
            // This default is used only inside the branch below, where it is always overwritten by
            // the ProviderIsCompany value that was read.
            string datBereitsCompany = "1";
            if (datBereitsNode != null)
            {
                // Every DatenBereitsteller value has "|" characters removed before it is stored.
                // The SendungsLieferant values below are stored as read.
                datBereitsName = GetStringFromChildNode(datBereitsNode, "Name").Replace("|", "");
                datBereitsStrasse = GetStringFromChildNode(datBereitsNode, "Strasse").Replace("|", "");
                datBereitsPlz = GetStringFromChildNode(datBereitsNode, "Plz").Replace("|", "");
                datBereitsOrt = GetStringFromChildNode(datBereitsNode, "Ort").Replace("|", "");
                datBereitsTel = GetStringFromChildNode(datBereitsNode, "Tel").Replace("|", "");
                datBereitsEmail = GetStringFromChildNode(datBereitsNode, "Email").Replace("|", "");
                datBereitsWeb = GetStringFromChildNode(datBereitsNode, "Web").Replace("|", "");
                datBereitsCompany = GetStringFromChildNode(datBereitsNode, "ProviderIsCompany").Replace("|", "");

                generalEntity.DatBerName = datBereitsName;
                generalEntity.DatBerStrasse = datBereitsStrasse;
                generalEntity.DatBerPlz = datBereitsPlz;
                generalEntity.DatBerOrt = datBereitsOrt;
                generalEntity.DatBerTel = datBereitsTel;
                generalEntity.DatBerEmail = datBereitsEmail;
                generalEntity.DatBerWeb = datBereitsWeb;
                // Only the exact text "1" gives true. An empty or missing ProviderIsCompany value
                // gives false.
                generalEntity.DatBerProviderIsCompany = string.Compare(datBereitsCompany, "1") == 0;
            }

            XmlNode sendLieferNode = node.SelectSingleNode("SendungsLieferant");
            if (sendLieferNode != null)
            {
                generalEntity.SlName = GetStringFromChildNode(sendLieferNode, "Name");
                generalEntity.SlStrasse = GetStringFromChildNode(sendLieferNode, "Strasse");
                generalEntity.SlPlz = GetStringFromChildNode(sendLieferNode, "Plz");
                generalEntity.SlOrt = GetStringFromChildNode(sendLieferNode, "Ort");
                generalEntity.SlTel = GetStringFromChildNode(sendLieferNode, "Tel");

                generalEntity.ActiveCertificateCharacteristics = certificateChars;

                generalEntity.SlEmail = GetStringFromChildNode(sendLieferNode, "Email");
                generalEntity.SlWeb = GetStringFromChildNode(sendLieferNode, "Web");
                generalEntity.SlStickName = GetStringFromChildNode(sendLieferNode, "StickName");
                generalEntity.SlCardName = GetStringFromChildNode(sendLieferNode, "CardName");
                // The last argument is passed as "0" to GetBoolFromChildNode for each flag read
                // this way. The SignaturSavePin flag, by contrast, is true only for the exact text
                // "1".
                generalEntity.SlSignatur = GetBoolFromChildNode(sendLieferNode, "Signatur", "0");
                generalEntity.SlSignaturType = GetLongFromChildNode(sendLieferNode, "SignaturType");
                generalEntity.SlSignaturePin = GetStringFromChildNode(sendLieferNode, "SignaturPin");
                generalEntity.SlSignatureSavePin = string.Compare(GetStringFromChildNode(sendLieferNode, "SignaturSavePin"), "1") == 0;

                // The certificate history is read from the same SendungsLieferant node, so it is
                // updated only when that section exists.
                UpdateCertificates(entityAccessorCertificates, sendLieferNode);
            }

            XmlNode sendCaseNode = node.SelectSingleNode("SendCase");
            if (sendCaseNode != null)
            {
                // Each GUID child produces one new SendCasesEntity. Existing send case entities
                // are neither loaded nor removed here.
                var guidNodes = sendCaseNode.SelectNodes("GUID");
                if (guidNodes != null && guidNodes.Count > 0)
                {
                    for (int i = 0; i < guidNodes.Count; ++i)
                    {
                        // The entity comes from the accessor's New method, and only its Guid is
                        // set.
                        SendCasesEntity entity = entityAccessorSendCases.New();
                        entity.Guid = guidNodes.Item(i).InnerText;
                    }
                    // The stored SendCase value is the number of GUID children. It is left
                    // unchanged when there are none.
                    generalEntity.SendCase = guidNodes.Count;
                }
            }


            XmlNode proxyHttpsNode = node.SelectSingleNode("ProxyHttps");
            if (proxyHttpsNode != null)
            {
                // The three proxy flags are read with "0" as the last argument, and the IP, ports
                // and URL are stored as text.
                generalEntity.HttpsUseProxy = GetBoolFromChildNode(proxyHttpsNode, "UseProxy", "0");
                generalEntity.HttpsUseUrl = GetBoolFromChildNode(proxyHttpsNode, "UseURL", "0");
                generalEntity.HttpsAuthentifyProxy = GetBoolFromChildNode(proxyHttpsNode, "AuthentifyProxy", "0");
                generalEntity.HttpsIp = GetStringFromChildNode(proxyHttpsNode, "IP");
                generalEntity.HttpsIpPort = GetStringFromChildNode(proxyHttpsNode, "Port");
                generalEntity.HttpsUrl = GetStringFromChildNode(proxyHttpsNode, "Url");
                generalEntity.HttpsUrlPort = GetStringFromChildNode(proxyHttpsNode, "UrlPort");
            }
        }

        /// <summary>
        /// Makes the stored certificate entities follow the HistoryItemList of the
        /// SendungsLieferant node. Items are matched to existing entities by position: existing
        /// ones are overwritten, missing ones are created, and surplus ones are deleted. Without a
        /// HistoryItemList nothing changes.
        /// </summary>
        private void UpdateCertificates(IEntityAccessor<CertificatesEntity> entityAccessorCertificates, XmlNode sendungsLieferant)
        {
            var sendungsHistory = sendungsLieferant.SelectSingleNode("HistoryItemList");
            if (sendungsHistory != null)
            {
                // The existing entities are loaded once. Their order defines which item updates
                // which entity.
                var foundItems = entityAccessorCertificates.LoadEntities();

                var foundHistoryItems = new List<Tuple<string, string>>();

                // An unnumbered HistoryItem comes first, but only if its text is not empty. Its
                // attribute is read from the same child node.
                var foundHistoryItem = GetStringFromChildNode(sendungsHistory, "HistoryItem");
                var foundHistoryAttribute = GetAttributeFromChildNode(sendungsHistory, "HistoryItem");
                if (!string.IsNullOrEmpty(foundHistoryItem))
                {
                    foundHistoryItems.Add(Tuple.Create(foundHistoryItem, foundHistoryAttribute));
                }
                // The numbered items HistoryItem0 to HistoryItem9 are read in order, and the first
                // empty one ends the list. So HistoryItem0 and HistoryItem1 followed by an empty
                // HistoryItem2 add two items, and HistoryItem3 is never read.
                for (int i = 0; i < 10; i++)
                {
                    foundHistoryItem = GetStringFromChildNode(sendungsHistory, "HistoryItem" + i.ToString("d1"));
                    if (string.IsNullOrEmpty(foundHistoryItem))
                        break;
                    foundHistoryAttribute = GetAttributeFromChildNode(sendungsHistory, "HistoryItem" + i.ToString("d1"));
                    foundHistoryItems.Add(Tuple.Create(foundHistoryItem, foundHistoryAttribute));
                }

                for (int i = 0; i < foundHistoryItems.Count; i++)
                {
                    // Each item's text is a file path, split into file name and directory. The
                    // file name is stored as both Filename and CertificateName.
                    var fileName = Path.GetFileName(foundHistoryItems[i].Item1);
                    var filePath = Path.GetDirectoryName(foundHistoryItems[i].Item1);
                    // Positions that already have an entity are overwritten in place; positions
                    // beyond the stored count get a new entity from New.
                    if (i < foundItems.Count)
                    {
                        foundItems[i].Filename = fileName;
                        foundItems[i].CertificateName = fileName;
                        foundItems[i].Value = foundHistoryItems[i].Item2;
                        foundItems[i].PathToCertificate = filePath;
                    }
                    else
                    {
                        var entity = entityAccessorCertificates.New();
                        entity.Filename = fileName;
                        entity.CertificateName = fileName;
                        entity.Value = foundHistoryItems[i].Item2;
                        entity.PathToCertificate = filePath;
                    }
                }

                // At most one unnumbered and ten numbered items can be collected, so the cap of 11
                // matches the largest possible list.
                int maxEntries = Math.Min(foundHistoryItems.Count, 11);
                // Stored entities beyond the new list are deleted from the end. With 3 stored and
                // 2 items, for example, only index 2 is deleted.
                for (int i = foundItems.Count - 1; i >= maxEntries; i--)
                {
                    entityAccessorCertificates.Delete(foundItems[i]);
                }
            }
        }
        #endregion
    }
}
