/*
 * Gives the rest of the program one object for reading and writing tax cases in a SQLite database,
 * plus a few helpers that read the ElsterInfo XML files. Most public methods check for disposal,
 * turn GUID and tag lists between GuidList XML and comma-separated text, and pass the work to the
 * DataTools instance held in Tools. Initialize, Initialize2 or Initialize(IProductInfo) must run
 * first. Through ExecInitialize they find the database and key file, copy templates when either is
 * missing, set the database to the password from Elster.dd, and attach the entity context to
 * Tools. The data path, application id and lock are static, so all instances share them;
 * initialisation and most writing methods lock, and the getters do not.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using LannetraComponentsElsterCrypt;
using VALVAVEL.Core.Diagnostics.LoggingV4;
using Lannetra.Components.GenerableTaskDialog;
using Valvavel.Core.Persistence;
using Valvavel.Core.Persistence.Runtime;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.Elster.DbUtilities;
using Lannetra.Components.ElsterInterfaces.V2;
using Lannetra.Components.ElsterInternals;
using Lannetra.Components.ElsterUtilities;
using static Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations;
using IProductInfo = Lannetra.Components.ElsterInterfaces.V2.IProductInfo;

namespace Lannetra.Components.Elster.DataServer
{
    /// <summary>
    /// Implements the classic IDataServer calls and the IDataServerNet calls. The IDataServerNet
    /// calls work only after Initialize(IProductInfo) has put a DataToolsNet into Tools.
    /// </summary>
    public class MagpieDataServer : IDataServer, IDisposable, IDataServerNet
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static, so this one lock covers every instance. Initialisation, SetParam and the writing
        /// methods take it; read methods and the scale-option changers do not.
        /// </summary>
        private static readonly object Mutex = new object();

        /// <summary>
        /// Password an unencrypted database is first encrypted with, before UpdatePassword re-keys
        /// it to the password read from Elster.dd. It is never the password the entity context
        /// opens the database with.
        /// </summary>
        private const string DeprecatedPassword = "<DEPRECATED_DB_PASSWORD>";
        /// <summary>
        /// Static and shared by all instances; set by SetParam(DataPath) or
        /// Initialize(IProductInfo). The path helpers fall back to ProAppDataPath when it is null
        /// or empty. GetActiveCompanyGuid and GetElsterRights use ?? and so replace only null.
        /// </summary>
        private static string _dataPath;
        /// <summary>
        /// Static; stored by SetParam(AppID) or Initialize(IProductInfo), passed on to
        /// Tools.SetAppId and returned by GetParam.
        /// </summary>
        private static string _appId;
        /// <summary>
        /// Does the real queries. It comes from the constructor, or is created on demand by
        /// ExecInitialize or SetParam, or is replaced by a DataToolsNet in
        /// Initialize(IProductInfo). Dispose disposes it and sets it to null, including an instance
        /// that was passed in.
        /// </summary>
        protected DataTools Tools;

        /// <summary>
        ///     Haupttitel der letzten Fehlermeldung.
        /// </summary>
        private string _errTitle;

        /// <summary>
        ///     Detailbeschreibung der letzten Fehlermeldung.
        /// </summary>
        private string _errDetails;

        /// <summary>
        /// Set once by Dispose. After that CheckIfObjectIsDisposed makes the guarded public methods
        /// throw ObjectDisposedException.
        /// </summary>
        private bool _disposed;

        /// <summary>
        ///     Dispose anything unmanaged
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only once, because a second call returns at once. Only the managed path (disposing
        /// true) disposes Tools and empties the print directory.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                if (Tools != null)
                {
                    Tools.Dispose();
                    Tools = null;
                }

                // Deletes every file in ElsterPrint, not only files made by this instance, so
                // print files left by earlier runs go too.
                CleanUpElsterPrintDirectory();
            }

            _disposed = true;
        }

        /// <summary>
        /// Removes only the files directly inside ElsterDataPath\ElsterPrint; subfolders and the
        /// folder itself stay. A file that cannot be deleted, for example one that is still open,
        /// is skipped so the rest are still tried.
        /// </summary>
        private static void CleanUpElsterPrintDirectory()
        {
            var pdfPath = Path.Combine(ElsterDbDeclarations.ElsterDataPath, "ElsterPrint");
            if (Directory.Exists(pdfPath))
            {
                var filesToDelete = Directory.GetFiles(pdfPath);
                foreach (var fileToDelete in filesToDelete)
                {
                    try
                    {
                        System.IO.File.Delete(fileToDelete);
                    }
                    catch (Exception)
                    {
                        //ignored
                    }
                }
            }
        }

        /// <summary>
        ///     Default constructor
        /// </summary>
        public MagpieDataServer()
        {
            // Leaves Tools null. ExecInitialize or SetParam creates a DataTools on first use.
            Log.Info(CultureInfo.CurrentCulture, "DataServer.Constructor: public DataServer()");
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="tools"> Datatools to use </param>
        public MagpieDataServer(DataTools tools)
        {
            // tools must not be null, because the next line dereferences it. It receives
            // HideProgressBar as it is now, which is still false in a fresh object; later changes
            // to the property do not reach this Tools.
            Log.Info(CultureInfo.CurrentCulture, "DataServer.Constructor: public DataServer(DataTools tools)");
            Tools = tools;
            Tools.HideProgressBar = HideProgressBar;
        }

        /// <summary>
        ///     Setzt die Datenbasis zurück
        /// </summary>
        public void Reset()
        {
            // Deletes every TaxDataEntity row in Tools' SQLite context, inside one transaction
            // scope. Tools must already be initialised. tx.Complete() is reached only after every
            // delete has run, so an exception midway leaves the scope uncompleted. No other entity
            // table is touched.
            using (new EntityContextScope(Tools.SqLiteEntityContext))
            {
                var accessor = new EntityAccessor<TaxDataEntity>();
                var entities = accessor.LoadEntities();
                using (var tx = new EntityTransactionScope())
                {
                    foreach (var entity in entities)
                    {
                        accessor.Delete(entity);
                    }

                    tx.Complete();
                }
            }
        }

        /// <summary>
        ///     Flag, ob der Status-Dialog während der Kommunikation angezeigt wird.
        /// </summary>
        public bool HideProgressBar { get; set; }

        /// <summary>
        ///     Liefert den Haupttitel der letzten aufgetretenen Fehlermeldung.
        /// </summary>
        /// <returns> letzter Fehler </returns>
        public string GetErrorTitle()
        {
            // _errTitle is written only by SetData, so this stays empty until SetData has run,
            // then reflects its last call.
            return _errTitle ?? string.Empty;
        }

        /// <summary>
        ///     Liefert die Detailbeschreibung der letzten aufgetretenen Fehlermeldung.
        /// </summary>
        /// <returns> letzte Fehlererklärung </returns>
        public string GetErrorDetails()
        {
            // Same as the title: filled only by SetData, so it describes the latest SetData call,
            // not the latest call of any method.
            return _errDetails ?? string.Empty;
        }

        /// <summary>
        ///     Returns paths of database and thesaurus and if necessary set paths to default paths
        /// </summary>
        /// <param name="dbFileName"></param>
        /// <param name="tsrFileName"></param>
        /// <returns></returns>
        private static Tuple<string, string> GetDbAndThesaurusPathName(string dbFileName, string tsrFileName)
        {
            // Picks the data root: the static _dataPath, or ProAppDataPath when it is null or
            // empty.
            var dataPath = string.IsNullOrEmpty(_dataPath)
                ? ElsterDbDeclarations.ProAppDataPath
                : _dataPath;

            // Resolves the database subdirectory under the root. If the helper returns null or
            // empty, the globally valid Elster database path is used instead.
            var localDbPath =
                FileUtils.GetValidElsterDatabaseSubdirectory(dataPath);

            if (string.IsNullOrEmpty(localDbPath))
                localDbPath = ElsterDatabasePath.ValidElsterDatabasePath();

            // Both files sit in the same folder, named by the arguments (ExecInitialize passes
            // Magpie.sdb and Elster.dd).
            var dbPathName = Path.Combine(localDbPath, dbFileName);
            var tsrPathName = Path.Combine(localDbPath, tsrFileName);

            // Default database path
            if (!string.IsNullOrEmpty(localDbPath) && !Directory.Exists(localDbPath))
            {
                // When the resolved folder does not exist yet, both files are looked for in
                // ElsterDataPath instead, and the database name is fixed to Magpie.sdb whatever
                // dbFileName says. Example: X\Elster missing gives ElsterDataPath\Magpie.sdb and
                // ElsterDataPath\Elster.dd.
                dbPathName = Path.Combine(ElsterDbDeclarations.ElsterDataPath, "Magpie.sdb");
                tsrPathName = Path.Combine(ElsterDbDeclarations.ElsterDataPath, tsrFileName);
            }

            // Only the folder of the chosen database is checked; the files themselves may be
            // missing. GetDirectoryName returns null for a root path, which raises E_INVALIDDIR
            // here.
            var path = Path.GetDirectoryName(dbPathName);

            if (path == null)
                throw new ElsterException("Der Datenpfad ist leer!", ElsterHresult.E_INVALIDDIR);

            if (!Directory.Exists(path))
                throw new ElsterException($"Der Datenpfad '{path}' existiert nicht!",
                    ElsterHresult.E_INVALIDDIR);

            // Item1 is the database path and Item2 the key-file path. ExecInitialize depends on
            // this order.
            return Tuple.Create(dbPathName, tsrPathName);
        }

        /// <summary>
        /// Creates the database subdirectory if needed and has Magpie.sdb and Elster.dd provided
        /// there from MagpieTemplate.sdb and ElsTemplate.dd in ElsterDataPath. Returns false if the
        /// data root is missing or either file cannot be assured, and ExecInitialize then throws
        /// E_INVALIDFILE.
        /// </summary>
        private static bool AssureExistingDatabaseAndThesaurus()
        {
            var dataPath = string.IsNullOrEmpty(_dataPath) 
                ? ElsterDbDeclarations.ProAppDataPath 
                : _dataPath;

            // A missing data root is never created here; only the subdirectory below an existing
            // root is.
            if (!Directory.Exists(dataPath))
                return false;

            dataPath = FileUtils.GetValidElsterDatabaseSubdirectory(dataPath);

            // dataPath now points at the subdirectory, and both files are placed there.
            if (!Directory.Exists(dataPath))
                Directory.CreateDirectory(dataPath);

            // The database comes first. The key file is attempted only if the database step
            // succeeds, so a failure here leaves Elster.dd untouched.
            var assured =
                FileUtils.AssureExistingFileInTargetPath(
                    ElsterDbDeclarations.ElsterDataPath, dataPath, "Magpie.sdb",
                    "MagpieTemplate.sdb");

            if (!assured)
            {
                // Alpha decontamination - customer needs a hint in some cases
                if (File.Exists(Path.Combine(ElsterDbDeclarations.ElsterDataPath, "Elster.sdb")))
                {
                    if (File.Exists(Path.Combine(ElsterDbDeclarations.ElsterDataPath,
                        "Elster._sdbDeprecated")))
                    {
                        // The hint dialog appears only when all three files (Elster.sdb,
                        // Elster._sdbDeprecated and dbuDone) are present in ElsterDataPath. It
                        // opens with Show, so it does not block, and the method returns false
                        // either way.
                        if (File.Exists(Path.Combine(ElsterDbDeclarations.ElsterDataPath,
                            "dbuDone")))
                        {
                            var oldDbDetectedDialog = new FoundOldDatabase();
                            oldDbDetectedDialog.Show();
                        }
                    }
                }

                return false;
            }

            // Elster.dd holds the data that GetPassword decrypts, so it must exist before any
            // password check can work.
            assured =
                FileUtils.AssureExistingFileInTargetPath(ElsterDbDeclarations.ElsterDataPath,
                    dataPath, "Elster.dd", "ElsTemplate.dd");

            if (!assured)
                return false;

            // Clears only the ReadOnly bit on the copied database and keeps its other attributes,
            // so the file can be opened for writing.
            var copiedDb = Path.Combine(dataPath, "Magpie.sdb");
            var fileAttributes = File.GetAttributes(copiedDb);
            File.SetAttributes(copiedDb,
              fileAttributes & ~(FileAttributes.ReadOnly));

            return true;
        }

        /// <summary>
        /// Guard called at the start of most public methods. The exception names the runtime type,
        /// so derived classes report their own name.
        /// </summary>
        protected void CheckIfObjectIsDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().ToString());
            }
        }

        /// <summary>
        ///     Remove old elstam records of records flagged deleted two months ago. 
        /// </summary>
        public void CleanupElstamRecords()
        {
            // Runs without the lock and without the disposal check. Any failure, including a null
            // Tools, is rethrown as ElsterException carrying only the original message text.
            try
            {
                Tools.CleanupElstamRecords();
            }
            catch (Exception ex)
            {
                throw new ElsterException(
                    $"Fehler beim Aufruf von CleanupElstamRecords:\n{ex.Message}", -2147220985);
            }
        }

        /// <summary>
        ///     Initialisiert den MagpieDataServer, wie es benötigt wird um den Haupt-Dialog
        ///     anzuzeigen. Konkret prüft die Methode vor allem die Existenz aller zu verwendenden
        ///     Datenbanken.
        /// </summary>
        /// <returns> true, wenn der Lauf fehlerfrei verlaufen ist </returns>
        public bool Initialize2()
        {
            // Follows the same steps as Initialize, but ExecInitialize also checks for the
            // database file and the cleanup passes are skipped. Unlike Initialize, every failure
            // reaches the caller as ElsterException.
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();

                try
                {
                    Log.Info(
                      CultureInfo.CurrentCulture,
                      "DataServer.Initialize2: Vor return ExecuteInitialize(true)");
                    // Returns false only when the first resolved database path still has no file
                    // after the copy step, and true once the context is attached.
                    return ExecuteInitialize(true);
                }
                catch (Exception ex)
                {
                    // Errors are turned into ElsterException with the error text only. The lock is
                    // released as the exception leaves the lock block.
                    throw new ElsterException(
                        $"Fehler beim Aufruf der Elster-Zentrale:\n{ex.Message}", -2147220985);
                }
            }
        }

        /// <summary>
        ///     Initialisiert den MagpieDataServer. Solle die Eingangsdatenbank nicht präsent sein,
        ///     so wird sie erzeugt (auf Grundlage der MagpieTemplate.sdb).
        /// </summary>
        public void Initialize()
        {
            // Exceptions are not passed on; they end in the message box below. A failed start
            // therefore gives callers no signal, and Tools may be left without a context.
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();

                try
                {
                    ExecuteInitialize();

                    // When the option suppresses cleanup, both cleanup passes are skipped. They
                    // run only after ExecInitialize has returned, since an exception from it jumps
                    // straight to the catch.
                    if (!Options.ActivateCleanupSupression)
                    {
                        Log.Info(
                          CultureInfo.CurrentCulture,
                          "DataServer.Initialize: Start CleanupDeprecatedElsterData");
                        Tools.CleanupDeprecatedElsterData();
                        Log.Info(
                          CultureInfo.CurrentCulture,
                          "DataServer.Initialize: End CleanupDeprecatedElsterData");

                        Log.Info(
                          CultureInfo.CurrentCulture,
                          "DataServer.Initialize: Start CleanupRecordsFromDb");
                        CleanupRecordsFromDb();
                        Log.Info(
                          CultureInfo.CurrentCulture,
                          "DataServer.Initialize: End CleanupRecordsFromDb");
                    }
                    else
                    {
                        Log.Info(
                              CultureInfo.CurrentCulture,
                              "DataServer.Initialize: Cleanup deactivated");
                    }

                }
                catch (Exception ex)
                {
                    // Shown while the static lock is held, so other threads calling locked methods
                    // wait until the box is closed.
                    MessageBox.Show(
                        $"Abgefangene Exception: Fehler beim Aufruf der Elster - Zentrale:\n{ex.Message}");
                }
            }
        }

        /// <summary>
        /// The steps must keep this order: resolve paths, make sure Tools exists, provide missing
        /// files, bring the database to the current password, and only then open the entity context
        /// with that password. Throws if the files cannot be provided or the embedded context
        /// resource is missing.
        /// </summary>
        private bool ExecuteInitialize(bool checkForMissingElsterDb = false)
        {
            var dbAndTsrPathName = GetDbAndThesaurusPathName("Magpie.sdb", "Elster.dd");
            var dbPathName = dbAndTsrPathName.Item1;

            // Creates Tools when the parameterless constructor was used and SetParam was never
            // called.
            if (Tools == null)
            {
                Tools = new DataTools { HideProgressBar = HideProgressBar };
            }

            // If either file is missing, both are provided and the database path is resolved
            // again. The subdirectory may only now exist, which moves the path from the
            // ElsterDataPath fallback to the subdirectory. Only Item1 is refreshed;
            // dbAndTsrPathName.Item2 keeps the first result.
            if (!File.Exists(dbAndTsrPathName.Item1) || !File.Exists(dbAndTsrPathName.Item2))
            {
                var assured = AssureExistingDatabaseAndThesaurus();

                if (!assured)
                {
                    throw new ElsterException("Die Datenbankdatei existiert nicht und kann auch nicht erzeugt werden!",
                        ElsterHresult.E_INVALIDFILE);
                }

                dbPathName = GetDbAndThesaurusPathName("Magpie.sdb", "Elster.dd").Item1;
            }

            // Initialize2's test uses the database path from the first resolution, not the
            // refreshed dbPathName.
            if (checkForMissingElsterDb)
            {
                if (!File.Exists(dbAndTsrPathName.Item1))
                {
                    return false;
                }
            }

            // Password migration in three steps. A database that opens without a password is first
            // encrypted with DeprecatedPassword. If the password from Elster.dd then fails,
            // UpdatePassword re-keys from DeprecatedPassword to it. If it still fails, the repair
            // routine gets a last attempt.
            if (!IsDatabaseEncrypted(dbPathName))
            {
                EncryptDatabaseWithDeprecatedPassword(dbPathName);
            }

            if (!CheckForCurrentPassword(dbPathName))
            {
                UpdatePassword(dbPathName, DeprecatedPassword);
            }

            // Reached only when neither the current password nor the re-key worked. The key-file
            // path passed is the first-resolved Item2.
            if (!CheckForCurrentPassword(dbPathName))
            {
                TryRepairDatabaseAccess(dbPathName, dbAndTsrPathName.Item2);
            }

            #region Initialisierung des Zugriffs auf die Datenbank

            // The entity mapping comes from a resource embedded in this assembly. If it is
            // missing, an ElsterException is thrown before any context is built.
            Stream xmlStream = Assembly.GetAssembly(typeof(MagpieDataServer))
                .GetManifestResourceStream(@"Lannetra.Components.Elster.DataServer.EntityContext.Magpie.context");
            var xmlDoc = new XmlDocument();
            if (xmlStream != null)
            {
                xmlDoc.Load(xmlStream);
            }
            else
            {
                throw new ElsterException(
                    "Die Resource 'Lannetra.Components.Elster.DataServer.EntityContext.Magpie.context' existiert nicht!",
                    -2147220989);
            }
            var contexts = PersistenceKernel.Instance.GetService<IContextManager>()
                .CreateDetachedEntityContexts(xmlDoc);
            // Detached contexts are created from the XML and the one named Magpie is taken. Its
            // SQLite provider gets the database path and the password decrypted from Elster.dd,
            // the same password the checks above opened the database with.
            var context = contexts["Magpie"];
            var provider = context.GetProviderInstance("SQLite");
            // Set db file name
            provider[DatabaseParameter.Database] = dbPathName;
            // Retrieve decrypted password
            provider[DatabaseParameter.Password] = GetPassword(dbPathName);

            #endregion

            // From here on Tools can query. Every data method depends on this context, and it is
            // set again on each initialisation.
            Tools.SqLiteEntityContext = context;
            return true;
        }

        /// <summary>
        /// Two one-off cleanups run on flag files. ElsterInfoFlag.txt removes LstA and LstB tax
        /// cases that have no company GUID; ElsterInfoBhFlag.txt does the same for UstVa, UstDv,
        /// UstE and EueR. A whitespace-only _dataPath also falls back to ProAppDataPath here.
        /// </summary>
        private void CleanupRecordsFromDb()
        {
            var path = FileUtils.GetValidElsterDatabaseSubdirectory(
                string.IsNullOrWhiteSpace(_dataPath) ? ElsterDbDeclarations.ProAppDataPath : _dataPath);
            var checkFile = Path.Combine(path, "ElsterInfoFlag.txt");
            if (File.Exists(checkFile))
            {
                Log.Info(CultureInfo.CurrentCulture,
                  "DataServer.CleanupRecordsFromDb: Start Delete LoGe orphan tax cases");
                Tools.DeleteTaxCasesWithTaxTypeAndNoCompanyGuid(TaxType.LstA);
                Tools.DeleteTaxCasesWithTaxTypeAndNoCompanyGuid(TaxType.LstB);
                Log.Info(CultureInfo.CurrentCulture,
                  "DataServer.CleanupRecordsFromDb: End Delete LoGe orphan tax cases");

                // The flag is deleted only after both deletions succeed. If one throws, the flag
                // stays and the pass runs again at the next Initialize.
                File.Delete(checkFile);
            }

            checkFile = Path.Combine(path, "ElsterInfoBhFlag.txt");
            if (File.Exists(checkFile))
            {
                Log.Info(CultureInfo.CurrentCulture,
                  "DataServer.CleanupRecordsFromDb: Start Delete BuHa orphan tax cases");
                Tools.DeleteTaxCasesWithTaxTypeAndNoCompanyGuid(TaxType.UstVa);
                Tools.DeleteTaxCasesWithTaxTypeAndNoCompanyGuid(TaxType.UstDv);
                Tools.DeleteTaxCasesWithTaxTypeAndNoCompanyGuid(TaxType.UstE);
                Tools.DeleteTaxCasesWithTaxTypeAndNoCompanyGuid(TaxType.EueR);
                Log.Info(CultureInfo.CurrentCulture,
                  "DataServer.CleanupRecordsFromDb: End Delete BuHa orphan tax cases");

                File.Delete(checkFile);
            }
        }

        /// <summary>
        ///     Sets data in the log. What part of the data is set by the given action parameter. When
        ///     add data in the log, a guid is generated. The guids are passed by list in a context
        ///     comma.
        /// </summary>
        /// <param name="action"> DataProviderActionType: e.g. SetTaxData. </param>
        /// <param name="guidListIn"> List of guids. </param>
        /// <param name="guidListOut"> List of guids. </param>
        /// <param name="tagList"> List of tags in csv designating the fields in the xml. </param>
        /// <param name="xmlData"> Data to set. </param>
        /// <param name="errCode"> Error code. </param>
        /// <param name="errorText"> Text if error occured. </param>
        public void SetData(DataProviderActionType action, string guidListIn, out string guidListOut,
            string tagList, string xmlData, out ErrorCode errCode, out string errorText)
        {
            // The lock covers validation, the Tools call and the error-field updates, so SetData
            // calls from different instances never overlap.
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();

                guidListOut = string.Empty;
                errCode = ErrorCode.NoError;
                errorText = string.Empty;

                // The removal action needs no payload. Every other action needs non-empty XML that
                // parses, checked by loading it into a throwaway document; failures throw rather
                // than set errCode.
                if (action != DataProviderActionType.ActionSetDataRemTaxData)
                {
                    if (string.IsNullOrEmpty(xmlData))
                    {
                        throw new ElsterException("Der zu speichernde Datensatz ist leer!",
                            -2147220988);
                    }

                    try
                    {
                        var tempDoc = new XmlDocument();
                        tempDoc.LoadXml(xmlData);
                    }
                    catch (Exception ex)
                    {
                        throw new ElsterException(
                            $"Ungültiges Datenformat: {ex.Message}",
                            ElsterHresult.E_INVALIDDATA);
                    }
                }

                // guidListIn is given as GuidList/GUID XML and flattened to a comma list, so two
                // GUID elements a and b become "a,b". Tools may change listIn by ref, and
                // guidListOut is built from listIn after that call.
                var listIn = XmlUtils.BuildCsListFromXmlString(guidListIn, "GuidList/GUID", ",");
                var listOut = string.Empty;

                var title = string.Empty;
                var details = string.Empty;

                Tools.ExecSetData(action, guidListIn, ref listIn, tagList, xmlData, ref listOut, ref errCode,
                    ref title, ref errorText, ref details);

                // These overwrite the previous call's title and details, even with empty strings.
                // errorText goes straight back to the caller.
                _errTitle = title;
                _errDetails = details;

                guidListOut = XmlUtils.BuildXmlStringFromCsList(listIn, "GUID", "GuidList");
            }
        }

        public void SetStatus(string guidList, StatusIDs status, string deliveredDateTime, out ErrorCode errCode,
            out string errorText)
        {
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();

                errCode = ErrorCode.NoError;
                errorText = string.Empty;

                // Validation reports InvalidParameter and returns instead of throwing. The checks
                // run in this order, so only the first problem is reported; a Default status
                // counts as no status.
                if (string.IsNullOrEmpty(guidList))
                {
                    errCode = ErrorCode.InvalidParameter;
                    errorText =
                        "Der Status konnte nicht geschrieben werden, weil keine Guid zur Identifikation des Steuerdatenfalls übergeben wurde. ";
                    return;
                }

                if (string.IsNullOrEmpty(deliveredDateTime))
                {
                    errCode = ErrorCode.InvalidParameter;
                    errorText =
                        "Der Status konnte nicht geschrieben werden, weil kein Zeitstempel für die Statusänderung übergeben wurde. ";
                    return;
                }

                if (status == StatusIDs.Default)
                {
                    errCode = ErrorCode.InvalidParameter;
                    errorText =
                        "Der Status konnte nicht geschrieben werden, weil kein expliziter Status übergeben wurde. ";
                    return;
                }

                // guidList is passed to Tools as given, not flattened from GuidList XML as SetData
                // does.
                Tools.ExecSetStatus(guidList, status, deliveredDateTime, ref errCode, ref errorText);
            }
        }


        /// <summary>
        ///     Für die Anzeige der Daten des NoCompanyDialog sind die Daten des empfangsberechtigten
        ///     laut Status Response zu übernehemn. Dazu wird hier die Kopie der Daten angestoßen. 
        /// </summary>
        /// <param name="guidList"> Guid of tax case to copy </param>
        public void CopyDataDelivererToTaxCase(string guidList)
        {
            // Passes guidList through unchanged while holding the lock.
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();

                Tools.ExecCopyDataDelivererToTaxCase(guidList);
            }
        }
        public void SetResultEntry(string guidList, string resultEntry, string creator, string logType,
            out ErrorCode errCode, out string errorText)
        {
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();

                errCode = ErrorCode.NoError;
                errorText = string.Empty;

                // An empty GUID or an empty entry returns NoError without writing anything.
                // creator and logType may be empty.
                if (string.IsNullOrEmpty(guidList) || string.IsNullOrEmpty(resultEntry))
                {
                    return;
                }

                Tools.ExecSetResultEntry(guidList, resultEntry, creator, logType, ref errCode, ref errorText);
            }
        }

        public void SetSingleTaxDataField(string guidList, string fieldName, string value, out ErrorCode errCode,
            out string errorText)
        {
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();

                errCode = ErrorCode.NoError;
                errorText = string.Empty;

                // Only the GUID and field name must be present. value may be empty, so a field can
                // be set to an empty string.
                if (string.IsNullOrEmpty(guidList) || string.IsNullOrEmpty(fieldName))
                {
                    return;
                }

                Tools.ExecSetSingleTaxDataField(guidList, fieldName, value, ref errCode, ref errorText);
            }
        }

        /// <summary>
        ///     Gets current sendlist and writes it to ElsterInfo.xml. 
        /// </summary>
        /// <param name="guidList"> The guid list of the current send case. </param>
        public void SetListOfSendCases(string guidList)
        {
            // Passes guidList unchanged to Tools while holding the lock.
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();

                Tools.ExecSetListOfSendCases(guidList);
            }
        }

        public void GetData(DataProviderActionType action, string guidListIn, out string guidListOut,
            string tagList, out string xmlDataOut)
        {
            // Uses namespace version V01. It only matters for ActionGetDataFromTaxData, which is
            // the only action whose output gets adjusted.
            GetData(action, guidListIn, out guidListOut, tagList, out xmlDataOut, ElsterNamespaceVersion.V01);
        }

        /// <summary>
        ///     Liste mit wichtigen Datenfeldern für anstehende Datenabholungen für die
        ///     Handsumsatzsteuervoranmeldung abholen. 
        /// </summary>
        /// <returns> Gibt die Liste der gefundenen Datenfelder zurück </returns>
        public IList<ProminentTaxDataFieldsQueryEntity> GetProminentTaxDataFieldList()
        {
            // Read methods like this one take no lock and rely on Tools already having a context.
            CheckIfObjectIsDisposed();

            return Tools.ExecGetProminentDataFieldList();
        }

        /// <summary>
        ///     Iterator on all TaxDataOutbox entries.
        /// </summary>
        /// <returns>Collection of queryy result</returns>
        public IEnumerable<ProminentTaxDataFieldsQueryEntity> GetProminentTaxDataOutboxFieldList()
        {
            CheckIfObjectIsDisposed();

            // Pass-through query with the disposal check and no lock; the result type is whatever
            // Tools returns.
            return Tools.ExecGetProminentOutboxDataFieldList();
        }

        /// <summary>
        ///     Sends iterator to get report list on all datasets in history table for a specific tax
        ///     type, including company link
        /// </summary>
        /// <returns>Collection of queryy result</returns>
        public IEnumerable<ProminentTaxDataFieldsQueryEntity> GetProminentTaxDataHistoryFieldList()
        {
            CheckIfObjectIsDisposed();

            // Same pattern for the history table without a time filter.
            return Tools.ExecGetProminentHistoryDataFieldList();
        }

        /// <summary>
        ///     Sends iterator to get report list on all datasets in history table for a specific tax
        ///     type, including company link and specific time span.
        /// </summary>
        /// <param name="startTime"> Start date of time span. </param>
        /// <param name="endTime"> End date of time span. </param>
        /// <returns>Collection of queryy result</returns>
        public IEnumerable<ProminentTaxDataFieldsQueryEntity>
            GetProminentTaxDataHistoryFieldListForTimeSpan(DateTime startTime, DateTime endTime)
        {
            CheckIfObjectIsDisposed();

            // The start and end times are passed unchanged; Tools decides whether the bounds are
            // inclusive.
            return Tools.ExecGetProminentHistoryDataFieldListForTimeSpan(startTime, endTime);
        }

        /// <summary>
        ///     Sends iterator to get report list on all datasets in history table for a specific tax
        ///     type, including company link and specific years (from...to).
        /// </summary>
        /// <param name="startYear"> Start of years span. </param>
        /// <param name="endYear"> End of years span. </param>
        /// <returns>Collection of queryy result</returns>
        public IEnumerable<ProminentTaxDataFieldsQueryEntity>
            GetProminentTaxDataHistoryFieldListForYearSpan(int startYear, int endYear)
        {
            CheckIfObjectIsDisposed();

            // The year bounds are passed unchanged to Tools.
            return Tools.ExecGetProminentHistoryDataFieldListForYearSpan(startYear, endYear);
        }

        /// <summary>
        ///     Get all tax cases with one year old status date
        /// </summary>
        /// <returns> Number of tax cases </returns>
        public int GetTaxDataCountOneYearAgo()
        {
            CheckIfObjectIsDisposed();

            // true selects only the tax cases whose status date is a year old. GetTaxDataCount
            // passes false and counts all of them.
            return Tools.ExecGetTaxDataCount(true);
        }

        /// <summary>
        ///     Returns data found.
        /// </summary>
        /// <param name="taxType"> Tax Type. </param>
        /// <param name="year"> Year. </param>
        /// <param name="code"> Tax period code. </param>
        /// <param name="fedTaxNr"> Steurernummer (full 13 digits format). </param>
        /// <param name="taxIdentNr"> Steuer-ID. </param>
        /// <param name="xmlData"> Data. </param>
        /// <param name="xmlProtocol"> Protocol. </param>
        public void GetTaxCase(TaxType taxType, int year, int code, string fedTaxNr, string taxIdentNr,
            out string xmlData, out string xmlProtocol)
        {
            CheckIfObjectIsDisposed();

            // Requests that cannot identify a case return empty strings instead of querying:
            // unknown type or EstE, a year before 2006, period code 0, or neither tax
            // number nor tax ID given.
            if (taxType == TaxType.Default || taxType == TaxType.EstE || year < 2006 || code == 0 ||
                (string.IsNullOrEmpty(fedTaxNr) && string.IsNullOrEmpty(taxIdentNr)))
            {
                xmlData = string.Empty;
                xmlProtocol = string.Empty;
                return;
            }

            // Reached only when the guard passes; one of the two identifiers may still be empty
            // and goes to Tools as given.
            Tools.ExecGetTaxCase(taxType, year, code, fedTaxNr, taxIdentNr, out xmlData,
                out xmlProtocol);
        }

        /// <summary>
        ///     Finds tax case's guid by tax type, year, period code, federel tax number and tax
        ///     identification number.
        /// </summary>
        /// <param name="taxType"> Tax Type. </param>
        /// <param name="year"> Year. </param>
        /// <param name="code"> Tax period code. </param>
        /// <param name="fedTaxNr"> Steurernummer (full 13 digits format). </param>
        /// <param name="taxIdentNr"> Steuer-ID. </param>
        /// <param name="guidOut"> Guid of tax case. </param>
        public void GetTaxCaseGuidFromDistinctIdentifiers(TaxType taxType, int year, int code,
            string fedTaxNr, string taxIdentNr, out string guidOut)
        {
            CheckIfObjectIsDisposed();

            // Same guard as GetTaxCase. A rejected request yields an empty GUID without a query;
            // for example year 2005 or period code 0 both return empty.
            if (taxType == TaxType.Default || taxType == TaxType.EstE || year < 2006 || code == 0 ||
                (string.IsNullOrEmpty(fedTaxNr) && string.IsNullOrEmpty(taxIdentNr)))
            {
                guidOut = string.Empty;
                return;
            }

            Tools.ExecGetTaxCaseGuidFromDistinctIdentifiers(taxType, year, code, fedTaxNr,
                taxIdentNr, out guidOut);
        }

        /// <summary>
        ///     Returns status of tax case and correspondent label text.
        /// </summary>
        /// <param name="guid"> Guid of tax case. </param>
        /// <param name="status"> Tax case status. </param>
        /// <param name="statusText"> Text of tax case status.</param>
        public void GetStatus(string guid, out StatusIDs status, out string statusText)
        {
            CheckIfObjectIsDisposed();

            status = StatusIDs.Default;
            statusText = string.Empty;

            // guid is expected as GuidList XML and flattened to a comma list. If Tools leaves the
            // refs alone, status stays Default and the text stays empty.
            var uuid = XmlUtils.BuildCsListFromXmlString(guid, "GuidList/GUID", ",");

            Tools.ExecGetStatus(uuid, ref status, ref statusText);
        }

        /// <summary>
        ///     Returns status, status text, tax type, tax type text and guid of tax case from
        ///     transfer ticket.
        /// </summary>
        /// <param name="transferTicket"> Transfer ticket of tax case dataset in the log. </param>
        /// <param name="status"> Tax case status. </param>
        /// <param name="statusText"> Text of tax case status.</param>
        /// <param name="taxType"> Tax Type of tax case. </param>
        /// <param name="taxTypeText">Text of tax case type. </param>
        /// <param name="guid"> The tax data guid. </param>
        public void GetStatusTaxTypeGuidFromTransferTicket(string transferTicket, out StatusIDs status,
            out string statusText, out TaxType taxType, out string taxTypeText, out string guid)
        {
            CheckIfObjectIsDisposed();

            // No defaults are set here; every out value comes from Tools.
            Tools.ExecGetStatusTaxTypeGuidFromTransferTicket(transferTicket, out status, out statusText,
                out taxType, out taxTypeText, out guid);
        }

        public void GetResultEntry(string guid, string creator, string logType, out string value)
        {
            CheckIfObjectIsDisposed();

            value = string.Empty;

            // The guid is flattened from GuidList XML as in GetStatus. value stays empty if
            // nothing matches and Tools does not set it.
            var uuid = XmlUtils.BuildCsListFromXmlString(guid, "GuidList/GUID", ",");

            Tools.ExecGetResultEntry(uuid, creator, logType, ref value);
        }

        public void GetTaxType(string guid, out TaxType taxType, out string value)
        {
            CheckIfObjectIsDisposed();

            taxType = TaxType.Default;
            value = string.Empty;

            // Unlike GetStatus, the guid goes to Tools raw, without flattening from XML.
            Tools.ExecGetTaxType(guid, ref taxType, ref value);
        }

        /// <summary>
        ///     Liefert die Steuerdatenart eines Steuerdatenfalls <taxData />. Die Steuerdatenart
        ///     wird ermittelt aus der UStVA (URN=/00/,NSID=/UStVA/,Typnamen=/UStVA_68/) bzw. der ZM
        ///     (URN=//NSID=/ZusammenfassendeMeldung/,Typnamen=/ZM_57/). 
        /// </summary>
        /// <param name="taxData"> DOM-Element <taxData /> mit den Steuerdaten. </param>
        /// <param name="taxType"> Art der Steuerdaten (Legacy).</param>
        /// <param name="value"> Name der Steuerdatenart, wie sie in ElsterInfo.xml angelegt wird. </param>
        public void GetTaxTypeFromTaxDataNode(XmlNode taxData, out TaxType taxType, out string value)
        {
            CheckIfObjectIsDisposed();

            taxType = TaxType.Default;
            value = string.Empty;

            // Defaults are Default and empty, and stay so if Tools cannot identify the node.
            Tools.ExecGetTaxTypeFromTaxDataNode(taxData, ref taxType, ref value);
        }

        public void GetTaxCaseIdentifierFieldsOfTaxData(XmlNode node, out string firma1, out string taxType,
            out string taxNr, out string taxId, out int year, out int code, out bool isTest,
            out bool isRepetition, out bool isCorrection)
        {
            CheckIfObjectIsDisposed();

            // year and code start at -1, so a caller can tell "not found" from a real value if
            // Tools leaves them; the boolean flags start false.
            firma1 = string.Empty;
            taxType = string.Empty;
            taxNr = string.Empty;
            taxId = string.Empty;
            year = -1;
            code = -1;
            isTest = false;
            isRepetition = false;
            isCorrection = false;

            Tools.ExecGetTaxCaseIdentifierFieldsOfTaxData(node, ref firma1, ref taxType, ref taxNr, ref taxId, ref year,
                ref code, ref isTest, ref isRepetition, ref isCorrection, true);
        }

        public void GetTaxCaseIdentifierFieldsOfTaxDataString(string xmlDocStr, out string firma1,
            out string taxType, out string taxNr, out string taxId, out int year, out int code)
        {
            // Needs neither Tools nor the database and has no disposal check. Malformed XML throws
            // XmlException from LoadXml. taxType is the ElsterTaxType enum name, or null when the
            // value has no named member.
            var document = new XmlDocument();
            document.LoadXml(xmlDocStr);

            var identifier = new TaxTypeIdent().GetTaxCaseIdentifierFieldsOfTaxData(document);

            firma1 = identifier.CompanyName;
            taxType = Enum.GetName(typeof(ElsterTaxType), identifier.ElsterTaxType);
            taxNr = identifier.TaxNr;
            taxId = identifier.TaxId;
            year = identifier.Year;
            code = identifier.Code;
        }

        public void GetVersion(out string version)
        {
            CheckIfObjectIsDisposed();

            // Version text comes straight from Tools.
            Tools.GetProviderVersion(out version);
        }

        public void GetTaxCaseVersion(string guid, out string version)
        {
            CheckIfObjectIsDisposed();

            throw new ElsterException(
                "Diese Funktion ist nicht implementiert!",
                ElsterHresult.E_NOTIMPLEMENTED);
        }

        public void GetGuidList(out string guidListOut)
        {
            CheckIfObjectIsDisposed();

            // The list is returned in whatever form Tools produces, without the GuidList XML
            // wrapping the filtered variants below apply.
            guidListOut = string.Empty;

            Tools.ExecGetGuidList(ref guidListOut);
        }

        public void GetGuidListWithStatus(StatusIDs status, out string guidListOut, out int nrOfItems)
        {
            CheckIfObjectIsDisposed();

            // Tools returns a comma list and a count. The list is wrapped back into GuidList XML
            // with one GUID element per entry.
            nrOfItems = 0;

            var listOut = string.Empty;

            Tools.ExecGetGuidListWithStatus(status, ref listOut, ref nrOfItems);

            guidListOut = XmlUtils.BuildXmlStringFromCsList(listOut, "GUID", "GuidList");
        }

        public void GetGuidListWithTaxType(TaxType taxType, string companyId, out string guidListOut, out int nrOfItems)
        {
            CheckIfObjectIsDisposed();

            // The count starts at 0 so it is defined even if Tools does not change it.
            nrOfItems = 0;

            var listOut = string.Empty;

            Tools.ExecGetGuidListWithTaxType(taxType, companyId, ref listOut, ref nrOfItems);

            guidListOut = XmlUtils.BuildXmlStringFromCsList(listOut, "GUID", "GuidList");
        }

        public void GetGuidListWithTaxTypeAndCompanyGuid(TaxType taxType, Guid companyGuid, out string guidListOut,
            out int nrOfItems)
        {
            CheckIfObjectIsDisposed();

            // Here Tools uses out parameters, so it must set both values itself.
            var listOut = string.Empty;

            Tools.ExecGetGuidListWithTaxTypeAndCompanyGuid(taxType, companyGuid, out listOut, out nrOfItems);

            guidListOut = XmlUtils.BuildXmlStringFromCsList(listOut, "GUID", "GuidList");
        }

        public void GetGuidListWithStatusAndCompanyGuid(StatusIDs status, Guid companyGuid, out string guidListOut,
            out int nrOfItems)
        {
            CheckIfObjectIsDisposed();

            // Same conversion as the other list queries: a comma list from Tools becomes GuidList
            // XML.
            var listOut = string.Empty;

            Tools.ExecGetGuidListWithStatusAndCompanyGuid(status, companyGuid, out listOut, out nrOfItems);

            guidListOut = XmlUtils.BuildXmlStringFromCsList(listOut, "GUID", "GuidList");
        }

        public void GetAndCheckCompanyGuidListWithTaxType(TaxType taxType, string fileElsterInfo,
            string flagElsterInfo, out bool existsCheckFile, out string companyGuidListOut,
            out int countOfTaxCaseOrphans)
        {
            CheckIfObjectIsDisposed();

            // Defaults stand for "no check file, no companies, no orphans" when Tools leaves the
            // refs unchanged.
            companyGuidListOut = string.Empty;
            countOfTaxCaseOrphans = 0;
            existsCheckFile = false;

            Tools.ExecGetAndCheckCompanyGuidListWithTaxType(taxType, fileElsterInfo, flagElsterInfo,
                ref existsCheckFile, ref companyGuidListOut, ref countOfTaxCaseOrphans);
        }

        public void GetGuidListWithStatusAndTaxType(StatusIDs status, TaxType taxType, string companyId,
            out string guidListOut, out int nrOfItems)
        {
            CheckIfObjectIsDisposed();

            // Tools filters by status, tax type and company id together.
            nrOfItems = 0;

            var listOut = string.Empty;

            Tools.ExecGetGuidListWithStatusAndTaxType(status, taxType, companyId, ref listOut, ref nrOfItems);

            guidListOut = XmlUtils.BuildXmlStringFromCsList(listOut, "GUID", "GuidList");
        }
        public void GetGuidListWithTaxTypeElderOrEqualYear(TaxType taxType, int year, out string guidListOut, out int nrOfItems)
        {
            CheckIfObjectIsDisposed();

            // Tools receives the year as the upper bound, matching the "elder or equal" name.
            nrOfItems = 0;

            var listOut = string.Empty;

            Tools.ExecGetGuidListWithTaxTypeElderOrEqualYear(taxType, year, out listOut, out nrOfItems);

            guidListOut = XmlUtils.BuildXmlStringFromCsList(listOut, "GUID", "GuidList");
        }

        public void GetGuidListWithCompanyGuidAndTaxTypeAndYearAndCode(string companyGuid, TaxType taxType, int year, int code,
            out string guidListOut)
        {
            CheckIfObjectIsDisposed();

            // Tools fills a comma list by ref, which is returned as GuidList XML.
            var listOut = string.Empty;

            Tools.ExecGetGuidListWithCompanyAndTaxTypeAndYearAndCode(companyGuid, taxType, year, code, ref listOut);

            guidListOut = XmlUtils.BuildXmlStringFromCsList(listOut, "GUID", "GuidList");
        }

        /// <summary>
        /// This method and the three below skip the disposal check, so they need a live Tools.
        /// </summary>
        public void GetTaxCaseIdsOfTaxCertificates(string companyId, DateTime payrollDate, out string ids,
            out int count)
        {
            // Get all tax cases (guids) for given comapny and Lsta type
            var idList = string.Empty;
            // Always queries TaxType.LstA, whatever the caller's context.
            Tools.GetTaxCaseIds(TaxType.LstA, companyId, payrollDate, out idList, out count);

            // Convert result into proferred xml format
            ids = XmlUtils.BuildXmlStringFromCsList(idList, "GUID", "GuidList");
        }

        public void GetTaxCaseIdsOfTaxCertificatesByTaxAssessementDate(string companyGuid, TaxType taxType,
            DateTime taxAssessementDate, out string ids, out int count)
        {
            // Get all tax cases (guids) for given comapny and tax type
            var idList = string.Empty;
            // Same flow as above, but filtered by the assessment date and with the caller's tax
            // type.
            Tools.GetTaxCaseIdsByTaxAssessementDate(taxType, companyGuid, taxAssessementDate, out idList,
                out count);

            // Convert result into proferred xml format
            ids = XmlUtils.BuildXmlStringFromCsList(idList, "GUID", "GuidList");
        }

        public void GetTaxCaseIdsOfTaxCertificatesByTaxAssessementEndDate(string companyGuid, TaxType taxType,
            DateTime taxAssessementEndDate, out string ids, out int count)
        {
            // Get all tax cases (guids) for given comapny and tax type
            var idList = string.Empty;
            // Filters by the end of the assessment period and otherwise matches the method above.
            Tools.GetTaxCaseIdsByTaxAssessementEndDate(taxType, companyGuid, taxAssessementEndDate, out idList,
                out count);

            // Convert result into proferred xml format
            ids = XmlUtils.BuildXmlStringFromCsList(idList, "GUID", "GuidList");
        }

        public void GetTaxCaseIdsOfTaxCertificatesByPayrollDate(string companyGuid, TaxType taxType, DateTime payrollDate, out string ids, out int count)
        {
            // Get all tax cases (guids) for given comapny and tax type
            var idList = string.Empty;
            // Filters by payroll date with the caller's tax type, unlike
            // GetTaxCaseIdsOfTaxCertificates, which always uses LstA.
            Tools.GetTaxCaseIdsByPayrollDate(taxType, companyGuid, payrollDate, out idList, out count);

            // Convert result into proferred xml format
            ids = XmlUtils.BuildXmlStringFromCsList(idList, "GUID", "GuidList");
        }

        public void GetField(string guid, string fieldName, out string value)
        {
            CheckIfObjectIsDisposed();

            value = string.Empty;

            // value stays empty when Tools finds no field.
            Tools.ExecGetField(guid, fieldName, ref value);
        }

        public Guid GetLatestSendedTaxCase(TaxType taxType, Guid company)
        {
            CheckIfObjectIsDisposed();

            // Guid.Empty means no company filter: the latest sent case of that tax type over all
            // companies is returned.
            if (company != Guid.Empty)
            {
                return Tools.ExecGetGuidOfLatestSendedTaxCaseWithTaxTypeAndCompanyGuid(taxType, company);
            }
            return Tools.ExecGetGuidOfLatestSendedTaxCaseWithTaxType(taxType);
        }

        public void SetParam(ParamIdentifier identifier, string value, out ErrorCode errCode,
            out string errorText)
        {
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();

                // Creates Tools when needed so that parameters can be set before any Initialize.
                // ExecInitialize then reuses this instance.
                if (Tools == null)
                {
                    Tools = new DataTools { HideProgressBar = HideProgressBar };
                }

                errCode = ErrorCode.NoError;
                errorText = string.Empty;

                switch (identifier)
                {
                    case ParamIdentifier.AppID:
                        {
                            // Stored statically, so later instances and GetParam see it as well.
                            _appId = value;
                            Tools.SetAppId(_appId);
                            break;
                        }
                    case ParamIdentifier.DataPath:
                        {
                            // The path is stored for later path resolution. An open entity context
                            // keeps its database file until the next initialisation.
                            _dataPath = value;
                            Tools.SetDataPath(_dataPath);
                            break;
                        }

                // Unknown identifiers are reported through errCode and errorText, not thrown.
                default:
                        {
                            errCode = ErrorCode.InvalidParameter;
                            errorText = string.Format(CultureInfo.InvariantCulture,
                                "Param identifier {0} unknown", identifier.ToString());
                            break;
                        }
                }
            }
        }

        public void GetParam(ParamIdentifier identifier, string value, out string result)
        {
            CheckIfObjectIsDisposed();

            // result stays empty when the parameter is unset or unknown; those cases only write a
            // Trace line.
            result = string.Empty;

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
                        break;
                    }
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
                        break;
                    }
                default:
                    {
                        Trace.WriteLine("Param identifier unknown");
                        break;
                    }
            }
        }

        public void TestConnection()
        {
            CheckIfObjectIsDisposed();

            // Loads every TaxDataEntity only to prove that the context works, then clears the
            // list. A failure is thrown by the persistence layer itself.
            using (new EntityContextScope(Tools.SqLiteEntityContext))
            {
                var entities = new EntityAccessor<TaxDataEntity>().LoadEntities();
                entities.Clear();
            }
        }

        /// <summary>
        ///     Get federal tax number from classic tax number based on given federal state
        /// </summary>
        /// <param name="classicTaxNr"> Classic tax number </param>
        /// <param name="bundesLandId"> Id of federal state </param>
        /// <param name="federalTaxNr"> Federal tax number </param>
        public void GetFederalTaxNr(string classicTaxNr, long bundesLandId, out string federalTaxNr)
        {
            CheckIfObjectIsDisposed();

            // Static helper that converts the number without touching the database.
            federalTaxNr = DataTools.GetFederalTaxNr(classicTaxNr, bundesLandId);
        }

        public void IsTaxCaseOfGivenCompanyTaxTypeStatusAvailable(string companyGuid, TaxType taxType,
            StatusIDs status, out string guidListOut, out int nrOfItems)
        {
            CheckIfObjectIsDisposed();

            // Both out values come straight from Tools.
            Tools.ExecIsTaxCaseOfGivenCompanyTaxTypeStatusAvailable(companyGuid, taxType, status, out guidListOut,
                out nrOfItems);
        }

        public void GetTaxCasesOfGivenCompanyTaxTypeSinceDate(string companyGuid, TaxType taxType, int year,
            int code, out string xmlData)
        {
            CheckIfObjectIsDisposed();

            xmlData = string.Empty;
            // xmlData starts empty in case Tools finds nothing.
            Tools.ExecGetTaxCasesOfGivenCompanyTaxTypeSinceDate(companyGuid, taxType, year, code, ref xmlData);
        }

        //! SQLITE COMPABILITY FUNCTIONS ******************************************

        public IList<CertificatesEntity> GetCertificateList()
        {
            // These compatibility methods skip the disposal check and the lock, and simply pass on
            // Tools' results.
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

        public IEntityContext GetEntityContextScope()
        {
            // Returns the context attached by ExecInitialize, or null before initialisation.
            return Tools.SqLiteEntityContext;
        }

        public void RemoveSingleTaxDataCase(string guid, out ErrorCode errCode, out string errorText)
        {
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();

                errCode = ErrorCode.NoError;
                errorText = string.Empty;

                // Removal runs under the lock, and the error outputs start as NoError and empty.
                Tools.ExecRemoveSingleTaxDataCase(guid, ref errCode, ref errorText);
            }
        }

        public void SetScaleOption(ScaleOption scaleOption, bool resetOption, out ErrorCode errCode, out string errorText)
        {
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();

                errCode = ErrorCode.NoError;
                errorText = string.Empty;

                // Runs under the lock, and errors come back through the refs.
                Tools.ExecSetScaleOption(scaleOption, resetOption, ref errCode, ref errorText);
            }
        }

        public void GetActiveCompanyGuid(TaxType taxType, out string guid, out ErrorCode errCode,
            out string errorText)
        {
            // Gets the active company guid for the given tax type.
            //  Returns empty string and sets errText when file or node with additional information 
            //  does not exist. 

            CheckIfObjectIsDisposed();

            errCode = ErrorCode.NoError;
            errorText = string.Empty;
            guid = string.Empty;

            try
            {
                // ?? replaces only null, so an empty _dataPath goes to the subdirectory helper as
                // it is, unlike ExecInitialize.
                var dataPath = _dataPath ?? ElsterDbDeclarations.ProAppDataPath;
                var localDbPath = FileUtils.GetValidElsterDatabaseSubdirectory(dataPath);

                // Provides path and name of file with additional informations
                var fileElsterInfo = Path.Combine(localDbPath, "ElsterInfo.xml");

                // The LoGe group (LstA, LstB and the Elstam types) reads ElsterInfo.xml, and the
                // BuHa group reads ElsterInfoBh.xml. Any other type gets InvalidParameter and no
                // file is read.
                switch (taxType)
                {
                    case TaxType.LstB:
                    case TaxType.LstA:
                    case TaxType.ElstamAn:
                    case TaxType.ElstamAb:
                    case TaxType.ElstamUm:
                    case TaxType.ElstamAenListAbh:
                        {
                            fileElsterInfo = Path.Combine(localDbPath, "ElsterInfo.xml");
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
                            fileElsterInfo = Path.Combine(localDbPath, "ElsterInfoBh.xml");
                            break;
                        }
                    default:
                        {
                            errCode = ErrorCode.InvalidParameter;
                            errorText = $"Steuerart {taxType.ToString()} von GetActiveCompanyGuid nicht unterstützt.";
                            break;
                        }
                }

                // Only a supported tax type continues; guid stays empty otherwise.
                if (errCode == ErrorCode.NoError)
                {
                    if (!File.Exists(fileElsterInfo))
                    {
                        errCode = ErrorCode.ActiveCompanyGuidMissing;
                        errorText =
                            "\nBitte installieren Sie das aktuelle Servicepack Ihrer Anwendung, um diese Detailansicht zu öffnen";
                    }
                    else
                    {
                        var xmlDoc = new XmlDocument();
                        var content = string.Empty;
                        // The info file may be encrypted. The helper returns plain XML text either
                        // way, and a parse error lands in the catch as InvalidParameter.
                        ElsterCrypt.GetContentOfPossiblyEncryptedXmlFile(fileElsterInfo, out content);
                        xmlDoc.LoadXml(content);

                        var activeCompanyGuidNode = xmlDoc.SelectSingleNode("//ActiveCompanyGuid");
                        // A missing or blank node is handled like a missing file: ActiveCompanyGuidMissing
                        // with the service pack hint.
                        if (activeCompanyGuidNode != null && !string.IsNullOrWhiteSpace(activeCompanyGuidNode.InnerText))
                        {
                            // The first ActiveCompanyGuid anywhere in the document wins, returned
                            // as raw text without checking that it parses as a GUID.
                            guid = activeCompanyGuidNode.InnerText;
                        }
                        else
                        {
                            errCode = ErrorCode.ActiveCompanyGuidMissing;
                            errorText =
                                "\nBitte installieren Sie das aktuelle Servicepack Ihrer Anwendung, um diese Detailansicht zu öffnen";
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, including file or decryption errors, is reported as
                // InvalidParameter with its message.
                errCode = ErrorCode.InvalidParameter;
                errorText = e.Message;
            }
        }

        public ElsterRight GetElsterRights(TaxType taxType, string guid)
        {
            // Failures never throw; they are reported through ErrCode and notes added to
            // RightsBarrierText. HasElsterRights starts false and becomes true only through a
            // matching Company node.
            CheckIfObjectIsDisposed();

            // ElstamAenListAbh uses its own default barrier text, which the file's StdRightsBarrierText never
            // replaces.
            var rights = new ElsterRight
            {
                RightsBarrierText = taxType == TaxType.ElstamAenListAbh
                    ? ElsterRight.DefaultErrorTextElstamAenAbhList
                    : ElsterRight.DefaultErrorText,
                ErrCode = ErrorCode.NoError,
                HasElsterRights = false
            };
            try
            {
                var dataPath = _dataPath ?? ElsterDbDeclarations.ProAppDataPath;
                var localDbPath = FileUtils.GetValidElsterDatabaseSubdirectory(dataPath);

                // Provides path and name of file with additional informations
                var fileElsterInfo = Path.Combine(localDbPath, "ElsterInfo.xml");

                switch (taxType)
                {
                    case TaxType.LstB:
                    case TaxType.LstA:
                    case TaxType.ElstamAn:
                    case TaxType.ElstamAb:
                    case TaxType.ElstamUm:
                    case TaxType.ElstamAenListAbh:
                        {
                            fileElsterInfo = Path.Combine(localDbPath, "ElsterInfo.xml");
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
                            fileElsterInfo = Path.Combine(localDbPath, "ElsterInfoBh.xml");
                            break;
                        }
                    default:
                        {
                            // ErrCode is not changed for an unsupported type, so processing goes
                            // on and ElsterInfo.xml is still read. The support note is added only
                            // when the logging registry key is set.
                            if (Tools.IsLoggingRegKeySet())
                            {
                                rights.RightsBarrierText +=
                                    $"\n\nTechnische Details für den Support:\nSteuerart {taxType} von GetActiveCompanyGuid nicht unterstützt.";
                            }
                            break;
                        }
                }

                if (rights.ErrCode == ErrorCode.NoError)
                {
                    // A missing file only appends the service-pack hint. The extra message box
                    // appears only when the logging key is set.
                    if (!File.Exists(fileElsterInfo))
                    {
                        rights.ErrCode = ErrorCode.ActiveCompanyGuidMissing;
                        if (Tools.IsLoggingRegKeySet())
                        {
                            MessageBox.Show(
                                $"Technische Details für den Support:\nElster Datei {fileElsterInfo} nicht vorhanden.");
                        }
                        rights.RightsBarrierText +=
                            "\nBitte installieren Sie das aktuelle Servicepack Ihrer Anwendung, um diese Detailansicht zu öffnen";
                    }
                    else
                    {
                        var xmlDoc = new XmlDocument();
                        var content = string.Empty;
                        ElsterCrypt.GetContentOfPossiblyEncryptedXmlFile(fileElsterInfo, out content);
                        xmlDoc.LoadXml(content);

                        //! StdRightsBarrierText is null or empty for DAUEV, VAEV and SDVZ. 
                        var stdRightsBarrierTextNode = xmlDoc.SelectSingleNode("//StdRightsBarrierText");
                        // A non-empty StdRightsBarrierText replaces the whole text built so far
                        // instead of adding to it; ElstamAenListAbh always keeps its own text.
                        if (stdRightsBarrierTextNode != null &&
                            !string.IsNullOrWhiteSpace(stdRightsBarrierTextNode.InnerText) &&
                            taxType != TaxType.ElstamAenListAbh)
                        {
                            rights.RightsBarrierText = stdRightsBarrierTextNode.InnerText;
                        }

                        // A missing ActiveCompanyGuid sets an error but does not stop the company
                        // search below.
                        var activeCompanyGuidNode = xmlDoc.SelectSingleNode("//ActiveCompanyGuid");
                        if (activeCompanyGuidNode != null && !string.IsNullOrWhiteSpace(activeCompanyGuidNode.InnerText))
                        {
                            rights.ActiveCompanyGuid = activeCompanyGuidNode.InnerText;
                        }
                        else
                        {
                            rights.ErrCode = ErrorCode.ActiveCompanyGuidMissing;
                            rights.RightsBarrierText +=
                                "\nBitte installieren Sie das aktuelle Servicepack Ihrer Anwendung, um diese Detailansicht zu öffnen";
                            if (Tools.IsLoggingRegKeySet())
                            {
                                MessageBox.Show(
                                    $"Technische Details für den Support:\nActive Company Guid in {fileElsterInfo} nicht vorhanden.");
                            }
                        }

                        // Each Company node is checked by BuhaGuid first. If that node exists it
                        // alone decides, and a mismatch skips straight to the next Company. Only
                        // Companies without BuhaGuid are matched by LogeGuid. Example: BuhaGuid X
                        // and LogeGuid G with guid G is not a match. Case is ignored.
                        var companyNodes = xmlDoc.SelectNodes("//Company");
                        var companyGuidFound = false;
                        if (companyNodes != null)
                        {
                            foreach (XmlNode companyNode in companyNodes)
                            {
                                var companyBuhaGuid = companyNode.SelectSingleNode("BuhaGuid");
                                if (companyBuhaGuid != null)
                                {
                                    if (!companyBuhaGuid.InnerText.Equals(guid,
                                        StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        continue;
                                    }
                                    companyGuidFound = true;

                                    var rightsNode = companyNode.SelectSingleNode("HasElsterRights");
                                    if (rightsNode != null)
                                    {
                                        // Only the exact text "1" grants rights; "true" or " 1" do
                                        // not. The loop stops at the first matching company.
                                        rights.HasElsterRights = rightsNode.InnerText == "1";
                                        break;
                                    }
                                    if (Tools.IsLoggingRegKeySet())
                                    {
                                        rights.RightsBarrierText +=
                                            $"\n\nTechnische Details für den Support:\nKein HasElsterRights Knoten in {fileElsterInfo} für Company {guid} gefunden";
                                    }
                                    // A matching company without HasElsterRights is an error and
                                    // ends the search with rights still false.
                                    rights.ErrCode = ErrorCode.InvalidParameter;
                                    break;
                                }
                                var companyLogeGuid = companyNode.SelectSingleNode("LogeGuid");
                                if (companyLogeGuid != null &&
                                    companyLogeGuid.InnerText.Equals(guid, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    companyGuidFound = true;

                                    var rightsNode = companyNode.SelectSingleNode("HasElsterRights");
                                    if (rightsNode != null)
                                    {
                                        rights.HasElsterRights = rightsNode.InnerText == "1";
                                        break;
                                    }
                                    if (Tools.IsLoggingRegKeySet())
                                    {
                                        rights.RightsBarrierText +=
                                            $"\n\nTechnische Details für den Support:\nKein HasElsterRights Knoten in {fileElsterInfo} für Company {guid} gefunden";
                                    }
                                    rights.ErrCode = ErrorCode.InvalidParameter;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            if (Tools.IsLoggingRegKeySet())
                            {
                                rights.RightsBarrierText +=
                                    $"\n\nTechnische Details für den Support:\nKeine Company Knoten in {fileElsterInfo} vorhanden";
                            }
                            rights.ErrCode = ErrorCode.InvalidParameter;
                        }
                        // Also reached when there are no Company nodes at all, because the loop
                        // then leaves companyGuidFound false.
                        if (!companyGuidFound)
                        {
                            if (Tools.IsLoggingRegKeySet())
                            {
                                rights.RightsBarrierText +=
                                    $"\n\nTechnische Details für den Support:\nCompany {guid}  in {fileElsterInfo} nicht vorhanden";
                            }
                            rights.ErrCode = ErrorCode.InvalidParameter;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The exception message is added to the text built so far with no separator.
                rights.ErrCode = ErrorCode.InvalidParameter;
                rights.RightsBarrierText += e.Message;
            }

            return rights;
        }

        /// <summary>
        ///     Prüft, ob das angeforderte Jahr im Archiv ist.
        /// </summary> 
        /// <param name="guid"> guid des zu prüfenden Datensatzes</param>
        /// <returns>
        ///     true, wenn es im Archiv ist.
        /// </returns>    
        public bool IsYearLocked(Guid guid)
        {
            // No disposal check: this goes straight to Tools.
            return Tools.ExecIsYearLocked(guid);
        }

        public void GetTaxDataCount(out long countOfTaxData)
        {
            // false counts all tax cases, unlike GetTaxDataCountOneYearAgo.
            countOfTaxData = Tools.ExecGetTaxDataCount(false);
        }

        public void GetData(DataProviderActionType action, string guidListIn, out string guidListOut,
            string tagList, out string xmlDataOut, ElsterNamespaceVersion namespaceVersion)
        {
            CheckIfObjectIsDisposed();

            // Tags are read from TagList/Tag. Query elements are used only when no Tag elements
            // produce a list.
            var listIn = XmlUtils.BuildCsListFromXmlString(guidListIn, "GuidList/GUID", ",");
            var listTags = XmlUtils.BuildCsListFromXmlString(tagList, "TagList/Tag", ",");
            if (string.IsNullOrEmpty(listTags))
            {
                listTags = XmlUtils.BuildCsListFromXmlString(tagList, "TagList/Query", ",");
            }
            xmlDataOut = string.Empty;

            Tools.ExecGetData(action, listIn, listTags, ref xmlDataOut);

            // listIn is passed by value, so guidListOut is the input list written out as XML
            // again.
            guidListOut = XmlUtils.BuildXmlStringFromCsList(listIn, "GUID", "GuidList");

            // The namespace and version are rewritten only for ActionGetDataFromTaxData; other
            // actions return Tools' XML as it is.
            if (action == DataProviderActionType.ActionGetDataFromTaxData)
            {
                xmlDataOut = SendingDataXmlOperations.AdjustNamespaceAndVersion(xmlDataOut, namespaceVersion);
            }
        }

        public void RemoveTaxDataCases(int startFromYear, TaxType taxType)
        {
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();

                // Under the lock; the year and tax type are passed unchanged to Tools.
                Tools.ExecRemoveTaxDataCases(startFromYear, taxType);
            }
        }

        public void CleanOldTaxCases(string appId)
        {
            lock (Mutex)
            {
                CheckIfObjectIsDisposed();

                // Under the lock; the appId passed may differ from the stored static _appId.
                Tools.ExecCleanOldTaxCases(appId);
            }
        }

        public void ChangeScaleOption(string scaleOption, out ErrorCode errCode, out string errText)
        {
            // true means set the option; it uses neither the lock nor the disposal check.
            Tools.ExecChangeScaleOption(scaleOption, true, out errCode, out errText);
        }

        public void ChangeScaleOption(string scaleOption, bool set, out ErrorCode errCode, out string errText)
        {
            Tools.ExecChangeScaleOption(scaleOption, set, out errCode, out errText);
        }

        #region DataServerNet

        public void Initialize(IProductInfo productInfo, HandleExceptionHandler callback)
        {
            // Always replaces Tools with a new DataToolsNet that carries the callback and product
            // info, which the methods below need. The stored app id and data path change only when
            // the product values are non-empty. It then runs the ordinary Initialize, whose errors
            // end in a message box.
            if (productInfo == null)
            {
                throw new ElsterException("Dataserver::Initialize Parameter productInfo missing",
                    (int) ErrorCode.InvalidParameter);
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

            Initialize();
        }

        /// <summary>
        ///     Create taxdata from given Xml source. 
        /// </summary>
        /// <param name="clientInfo"> Information about client (commercial prepaer/customer) </param>
        /// <param name="elsterData"> The object with data retrieved from databse by sql xml request result. </param>
        /// <param name="addToSendList">Should it be sent to query list for sending to Elster.</param>
        /// <returns>
        ///     The ID of the new tax case. 
        /// </returns>
        public Guid CreateTaxData(IClientInfo clientInfo, object elsterData, bool addToSendList)
        {
            // Works only after Initialize(IProductInfo); with a plain DataTools or null it throws
            // InvalidDataException.
            if (Tools is DataToolsNet dataToolsNet)
            {
                return dataToolsNet.ExecCreateTaxData(clientInfo, elsterData, addToSendList);
            }
            throw new InvalidDataException("CreateTaxData: DataToolsNet is NULL!");
        }

        public void AddToSendCase(Guid uid)
        {
            if (Tools is DataToolsNet dataToolsNet)
            {
                // Same rule as CreateTaxData: only a DataToolsNet can add to the send cases.
                dataToolsNet.AddGuidToSendCasesNet(uid);
            }
            else
            {
                throw new InvalidDataException("AddToSendCase: DataToolsNet is NULL!");
            }
        }

        public void ClearSendcaseList()
        {
            // Works with any DataTools, not only DataToolsNet.
            if (Tools != null)
            {
                Tools.CleanupSendCasesGuidList();
            }
            else
            {
                throw new InvalidDataException("ClearSendcaseList: DataTools is NULL!");
            }
        }

        public StatusIDs GetStatus(Guid uid)
        {
            if (Tools is DataToolsNet dataToolsNet)
            {
                // Needs DataToolsNet; the status comes from it directly.
                return dataToolsNet.GetStatus(uid);
            }
            throw new InvalidDataException("GetStatus: DataToolsNet is NULL!");
        }

        public String GetPdf(Guid uid)
        {
            throw new InvalidDataException("GetPdf: DataToolsNet is NULL!");
        }

        public ElsterTaxType GetTaxType(Guid uid)
        {
            if (Tools is DataToolsNet dataToolsNet)
            {
                // Returns the ElsterTaxType from DataToolsNet and throws for any other Tools.
                return dataToolsNet.GetTaxType(uid);
            }
            throw new InvalidDataException("GetTaxType: DataToolsNet is NULL!");
        }

        public object GetTaxData(Guid uid)
        {
            if (Tools is DataToolsNet dataToolsNet)
            {
                // The returned object is whatever DataToolsNet stores for that GUID.
                return dataToolsNet.GetTaxData(uid);
            }
            throw new InvalidDataException("GetTaxData: DataToolsNet is NULL!");
        }

        #endregion
        #region sqlite cipher database encryption/decryption

        /// <summary>
        ///     Tries to repair a corrupt Elster database password which might be caused by an
        ///     improper update.
        /// </summary>
        /// <param name="dbPathName"></param>
        /// <param name="tsrPathName"></param>
        private static void TryRepairDatabaseAccess(string dbPathName, string tsrPathName)
        {
            // Does nothing when the database already counts as encrypted, which includes a locked
            // file. Otherwise it encrypts with DeprecatedPassword, replaces the key file with the
            // template, re-keys to the password the template yields, and checks once more.
            if (IsDatabaseEncrypted(dbPathName))
            {
                return;
            }

            EncryptDatabaseWithDeprecatedPassword(dbPathName);

            // Restores Elster.dd from ElsTemplate.dd; if that fails the module counts as broken.
            if (!TryToRepairEncryptionFile(tsrPathName))
            {
                throw new ElsterException(
                    "Elster encryption file is corrupted, reinstall Elster module!",
                    -2147220992);
            }

            UpdatePassword(dbPathName, DeprecatedPassword);
            // Still unencrypted after the re-key means the restored key did not work, so it is
            // encrypted again before the exception is thrown.
            if (!IsDatabaseEncrypted(dbPathName))
            {
                EncryptDatabaseWithDeprecatedPassword(dbPathName);
                throw new ElsterException(
                    "Elster encryption file is corrupted, reinstall Elster module!",
                    -2147220992);
            }
        }

        private static bool CheckForCurrentPassword(string dbPathName)
        {
            try
            {
                // A locked file cannot be opened here, so it is taken to have the right password.
                // Any exception, including a wrong password, gives false. DefaultTimeout is 3
                // seconds.
                if (FileUtils.IsFileLocked(dbPathName))
                {
                    //Wenn die Magpie.sdb bereits verwendet wird, dann gehe von korrektem Passwort aus
                    return true;
                }

                // The decrypted password goes into the connection string together with the file
                // path.
                var dataSource = $"{dbPathName};Password={GetPassword(dbPathName)}";
                var sqliteConnection =
                    new SQLiteConnection($"Data Source={dataSource}") { DefaultTimeout = 3 };
                sqliteConnection.Open();
                sqliteConnection.Close();
                sqliteConnection.Dispose();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Opens with the old password and sets the one from Elster.dd in the database's folder.
        /// Failures are thrown again as EntityTransactionAbortedException carrying only the message
        /// text.
        /// </summary>
        private static void UpdatePassword(string dbPathName, string deprecatedPassword)
        {
            try
            {
                var dataSource = $"{dbPathName};Password={deprecatedPassword}";
                var sqliteConnection = new SQLiteConnection($"Data Source={dataSource}");
                sqliteConnection.Open();
                sqliteConnection.ChangePassword(GetPassword(dbPathName));
                sqliteConnection.Close();
                sqliteConnection.Dispose();
            }
            catch (global::System.Data.SQLite.SQLiteException e)
            {
                throw new EntityTransactionAbortedException("SQLite-Fehler beim Zugriff auf die Datenbank: " + e.Message);
            }
            catch (Exception e)
            {
                throw new EntityTransactionAbortedException("Fehler beim Zugriff auf die Datenbank: " + e.Message);
            }
        }

        /// <summary>
        /// Reads the password from Elster.dd in the database's own folder. A path with no folder
        /// part gives an empty password.
        /// </summary>
        private static string GetPassword(string dbPathName)
        {
            var path = Path.GetDirectoryName(dbPathName);

            if (string.IsNullOrEmpty(path))
                return string.Empty;

            return EncryptDecrypt.Decrypt(Path.Combine(path, "Elster.dd"));
        }

        /// <summary>
        /// Reversed result: opening without a password means not encrypted. Any failure, such as a
        /// missing file, and a locked file both count as encrypted.
        /// </summary>
        private static bool IsDatabaseEncrypted(string dbPathName)
        {
            try
            {
                if (FileUtils.IsFileLocked(dbPathName))
                {
                    //Wenn die Magpie.sdb bereits verwendet wird, dann gehe von korrektem Passwort aus
                    return true;
                }

                var dataSource = $"{dbPathName}";
                var sqliteConnection =
                    new SQLiteConnection($"Data Source={dataSource}") { DefaultTimeout = 3 };
                sqliteConnection.Open();
                sqliteConnection.Close();
                sqliteConnection.Dispose();
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Opens without a password and encrypts with DeprecatedPassword. This needs an unencrypted
        /// file, so callers check IsDatabaseEncrypted first.
        /// </summary>
        private static void EncryptDatabaseWithDeprecatedPassword(string dbPathName)
        {
            try
            {
                var sqliteConnection = new SQLiteConnection($"Data Source={dbPathName}");
                sqliteConnection.Open();
                sqliteConnection.ChangePassword(DeprecatedPassword);
                sqliteConnection.Close();
                sqliteConnection.Dispose();
            }
            catch (global::System.Data.SQLite.SQLiteException e)
            {
                throw new EntityTransactionAbortedException("SQLite-Fehler beim Zugriff auf die Datenbank: " + e.Message);
            }
            catch (Exception e)
            {
                throw new EntityTransactionAbortedException("Fehler beim Zugriff auf die Datenbank: " + e.Message);
            }
        }

        /// <summary>
        /// Returns false when the template is missing or the source and target strings are equal by
        /// ordinal comparison, so differently cased paths count as different. Otherwise it replaces
        /// the target with a copy of the template. Any IO error gives false.
        /// </summary>
        private static bool TryToRepairEncryptionFile(string targetPathFile)
        {
            try
            {
                var sourcePath = Path.Combine(ElsterDbDeclarations.ElsterDataPath, "ElsTemplate.dd");

                if (!File.Exists(sourcePath))
                {
                    return false;
                }

                if (sourcePath.Equals(targetPathFile))
                {
                    return false;
                }

                if (File.Exists(targetPathFile))
                {
                    File.Delete(targetPathFile);
                }

                File.Copy(sourcePath, targetPathFile);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion
    }
}
