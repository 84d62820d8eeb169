/*
 * Validates the parameter strings of data-provider calls against the method and action codes, and
 * manages a local SQLite-backed store of tax cases, send-case guids and a single general row that
 * holds the send-case count. Lookups build comma-separated guid lists from query results. The
 * year-lock check combines stored case fields with company entries in an XML file. The query path
 * turns tag and select lists into XPath lookups over each stored tax case. Writes and removals run
 * inside an EntityContextScope and complete an EntityTransactionScope. Each change to the
 * send-case table ends by rewriting the stored count through SetNrOfSendCases.
 */
using System;
using System.Reflection;
using System.Globalization;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

using Lannetra.Components.Elster.DbUtilities;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.ElsterInterfaces.V2;
using Valvavel.Core.Persistence;
using Valvavel.Core.Persistence.SqlQuery;
using VALVAVEL.Core.Diagnostics.LoggingV4;
using System.Linq;
using System.Xml.Serialization;
using Lannetra.Components.ElsterUtilities;
using Lannetra.Components.ElsterInternals;
using Microsoft.Win32;

namespace Lannetra.Components.Elster.DataServer
{
    public partial class DataTools
    {
        #region Private Methods (non-static)



    /// <summary>
    /// Returns the guids of all tax cases matching tax type, year, code and federal tax number as
    /// one comma-separated string. guidOut is empty when nothing matches, and also when an
    /// OutOfMemoryException is caught, because it is only assigned after the whole list has been
    /// built.
    /// </summary>
    private void GetTaxCaseGuidFromTypeYearCodeFedTaxNr(ElsterDbDeclarations.TaxType taxType, int year, int code,
        string fedTaxNr, out string guidOut)
    {
        guidOut = string.Empty;
        // The tax type is stored as text, so the enum is converted before it is bound as a query
        // parameter.
        var taxTypeAsString = GetTaxTypeAsString(taxType);

        using (new EntityContextScope(SqLiteEntityContext))
        {
            var accessor = new QueryEntityAccessor<GuidQueryEntity>();
            var parameters = new SqlParameterCollection
                                 {
                                     new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeAsString),
                                     new SqlParameter(GuidQueryEntity.Parameters.YEAR, year),
                                     new SqlParameter(GuidQueryEntity.Parameters.CODE, code),
                                     new SqlParameter(GuidQueryEntity.Parameters.FEDTAXNR, fedTaxNr)
                                 };

            var queryList = accessor.LoadEntities(parameters, GuidQueryEntity.Selects.SelectGuidWithTaxTypeYearCodeFedTaxNr);
            if (queryList.Count <= 0)
            {
                return;
            }

            try
            {
                var sb = new StringBuilder();
                // Every guid is followed by a comma. For rows g1 and g2 the builder holds "g1,g2,"
                // and the ToString below drops the last character, giving "g1,g2".
                for (var i = 0; i < queryList.Count; i++)
                {
                    sb.Append(queryList[i].Guid);
                    sb.Append(",");
                }
                if (sb.Length != 0)
                {
                    guidOut = sb.ToString(0, sb.Length - 1);
                }
            }
            catch (OutOfMemoryException)
            {
                // The log text is cut to at most 30 characters.
                var msg = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                Log.Trace(msg.Substring(0, msg.Length > 30 ? 30 : msg.Length));
            }
        }
    }

