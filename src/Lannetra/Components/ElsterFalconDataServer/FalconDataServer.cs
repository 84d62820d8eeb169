using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Lannetra.Components.Elster.DbUtilities;
using Lannetra.Components.ElsterUtilities;
using Valvavel.Core.Persistence;
using Valvavel.Core.Persistence.Runtime;
using VALVAVEL.Core.Diagnostics.LoggingV4;
using System.Data.SQLite;


namespace Lannetra.Components.ElsterFalconDataServer
{
    /// <summary>
    /// Public facade of the certificate store. The certificate members delegate to FalconTools,
    /// which works through the entity context that Initialize assigns, so Initialize must succeed
    /// before they are used.
    /// </summary>
    public class FalconDataServer : IFalconDataServer
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static, so initialization is serialized across all instances in the process, matching
        /// the static _dataPath.
        /// </summary>
        private static readonly object FalconMutex = new object();

        private const string FalconDataDb = "Falcon.sdb";
        private const string FalconTemplateDb = "FalTemplate.sdb";
        private const string ElsterTsr = "Elster.dd";
        private const string ElsTemplateTsr = "ElsTemplate.dd";
        /// <summary>
        /// Both registry values are read once, when the type is first used; later registry changes
        /// are not seen.
        /// </summary>
        private static readonly string ProAppDataPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Tallatix professional\Verzeichnisse\Daten");
        private static readonly string ElsterDataPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Elektronische Steueranmeldung\Verzeichnisse\Daten");
        private const string SplitSeparator = ",";

        /// <summary>
        /// Static: a path set through one instance applies to every instance in the process that
        /// initializes afterwards.
        /// </summary>
        private static string _dataPath;
        private bool _disposed;

        protected FalconTools FalconTools;

        public FalconDataServer()
        {
            FalconTools = new FalconTools();

            Log.Info("FalconDataServer.Constructor: internal FalconDataServer()");
        }

        public FalconDataServer(FalconTools falconTools)
        {
            FalconTools = falconTools;

            Log.Info("FalconDataServer.Constructor: internal FalconDataServer()");
        }

        /// <summary>
        /// Setzt den Datenpfad (wenn er vom Registry-Pfad abweicht) und validiert ihn.
        /// <note>Dies muss vor 'Initialize' und 'SetCertificate' geschehen.</note>
        /// </summary>
        /// <param name="path">Der gewünschte Datenpfad.</param>
        /// <returns><c>true</c> wenn der Datenpfad valide ist, sonst <c>false</c>.</returns>
        public bool SetDataPath(string path)
        {
            // Only null or empty is rejected here. Whether the directory exists is decided during
            // Initialize, where a missing one makes it return false.
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            // Once set, an empty argument cannot reset it to the registry path, because that call
            // returns false before reaching this line.
            _dataPath = path;
            return true;
        }

        public void SetCertificate(Guid taxCaseId, byte[] certificate, string pin)
        {
            FalconTools.ExecSetCertificate(taxCaseId, certificate, pin);
        }

        public Tuple<byte[], string> GetCertificate(Guid taxCaseId)
        {
            return FalconTools.ExecGetCertificate(taxCaseId);
        }

        public void DeleteCertificate(Guid taxCaseId)
        {
            FalconTools.ExecDeleteCertificate(taxCaseId);
        }

        public void ClearDatabase()
        {
            FalconTools.ExecClearDatabase();
        }

        public int Count
        {
            get
            {
                return FalconTools.Count;
            }
        }

        /// <summary>
        /// Gibt den DB-Namen des Falcon-Zertifikatspeichers zurück.
        /// </summary>
        /// <returns>Der Dateiname der Datenbank.</returns>
        public static string GetDbName()
        {
            return FalconDataServer.FalconDataDb;
        }

