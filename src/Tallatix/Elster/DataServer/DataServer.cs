using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Lannetra.Components.Elster.DbUtilities;
using Lannetra.Components.ElsterInterfaces.V2;
using Lannetra.Components.ElsterInternals;
using Lannetra.Components.ElsterUtilities;
using LannetraComponentsElsterCrypt;
using VALVAVEL.Core.Diagnostics.LoggingV4;
using Valvavel.Core.Persistence;
using Valvavel.Core.Persistence.Runtime;
using System.Data.SQLite;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Diagnostics;
using System.Windows.Forms;
using System.Globalization;

namespace Tallatix.Elster.DataServer
{
    /// <summary>
    /// COM visible data server for storing and reading tax data.
    /// 
    /// According to IUnknown, must have a default constructor.
    /// 
    /// </summary>
    [ComVisible(true)]
    [ProgId("Tallatix.Elster.DataServer")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IElsterDataServer))]
    [Guid("94888FA0-2AAE-4B07-BA1B-501764EEC9CB")]
    public class DataServer : IElsterDataServer, IDisposable, IElsterDataServerNet
    {
        #region constructors / destructor

        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        private const string ElsDataDb = "Elster.sdb";
        private const string ElsTemplateDb = "ElsTemplate.sdb";
        private const string ElsterTsr = "Elster.dd";
        private const string ElsTemplateTsr = "ElsTemplate.dd";

        private const string SplitSeparator = ",";

        private const string ElsnodeGuid = "GUID";
        private const string ElsnodeGuidList = "GuidList";
        private const string ElsnodeTag = "Tag";
        private const string ElsnodeQuery = "Query";
        private const string ElsnodeTagList = "TagList";

        private const string ElsterPrintDirectory = "ElsterPrint";

        private const string ElsterInfoLgFlag = "ElsterInfoFlag.txt";
        private const string ElsterInfoLg = "ElsterInfo.xml";
        private const string ElsterInfoBhFlag = "ElsterInfoBhFlag.txt";
        private const string ElsterInfoBh = "ElsterInfoBh.xml";

        /// <summary>
        /// The leading line break separates this text when it is appended to a rights barrier text
        /// in GetElsterRights.
        /// </summary>
        private const string ErrActiveCompanyGuidmissing = "\nBitte installieren Sie das aktuelle Servicepack Ihrer Anwendung, um diese Detailansicht zu öffnen";

        /// <summary>
        /// One lock for all instances, since the data path and app id are static and every instance
        /// works on the same database file. Only the writing and initializing methods take it; the
        /// read methods run without it.
        /// </summary>
        private static readonly object Mutex = new object();

        private static readonly string ProAppDataPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Tallatix professional\Verzeichnisse\Daten");
        private static readonly string ElsterDataPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Elektronische Steueranmeldung\Verzeichnisse\Daten");

        /// <summary>
        /// Datenpfad des Programms. Wird von "SetParam" gesetzt.
        /// </summary>
        private static string _dataPath;
        /// <summary>
        /// Führendes Produkt, z. B. "ELSTER_CM". Wird von "SetParam" gesetzt.
        /// </summary>
        private static string _appId;

        protected DataTools Tools;

        /// <summary>
        /// Error title in case an exception is thrown.
        /// </summary>
        private string _errTitle;

        /// <summary>
        /// More detailed error text (if available) in case an exception is thrown.
        /// </summary>
        private string _errDetails;
        
        /// <summary>
        /// Starting key for the migration in ExecuteInitialize. The current key comes from the
        /// thesaurus through GetPassword.
        /// </summary>
        private const string DeprecatedPassword = "<DEPRECATED_DATABASE_PASSWORD>";

        #region Disposables

        private bool _disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Repeated calls do nothing. Managed cleanup, the Tools disposal and clearing the print
        /// directory, runs only on an explicit Dispose. After this, every method that checks for
        /// disposal throws ObjectDisposedException.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                if (Tools != null)
                {
                    Tools.Dispose();
                    Tools = null;
                }

                CleanUpElsterPrintDirectory();
            }

            _disposed = true;
        }

        #endregion

        /// <summary>
        /// Deletes every file in the print directory on dispose. Failures for a single file, such
        /// as one still open, are ignored, so one locked file does not stop the rest.
        /// Subdirectories are left untouched.
        /// </summary>
        private static void CleanUpElsterPrintDirectory()
        {
            var elsterPrintPath = Path.Combine(ElsterDataPath, ElsterPrintDirectory);
            if (Directory.Exists(elsterPrintPath))
            {
                var fileList = Directory.GetFiles(elsterPrintPath);
                foreach (var fileName in fileList)
                {
                    try
                    {
                        File.Delete(fileName);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Default constructor needed for IUnknown.
        /// </summary>
        public DataServer()
        {
            Log.Info(CultureInfo.CurrentCulture, "DataServer.Constructor: public DataServer()");
        }

        /// <summary>
        /// Initializing Constructor.
        /// 
        /// Optional.
        /// </summary>
        /// <param name="tools"></param>
        public DataServer(DataTools tools)
        {
            Log.Info(CultureInfo.CurrentCulture, "DataServer.Constructor: public DataServer(DataTools tools)");
            Tools = tools;
            Tools.HideProgressBar = HideProgressBar;
        }

        #endregion

        /// <summary>
        /// Deletes every tax case in one transaction. Complete is called only after all deletes, so
        /// a failure part way leaves the transaction uncompleted. Other tables, such as parameters,
        /// stay untouched.
        /// </summary>
        public void Reset()
        {
            using (new EntityContextScope(Tools.SqLiteEntityContext))
            {
                // alle Steuerdatenfälle werden in der DB gelöscht, andere Sachen, z.B. Params, nicht.
                var taxDataAccessor = new EntityAccessor<TaxDataEntity>();
                var items = taxDataAccessor.LoadEntities();

                using (var scope = new EntityTransactionScope())
                {
                    foreach (var entity in items)
                    {
                        taxDataAccessor.Delete(entity);
                    }
                    scope.Complete();
                }
            }
        }

        #region Properties

        public bool HideProgressBar { get; set; }

        public string GetErrorTitle()
        {
            return _errTitle ?? string.Empty;
        }

        public string GetErrorDetails()
        {
            return _errDetails ?? string.Empty;
        }

        #endregion

        /// <summary>
        /// Returns the path of the database and the tsr-file as tuple.
        /// </summary>
        /// <param name="dbFileName">file name of the database</param>
        /// <param name="tsrFileName">file name of the thesaurus</param>
        /// <returns>path name of the database and the thesaurus</returns>
        private static Tuple<string, string> GetDbAndThesaurusPathName(string dbFileName, string tsrFileName)
        {
            // first assume that we can use a new data path concept
            var dataPath = FileUtils.GetValidElsterDatabaseSubdirectory(string.IsNullOrEmpty(_dataPath) ? ProAppDataPath : _dataPath);

            if (String.IsNullOrEmpty(dataPath))
            {
                // if this didn't work calculate a valid (old path) using elster utilities
                dataPath = ElsterDatabasePath.ValidElsterDatabasePath();
            }

            var dbPathName = Path.Combine(dataPath, dbFileName);
            var tsrPathName = Path.Combine(dataPath, tsrFileName);

            // in case the previous elaboration wasn't able to determine the old directory...
            if (!String.IsNullOrEmpty(dataPath) && !Directory.Exists(dataPath))
            {
                // we must at least be able to return a valid local path (program path)
                dbPathName = Path.Combine(ElsterDataPath, ElsDataDb);
                tsrPathName = Path.Combine(ElsterDataPath, tsrFileName);
            }

            // GetDirectoryName returns null only for a root path or a null path. Both are reported
            // as an empty data path.
            var dbPath = Path.GetDirectoryName(dbPathName);
            if (dbPath == null)
                throw new ElsterException("Der Datenpfad ist leer!", -2147220991);

            if (!Directory.Exists(dbPath))
                throw new ElsterException(string.Format("Der Datenpfad '{0}' existiert nicht!", dbPath), -2147220991);

            return Tuple.Create(dbPathName, tsrPathName);
        }

        /// <summary>
        /// Assures that the database- and thesaurus file of data path(s) exist and are properly formed.
        /// </summary>
        /// <returns>true, on success. false, if missing or corrupt.</returns>
        private static bool AssureExistingDatabaseAndThesaurus()
        {
            var dataPath = string.IsNullOrEmpty(_dataPath) ? ProAppDataPath : _dataPath;

            // Without the base directory, nothing is created here. ExecuteInitialize then throws.
            if (!Directory.Exists(dataPath))
                // no elster database "Elster.sdp" existing yet. use the default one in the Elster program path (C:\Programme\Tallatix\Elektronische Steueranmeldung\ via c:\temp)
                return false;

            // corresponds to a Path.Combine with somewhere (WK-22138).
            dataPath = FileUtils.GetValidElsterDatabaseSubdirectory(dataPath);

            // Only the subdirectory is created, never the base directory that was checked above.
            if (!Directory.Exists(dataPath))
                Directory.CreateDirectory(dataPath);

            // check database file, it may not yet exist.
            // entire method only called, if it does not exist already, so there is no need to check it first
            if (!FileUtils.AssureExistingFileInTargetPath(ElsterDataPath, dataPath, ElsDataDb, ElsTemplateDb))
                return false;

            // check thesaurus in order to properly decrypt the database
            if (!FileUtils.AssureExistingFileInTargetPath(ElsterDataPath, dataPath, ElsterTsr, ElsTemplateTsr))
                return false;

            // Remove file protection if existing. DI-11585
            string dbPathName = Path.Combine(dataPath, ElsDataDb);
            // A read-only database could not be written or re-keyed later, so the flag is cleared
            // on every call.
            File.SetAttributes(dbPathName, File.GetAttributes(dbPathName) & ~FileAttributes.ReadOnly);

            return true;
        }

        protected void CheckIfObjectIsDisposed()
        {
            if (_disposed)
                throw new ObjectDisposedException(GetType().ToString());
        }

        public void CleanupElstamRecords()
        {
            try
            {
                Tools.CleanupElstamRecords();
            }
            catch (Exception ex)
            {
                throw new ElsterException(string.Format("Fehler beim Aufruf von CleanupElstamRecords:\n{0}", ex.Message), -2147220985);
            }
        }

        /// <summary>
        /// Variant of Initialize for callers that need to know whether the database exists. Returns
        /// false instead of creating a missing database, and turns every failure into an
        /// ElsterException rather than showing it.
        /// </summary>
        public bool Initialize2()
        {
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();
                try
                {
                    Log.Info(CultureInfo.CurrentCulture, "DataServer.Initialize2: Vor return ExecuteInitialize(true)");
                    return ExecuteInitialize(true);
                }
                catch (Exception ex)
                {
                    throw new ElsterException(string.Format("Fehler beim Aufruf der Elster-Zentrale:\n{0}", ex.Message), -2147220985);
                }
            }
        }

        /// <summary>
        /// Opens and initializes the Data Server.
        /// </summary>
        public void Initialize()
        {
            lock (Mutex)
            {
            CheckIfObjectIsDisposed();
            try
            {
                ExecuteInitialize();
                // Cleanup runs after ExecuteInitialize because it needs the configured entity
                // context.
                if (!Options.ActivateCleanupSupression)
                {
                    Log.Info(CultureInfo.CurrentCulture, "DataServer.Initialize: Start CleanupDeprecatedElsterData");
                    Tools.CleanupDeprecatedElsterData();
                    Log.Info(CultureInfo.CurrentCulture, "DataServer.Initialize: End CleanupDeprecatedElsterData");
                    Log.Info(CultureInfo.CurrentCulture, "DataServer.Initialize: Start CleanupRecordsFromDb");
                    CleanupRecordsFromDb();
                    Log.Info(CultureInfo.CurrentCulture, "DataServer.Initialize: End CleanupRecordsFromDb");

                }
                else
                    Log.Info(CultureInfo.CurrentCulture, "DataServer.Initialize: Cleanup deactivated");
                
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Abgefangene Exception: Fehler beim Aufruf der Elster - Zentrale:\n{0}", ex.Message));
            }
            }
        }

        /// <summary>
        /// Opens the database and binds the entity context to it. The steps run in a fixed order:
        /// locate the files, create them from templates if needed, bring the encryption to the
        /// current key, then configure the SQLite provider. The provider gets the same path and key
        /// that the checks used. With checkForMissingElsterDb, a missing database yields false
        /// before anything is created.
        /// </summary>
        private bool ExecuteInitialize(bool checkForMissingElsterDb = false)
        {
            // Determines the file's path
            var names = GetDbAndThesaurusPathName(ElsDataDb, ElsterTsr);
            var dbPathName = names.Item1;

            if (checkForMissingElsterDb)
            {
                // Initialize2 uses this to report a missing database instead of creating it from
                // the template.
                if (!File.Exists(names.Item1))
                {
                    return false;
                }
            }

            // An existing Tools instance, for example one passed to the constructor or made by
            // SetParam, is kept so that the app id and data path already set on it are not lost.
            Tools = Tools ?? new DataTools { HideProgressBar = HideProgressBar };

            if (!File.Exists(names.Item1) || !File.Exists(names.Item2))
            {
                if (!AssureExistingDatabaseAndThesaurus())
                    throw new ElsterException("Die Datenbankdatei existiert nicht und kann auch nicht erzeugt werden!", -2147220990);
                // The path is resolved again because AssureExistingDatabaseAndThesaurus may have
                // just created the subdirectory. Without it, the first lookup could have fallen
                // back to another location.
                dbPathName = GetDbAndThesaurusPathName(ElsDataDb, ElsterTsr).Item1;
            }

            // SDB-Dateien zählen
            try
            {
                // The files are counted only while SdbCount is still zero or negative, so the
                // recursive directory scan runs at most until a value is stored.
                if (Options.SdbCount <= 0)
                {
                    var fileDirectory = FileUtils.GetValidElsterDatabaseSubdirectory(string.IsNullOrEmpty(_dataPath) ? ProAppDataPath : _dataPath);
                    if (!string.IsNullOrEmpty(fileDirectory))
                    {
                        // The search pattern matches any file with "sdb" in its extension, in all
                        // subdirectories.
                        int numberOfElsterSdbFiles = (from file in Directory.EnumerateFiles(fileDirectory, "*.*sdb*", SearchOption.AllDirectories) where !file.ToLower().Contains("falcon") || !file.ToLower().Contains("sdb") select file).Count();
                        Options.SdbCount = numberOfElsterSdbFiles;
                    }
                }
            }
            catch (Exception)
            {
                // nothing to do
            }

            // First step of the key migration: an unencrypted file first gets the deprecated
            // password, so that the next step can re-key it.
            if (!IsDatabaseEncrypted(dbPathName))
            {
                EncryptDatabaseWithDeprecatedPassword(dbPathName);
            }

            // Second step: a file that still opens only with the deprecated password is moved to
            // the key from the thesaurus.
            if (!CheckForCurrentPassword(dbPathName))
            {
                UpdatePassword(dbPathName, DeprecatedPassword);
            }

            // Last resort when neither key works. TryRepairDatabaseAccess may throw and so stop
            // the initialization.
            if (!CheckForCurrentPassword(dbPathName))
            {
                TryRepairDatabaseAccess(dbPathName, names.Item2);
            }

            // load context file entry
            var stream = Assembly.GetAssembly(typeof(DataServer)).GetManifestResourceStream("Tallatix.Elster.DataServer.EntityContext.Elster.context");
            var xmlDoc = new XmlDocument();
            if (stream != null)
            {
                xmlDoc.Load(stream);
            }
            else
            {
                throw new ElsterException("Die Resource 'Tallatix.Elster.DataServer.EntityContext.Elster.context' existiert nicht!", -2147220989);
            }

            // Detached contexts are built from the embedded context definition. The "Elster" entry
            // must exist in that resource, or the indexer throws.
            var contextManager = PersistenceKernel.Instance.GetService<IContextManager>();
            var sqLiteEntityContext = contextManager.CreateDetachedEntityContexts(xmlDoc)["Elster"];
            var provider = sqLiteEntityContext.GetProviderInstance("SQLite");
            provider[DatabaseParameter.Database] = dbPathName;
            // The provider gets the key computed from the thesaurus next to dbPathName, the same
            // one CheckForCurrentPassword has just tested.
            provider[DatabaseParameter.Password] = GetPassword(dbPathName);
            Tools.SqLiteEntityContext = sqLiteEntityContext;

            return true;
        }

        /// <summary>
        /// The flag files act as one-shot triggers. Orphaned cases without a company guid are
        /// removed for the matching tax types. The flag is then deleted so the cleanup does not
        /// repeat. If a delete throws, the flag stays and the cleanup runs again on the next start.
        /// </summary>
        private void CleanupRecordsFromDb()
        {
            // Unlike the other path lookups, a whitespace-only data path also falls back to the
            // registry path here.
            var fileDirectory = FileUtils.GetValidElsterDatabaseSubdirectory(string.IsNullOrWhiteSpace(_dataPath) ? ProAppDataPath : _dataPath);
            var checkFlagFile = Path.Combine(fileDirectory, ElsterInfoLgFlag);
            if (File.Exists(checkFlagFile))
            {
                Log.Info(CultureInfo.CurrentCulture, "DataServer.CleanupRecordsFromDb: Start Delete LoGe orphan tax cases");
                
                Tools.DeleteTaxCasesWithTaxTypeAndNoCompanyGuid(TaxType.LstB);
                Tools.DeleteTaxCasesWithTaxTypeAndNoCompanyGuid(TaxType.LstA);

                Log.Info(CultureInfo.CurrentCulture, "DataServer.CleanupRecordsFromDb: End Delete LoGe orphan tax cases");
                File.Delete(checkFlagFile);
            }

            checkFlagFile = Path.Combine(fileDirectory, ElsterInfoBhFlag);
            if (File.Exists(checkFlagFile))
            {
                Log.Info(CultureInfo.CurrentCulture, "DataServer.CleanupRecordsFromDb: Start Delete BuHa orphan tax cases");

                Tools.DeleteTaxCasesWithTaxTypeAndNoCompanyGuid(TaxType.UstVa);
                Tools.DeleteTaxCasesWithTaxTypeAndNoCompanyGuid(TaxType.UstDv);
                Tools.DeleteTaxCasesWithTaxTypeAndNoCompanyGuid(TaxType.UstE);
                Tools.DeleteTaxCasesWithTaxTypeAndNoCompanyGuid(TaxType.EueR);
              
                Log.Info(CultureInfo.CurrentCulture, "DataServer.CleanupRecordsFromDb: End Delete BuHa orphan tax cases");
                File.Delete(checkFlagFile);
            }
        }

        #region ElsterDataServer methods

        /// <summary>
        /// Writes Tax data
        /// </summary>
        /// <param name="action">type of data: single tax data, list of tax data or list of prominent tax data</param>
        /// <param name="guidListIn">list of Guids of tax data entries</param>
        /// <param name="guidListOut">returned list of Guids of successfully stored tax data entries</param>
        /// <param name="tagList">(not used)</param>
        /// <param name="xmlData">data in XML format</param>
        /// <param name="errCode">error code: 0/-1</param>
        /// <param name="errorText">description of error</param>
        public void SetData(DataProviderActionType action, string guidListIn, out string guidListOut, string tagList, string xmlData, out ErrorCode errCode, out string errorText)
        {
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();

                guidListOut = string.Empty;
                errCode = ErrorCode.NoError;
                errorText = string.Empty;

                // Removing a tax case needs no payload. Every other action requires well-formed,
                // non-empty XML and fails with ElsterException before anything is stored.
                if (action != DataProviderActionType.ActionSetDataRemTaxData)
                {
                    if (!string.IsNullOrEmpty(xmlData))
                    {
                        var xmlDoc = new XmlDocument();
                        try
                        {
                            xmlDoc.LoadXml(xmlData);
                        }
                        catch (Exception ex)
                        {
                            throw new ElsterException(string.Format("Ungültiges Datenformat: {0}", ex.Message), -2147220988);
                        }
                    }
                    else
                    {
                        throw new ElsterException("Der zu speichernde Datensatz ist leer!", -2147220988);
                    }
                }

                // get CSV list from XML document of parameter
                var guidsCsList = XmlUtils.BuildCsListFromXmlString(guidListIn, "GuidList/GUID", SplitSeparator);

                string guidListReturned = string.Empty;
                string errHead = string.Empty;
                string errDetails = string.Empty;

                Tools.ExecSetData(action, guidListIn/*not used*/, ref guidsCsList, tagList/*not used*/, xmlData, ref guidListReturned, ref errCode, ref errHead, ref errorText, ref errDetails);

                // The error title and details are kept per instance so that GetErrorTitle and
                // GetErrorDetails can return them after the call.
                _errTitle = errHead;
                _errDetails = errDetails;

                guidListOut = XmlUtils.BuildXmlStringFromCsList(guidsCsList, ElsnodeGuid, ElsnodeGuidList);
            }
        }

        /// <summary>
        /// Sets status of Tax data case
        /// </summary>
        /// <param name="guidList">list of Guids for Tax datq</param>
        /// <param name="status">new status value</param>
        /// <param name="deliveredDateTime">time data was delivered to elster cloud</param>
        /// <param name="errCode">error code: 0/-1</param>
        /// <param name="errorText">description of error</param>
        public void SetStatus(string guidList, StatusIDs status, string deliveredDateTime, out ErrorCode errCode, out string errorText)
        {
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();

                errCode = ErrorCode.NoError;
                errorText = "";

                // All three checks return MissingParameter without touching the database.
                // StatusIDs.Default counts as "no status given".
                if (string.IsNullOrEmpty(guidList))
                {
                    errCode = ErrorCode.MissingParameter;
                    errorText = "Der Status konnte nicht geschrieben werden, weil keine Guid zur Identifikation des Steuerdatenfalls übergeben wurde. ";
                    return;
                }

                if (string.IsNullOrEmpty(deliveredDateTime))
                {
                    errCode = ErrorCode.MissingParameter;
                    errorText = "Der Status konnte nicht geschrieben werden, weil kein Zeitstempel für die Statusänderung übergeben wurde. ";
                    return;
                }

                if (status == StatusIDs.Default /*undefined*/)
                {
                    errCode = ErrorCode.MissingParameter;
                    errorText = "Der Status konnte nicht geschrieben werden, weil kein expliziter Status übergeben wurde. ";
                    return;
                }

                // The timestamp is passed on unparsed, so its format is not checked here.
                Tools.ExecSetStatus(guidList, status, deliveredDateTime /* no need to parse it. It's just a string format between to DB. */, ref errCode, ref errorText);
            }
        }

        /// <summary>
        /// Copies the data server delivery information to the current tax case.
        /// </summary>
        /// <param name="guidList">The guid list.</param>
        public void CopyDataDelivererToTaxCase(string guidList)
        {
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();

                Tools.ExecCopyDataDelivererToTaxCase(guidList);
            }
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="guidList"></param>
        /// <param name="resultEntry"></param>
        /// <param name="creator"></param>
        /// <param name="logType"></param>
        /// <param name="errCode"></param>
        /// <param name="errorText"></param>
        public void SetResultEntry(string guidList, string resultEntry, string creator, string logType, out ErrorCode errCode, out string errorText)
        {
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();

                errCode = ErrorCode.NoError;
                errorText = "";

                // With no guid or no entry text, nothing is written and the call still reports
                // NoError.
                if (string.IsNullOrEmpty(guidList) || string.IsNullOrEmpty(resultEntry))
                {
                    return;
                }

                Tools.ExecSetResultEntry(guidList, resultEntry, creator, logType, ref errCode, ref errorText);
            }
        }

        /// <summary>
        /// Setzt ein einzelnes Feld eines Steuerdatenfalls.
        /// </summary>
        /// <param name="guidList"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <param name="errCode"></param>
        /// <param name="errorText"></param>
        public void SetSingleTaxDataField(string guidList, string fieldName, string value, out ErrorCode errCode, out string errorText)
        {
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();

                errCode = ErrorCode.NoError;
                errorText = "";

                // A missing guid or field name is silently skipped with NoError. A null value is
                // passed on.
                if (string.IsNullOrEmpty(guidList) || string.IsNullOrEmpty(fieldName))
                {
                    return;
                }

                Tools.ExecSetSingleTaxDataField(guidList, fieldName, value, ref errCode, ref errorText);
            }
        }

        /// <summary>
        /// Sets the GUID enrty in the 'Data to send' list
        /// </summary>
        /// <param name="guidList">The List of GUIDs as XML</param>
        public void SetListOfSendCases(string guidList)
        {
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();

                Tools.ExecSetListOfSendCases(guidList);
            }
        }

        /// <summary>
        /// Reads Tax data
        /// </summary>
        /// <param name="action">type of data: single tax data, prominent tax data or list of Tax data</param>
        /// <param name="guidListIn">input parameter: list of Guids of Tax data</param>
        /// <param name="guidListOut">returns list of successfully read Guids of Tax data</param>
        /// <param name="tagList">not used</param>
        /// <param name="xmlDataOut">output data in XML format</param>
        public  void GetData(DataProviderActionType action, string guidListIn, out string guidListOut, string tagList, out string xmlDataOut)
        {
            GetData(action, guidListIn, out guidListOut, tagList, out xmlDataOut, ElsterNamespaceVersion.V01);
        }

        public IList<ProminentTaxDataFieldsQueryEntity> GetProminentTaxDataFieldList()
        {
            CheckIfObjectIsDisposed();
            return Tools.ExecGetProminentDataFieldList();
        }

        public IEnumerable<ProminentTaxDataFieldsQueryEntity> GetProminentTaxDataOutboxFieldList()
        {
            CheckIfObjectIsDisposed();
            return Tools.ExecGetProminentOutboxDataFieldList();
        }

        public IEnumerable<ProminentTaxDataFieldsQueryEntity> GetProminentTaxDataHistoryFieldList()
        {
            CheckIfObjectIsDisposed();
            return Tools.ExecGetProminentHistoryDataFieldList();
        }

        public IEnumerable<ProminentTaxDataFieldsQueryEntity> GetProminentTaxDataHistoryFieldListForTimeSpan(DateTime startTime, DateTime endTime)
        {
            CheckIfObjectIsDisposed();
            return Tools.ExecGetProminentHistoryDataFieldListForTimeSpan(startTime, endTime);
        }

        /// <summary>
        /// liefert die Liste der prominenten History-Felder zwischen Beginn- und Endjahr.
        /// </summary>
        /// <param name="startYear"></param>
        /// <param name="endYear"></param>
        /// <returns></returns>

        public IEnumerable<ProminentTaxDataFieldsQueryEntity> GetProminentTaxDataHistoryFieldListForYearSpan(int startYear, int endYear)
        {
            CheckIfObjectIsDisposed();
            return Tools.ExecGetProminentHistoryDataFieldListForYearSpan(startYear, endYear);
        }

        /// <summary>
        /// liefert die Steuerdatenanzahl
        /// </summary>
        /// <returns></returns>
        public int GetTaxDataCountOneYearAgo()
        {
            CheckIfObjectIsDisposed();
            return Tools.ExecGetTaxDataCount(true);
        }

        /// <summary>
        /// Liefert den Steuerfall und sein Protokoll aus einer der definierten Zuordnungsangaben.
        /// </summary>
        /// <param name="taxType"> Steuerart</param>
        /// <param name="year"> Veranlagungsjahr des Sendeablaufs</param>
        /// <param name="code">Lauf</param>
        /// <param name="fedTaxNr"> bundeseinheitlichen Steuernummer</param>
        /// <param name="taxIdentNr">Steueridentifikationsnummer</param>
        /// <param name="xmlData">xml mit aktuellem Steuerfall</param>
        /// <param name="xmlProtocol">xml mit Protokoll zum Steuerfall</param>
        public void GetTaxCase(TaxType taxType, int year, int code, string fedTaxNr, string taxIdentNr, out string xmlData, out string xmlProtocol)
        {
            CheckIfObjectIsDisposed();
            // Guard shared with GetTaxCaseGuidFromDistinctIdentifiers. The "&&" binds tighter than
            // "||", so the call is rejected only when both the federal tax number and the tax
            // identification number are empty. Years before 2006, a zero code, an undefined tax
            // type and EstE also yield empty results instead of a query.
            if (taxType == TaxType.Default || taxType == TaxType.EstE || year < 2006 || code == 0 || string.IsNullOrEmpty(fedTaxNr) && string.IsNullOrEmpty(taxIdentNr))
            {
                xmlData = "";
                xmlProtocol = "";
                return;
            }

            Tools.ExecGetTaxCase(taxType, year, code, fedTaxNr, taxIdentNr, out xmlData, out xmlProtocol);
        }

        /// <summary>
        /// Liefert die Guid des Steuerfalls aus einer der definierten Zuordnungsangaben.
        /// </summary>
        /// <param name="taxType"> Steuerart</param>
        /// <param name="year"> Veranlagungsjahr des Sendeablaufs</param>
        /// <param name="code">Lauf</param>
        /// <param name="fedTaxNr"> bundeseinheitlichen Steuernummer</param>
        /// <param name="taxIdentNr">Steueridentifikationsnummer</param>
        /// <param name="guidOut">angeforderte guid des Steuerfls bzw. leer, wenn nicht vorhanden.</param>
        public void GetTaxCaseGuidFromDistinctIdentifiers(TaxType taxType, int year, int code, string fedTaxNr, string taxIdentNr, out string guidOut)
        {
            CheckIfObjectIsDisposed();

            if (taxType == TaxType.Default || taxType == TaxType.EstE || year < 2006 || code == 0 || string.IsNullOrEmpty(fedTaxNr) && string.IsNullOrEmpty(taxIdentNr))
            {
                guidOut = "";
                return;
            }

            Tools.ExecGetTaxCaseGuidFromDistinctIdentifiers(taxType, year, code, fedTaxNr, taxIdentNr, out guidOut);

        }

        
        /// <summary>
        /// Function delivers the status information in a tax case identified by guid
        /// </summary>
        /// <param name="guid">Guid of the concerned case</param>
        /// <param name="status">enum flag of the status<see cref="StatusIDs" /></param>
        /// <param name="statusText">String of the status information</param>
        public void GetStatus(string guid, out StatusIDs status, out string statusText)
        {
            CheckIfObjectIsDisposed();

            // Default is returned when the lookup finds nothing.
            status = StatusIDs.Default /* undefined */;
            statusText = "";

            // Represent already selected guid as CS list
            var guidCsList = XmlUtils.BuildCsListFromXmlString(guid, "GuidList/GUID", SplitSeparator);
                
            // Retrieve XML data from database
            Tools.ExecGetStatus(guidCsList, ref status, ref statusText);
        }

        
        public void GetStatusTaxTypeGuidFromTransferTicket(string transferTicket, out StatusIDs status, out string statusText, out TaxType taxType, out string taxTypeText, out string guid)
        {
            CheckIfObjectIsDisposed();

            Tools.ExecGetStatusTaxTypeGuidFromTransferTicket(transferTicket, out status, out statusText, out taxType, out taxTypeText, out guid);
        }

        /// <summary>
        /// Function delivers protocol string from database
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="creator"></param>
        /// <param name="logType"></param>
        /// <param name="value"></param>
        
        public void GetResultEntry(string guid, string creator, string logType, out string value)
        {
            CheckIfObjectIsDisposed();

            value = string.Empty;

            // Represent already selected guid as CS list
            var guidCsList = XmlUtils.BuildCsListFromXmlString(guid, "GuidList/GUID", SplitSeparator);

            // Retrieve XML data from database
            Tools.ExecGetResultEntry(guidCsList, creator, logType, ref value);
        }
        
        /// <summary>
        /// Function delivers tax type of Tax data from database
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="taxType"></param>
        /// <param name="value"></param>
        
        public void GetTaxType(string guid, out TaxType taxType, out string value)
        {
            CheckIfObjectIsDisposed();

            taxType = TaxType.Default;
            value = "";

            Tools.ExecGetTaxType(guid, ref taxType, ref value);
        }

        
        public void GetTaxTypeFromTaxDataNode(XmlNode taxData, out TaxType taxType, out string value)
        {
            CheckIfObjectIsDisposed();

            taxType = TaxType.Default;
            value = "";
            Tools.ExecGetTaxTypeFromTaxDataNode(taxData, ref taxType, ref value);
        }

        
        public void GetTaxCaseIdentifierFieldsOfTaxData(XmlNode node, out string firma1, out string taxType, out string taxNr, out string taxId, out int year, out int code, out bool isTest, out bool isRepetition, out bool isCorrection)
        {
            CheckIfObjectIsDisposed();

            firma1 = "";
            taxType = "";
            taxNr = "";
            taxId = "";
            year = -1;
            code = -1;
            isTest = false;
            isRepetition = false;
            isCorrection = false;

            Tools.ExecGetTaxCaseIdentifierFieldsOfTaxData(node, ref firma1, ref taxType, ref taxNr, ref taxId, ref year, ref code, ref isTest, ref isRepetition, ref isCorrection, true);
        }

        /// <summary>
        /// This method does not check for disposal. Invalid XML makes LoadXml throw to the caller.
        /// </summary>
        public void GetTaxCaseIdentifierFieldsOfTaxDataString(string xmlDocStr, out string firma1, out string taxType, out string taxNr, out string taxId, out int year, out int code)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xmlDocStr);
            var taxCaseIdentifier = new TaxTypeIdent().GetTaxCaseIdentifierFieldsOfTaxData(xmlDoc);
            firma1 = taxCaseIdentifier.CompanyName;
            // Enum.GetName returns null for a value that has no named member.
            taxType = Enum.GetName(typeof(ElsterTaxType), taxCaseIdentifier.ElsterTaxType);
            taxNr = taxCaseIdentifier.TaxNr;
            taxId = taxCaseIdentifier.TaxId;
            year = taxCaseIdentifier.Year;
            code = taxCaseIdentifier.Code;
        }
       
        /// <summary>
        /// Function delivers Version of the OPC dataserver from registry
        /// </summary>
        /// <param name="version"></param>
        public void GetVersion(out string version)
        {
            CheckIfObjectIsDisposed();

            Tools.GetProviderVersion(out version);
        }

        public void GetTaxCaseVersion(string guid, out string version)
        {
            CheckIfObjectIsDisposed();

            throw new ElsterException("Diese Funktion ist nicht implementiert!", -2147220992);
        }

        /// <summary>
        /// Returns the list of unique identifer of all Tax data available
        /// </summary>
        /// <param name="guidListOut">The resulting CS list of guids</param>

        public void GetGuidList(out string guidListOut)
        {
            CheckIfObjectIsDisposed();

            guidListOut = "";

            Tools.ExecGetGuidList(ref guidListOut);
        }

        /// <summary>
        /// returns the list of unidirectional identifer of all Steuerdateen with defined status
        /// </summary>
        /// <param name="status"></param>
        /// <param name="guidListOut"></param>
        /// <param name="nrOfItems"></param>
        
        public void GetGuidListWithStatus(StatusIDs status, out string guidListOut, out int nrOfItems)
        {
            CheckIfObjectIsDisposed();

            nrOfItems = 0;

            var guidsRetrieved = string.Empty;

            Tools.ExecGetGuidListWithStatus(status, ref guidsRetrieved, ref nrOfItems);

            // insert data into XML document, which can be returned
            guidListOut =  XmlUtils.BuildXmlStringFromCsList(guidsRetrieved, ElsnodeGuid, ElsnodeGuidList);
        }

        /// <summary>
        /// returns the list of unidirectional identifer of all Steuerdaten depending of defined tax type
        /// </summary>
        /// <param name="taxType"></param>
        /// <param name="companyId"></param>
        /// <param name="guidListOut"></param>
        /// <param name="nrOfItems"></param>
        
        public void GetGuidListWithTaxType(TaxType taxType, string companyId, out string guidListOut, out int nrOfItems)
        {
            CheckIfObjectIsDisposed();

            nrOfItems = 0;

            var guidsRetrieved = string.Empty;

            Tools.ExecGetGuidListWithTaxType(taxType, companyId, ref guidsRetrieved, ref nrOfItems);

            // insert data into XML document, which can be returned
            guidListOut =  XmlUtils.BuildXmlStringFromCsList(guidsRetrieved, ElsnodeGuid, ElsnodeGuidList);
        }
        
        /// <summary>
        /// returns the list of unidirectional identifer of all Steuerdaten with defined tax type and company guid
        /// </summary>
        /// <param name="taxType"></param>
        /// <param name="companyGuid">pass an string.Empty to deliver all guids without comapny assignment</param>
        /// <param name="guidListOut"></param>
        /// <param name="nrOfItems"></param>
        
        public void GetGuidListWithTaxTypeAndCompanyGuid(TaxType taxType, Guid companyGuid, out string guidListOut, out int nrOfItems)
        {
            CheckIfObjectIsDisposed();
            string guidsRetrieved;

            Tools.ExecGetGuidListWithTaxTypeAndCompanyGuid(taxType, companyGuid, out guidsRetrieved, out nrOfItems);

            // insert data into XML document, which can be returned
            guidListOut =  XmlUtils.BuildXmlStringFromCsList(guidsRetrieved, ElsnodeGuid, ElsnodeGuidList);
        }

        /// <summary>
        /// returns the list of unidirectional identifer of all Steuerdaten with defined status and company guid
        /// </summary>
        /// <param name="status"></param>
        /// <param name="companyGuid">if Guid.Empty all cases without company assignment are deliverd </param>
        /// <param name="guidListOut"></param>
        /// <param name="nrOfItems"></param>
        
        public void GetGuidListWithStatusAndCompanyGuid(StatusIDs status, Guid companyGuid, out string guidListOut, out int nrOfItems)
        {            
            CheckIfObjectIsDisposed();
            string guidsRetrieved;

            Tools.ExecGetGuidListWithStatusAndCompanyGuid(status, companyGuid, out guidsRetrieved, out nrOfItems);

            // insert data into XML document, which can be returned
            guidListOut =  XmlUtils.BuildXmlStringFromCsList(guidsRetrieved, ElsnodeGuid, ElsnodeGuidList);
        }

        /// <summary>
        /// Returns the list of unidirectional identifer of all Tax data with defined status and companyGuid.
        /// Checks the consitency of taxCaseData by checking
        /// 1. the existens of checkFlag in taxCaseDataPath,
        /// 2. the consistency of adressData in taxCaseData and LOGE data in ElsterInfo.xml.
        /// </summary>
        /// <param name="taxType"></param>
        /// <param name="fileElsterInfo"></param>
        /// <param name="flagElsterInfo"></param>
        /// <param name="existsCheckFile"></param>
        /// <param name="companyGuidListOut"></param>
        /// <param name="countOfTaxCaseOrphans"></param>
        public void GetAndCheckCompanyGuidListWithTaxType(TaxType taxType, string fileElsterInfo,
                                                                  string flagElsterInfo,
                                                                  out bool existsCheckFile,
                                                                  out string companyGuidListOut,
                                                                  out int countOfTaxCaseOrphans)
        {
            CheckIfObjectIsDisposed();
            companyGuidListOut = "";
            countOfTaxCaseOrphans = 0;
            existsCheckFile = false;

            Tools.ExecGetAndCheckCompanyGuidListWithTaxType(
                taxType,
                fileElsterInfo,
                flagElsterInfo,
                ref existsCheckFile,
                ref companyGuidListOut,
                ref countOfTaxCaseOrphans);
        }

        /// <summary>
        /// returns the list of unidirectional identifer of all Steuerdaten with defined status and tax type
        /// </summary>
        /// <param name="status"></param>
        /// <param name="taxType"></param>
        /// <param name="companyId">pass an empty string to get list independent of defined company</param>
        /// <param name="guidListOut"></param>
        /// <param name="nrOfItems"></param>
        public void GetGuidListWithStatusAndTaxType(StatusIDs status, TaxType taxType, string companyId, out string guidListOut, out int nrOfItems)
        {
            CheckIfObjectIsDisposed();

            nrOfItems = 0;

            var guidsRetrieved = string.Empty;

            Tools.ExecGetGuidListWithStatusAndTaxType(status, taxType, companyId, ref guidsRetrieved, ref nrOfItems);

            // insert data into XML document, which can be returned
            guidListOut =  XmlUtils.BuildXmlStringFromCsList(guidsRetrieved, ElsnodeGuid, ElsnodeGuidList);
        }

        /// <summary>
        /// Returns Guids of existing Steuerdaten by defined unique properties: CompanyGuid, Tax Type, Steuerjahr and Steuer-lauf/muster.
        /// </summary>
        /// <param name="companyGuid"></param>
        /// <param name="taxType"></param>
        /// <param name="year"></param>
        /// <param name="code"></param>
        /// <param name="guidListOut"></param>
        public void GetGuidListWithCompanyGuidAndTaxTypeAndYearAndCode(string companyGuid, TaxType taxType, int year, int code, out string guidListOut)
        {
            CheckIfObjectIsDisposed();
            var guidsRetrieved  = String.Empty;

            Tools.ExecGetGuidListWithCompanyAndTaxTypeAndYearAndCode(companyGuid, taxType, year, code, ref guidsRetrieved);
            guidListOut = XmlUtils.BuildXmlStringFromCsList(guidsRetrieved, ElsnodeGuid, ElsnodeGuidList);
        }

        public IList<CertificatesEntity> GetCertificateList()
        {
            return Tools.ExecGetCertificateList();
        }

        public IList<GeneralEntity> GetGeneralList()
        {
            return Tools.ExecGetGeneralList();
        }

        public IList<SendCasesEntity> GetSendCasesList()
        {
            return Tools.ExecGetSendCasesList();
        }

        public IList<TaxDataEntity> GetTaxDataList()
        {
            return Tools.ExecGetTaxDataList();
        }

        /// <summary>
        /// Returns the Guids of the tax certificates (LStB) of a company for the given payroll date.
        /// </summary>
        /// <param name="companyId"></param>
        /// <param name="payrollDate"></param>
        /// <param name="ids"></param>
        /// <param name="count"></param>
        public void GetTaxCaseIdsOfTaxCertificates(string companyId, DateTime payrollDate, out string ids, out int count)
        {
            string guidsRetrieved;

            Tools.GetTaxCaseIds(TaxType.LstB, companyId, payrollDate, out guidsRetrieved, out count);
            ids = XmlUtils.BuildXmlStringFromCsList(guidsRetrieved, ElsnodeGuid, ElsnodeGuidList);
        }

        public void GetTaxCaseIdsOfTaxCertificatesByTaxAssessementDate(string companyGuid, TaxType taxType, DateTime taxAssessementDate, out string ids, out int count)
        {
            string guidsRetrieved;

            Tools.GetTaxCaseIdsByTaxAssessementDate(taxType, companyGuid, taxAssessementDate, out guidsRetrieved, out count);
            ids = XmlUtils.BuildXmlStringFromCsList(guidsRetrieved, ElsnodeGuid, ElsnodeGuidList);
        }

        public void GetTaxCaseIdsOfTaxCertificatesByTaxAssessementEndDate(string companyGuid, TaxType taxType, DateTime taxAssessementEndDate, out string ids, out int count)
        {
            string guidsRetrieved;

            Tools.GetTaxCaseIdsByTaxAssessementEndDate(taxType, companyGuid, taxAssessementEndDate, out guidsRetrieved, out count);
            ids = XmlUtils.BuildXmlStringFromCsList(guidsRetrieved, ElsnodeGuid, ElsnodeGuidList);
        }

        public void GetTaxCaseIdsOfTaxCertificatesByPayrollDate(string companyGuid, TaxType taxType, DateTime payrollDate, out string ids, out int count)
        {
            string guidsRetrieved;

            Tools.GetTaxCaseIdsByPayrollDate(taxType, companyGuid, payrollDate, out guidsRetrieved, out count);
            ids = XmlUtils.BuildXmlStringFromCsList(guidsRetrieved, ElsnodeGuid, ElsnodeGuidList);
        }

        /// <summary>
        /// Returns the value of a field by its name
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        
        public void GetField(string guid, string fieldName, out string value)
        {
            CheckIfObjectIsDisposed();

            value = "";

            Tools.ExecGetField(guid, fieldName, ref value);
        }

        /// <summary>
        /// Returns most recent Tax data case of defined tax type
        /// </summary>
        /// <param name="taxType"></param>
        /// <param name="company"></param>
        public Guid GetLatestSendedTaxCase(TaxType taxType, Guid company)
        {
            CheckIfObjectIsDisposed();
            if (company != Guid.Empty)
            {
                return Tools.ExecGetGuidOfLatestSendedTaxCaseWithTaxTypeAndCompanyGuid(taxType, company);
            }
            return Tools.ExecGetGuidOfLatestSendedTaxCaseWithTaxType(taxType);
        }

        /// <summary>
        /// Sets parameter into Data Server
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="value"></param>
        /// <param name="errCode"></param>
        /// <param name="errorText"></param>
        public void SetParam(ParamIdentifier identifier, string value, out ErrorCode errCode, out string errorText)
        {
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();

                Tools = Tools ?? new DataTools { HideProgressBar = HideProgressBar };

                errCode = ErrorCode.NoError;
                errorText = "";

                switch (identifier)
                {
                    case ParamIdentifier.AppID:
                        _appId = value;
                        Tools.SetAppId(_appId);
                        break;
                    case ParamIdentifier.DataPath:
                        _dataPath = value;
                        Tools.SetDataPath(_dataPath);
                        break;
                    default:
                        errCode = ErrorCode.InvalidParameter;
                        errorText = String.Format(System.Globalization.CultureInfo.InvariantCulture, "Param identifier {0} unknown", identifier.ToString());
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the Parameter by identifier from the dataserver
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="value"></param>
        /// <param name="result"></param>
        
        public void GetParam(ParamIdentifier identifier, string value, out string result)
        {
            CheckIfObjectIsDisposed();

            result = "";

            switch (identifier)
            {
                case ParamIdentifier.AppID:
                    {
                        if (!string.IsNullOrEmpty(_appId))
                        {
                            result = _appId;
                        }
                        else
                        {
                            Trace.WriteLine("Param identifier not set");
                        }
                    }
                    break;
                case ParamIdentifier.DataPath:
                    {
                        if (!string.IsNullOrEmpty(_dataPath))
                        {
                            result = _dataPath;
                        }
                        else
                        {
                            Trace.WriteLine("Param identifier not set");
                        }
                    }
                    break;
                
                default:
                    Trace.WriteLine("Param identifier unknown");
                    break;
            }
        }

        /// <summary>
        /// Tests the connection to the provider database.
        /// </summary>
        public void TestConnection()
        {
            CheckIfObjectIsDisposed();

            using (new EntityContextScope(Tools.SqLiteEntityContext))
            {
                var accessor = new EntityAccessor<TaxDataEntity>();
                var items = accessor.LoadEntities();
                items.Clear(); // überflüssig.
            }
        }

        /// <summary>
        /// ermittelt die bundeseinheitliche Steuernummer.
        /// </summary>
        /// <param name="classicTaxNr"></param>
        /// <param name="bundesLandId"></param>
        /// <param name="federalTaxNr"></param>
        public void GetFederalTaxNr(string classicTaxNr, long bundesLandId, out string federalTaxNr)
        {
            CheckIfObjectIsDisposed();

            federalTaxNr = DataTools.GetFederalTaxNr(classicTaxNr, bundesLandId);
        }

        /// <summary>
        /// delivers a guid list of tax cases by the following filter criteria:
        /// </summary>
        /// <param name="status"></param>
        /// <param name="taxType"></param>
        /// <param name="companyGuid">may be empty to deliver all cases, independent of company</param>
        /// <param name="guidListOut"></param>
        /// <param name="nrOfItems"></param>
        public void IsTaxCaseOfGivenCompanyTaxTypeStatusAvailable(string companyGuid, TaxType taxType, StatusIDs status,
                                                                  out string guidListOut,
                                                                  out int nrOfItems)
        {
            CheckIfObjectIsDisposed();
            Tools.ExecIsTaxCaseOfGivenCompanyTaxTypeStatusAvailable(companyGuid, taxType, status, out guidListOut, out nrOfItems);
        }

        /// <summary>
        /// delivers all tax cases since 'year' and 'code' and were edited since that time.
        /// </summary>
        /// <param name="companyGuid"></param>
        /// <param name="taxType"></param>
        /// <param name="year"></param>
        /// <param name="code"></param>
        /// <param name="xmlData"></param>
        public void GetTaxCasesOfGivenCompanyTaxTypeSinceDate(string companyGuid, TaxType taxType, int year, int code, out string xmlData)
        {
            CheckIfObjectIsDisposed();
            xmlData  = string.Empty;
            Tools.ExecGetTaxCasesOfGivenCompanyTaxTypeSinceDate(companyGuid, taxType, year, code, ref xmlData);
        }

        /// <summary>
        /// removes the tax data fom database
        /// </summary>
        public void RemoveSingleTaxDataCase(string guid, out ErrorCode errCode, out string errorText)
        {
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();
                errCode = ErrorCode.NoError;
                errorText = "";

                Tools.ExecRemoveSingleTaxDataCase(guid, ref errCode, ref errorText);
            }
        }

        /// <summary>
        /// changes option in ProgramData.xml.dat
        /// </summary>
        /// <param name="scaleOption"></param>
        /// <param name="resetOption"></param>
        /// <param name="errCode"></param>
        /// <param name="errorText"></param>
        public void SetScaleOption(ScaleOption scaleOption, bool resetOption, out ErrorCode errCode, out string errorText)
        {
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();
                errCode = ErrorCode.NoError;
                errorText = "";

                Tools.ExecSetScaleOption(scaleOption, resetOption, ref errCode, ref errorText);
            }
        }

        /// <summary>
        /// returns the active company guid as defined in ElsterInfo.xml.dat
        /// </summary>
        /// <param name="taxType"></param>
        /// <param name="guid"></param>
        /// <param name="errCode"></param>
        /// <param name="errorText"></param>
        public void GetActiveCompanyGuid(TaxType taxType, out string guid, out ErrorCode errCode, out string errorText)
        {
            CheckIfObjectIsDisposed();
            errCode = ErrorCode.NoError;
            errorText = "";
            guid = String.Empty;

            try
            {
                // Only null falls back to the registry path here. An empty data path is used as it
                // stands.
                var appDataPath = FileUtils.GetValidElsterDatabaseSubdirectory(_dataPath ?? ProAppDataPath);

                var filePath = Path.Combine(appDataPath, ElsterInfoLg);

                switch (taxType)
                {
                    case TaxType.LstA:
                    case TaxType.LstB:
                    case TaxType.ElstamAn:
                    case TaxType.ElstamAb:
                    case TaxType.ElstamUm:
                    case TaxType.ElstamAenListAbh:
                        {
                            filePath = Path.Combine(appDataPath, ElsterInfoLg);
                            break;
                        }
                    case TaxType.UstVa:
                    case TaxType.UstDv:
                    case TaxType.EstE:
                    case TaxType.Zm:
                    case TaxType.Ebilanz:
                    case TaxType.EueR:
                    case TaxType.UstE:
                        {
                            filePath = Path.Combine(appDataPath, ElsterInfoBh);
                            break;
                        }
                    default:
                        {
                            errCode = ErrorCode.InvalidParameter;
                            errorText = String.Format("Steuerart {0} von GetActiveCompanyGuid nicht unterstützt.", taxType.ToString());
                        }
                        break;
                }

                if (errCode == ErrorCode.NoError)
                {
                    if (!File.Exists(filePath))
                    {
                        errCode = ErrorCode.ActiveCompanyGuidMissing;
                        errorText = ErrActiveCompanyGuidmissing;
                        return;
                    }
                    var xmlDataDoc = new XmlDocument();
                    var content = "";
                    // The file may be stored encrypted or as plain text. The helper returns the
                    // XML text in both cases.
                    ElsterCrypt.GetContentOfPossiblyEncryptedXmlFile(filePath, out content);
                    xmlDataDoc.LoadXml(content);

                    var activeCompanyGuidNode = xmlDataDoc.SelectSingleNode("//ActiveCompanyGuid");
                    if (activeCompanyGuidNode != null && !String.IsNullOrWhiteSpace(activeCompanyGuidNode.InnerText))
                        guid = activeCompanyGuidNode.InnerText;
                    else
                    {
                        errCode = ErrorCode.ActiveCompanyGuidMissing;
                        errorText = ErrActiveCompanyGuidmissing;
                    }
                }
            }
            catch (Exception ex)
            {
                errCode = ErrorCode.InvalidParameter;
                errorText = ex.Message;
            }
        }

        /// <summary>
        /// This function delivers the ELSTER identification rights for a given company guid
        /// </summary>
        /// <param name="taxType"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public ElsterRight GetElsterRights(TaxType taxType, string guid)
        {
            CheckIfObjectIsDisposed();
            var retVal = new ElsterRight
            {
                RightsBarrierText = (taxType == TaxType.ElstamAenListAbh)
                        ? ElsterRight.DefaultErrorTextElstamAenAbhList
                        : ElsterRight.DefaultErrorText,
                ErrCode = ErrorCode.NoError,
                HasElsterRights = false
            };

            try
            {
                    var appDataPath = FileUtils.GetValidElsterDatabaseSubdirectory(_dataPath ?? ProAppDataPath);

                    var filePath = Path.Combine(appDataPath, ElsterInfoLg);

                    switch (taxType)
                    {
                        case TaxType.LstA:
                        case TaxType.LstB:
                        case TaxType.ElstamAn:
                        case TaxType.ElstamAb:
                        case TaxType.ElstamUm:
                        case TaxType.ElstamAenListAbh:
                        {
                            filePath = Path.Combine(appDataPath, ElsterInfoLg);
                            break;
                        }
                        case TaxType.UstVa:
                        case TaxType.UstDv:
                        case TaxType.EstE:
                        case TaxType.Zm:
                        case TaxType.Ebilanz:
                        case TaxType.EueR:
                        case TaxType.UstE:
                        {
                            filePath = Path.Combine(appDataPath, ElsterInfoBh);
                            break;
                        }
                        // The default branch leaves ErrCode at NoError. An unsupported tax type
                        // therefore still reads ElsterInfo.xml, the path set above.
                        default:
                        {
                            if (Tools.IsLoggingRegKeySet())
                            {
                                retVal.RightsBarrierText +=
                                    String.Format("\n\nTechnische Details für den Support:\nSteuerart {0} von GetActiveCompanyGuid nicht unterstützt.", 
                                        taxType);
                            }
                        }
                            break;
                    }

                    if (retVal.ErrCode == ErrorCode.NoError)
                    {
                        if (!File.Exists(filePath))
                        {
                            retVal.ErrCode = ErrorCode.ActiveCompanyGuidMissing;
                            if (Tools.IsLoggingRegKeySet())
                            {
                                MessageBox.Show(String.Format("Technische Details für den Support:\nElster Datei {0} nicht vorhanden.", filePath));
                            }

                            retVal.RightsBarrierText += ErrActiveCompanyGuidmissing;
                            return retVal;
                        }

                        var xmlDataDoc = new XmlDocument();
                        var content = "";
                        ElsterCrypt.GetContentOfPossiblyEncryptedXmlFile(filePath, out content);
                        xmlDataDoc.LoadXml(content);

                        var generalRightsBarrierNode = xmlDataDoc.SelectSingleNode("//StdRightsBarrierText");
                        if (generalRightsBarrierNode != null && !String.IsNullOrWhiteSpace(generalRightsBarrierNode.InnerText))
                        {
                            // change default from general barrier text to tax type dependent barrier text
                            if (taxType != TaxType.ElstamAenListAbh)
                                retVal.RightsBarrierText = generalRightsBarrierNode.InnerText;
                        }

                        var activeCompanyGuidNode = xmlDataDoc.SelectSingleNode("//ActiveCompanyGuid");
                        if (activeCompanyGuidNode != null && !String.IsNullOrWhiteSpace(activeCompanyGuidNode.InnerText))
                            retVal.ActiveCompanyGuid = activeCompanyGuidNode.InnerText;
                        else
                        {
                            retVal.ErrCode = ErrorCode.ActiveCompanyGuidMissing;
                            retVal.RightsBarrierText += ErrActiveCompanyGuidmissing;
                            if (Tools.IsLoggingRegKeySet())
                            {
                                MessageBox.Show(String.Format("Technische Details für den Support:\nActive Company Guid in {0} nicht vorhanden.", filePath));
                            }
                        }

                        // SelectNodes on a loaded document returns an empty list rather than null,
                        // so the "no company nodes" branch is reached only if null is returned.
                        var companyNodes = xmlDataDoc.SelectNodes("//Company");
                            // liste aller company knoten

                        var foundTaxType = false;
                        if (companyNodes != null)
                        {
                            foreach (XmlNode companyNode in companyNodes)
                            {
                                // BuHa-Guid vergleichen
                                XmlNode companyIdNode = companyNode.SelectSingleNode("BuhaGuid");
                                if (companyIdNode != null)
                                {
                                    // A null guid throws here, and the catch below turns it into
                                    // InvalidParameter.
                                    if (companyIdNode.InnerText.ToLower() == guid.ToLower())
                                    {
                                        // company Guid gefunden

                                        foundTaxType = true;

                                        // jetzt Rechtsabfrage HasElsterRights fuer company
                                        XmlNode hasElsterRightsNode = companyNode.SelectSingleNode("HasElsterRights");
                                        if (hasElsterRightsNode != null)
                                        {
                                            // The first matching company decides. Any value other
                                            // than "1" means no rights.
                                            retVal.HasElsterRights = (hasElsterRightsNode.InnerText == "1");
                                            break;
                                        }
                                        else
                                        {
                                            if (Tools.IsLoggingRegKeySet())
                                            {
                                                retVal.RightsBarrierText +=
                                                String.Format("\n\nTechnische Details für den Support:\nKein HasElsterRights Knoten in {0} für Company {1} gefunden", filePath, guid);
                                            }

                                            // The company was found but has no rights node. The
                                            // result keeps HasElsterRights false and reports
                                            // MissingParameter.
                                            retVal.ErrCode = ErrorCode.MissingParameter;
                                        }
                                        break;
                                    }
                                }

                                // LoGe-Guid versuchen
                                companyIdNode = companyNode.SelectSingleNode("LogeGuid");
                                // Checked only when the BuhaGuid did not match, because a match
                                // ends the loop.
                                if (companyIdNode != null)
                                {
                                    if (companyIdNode.InnerText.ToLower() == guid.ToLower())
                                    {
                                        // company Guid gefunden

                                        foundTaxType = true;

                                        // jetzt Rechtsabfrage HasElsterRights fuer company
                                        XmlNode hasElsterRightsNode = companyNode.SelectSingleNode("HasElsterRights");
                                        if (hasElsterRightsNode != null)
                                        {
                                            retVal.HasElsterRights = (hasElsterRightsNode.InnerText == "1");
                                            break;
                                        }
                                        else
                                        {
                                            if (Tools.IsLoggingRegKeySet())
                                            {
                                                retVal.RightsBarrierText +=
                                                String.Format("\n\nTechnische Details für den Support:\nKein HasElsterRights Knoten in {0} für Company {1} gefunden", filePath, guid);
                                            }

                                            retVal.ErrCode = ErrorCode.MissingParameter;
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (Tools.IsLoggingRegKeySet())
                            {
                                retVal.RightsBarrierText +=
                                String.Format("\n\nTechnische Details für den Support:\nKeine Company Knoten in {0} vorhanden", filePath);
                            }
                            retVal.ErrCode = ErrorCode.MissingParameter;
                            return retVal;
                        }

                        // No company matched either guid, so the result keeps HasElsterRights
                        // false.
                        if (!foundTaxType)
                        {
                            if (Tools.IsLoggingRegKeySet())
                            {
                                retVal.RightsBarrierText +=
                                String.Format("\n\nTechnische Details für den Support:\nCompany {1}  in {0} nicht vorhanden", filePath, guid);
                            }
                            retVal.ErrCode = ErrorCode.MissingParameter;
                            return retVal;
                        }
                    }
            }
            catch (Exception ex)
            {
                retVal.ErrCode = ErrorCode.InvalidParameter;
                retVal.RightsBarrierText += ex.Message;
            }

            return retVal;
        }

        /// <summary>
        /// Returns true if tax period an will be locked at company in given guid
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public bool IsYearLocked(Guid guid)
        {
            return Tools.ExecIsYearLocked(guid);
        }

        /// <summary>
        /// retrieves the count of tax cases
        /// </summary>
        /// <param name="countOfTaxData"></param>
        public void GetTaxDataCount(out long countOfTaxData)
        {
            countOfTaxData = Tools.ExecGetTaxDataCount(false);
        }


        /// <summary>
        /// Liest Tax data
        /// </summary>
        /// <param name="action">type of data: single tax data, prominent tax data or list of Tax data</param>
        /// <param name="guidListIn">input parameter: list of Guids of Tax data</param>
        /// <param name="guidListOut">returns list of successfully read Guids of Tax data</param>
        /// <param name="tagList">not used</param>
        /// <param name="xmlDataOut">output data in XML format</param>
        /// <param name="namespaceVersion"> Legt fest welche RealData-Namespace-Version zurueckgegeben werden soll (default = V0.1)</param>
        public void GetData(DataProviderActionType action,
                            string guidListIn,
                            out string guidListOut,
                            string tagList,
                            out string xmlDataOut,
                            ElsterNamespaceVersion namespaceVersion)
        {
            CheckIfObjectIsDisposed();

            // get CSList from XML input
            var guidCsList = XmlUtils.BuildCsListFromXmlString(guidListIn, "GuidList/GUID", SplitSeparator);
            var tagCsList = XmlUtils.BuildCsListFromXmlString(tagList, "TagList/Tag", SplitSeparator);
            if (string.IsNullOrEmpty(tagCsList))
            {
                tagCsList = XmlUtils.BuildCsListFromXmlString(tagList, "TagList/Query", SplitSeparator);
            }

            // Retrieve XML data from database
            xmlDataOut = string.Empty;

            Tools.ExecGetData(action, guidCsList, tagCsList, ref xmlDataOut);

            // insert data into XML document, which can be returned
            guidListOut = XmlUtils.BuildXmlStringFromCsList(guidCsList, ElsnodeGuid, ElsnodeGuidList);

            // added changes for new versioning with namespace in ELSTER V11
            if (action == DataProviderActionType.ActionGetDataFromTaxData)
            {
                xmlDataOut = AdjustNamespaceAndVersion(xmlDataOut, namespaceVersion);
            }
        }

        /// <summary>
        /// Missing certificate data on either side counts as a match. Only when both sides are
        /// present are they compared with Equals. Guid.Parse throws on a malformed transmission
        /// guid.
        /// </summary>
        public bool CurrentCertificateMatchesTheTransmittingOne(string certificateProperties, string transmissionGuid)
        {
            var tempCertificateProperties = CertificateProperties.Create(certificateProperties);

            // If there wasn't any certificate at the beginning of the transmission we can skip the to check.
            if (tempCertificateProperties == null)
            {
                return true;
            }

            var tempProp = DataServerProvider.GetCertificatePropertiesFromSendCase(this, Guid.Parse(transmissionGuid));

            if (tempProp == null)
            {
                return true;
            }

            return tempCertificateProperties.Equals(tempProp);
        }

        /// <summary>
        /// removes the saved tax cases of the given tax type starting from the given year.
        /// </summary>
        public void RemoveTaxDataCases(int startFromYear, TaxType taxType)
        {
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();
                
                Tools.ExecRemoveTaxDataCases(startFromYear, taxType);
            }
        }

        /// <summary>
        /// Throws tax cases away that are too old. If an app is no longer installed we have no possibility to remove the data.
        /// Needs to be called if an app is installed.
        /// </summary>
        public void CleanOldTaxCases(string appId)
        {
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();

                Tools.ExecCleanOldTaxCases(appId);
            }
        }

        /// <summary>
        /// Set/Unset an scaleOption.
        /// </summary>
        /// <param name="scaleOption">the name of the option to be set as a string value</param>
        /// <param name="errCode">The error code.</param>
        /// <param name="errText">The error text.</param>
        public void ChangeScaleOption(string scaleOption, out ErrorCode errCode, out string errText)
        {
            Tools.ExecChangeScaleOption(scaleOption, true, out errCode, out errText);
        }

        /// <summary>
        /// Set/Unset an scaleOption.
        /// </summary>
        /// <param name="scaleOption">the name of the option to be set as a string value</param>
        /// <param name="set">Set or Unset the option?</param>
        /// <param name="errCode">The error code.</param>
        /// <param name="errText">The error text.</param>
        public void ChangeScaleOption(string scaleOption, bool set, out ErrorCode errCode, out string errText)
        {
            Tools.ExecChangeScaleOption(scaleOption, set, out errCode, out errText);
        }

        /// <summary>
        /// Handover info about used product and host system.
        /// </summary>
        public void Initialize(IProductInfo productInfo, HandleExceptionHandler callback)
        {
            // basic input validation
            if (productInfo == null)
            {
                throw new ElsterException("Dataserver::Initialize Parameter productInfo missing", (int)ErrorCode.MissingParameter);
            }

            Tools = new DataToolsNet
                    {
                        Callback = callback,
                        ProductInfo = productInfo
                    };

            if (!string.IsNullOrEmpty(productInfo.AppId))
            {
                _appId = productInfo.AppId;
                Tools.SetAppId(_appId);
            }

            if (!string.IsNullOrEmpty(productInfo.DataPath))
            {
                _dataPath = productInfo.DataPath;
                Tools.SetDataPath(_dataPath);
            }

            // Runs only after the app id and data path are set, because the path lookup in
            // ExecuteInitialize reads _dataPath.
            Initialize();
        }

        /// <summary>
        /// Saves the tax data for later usage. Optionally adds the just stored tax data directly to the Sendlist.
        /// </summary>
        public Guid CreateTaxData(IClientInfo clientInfo, object elsterData, bool addToSendList)
        {
            // Only the instance created by Initialize(IProductInfo, ...) is a DataToolsNet. With
            // the COM-style Initialize this call throws.
            var temp = Tools as DataToolsNet;
            if (temp != null)
            {
                return temp.ExecCreateTaxData(clientInfo, elsterData, addToSendList);
            }
            throw new InvalidDataException("CreateTaxData: DataToolsNet is NULL!");
        }

        public void AddToSendCase(Guid uid)
        {
            var temp = Tools as DataToolsNet;
            if (temp != null)
            {
                temp.AddGuidToSendCasesNet(uid);
                return;
            }
            throw new InvalidDataException("AddToSendCase: DataToolsNet is NULL!");
        }

        /// <summary>
        /// Unlike the other .NET members, this one works with any DataTools instance.
        /// </summary>
        public void ClearSendcaseList()
        {
            if (Tools != null)
            {
                Tools.CleanupSendCasesGuidList();
                return;
            }
            throw new InvalidDataException("ClearSendcaseList: DataTools is NULL!");
        }

        public StatusIDs GetStatus(Guid uid)
        {
            var temp = Tools as DataToolsNet;
            if (temp != null)
            {
                return temp.GetStatus(uid);
            }
            throw new InvalidDataException("GetStatus: DataToolsNet is NULL!");
        }

        /// <summary>
        /// This method always throws.
        /// </summary>
        public string GetPdf(Guid uid)
        {
            throw new InvalidDataException("GetPdf: DataToolsNet is NULL!");
        }

        public ElsterTaxType GetTaxType(Guid uid)
        {
            var temp = Tools as DataToolsNet;
            if (temp != null)
            {
                return temp.GetTaxType(uid);
            }
            throw new InvalidDataException("GetTaxType: DataToolsNet is NULL!");
        }

        public object GetTaxData(Guid uid)
        {
            var temp = Tools as DataToolsNet;
            if (temp != null)
            {
                return temp.GetTaxData(uid);
            }
            throw new InvalidDataException("GetTaxData: DataToolsNet is NULL!");
        }

        #endregion

        /// <summary>
        /// Repair path for a database that opens with neither the current nor the deprecated
        /// password. It returns at once when the file already counts as encrypted, including when
        /// it is locked. Otherwise it encrypts with the deprecated password first, because
        /// UpdatePassword only opens the file with that password. Then it restores the thesaurus
        /// from the template, so GetPassword yields the key the template defines.
        /// </summary>
        private static void TryRepairDatabaseAccess(string dbPathName, string tsrPathName)
        {
            if (IsDatabaseEncrypted(dbPathName))
                return;

            EncryptDatabaseWithDeprecatedPassword(dbPathName);

            // The thesaurus must be replaced before UpdatePassword runs, since GetPassword reads
            // the new key from this file in the database directory.
            if (!TryToRepairEncryptionFile(tsrPathName))
            {
                throw new ElsterException("Elster encryption file is corrupted, reinstall Elster module!", -2147220992);
            }

            UpdatePassword(dbPathName, DeprecatedPassword);

            // If the database still opens without a password after the update, it is encrypted
            // once more with the deprecated password before throwing. This leaves the file
            // encrypted for the next start.
            if (!IsDatabaseEncrypted(dbPathName))
            {
                EncryptDatabaseWithDeprecatedPassword(dbPathName);

                throw new ElsterException("Elster encryption file is corrupted, reinstall Elster module!", -2147220992);
            }
        }

        /// <summary>
        /// Probes whether the key derived from the thesaurus opens the database. A file locked by
        /// another process counts as success, so a database held open elsewhere is never re-keyed.
        /// Any exception, such as a wrong key or a missing file, yields false.
        /// </summary>
        private static bool CheckForCurrentPassword(string dbPathName)
        {
            try
            {
                // A locked file cannot be probed, so it is assumed to be already usable.
                if (FileUtils.IsFileLocked(dbPathName))
                {
                    return true;
                }

                var splitName = string.Format("{0};Password={1}", dbPathName, GetPassword(dbPathName));
                var connection = new SQLiteConnection(string.Format("Data Source={0}", splitName));
                {
                    // Three seconds bounds the wait on a busy file during this startup probe.
                    connection.DefaultTimeout = 3; // seconds
                    connection.Open();
                    connection.Close();
                }
                connection.Dispose();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Re-keys the database from the given old password to the key read from the thesaurus.
        /// Every failure is rethrown as EntityTransactionAbortedException, with a separate message
        /// for SQLite errors.
        /// </summary>
        private static void UpdatePassword(string dbPathName, string deprecatedPassword)
        {
            try
            {
                var splitName = string.Format("{0};Password={1}", dbPathName, deprecatedPassword);
                var connection = new SQLiteConnection(string.Format("Data Source={0}", splitName));
                {
                    connection.Open();
                    connection.ChangePassword(GetPassword(dbPathName));
                    connection.Close();
                }
                connection.Dispose();
            }
            catch (SQLiteException ex)
            {
                throw new EntityTransactionAbortedException("SQLite-Fehler beim Zugriff auf die Datenbank: " + ex.Message);
            }
            catch (Exception ex)
            {
                throw new EntityTransactionAbortedException("Fehler beim Zugriff auf die Datenbank: " + ex.Message);
            }
        }

        /// <summary>
        /// The database key is the decrypted content of the thesaurus file next to the database,
        /// never one at another location. A path without a directory part yields an empty password.
        /// </summary>
        private static string GetPassword(string dbPathName)
        {
            var fileDirectory = Path.GetDirectoryName(dbPathName);
            return String.IsNullOrEmpty(fileDirectory) ? String.Empty : EncryptDecrypt.Decrypt(Path.Combine(fileDirectory, ElsterTsr));
        }

        /// <summary>
        /// Opening without any password succeeds only on an unencrypted file, so success means "not
        /// encrypted" and returns false. Any failure, and a locked file, count as encrypted.
        /// Callers therefore never try to encrypt a file they cannot open.
        /// </summary>
        private static bool IsDatabaseEncrypted(string dbPathName)
        {
            try
            {
                if (FileUtils.IsFileLocked(dbPathName))
                {
                    return true;
                }

                var splitName = string.Format("{0}", dbPathName);
                var connection = new SQLiteConnection(string.Format("Data Source={0}", splitName));
                {
                    connection.DefaultTimeout = 3; // seconds
                    connection.Open();
                    connection.Close();
                }
                connection.Dispose();
            }
            catch (Exception)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Puts the deprecated password on a file that currently has none. ExecuteInitialize and
        /// TryRepairDatabaseAccess rely on this as the common starting state before UpdatePassword
        /// switches to the current key.
        /// </summary>
        private static void EncryptDatabaseWithDeprecatedPassword(string dbPathName)
        {
            try
            {
                var splitName = string.Format("{0}", dbPathName);
                var connection = new SQLiteConnection(string.Format("Data Source={0}", splitName));
                {
                    connection.Open();
                    connection.ChangePassword(DeprecatedPassword);
                    connection.Close();
                }
                connection.Dispose();
            }
            catch (SQLiteException ex)
            {
                throw new EntityTransactionAbortedException("SQLite-Fehler beim Zugriff auf die Datenbank: " + ex.Message);
            }
            catch (Exception ex)
            {
                throw new EntityTransactionAbortedException("Fehler beim Zugriff auf die Datenbank: " + ex.Message);
            }
        }

        /// <summary>
        /// Versucht die Verschluesselungsdatei zu reparieren. Erst muss die Datenbank wieder mit dem vorgaengigen Schluessel verschluesselt werden
        /// und dann in UpdatePassword mit dem Standard-Schluessel.
        /// </summary>
        /// <param name="targetPathFile"></param>
        /// <returns></returns>
        private static bool TryToRepairEncryptionFile(string targetPathFile)
        {
            // Replaces the thesaurus with the template from the program data directory. It returns
            // false instead of throwing, so the caller can raise its own "reinstall" error.
            try
            {
                // a source outside of the own Program files directory must be used as source
                var sourceRootPath = Path.Combine(ElsterDataPath, ElsTemplateTsr);
                if (!File.Exists(sourceRootPath))
                {
                    return false;
                }

                // Quelle und Ziel nicht gleich sein lassen
                if (sourceRootPath.Equals(targetPathFile))
                {
                    return false;
                } 

                // File.Copy without overwrite fails on an existing target, so the old file is
                // removed first.
                if (File.Exists(targetPathFile))
                {
                    File.Delete(targetPathFile);
                }

                File.Copy(sourceRootPath, targetPathFile);
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Adjust the namespace and the version number of RealData according to the requested namespace version.
        /// </summary>
        /// <param name="xmlDataOut">The XML data out.</param>
        /// <param name="namespaceVersion">The namespace version.</param>
        /// <returns></returns>
        private static String AdjustNamespaceAndVersion(String xmlDataOut, ElsterNamespaceVersion namespaceVersion)
        {
            if (String.IsNullOrEmpty(xmlDataOut))
            {
                return xmlDataOut;
            }

            var xDoc = XDocument.Parse(xmlDataOut);

            var realDataElements = xDoc.Descendants("RealData");
            
            foreach (var realData in realDataElements)
            {
                // Single() requires exactly one child element under every RealData. Zero or
                // several children throw InvalidOperationException to the caller.
                var doc = realData.Elements().Single().ToString();
                doc = (namespaceVersion == ElsterNamespaceVersion.V01)
                          ? SendingDataXmlOperations.AssureValidElsterNamespaceVersionV01(doc)
                          : SendingDataXmlOperations.AssureValidElsterNamespaceVersionV11(doc);

                // The e-balance namespace is adjusted for both requested versions, after the
                // version-specific step.
                doc = SendingDataXmlOperations.AssureValidEbalanceNamespace2016(doc);

                // ReplaceAll swaps only the children, so the RealData element itself and its
                // attributes stay as they were.
                realData.ReplaceAll(XElement.Parse(doc));
            }

            return xDoc.ToString();
        }
    }

} // namespace Tallatix.Elster.DataServer