    /// <summary>
    /// Works the same way as the federal-tax-number variant but filters by tax identification
    /// number. It has the same empty result on no match or on a caught OutOfMemoryException.
    /// </summary>
    private void GetTaxCaseGuidFromTypeYearCodeTaxIdentNr(ElsterDbDeclarations.TaxType taxType, int year, int code,
        string taxIdentNr, out string guidOut)
    {
        guidOut = string.Empty;
        var taxTypeAsString = GetTaxTypeAsString(taxType);

        using (new EntityContextScope(SqLiteEntityContext))
        {
            var accessor = new QueryEntityAccessor<GuidQueryEntity>();
            var parameters = new SqlParameterCollection
                                 {
                                     new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeAsString),
                                     new SqlParameter(GuidQueryEntity.Parameters.YEAR, year),
                                     new SqlParameter(GuidQueryEntity.Parameters.CODE, code),
                                     new SqlParameter(GuidQueryEntity.Parameters.TAXIDENTNR, taxIdentNr)
                                 };

            var queryList = accessor.LoadEntities(parameters, GuidQueryEntity.Selects.SelectGuidWithTaxTypeYearCodeTaxIdentNr);
            if (queryList.Count <= 0)
            {
                return;
            }

            try
            {
                var sb = new StringBuilder();
                // Comma-joined the same way as above: two rows give "g1,g2," and then "g1,g2"
                // after trimming.
                for (var i = 0; i < queryList.Count; i++)
                {
                    sb.Append(queryList[i].Guid);
                    sb.Append(",");
                }
                if (sb.Length != 0)
                {
                    guidOut = sb.ToString(0, sb.Length - 1);
                }
            }
            catch (OutOfMemoryException)
            {
                var msg = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                Log.Trace(msg.Substring(0, msg.Length > 30 ? 30 : msg.Length));
            }
        }
    }


    #endregion
        #region Internal Methods (not static)

    /// <summary>
    /// Checks the year lock against ElsterInfo.xml under _dataPath\Elster, matching companies by
    /// their LogeGuid child element.
    /// </summary>
    internal bool ExecIsYearLocked(Guid guid)
    {
        const string fileElsterInfo = "ElsterInfo.xml";
        // This already-combined path is passed on as the file argument. When it is rooted,
        // Path.Combine in ExecIsYearLockedSpecific returns it unchanged.
        var pathDataStore = Path.Combine(Path.Combine(_dataPath, "Elster"), fileElsterInfo);

        return ExecIsYearLockedSpecific(guid, pathDataStore, "LogeGuid");
    }
    #endregion
        #region Private Methods (not static)

    /// <summary>
    /// Returns true (locked) whenever the case data or the info file cannot support a decision. It
    /// returns false only when the file is read, the Companies element is found, and no company
    /// whose guidNode text matches the case's CompanyGuid has a LockYear at or above the case year.
    /// </summary>
    private bool ExecIsYearLockedSpecific(Guid guid, string fileElsterInfo, string guidNode)
    {
        var sGuid = string.Empty;
        var sYear = string.Empty;
        ExecGetField(guid.ToString(), "CompanyGuid", ref sGuid);
        ExecGetField(guid.ToString(), "Year", ref sYear);
        // A missing or non-numeric Year field counts as locked rather than unlocked.
        if (!int.TryParse(sYear, out var year))
        {
            return true;
        }
        // Years before 2000 and cases without a company guid are treated as locked.
        if (year < 2000 || string.IsNullOrEmpty(sGuid))
        {
            return true;
        }

        // Path.Combine returns fileElsterInfo unchanged when it is rooted, so this accepts either
        // a bare file name under _dataPath\Elster or a full path.
        var pathDataStore = Path.Combine(Path.Combine(_dataPath, "Elster"), fileElsterInfo);

        if (!File.Exists(pathDataStore))
        {
            return true;
        }

        var doc = LoadXmlFile(pathDataStore);

        // When the registry switch is set, every company's LockYear in the loaded document is
        // overwritten with the registry value before the comparison below runs.
        if (IsLockYearsRegKeySet())
        {
            AddLockYearToCompaniesForTestPurposes(ref doc);
        }

        XmlNode compsNode = doc.SelectSingleNode("//Companies");
        if (compsNode == null)
        {
            return true;
        }

        XmlNodeList compNodeList = compsNode.SelectNodes("Company");
        if (compNodeList == null)
        {
            return true;
        }
        foreach (XmlNode cNode in compNodeList)
        {
            var logeGuidNode = cNode.SelectSingleNode(guidNode);
            // The guids are compared case-insensitively by lowering both sides and then comparing
            // ordinally.
            if (logeGuidNode != null && string.Compare(logeGuidNode.InnerText.ToLowerInvariant(),
                sGuid.ToLowerInvariant(), StringComparison.Ordinal) == 0)
            {
                    var lockYearNode = cNode.SelectSingleNode("LockYear");
                    // A missing or non-numeric LockYear leaves this company unlocked, and the loop
                    // goes on to any further matching company.
                    if (lockYearNode != null && int.TryParse(lockYearNode.InnerText, out var lockYear))
                    {
                        // The comparison is inclusive. With LockYear 2020, a case from 2020 or
                        // 2019 is locked and one from 2021 is not.
                        if (year <= lockYear)
                        {
                            return true;
                        }
                    }
            }

        }
        return false;
    }

    /// <summary>
    /// Changes only the document passed in. Every Company element ends up with a LockYear child
    /// whose text is the registry value, and a child is created where none existed.
    /// </summary>
    private void AddLockYearToCompaniesForTestPurposes(ref XmlDocument doc)
    {
        // Get "deactivated lock year" from registry.
        var lockYearFromRegistry = GetLockedYearFromRegistry();

        XmlNode compsNode = doc.SelectSingleNode("//Companies");
        if (compsNode == null)
        {
            return;
        }

        XmlNodeList compNodeList = compsNode.SelectNodes("Company");
        if (compNodeList == null)
        {
            return;
        }

        foreach (XmlNode cNode in compNodeList)
        {
            var lockYearNode = cNode.SelectSingleNode("LockYear");
            if (lockYearNode == null)
            {
                // The element is created with an empty namespace so that the unqualified
                // "LockYear" XPath below can find it.
                lockYearNode = doc.CreateNode(XmlNodeType.Element, "LockYear", string.Empty);
                cNode.AppendChild(lockYearNode);
            }
            lockYearNode = cNode.SelectSingleNode("LockYear");
            if(lockYearNode != null) {
              // The registry string is written as-is. ExecIsYearLockedSpecific treats a
              // non-numeric value as "no lock" for that company.
              lockYearNode.InnerText = lockYearFromRegistry;
            }
        }
    }

    /// <summary>
    /// Enforces whether XmlData may or must be given for a method/action pair, and throws an
    /// ElsterException with a specific HRESULT instead of returning false. xmlData must be
    /// non-null, and an empty string means no data.
    /// </summary>
    private static bool IsParamXmlDataOk(ElsterDbDeclarations.DataProviderMethodCode method,
                                         ElsterDbDeclarations.DataProviderActionType action,
                                         string xmlData)
    {
        bool isEmpty = true;
        bool allowed = true;

        // allowed = false forbids non-empty data, and isEmpty = false requires it. Only ADD with
        // an action other than ADDSENDCASE requires data. INIT and the listed GET/SET/REMOVE
        // actions forbid it, and every other pair accepts either.
        switch (method)
        {
            case ElsterDbDeclarations.DataProviderMethodCode.INIT:
                allowed = false;
                break;
            case ElsterDbDeclarations.DataProviderMethodCode.MethodGetData:
                if (action == ElsterDbDeclarations.DataProviderActionType.ActionGetDataFromTaxData)
                {
                    allowed = false;
                }
                break;
            case ElsterDbDeclarations.DataProviderMethodCode.SET:
                if (action == ElsterDbDeclarations.DataProviderActionType.SETSENDCASE)
                {
                    allowed = false;
                }
                break;
            case ElsterDbDeclarations.DataProviderMethodCode.ADD:
                if (action == ElsterDbDeclarations.DataProviderActionType.ADDSENDCASE)
                {
                    allowed = false;
                }
                else
                {
                    isEmpty = false;
                }
                break;
            case ElsterDbDeclarations.DataProviderMethodCode.REMOVE:
                if (action == ElsterDbDeclarations.DataProviderActionType.REMOVETAXCASES ||
                    action == ElsterDbDeclarations.DataProviderActionType.REMOVEALLTAXCASES ||
                    action == ElsterDbDeclarations.DataProviderActionType.ActionSetDataRemTaxData)
                {
                    allowed = false;
                }
                break;
        }

        // Given data is checked first for permission and then for content. Content is checked only
        // for ActionSetDataAddTaxData, through IsXmlDataOk.
        if (xmlData.Length > 0)
        {
            if (!allowed)
            {
                throw new ElsterException(string.Format("Illegal XmlData Usage!"), ElsterDbDeclarations.ElsterHresult.E_INVALIDDATAUSAGE);
            }
            if (IsXmlDataOk(action, xmlData))
            {
                return true;
            }
            throw new ElsterException(string.Format("Illegal XmlData Value!"), ElsterDbDeclarations.ElsterHresult.E_INVALIDDATA);
        }
        // Reached only with empty data. This fails only for the ADD actions that require data.
        if (!isEmpty)
        {
            throw new ElsterException(string.Format("Missing XmlData!"), ElsterDbDeclarations.ElsterHresult.E_MISSINGDATA);
        }

        return true;
    }

    /// <summary>
    /// Returns true without inspection for every action except ActionSetDataAddTaxData. For that
    /// action, the data must parse as an XML document once a UTF-8 declaration has been set.
    /// </summary>
    private static bool IsXmlDataOk(ElsterDbDeclarations.DataProviderActionType action, string xmlData)
    {
        if (action != ElsterDbDeclarations.DataProviderActionType.ActionSetDataAddTaxData)
        {
            return true;
        }
        try
        {
            var xDoc = new XmlDocument();
            xmlData = XmlUtils.SetUtf8Declaration(xmlData);
            if (!XmlUtils.IsUtf8Format(xmlData))
            {
                xmlData = XmlUtils.SetUtf8Declaration(xmlData);
            }

            // The normalized XML is logged at debug level before parsing, so data that fails to
            // parse still appears in the log.
            Log.Debug(CultureInfo.CurrentCulture, "IsXmlDataOk Output xmlData: {0}", xmlData);

            xDoc.LoadXml(xmlData);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Checks the comma-separated guid list against a minimum and maximum count for the
    /// method/action pair, then checks that each entry parses to a non-empty Guid. A lone "*" first
    /// entry bypasses all checks where allowAll stays true.
    /// </summary>
    private static bool IsParamGuidOk(ElsterDbDeclarations.DataProviderMethodCode method,
                                      ElsterDbDeclarations.DataProviderActionType action,
                                      string guidList)
    {
        int maxParameter;
        int minParameter;
        bool allowAll = true;
        var firstParameter = string.Empty;

        if (string.IsNullOrEmpty(guidList))
        {
            guidList = "";
        }

        // Split runs before Trim, so the entries keep their surrounding spaces. The count is taken
        // only when the trimmed list is non-blank: "" or "  " splits into one element but counts
        // as 0, and "a, b" counts as 2.
        var guidArray = guidList.Split(',');
        int nrOfParameter = 0;
        guidList = guidList.Trim();
        if (!string.IsNullOrEmpty(guidList))
        {
            nrOfParameter = guidArray.Length;
        }
        if (nrOfParameter > 0)
        {
            firstParameter = guidArray[0].Trim();
        }

        // Defaults: GET accepts 0 to 65535 guids, SET and ADD need 1 to 65535, and REMOVE needs at
        // least one with no "*" wildcard. Narrower limits apply to the named actions, and unknown
        // methods accept none.
        switch (method)
        {
            case ElsterDbDeclarations.DataProviderMethodCode.INIT:
                maxParameter = 0;
                minParameter = 0;
                break;
            case ElsterDbDeclarations.DataProviderMethodCode.MethodGetData:
                maxParameter = ushort.MaxValue;
                minParameter = 0;
                // Counting tax cases takes no guid at all, and a wildcard is not accepted either.
                if (action == ElsterDbDeclarations.DataProviderActionType.GETNROFTAXCASES)
                {
                    maxParameter = 0;
                    allowAll = false;
                }
                break;
            case ElsterDbDeclarations.DataProviderMethodCode.SET:
                maxParameter = ushort.MaxValue;
                minParameter = 1;
                    break;
            case ElsterDbDeclarations.DataProviderMethodCode.ADD:
                maxParameter = ushort.MaxValue;
                minParameter = 1;
                if (action == ElsterDbDeclarations.DataProviderActionType.ActionSetDataAddTaxData)
                {
                    maxParameter = 0;
                    minParameter = 0;
                    allowAll = false;
                }
                else if (action == ElsterDbDeclarations.DataProviderActionType.ActionSetDataAddTaxData)
                {
                    maxParameter = 1;
                    minParameter = 0;
                    allowAll = false;
                }
                else if (action == ElsterDbDeclarations.DataProviderActionType.ADDSENDCASE ||
                         action == ElsterDbDeclarations.DataProviderActionType.ADDSENDCASE_VOLATILE)
                {
                    maxParameter = 1;
                    minParameter = 1;
                }
                break;
            case ElsterDbDeclarations.DataProviderMethodCode.REMOVE:
                maxParameter = ushort.MaxValue;
                minParameter = 1;
                allowAll = false;
                // These REMOVE actions accept exactly one guid.
                if (action == ElsterDbDeclarations.DataProviderActionType.ActionSetDataRemTaxData ||
                    action == ElsterDbDeclarations.DataProviderActionType.REMOVESENDCASE ||
                    action == ElsterDbDeclarations.DataProviderActionType.REMOVETAXCASESBYYEAR)
                {
                    maxParameter = 1;
                    minParameter = 1;
                }
                break;
            default:
                maxParameter = 0;
                minParameter = 0;
                break;
        }
        // With allowAll, a first entry of "*" returns true before any count or format check,
        // whatever follows it.
        if (allowAll && firstParameter == "*")
        {
            return true;
        }
        if (nrOfParameter > maxParameter)
        {
            // Exceeding a maximum of zero is reported as illegal usage rather than as too many
            // guids.
            if (maxParameter == 0)
            {
                throw new ElsterException(string.Format("Illegal Guid Usage!"), ElsterDbDeclarations.ElsterHresult.E_ILLEGALGUIDUSAGE);
            }
            throw new ElsterException(string.Format("Too many Guid's!"), ElsterDbDeclarations.ElsterHresult.E_TOOMANYGUIDS);
        }
        if (nrOfParameter < minParameter)
        {
            throw new ElsterException(string.Format("Missing Guid!"), ElsterDbDeclarations.ElsterHresult.E_MISSINGGUID);
        }
        for (var i = 0; i < nrOfParameter; i++)
        {
            // The Guid constructor throws FormatException for malformed text, and that exception
            // propagates unwrapped. Only the all-zero guid is reported as E_ILLEGALGUIDFORMAT.
            Guid guid = new Guid(guidArray[i]);
            if (guid == Guid.Empty)
            {
                throw new ElsterException(string.Format("Illegal Guid Format!"), ElsterDbDeclarations.ElsterHresult.E_ILLEGALGUIDFORMAT);
            }
        }
        return true;
    }

    /// <summary>
    /// Tags are forbidden for INIT and required for ActionGetDataByQuery, and any other pair
    /// accepts either. tagList must be non-null. The tag content itself is not inspected.
    /// </summary>
    private static bool IsParamTagOk(ElsterDbDeclarations.DataProviderMethodCode method,
                                     ElsterDbDeclarations.DataProviderActionType action,
                                     string tagList)
    {
        bool isEmpty = true;
        bool allowed = true;

        switch (method)
        {
            case ElsterDbDeclarations.DataProviderMethodCode.INIT:
                allowed = false;
                break;
            case ElsterDbDeclarations.DataProviderMethodCode.MethodGetData:
                if (action == ElsterDbDeclarations.DataProviderActionType.ActionGetDataByQuery)
                {
                    isEmpty = false;
                }
                break;
        }

        if (tagList.Length > 0)
        {
            if (allowed)
            {
                return true;
            }
            throw new ElsterException(string.Format("Illegal Tag Usage!"), ElsterDbDeclarations.ElsterHresult.E_ILLEGALTAGUSAGE);
        }
        if (!isEmpty)
        {
            throw new ElsterException(string.Format("Missing Tag!"), ElsterDbDeclarations.ElsterHresult.E_MISSINGTAG);
        }

        return true;
    }

    /// <summary>
    /// Inserts one send-case row per comma-separated entry in a single transaction, then stores the
    /// number of entries in this list as the send-case count. That number replaces the stored count
    /// rather than being added to it.
    /// </summary>
    private void AddGuidListToSendCases(string guidList)
    {
        if (string.IsNullOrEmpty(guidList))
        {
            return;
        }

        try
        {
            var guidArray = guidList.Split(',');
            if (guidArray.Length == 0)
            {
                return;
            }
            using (new EntityContextScope(SqLiteEntityContext))
            {
                var sendCases = new EntityAccessor<SendCasesEntity>();
                using (var transaction = new EntityTransactionScope())
                {
                    // Entries are stored exactly as split, without trimming or de-duplication, so
                    // "a,a" creates two rows.
                    for (var i = 0; i < guidArray.Length; i++)
                    {
                        // Assigning the guid to the entity returned by New is all the write needs
                        // before transaction.Complete commits it.
                        sendCases.New().Guid = guidArray[i];
                    }
                    transaction.Complete();
                }
            }
            // The count is written after the context scope has closed. SetNrOfSendCases opens its
            // own scope.
            SetNrOfSendCases(guidArray.Length);
        }
        catch (Exception e)
        {
            // Any failure, including one in SetNrOfSendCases, is rewrapped here with the original
            // message.
            throw new ElsterException(string.Format("Improper writing of guid: {0}!", e.Message), -2147220975);
        }
    }

    /// <summary>
    /// Deletes the send-case row whose guid equals the given one, and rewrites the count as the
    /// number of rows loaded, minus one if a row was removed. With 3 rows and a match, the stored
    /// count becomes 2.
    /// </summary>
    private void RemoveSendCaseGuid(string guid)
    {
        if (string.IsNullOrEmpty(guid))
        {
            return;
        }

        try
        {
            using (new EntityContextScope(SqLiteEntityContext))
            {
                var sendCases = new EntityAccessor<SendCasesEntity>();
                var guidListAll = sendCases.LoadEntities();
                var nrOfSendCases = guidListAll.Count;

                var sendCasesAll = new Dictionary<Guid, SendCasesEntity>();

                using (var transaction = new EntityTransactionScope())
                {
                    foreach (var sce in guidListAll)
                    {
                        // Keying by parsed Guid makes the match independent of letter case and
                        // formatting. A malformed or duplicated stored guid throws here, and the
                        // error is rewrapped as E_ILLEGALACTION.
                        sendCasesAll.Add(new Guid(sce.Guid), sce);
                    }

                    // An unknown guid deletes nothing, but the count is still rewritten from the
                    // number of rows loaded.
                    if (sendCasesAll.TryGetValue(new Guid(guid), out var sendCase))
                    {
                        sendCases.Delete(sendCase);
                        nrOfSendCases--;
                    }
                    transaction.Complete();
                }
                SetNrOfSendCases(nrOfSendCases);
            }
        }
        catch (Exception e)
        {
            throw new ElsterException(string.Format("Illegal action while removing send case guids: {0}!", e.Message), ElsterDbDeclarations.ElsterHresult.E_ILLEGALACTION);
        }
    }

    /// <summary>
    /// Runs the ELSTAM cleanup command inside the SQLite context, and rewraps any error as an
    /// ElsterException carrying the original message.
    /// </summary>
    public void CleanupElstamRecords()
    {
        try
        {
            using (new EntityContextScope(SqLiteEntityContext))
            {
                CleanupElstam.CleanupElstamCommand();
            }
        }
        catch (Exception e)
        {
            throw new ElsterException(string.Format("error in  CleanupElstamRecords: {0}!", e.Message), -2147220985);
        }
    }

    /// <summary>
    /// Deletes every send-case row in one transaction and then sets the stored count to 0.
    /// </summary>
    public void CleanupSendCasesGuidList()
    {
        try
        {
            using (new EntityContextScope(SqLiteEntityContext))
            {
                var sendCases = new EntityAccessor<SendCasesEntity>();
                    var guidListAll = sendCases.LoadEntities();
                    using (var transaction = new EntityTransactionScope())
                    {
                        foreach (var sce in guidListAll)
                        {
                            sendCases.Delete(sce);
                        }
                        transaction.Complete();
                    }
            }
            // The count is reset only after the transaction has completed without throwing.
            SetNrOfSendCases(0);
        }
        catch (Exception e)
        {
            throw new ElsterException(string.Format("Illegal action while removing send case guids: {0}!", e.Message), ElsterDbDeclarations.ElsterHresult.E_ILLEGALACTION);
        }
    }

    /// <summary>
    /// Keeps the first GeneralEntity row as loaded and deletes the rest, so the general table holds
    /// at most one row afterwards. With 3 rows, the entries at index 1 and 2 are deleted.
    /// </summary>
    protected void CleanupGeneralList()
    {
        try
        {
            using (new EntityContextScope(SqLiteEntityContext))
            {
                var general = new EntityAccessor<GeneralEntity>();
                var entityList = general.LoadEntities();
                if (entityList.Count > 1)
                {
                    using (var transaction = new EntityTransactionScope())
                    {
                        for (var i = 1; i < entityList.Count; i++)
                        {
                            general.Delete(entityList[i]);
                        }
                        transaction.Complete();
                    }
                }
            }
        }
        catch (Exception e)
        {
            throw new ElsterException(string.Format("Illegal action while removing general list: {0}!", e.Message), ElsterDbDeclarations.ElsterHresult.E_ILLEGALACTION);
        }
    }

    /// <summary>
    /// Stores the send-case count in the single general row. Negative values are ignored without
    /// error.
    /// </summary>
    protected void SetNrOfSendCases(int sendCases)
    {
        if (sendCases < 0)
        {
            return;
        }

        try
        {
            // The cleanup must run first. If several general rows were left, the Count == 1 test
            // below would fail and yet another row would be created.
            CleanupGeneralList();
            using (new EntityContextScope(SqLiteEntityContext))
            {
                var general = new EntityAccessor<GeneralEntity>();
                var entityList = general.LoadEntities();
                using (var transaction = new EntityTransactionScope())
                {
                    GeneralEntity general1;
                    // An existing single row is updated. An empty table gets a new row created
                    // within the transaction.
                    if (entityList.Count == 1)
                    {
                        general1 = entityList[0];
                    }
                    else
                    {
                        general1 = general.New();
                    }
                    general1.SendCase = sendCases;
                    transaction.Complete();
                }
            }
        }
        catch (Exception e)
        {
            // Errors from CleanupGeneralList arrive already wrapped and are wrapped again here
            // with this code.
            throw new ElsterException(string.Format("Illegal send case number serialization: {0}!", e.Message), -2147220988);
        }
    }

    #endregion
        #region MODIFY List

    /// <summary>
    /// The five modify lists are parallel: position i in each list describes one modification. They
    /// are cleared together to keep them aligned.
    /// </summary>
    private void ModifyListClear()
    {
        _listModifyBase.Clear();
        _listModifyAction.Clear();
        _listModifyTag.Clear();
        _listModifyCompData.Clear();
        _listModifyNewData.Clear();
    }

    /// <summary>
    /// Appends one modification across all five lists and returns the new count, which is the
    /// 1-based position of the entry just added.
    /// </summary>
    private int ModifyListAdd(string itemBase, string itemAction, string itemTag, string itemCompData,
        string itemNewData)
    {
        _listModifyBase.Add(itemBase);
        _listModifyAction.Add(itemAction);
        _listModifyTag.Add(itemTag);
        _listModifyCompData.Add(itemCompData);
        _listModifyNewData.Add(itemNewData);

        return _listModifyBase.Count;
    }

    #endregion
        #region Process ElsterDaten from Query

    /// <summary>
    /// Builds a concatenation of Steuerdaten elements, one per stored tax case, each holding the
    /// nodes picked by the tag/select paths. The result is a sequence of sibling fragments without
    /// a common root.
    /// </summary>
    private void ElsterDatenQueryProcess(
        ElsterDbDeclarations.DataProviderActionType action,
        ElsterDbDeclarations.DataAccessMode mode,
        string tag, string qSelect, string qWhere,
        ref string xmlOut)
    {
        // _listTag is shared state that this call rebuilds, and the per-case loop below reads it.
        _listTag.Clear();

        if (string.IsNullOrEmpty(tag))
        {
            tag = "";
        }
        // TrimStart and TrimEnd remove every leading "(" and every trailing ")". A tag of " (A,B)
        // " becomes "A,B".
        tag = tag.Trim();
        tag = tag.TrimStart(Convert.ToChar("("));
        tag = tag.TrimEnd(Convert.ToChar(")"));
        tag = tag.Trim();
        tag = tag.Trim(Convert.ToChar(","));
        tag = tag.Trim();

        // qSelect is normalized the same way, so "(C)," becomes "C".
        qSelect = qSelect.Trim();
        qSelect = qSelect.TrimStart(Convert.ToChar("("));
        qSelect = qSelect.TrimEnd(Convert.ToChar(")"));
        qSelect = qSelect.Trim();
        qSelect = qSelect.Trim(Convert.ToChar(","));
        qSelect = qSelect.Trim();

        if (!string.IsNullOrEmpty(tag) || !string.IsNullOrEmpty(qSelect))
        {
            // When either part is "*", or both are empty, _listTag stays empty and every tax case
            // yields only an empty Steuerdaten wrapper.
            if (tag != "*" && qSelect != "*")
            {
                // Joining and then trimming commas handles an empty side. Tag "A,B" with qSelect
                // "C" gives "A,B,C", and an empty tag gives ",C", trimmed to "C".
                qSelect = string.Format("{0},{1}", tag, qSelect);
                qSelect = qSelect.Trim(',');
                if (!string.IsNullOrEmpty(qSelect))
                {
                    var selectFilter = qSelect.Split(',');
                    for (var j = 0; j < selectFilter.Length; j++)
                    {
                        _listTag.Add(selectFilter[j]);
                    }
                }
            }
        }

        try
        {
            var strBuilder = new StringBuilder();

            using (new EntityContextScope(SqLiteEntityContext))
            {
                var taxData = new EntityAccessor<TaxDataEntity>();

                var taxDataEntityList = taxData.LoadEntities();
                using (var transaction = new EntityTransactionScope())
                {
                    foreach (var taxDataEntity in taxDataEntityList)
                    {
                        strBuilder.Append(WithStartTagBraces("Steuerdaten"));

                        var result = string.Empty;
                        var rows = string.Empty;

                        // The full XML of each case is fetched with its guid, and each path is
                        // then applied to that text separately.
                        ExecGetData(ElsterDbDeclarations.DataProviderActionType.ActionGetDataFromTaxData,
                                    taxDataEntity.Guid, "", ref result);

                        // Each path contributes at most the first matching node. A path with no
                        // match contributes nothing.
                        for (var j = 0; j < _listTag.Count; j++)
                        {
                            rows = string.Empty;
                            ElsterDatenSingleQueryProcess(result, _listTag[j], out rows);
                            strBuilder.Append(rows);
                        }

                        strBuilder.Append(WithEndTagBraces("Steuerdaten"));
                    }
                    transaction.Complete();
                }
                taxDataEntityList.Clear();
            }

            // When an OutOfMemoryException is caught, xmlOut keeps whatever value the caller
            // passed in.
            xmlOut = strBuilder.ToString(0, strBuilder.Length);
        }
        catch (OutOfMemoryException)
        {
            var msg = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
            Log.Trace(msg.Substring(0, msg.Length > 30 ? 30 : msg.Length));
        }
    }

    /// <summary>
    /// Returns the OuterXml of the first node matched by the path, or an empty string when nothing
    /// matches. An unparsable document or an invalid XPath raises an ElsterException.
    /// </summary>
    private static void ElsterDatenSingleQueryProcess(string xmlDataIn, string queryXpath, out string xmlOut)
    {
        xmlOut = string.Empty;
        try
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(xmlDataIn);
            // Relative paths are anchored at the document root. "Name" becomes "Steuerdaten/Name"
            // and then "ElsterDaten/Steuerdaten/Name". A path that already mentions Steuerdaten is
            // used unchanged.
            if (!queryXpath.Contains("Steuerdaten"))
            {
                queryXpath = string.Concat("Steuerdaten", "/", queryXpath);
                if (!queryXpath.Contains("ElsterDaten"))
                {
                    queryXpath = string.Concat("ElsterDaten", "/", queryXpath);
                }
            }
            XmlNode xmlNode = xmlDocument.SelectSingleNode(queryXpath);
            if (xmlNode != null)
            {
                xmlOut = xmlNode.OuterXml;
            }
        }
        catch (Exception)
        {
            throw new ElsterException(string.Format("Failed to operate the data query!"), -2147220986);
        }
    }

    /// <summary>
    /// Writes each Steuerdaten element of xmlDataIn as a new tax-data row and blob row, each node
    /// in its own transaction. New guids are appended to guidListOut by WriteSingleTaxDataCaseToDb.
    /// Empty input writes nothing and returns true.
    /// </summary>
    private bool AddTaxData(ref string guidListOut, string tagTmp, string xmlDataIn,
        ref ElsterDbDeclarations.ErrorCode errCode, ref string errorTitle,
        ref string errorText, ref string errorDetails)
    {
        var allowWrite = true;

        if (!string.IsNullOrEmpty(xmlDataIn))
        {
            var xmlDoc = new XmlDocument();
            // XML that does not parse throws XmlException from here, before any write happens.
            xmlDoc.LoadXml(xmlDataIn);
            var nodeList = xmlDoc.GetElementsByTagName("Steuerdaten");
            using (new EntityContextScope(SqLiteEntityContext))
            {
                foreach (XmlNode node in nodeList)
                {
                    // The returned flag and the error fields reflect the duplicate check of the
                    // last node processed, not of the whole batch.
                    allowWrite = !IsTaxCaseDuplex(node, ref errCode, ref errorTitle, ref errorText, ref errorDetails);
                    // A duplicate is still written when the duplicate check reports
                    // DuplexDataCase.
                    if (allowWrite || errCode == ElsterDbDeclarations.ErrorCode.DuplexDataCase)
                    {
                        var taxData = new EntityAccessor<TaxDataEntity>();
                        var blobData = new EntityAccessor<BlobDataEntity>();
                        var taxDataEntity = taxData.New();
                        var blobDataEntity = blobData.New();

                        using (var transaction = new EntityTransactionScope())
                        {
                            WriteSingleTaxDataCaseToDb(taxDataEntity, node, blobDataEntity, ref guidListOut);
                            transaction.Complete();
                        }
                    }
                }
            }
        }
        return allowWrite;
    }

    #endregion
        #region TAXDATA REMOVE CASE

    /// <summary>
    /// Reports failure through errCode and errorText instead of throwing. A null or empty guid sets
    /// MissingParameter and touches nothing.
    /// </summary>
    public void ExecRemoveSingleTaxDataCase(string guid,
        ref ElsterDbDeclarations.ErrorCode errCode,
        ref string errorText)
    {
        if (string.IsNullOrEmpty(guid))
        {
            errCode = ElsterDbDeclarations.ErrorCode.MissingParameter;
            errorText = string.Format("Es wurde kein zu löschender Datensatz benannt.");
            return;
        }
        try
        {
            using (new EntityContextScope(SqLiteEntityContext))
            {
                var taxData = new EntityAccessor<TaxDataEntity>();
                var blobData = new EntityAccessor<BlobDataEntity>();

                using (var transaction = new EntityTransactionScope())
                {
                    var query = new EntityQuery();
                    // The tax-data row is matched by its Guid and the blob by its TaxDataGuid, so
                    // both records of one case are removed in the same transaction.
                    query.WherePhrase.Terms.AddCompare(TaxDataEntity.Fields.Guid, CompareOperator.Equal, guid);

                    var blobQuery = new EntityQuery();
                    blobQuery.WherePhrase.Terms.AddCompare(BlobDataEntity.Fields.TaxDataGuid, CompareOperator.Equal, guid);

                    // A missing row on either side is skipped, so removing an unknown guid
                    // succeeds without reporting an error.
                    if (taxData.TryLoadEntity(query, out var taxDataEntity))
                    {
                        taxData.Delete(taxDataEntity);
                    }

                    if (blobData.TryLoadEntity(blobQuery, out var blobDataEntity))
                    {
                        blobData.Delete(blobDataEntity);
                    }
                    transaction.Complete();
                }
            }
        }
        catch (Exception)
        {
            errCode = ElsterDbDeclarations.ErrorCode.ComponentAccessFailed;
            errorText = string.Format("Der Steuerdatensatz mit der ID {0} konnte nicht gelöscht werden. ", guid);
        }
    }

    /// <summary>
    /// Removes the tax cases of the given type selected by the year, then removes the blob data of
    /// each case in the previously collected guid list. Any failure is rethrown with the full
    /// exception text.
    /// </summary>
    public void ExecRemoveTaxDataCases(int startFromYear, ElsterDbDeclarations.TaxType taxType)
    {

        try
        {
            string existingCaseGuidList;
            var nrOfExistingCases = 0;
            // The guid list is gathered before the removal command runs, so the blob cleanup
            // covers the cases as they existed before deletion.
            ExecGetGuidListWithTaxTypeElderOrEqualYear(taxType, startFromYear, out existingCaseGuidList,
                out nrOfExistingCases);

            using (new EntityContextScope(SqLiteEntityContext))
            {
                RemoveTaxCases.RemoveTaxCasesCommand(startFromYear, GetTaxTypeAsString(taxType));

                // Each guid from the comma-separated list drives one blob removal command.
                foreach (var guid in Casts.GetGuidEnumeratorFromCommaSeparatedList(existingCaseGuidList))
                {
                    RemoveBlobData.RemoveBlobDataCommand(guid.ToString());
                }
            }
        }
        catch (Exception e)
        {
            throw new ElsterException(
                string.Format(CultureInfo.InvariantCulture,
                              "Die Steuerdatenfälle vom Type {0}, die im Jahr {1} oder früher versendet wurden, konnten nicht gelöscht werden. Ursache: {2}!",
                              taxType.ToString(), startFromYear, e.ToString()),
                -2147220986);
        }
    }
    #endregion
}
}