        /// <summary>
        /// Any exception from initialization is discarded. Callers see only false.
        /// </summary>
        public bool Initialize()
        {
            lock (FalconMutex)
            {
                try
                {
                    ExecuteInitialize();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Initializes, validates and configures the Falcon connection context early in the operation cycle.
        /// </summary>
        /// <returns>True if database found.</returns>
        private bool ExecuteInitialize(bool checkForMissingFalconDb = false)
        {
            // DB-Pfade ermitteln
            var (falconFilePathName, thesaurusFilePathName) = GetDbAndThesaurusPathName(FalconDataDb, ElsterTsr);

            var dbFileName = falconFilePathName;

            // Only this optional check returns before anything is created. Initialize uses the
            // default false, so missing files are always created from the templates.
            if (checkForMissingFalconDb && !File.Exists(falconFilePathName))
            {
                return false;
            }

            // The injecting constructor may have received null.
            if (FalconTools == null)
            {
                FalconTools = new FalconTools();
            }

            // FalconDb oder/und Tsr existieren nicht => Datenbanken im Datenpfad anlegen
            if (!File.Exists(falconFilePathName) || !File.Exists(thesaurusFilePathName))
            {
                // Copies the missing templates into the database subdirectory of the data path.
                // The paths are then resolved again so the provider points at the files that now
                // exist.
                if (!AssureExistingDatabaseAndThesaurus())
                {
                    throw new FileNotFoundException("Die ElsterFalcon-Datei existiert nicht und kann auch nicht erzeugt werden!");
                }

                (falconFilePathName, thesaurusFilePathName) = GetDbAndThesaurusPathName(FalconDataDb, ElsterTsr);
                dbFileName = falconFilePathName;
            }

            // The resource name must match the embedded context file's namespace and folder.
            // Renaming either makes this throw, and Initialize then returns false.
            Stream resourceStream = Assembly.GetAssembly(typeof(FalconDataServer)).GetManifestResourceStream("Lannetra.Components.ElsterFalconDataServer.EntityContext.Falcon.context");
            var xmlDocument = new XmlDocument();

            if (resourceStream != null) xmlDocument.Load(resourceStream);
            else throw new Exception("Die Resource 'Lannetra.Components.ElsterFalconDataServer.EntityContext.Falcon.context' existiert nicht!");

            // The key must match the context name inside the resource XML. Each call creates a new
            // detached context.
            IEntityContext etikettenFalconContext = PersistenceKernel.Instance.GetService<IContextManager>().CreateDetachedEntityContexts(xmlDocument)["Falcon"];

            // SQLite
            IDatabaseProvider provider = etikettenFalconContext.GetProviderInstance("SQLite");

            // Hier wird der dynamische DB-Pfad gesetzt, sodass alle Anwendungen in dieselbe DB schreiben & lesen können.

            string validatedPasswort = GetPassword(dbFileName);
            // The password is decrypted from the thesaurus file in the database's own directory,
            // so both files must lie side by side. File path and password are set before the
            // context is handed to FalconTools.
            provider[DatabaseParameter.Database] = dbFileName;
            provider[DatabaseParameter.Password] = validatedPasswort;
            FalconTools.SqLiteEntityContext = etikettenFalconContext;

            return true;
        }

        /// <summary>
        /// Ermittelt die DB- und Thesaurus-Pfade aus dem gesetzten Datenpfad oder dem RegPath.
        /// </summary>
        /// <param name="dbFileName">Der gewünschte DB-Dateiname</param>
        /// <param name="tsrFileName">Der gewünschte ThesaurusName</param>
        /// <returns>Die Dateipfade zur DB (Item 1) und zum Thesaurus (Item 2)</returns>
        private static (string, string) GetDbAndThesaurusPathName(string dbFileName, string tsrFileName)
        {
            // An explicitly set data path takes precedence over the registry path.
            string lexProPath = string.IsNullOrEmpty(_dataPath) ? ProAppDataPath : _dataPath;
            string validatedElsterDbDir = FileUtils.GetValidElsterDatabaseSubdirectory(lexProPath);

            string falconFileName = Path.Combine(validatedElsterDbDir, dbFileName);
            string thesaurusFileName = Path.Combine(validatedElsterDbDir, tsrFileName);

            // Existiert der Datenpfad, wird das DB-Verzeichnis ggf. angelegt. Ansonsten wird der Elster-Datenpfad verwendet.
            if (!string.IsNullOrEmpty(validatedElsterDbDir))
            {
                // Only when the base data path exists is its database subdirectory used, and
                // created if missing. Otherwise the files are expected directly in the Elster data
                // path.
                if (Directory.Exists(lexProPath))
                {
                    // Legt das DB-Verzeichnis an, falls es nicht existiert.
                    if (!Directory.Exists(validatedElsterDbDir))
                    {
                        Directory.CreateDirectory(validatedElsterDbDir);
                    }
                }
                else
                {
                    falconFileName = Path.Combine(ElsterDataPath, FalconDataDb);
                    thesaurusFileName = Path.Combine(ElsterDataPath, tsrFileName);
                }
            }

            var falconDirName = Path.GetDirectoryName(falconFileName);
            // Path.GetDirectoryName returns null only for a root or null path. A bare file name
            // gives an empty string, which then fails the existence check below.
            if (falconDirName == null) throw new FileNotFoundException("Der Datenpfad ist leer!");

            // The fallback directory is never created here. A missing directory throws, which
            // makes Initialize return false.
            if (!Directory.Exists(falconDirName))
            {
                throw new FileNotFoundException($"Der Datenpfad '{falconDirName}' existiert nicht!");
            }

            return (falconFileName, thesaurusFileName);
        }

        /// <summary>
        /// A locked file counts as success because it cannot be probed. Any failure while opening
        /// with the derived password returns false. DefaultTimeout is in seconds.
        /// </summary>
        private static bool CheckForCurrentPassword(string dbPathName)
        {
            try
            {
                if (FileUtils.IsFileLocked(dbPathName)) return true;

                var connectionString = string.Format("{0};Password={1}", dbPathName, GetPassword(dbPathName));
                var conn = new SQLiteConnection(string.Format("Data Source={0}", connectionString))
                {
                    DefaultTimeout = 3
                };
                conn.Open();
                conn.Close();
                conn.Dispose();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Opens the file with the given old password and re-keys it to the password derived from
        /// the thesaurus. Every error is rethrown as EntityTransactionAbortedException carrying the
        /// message.
        /// </summary>
        private static void UpdatePassword(string dbPathName, string deprecatedPassword)
        {
            try
            {
                var connectionString = string.Format("{0};Password={1}", dbPathName, deprecatedPassword);
                var conn = new SQLiteConnection(string.Format("Data Source={0}", connectionString));
                conn.Open();
                conn.ChangePassword(GetPassword(dbPathName));
                conn.Close();
                conn.Dispose();
            }
            catch (SQLiteException error)
            {
                throw new EntityTransactionAbortedException("SQLite-Fehler beim Zugriff auf die Datenbank: " + error.Message);
            }
            catch (Exception error)
            {
                throw new EntityTransactionAbortedException("Fehler beim Zugriff auf die Datenbank: " + error.Message);
            }
        }

        /// <summary>
        /// Falls noch keine Datenbank oder kein Thesaurus vorhanden ist, wird die jeweilige Vorlage in das DB-Verzeichnis des Datenpfads kopiert.
        /// </summary>
        /// <returns><c>true</c> wenn DB und Thesaurus vorhanden sind oder angelegt wurden, sonst <c>false</c>.</returns>
        /// <exception cref="Exception">Falls das Anlegen fehlschlägt.</exception>
        private static bool AssureExistingDatabaseAndThesaurus()
        {
            // Uses the same path choice as GetDbAndThesaurusPathName. The base directory is never
            // created, only its database subdirectory.
            string targetPath = string.IsNullOrEmpty(_dataPath) ? ProAppDataPath : _dataPath;

            if (!Directory.Exists(targetPath))
            {
                return false;
            }

            targetPath = FileUtils.GetValidElsterDatabaseSubdirectory(targetPath);
            if (!Directory.Exists(targetPath))
            {
                Directory.CreateDirectory(targetPath);
            }

            // Assure SQLite db:
            if (!FileUtils.AssureExistingFileInTargetPath(ElsterDataPath, targetPath, FalconDataDb, FalconTemplateDb)) return false;

            // Assure thesaurus:
            if (!FileUtils.AssureExistingFileInTargetPath(ElsterDataPath, targetPath, ElsterTsr, ElsTemplateTsr)) return false;

            // Den Schreibschutz der DB ggf. entfernen.
            var dbTargetPathName = Path.Combine(targetPath, FalconDataDb);
            // A copied template may carry the read-only attribute. Only that flag is cleared, so
            // SQLite can write and all other attributes stay as they were.
            var attributes = File.GetAttributes(dbTargetPathName);
            var expectedAttributes = attributes & ~FileAttributes.ReadOnly;
            File.SetAttributes(dbTargetPathName, expectedAttributes);
            return true;
        }

        /// <summary>
        /// Ermittelt das DB-Passwort aus der Thesaurus-Datei im Verzeichnis der DB.
        /// </summary>
        /// <param name="dbPathName">Der Pfad zur DB.</param>
        /// <returns>Das Passwort oder einen leeren String, falls kein Verzeichnis ermittelt werden kann.</returns>
        private static string GetPassword(string dbPathName)
        {
            // Returns an empty string when the path has no directory part, for example a bare file
            // name.
            var dirName = Path.GetDirectoryName(dbPathName);
            if (string.IsNullOrEmpty(dirName))
            {
                return string.Empty;
            }

            var tsrFullPathName = Path.Combine(dirName, ElsterTsr);

            return EncryptDecrypt.Decrypt(tsrFullPathName);
        }

        /// <summary>
        /// Prüft per SQLite-Verbindung ohne Passwort, ob die DB verschlüsselt ist. Eine gesperrte DB gilt als verschlüsselt.
        /// </summary>
        /// <param name="dbPathName">Der Pfad zur DB.</param>
        /// <returns><c>true</c> wenn die DB nicht ohne Passwort geöffnet werden kann, sonst <c>false</c>.</returns>
        private static bool IsDatabaseEncrypted(string dbPathName)
        {
            // A locked file counts as encrypted. Any exception while opening without a password
            // returns true.
            try
            {
                if (FileUtils.IsFileLocked(dbPathName)) return true;

                var connectionString = $"{dbPathName}";
                var conn = new SQLiteConnection($"Data Source={connectionString}")
                {
                    DefaultTimeout = 3
                };
                conn.Open();
                conn.Close();
                conn.Dispose();
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }

        // ReSharper disable once UnusedMethodReturnValue.Local
        /// <summary>
        /// Ersetzt die Thesaurus-Datei durch die Vorlage aus dem Elster-Datenpfad.
        /// </summary>
        /// <param name="targetPathFile">Der Pfad der zu ersetzenden Thesaurus-Datei.</param>
        /// <returns><c>true</c> wenn die Vorlage kopiert wurde, sonst <c>false</c>.</returns>
        private static bool TryToRepairEncryptionFile(string targetPathFile)
        {
            // Thesaurus-Datei aus der Vorlage wiederherstellen
            try
            {
                string sourcePathFile = Path.Combine(ElsterDataPath, ElsTemplateTsr);
                if (!File.Exists(sourcePathFile)) return false;

                // Returns without deleting when the target is the template itself, which would
                // otherwise be deleted before being copied. The comparison is an exact string
                // match.
                if (sourcePathFile.Equals(targetPathFile)) return false;
                // File.Copy without overwrite throws if the target exists, so the old file is
                // deleted first.
                if (File.Exists(targetPathFile)) File.Delete(targetPathFile);

                File.Copy(sourcePathFile, targetPathFile);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            // Unterdrückt den Abruf des Finalizers,
            // um weitere Bereinigungen von diesem Objekt zu verhindern.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // An injected FalconTools is owned as well: disposing the server disposes it and its
            // entity context.
            if (disposing && FalconTools != null)
            {
                FalconTools.Dispose();
            }

            _disposed = true;
        }

        #endregion
    }
}
