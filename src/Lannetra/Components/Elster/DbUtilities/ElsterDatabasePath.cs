using System;
using System.IO;
using Lannetra.Components.Elster.DbDeclarations;

namespace Lannetra.Components.Elster.DbUtilities
{
    /// <summary>
    /// Klasse zum Ermitteln des Pfades zur Elster Datenbank
    /// </summary>
    public static class ElsterDatabasePath
    {
        /// <summary>
        /// Ermittelt den Pfad des Elster Verzeichnisses
        /// </summary>
        /// <returns>Pfad des Elster Verzeichnisses</returns>
        public static string ValidElsterDatabasePath()
        {
            // Both arguments empty: the program-id lookup is skipped and only the fixed locations
            // below are searched.
            return ValidElsterDatabasePath(string.Empty, string.Empty);
        }

        /// <summary>
        /// Ermittelt den Pfad des Elster Verzeichnisses
        /// </summary>
        /// <param name="path">Übergebener Wert, falls von außerhalb Datenbank explizit übergeben wird (sollte i.d.R. leer sein)</param>
        /// <param name="ProgramId">Zwingend angeben als Beispiel bei LODAS: 'logestd', 'logepro', bei Büro: 'bueroeasy', bei Buha pro: 'buhapro', bei Buha std: 'buhastd'.</param>
        /// <returns>Valider Pfad zu Elster</returns>
        public static string ValidElsterDatabasePath(string path, string ProgramId)
        {
            // An explicit path always takes precedence over the program id. The id-specific lookup
            // runs only when no path is given.
            if (!string.IsNullOrEmpty(ProgramId) && string.IsNullOrEmpty(path))
            {
                var appIdPath = ValidElsterDatabasePathWithAppId(ProgramId);
                // An empty result means the id was unknown or none of its locations qualified. The
                // general search below then still runs.
                if (!string.IsNullOrEmpty(appIdPath)) return appIdPath;
            }

            // Every candidate is normalised to end in an "Elster" folder. Empty or unusable inputs
            // become empty strings.
            var elsterDatabasePath = GetValidElsterPathFromGivenPath(path);
            var elsterDataPath = GetValidElsterPathFromGivenPath(ElsterDbDeclarations.ElsterDataPath);
            var proAppDataPath = GetValidElsterPathFromGivenPath(ElsterDbDeclarations.ProAppDataPath);
            var logeStdDataPath = GetValidElsterPathFromGivenPath(ElsterDbDeclarations.LogeStdDataPath);
            var buhaStdDataPath = GetValidElsterPathFromGivenPath(ElsterDbDeclarations.BuhaStdDataPath);
            var beStdDataPath = GetValidElsterPathFromGivenPath(ElsterDbDeclarations.BeStdDataPath);

            // Candidates are tried in a fixed order: given path, ProApp, LogeStd, BuhaStd, then
            // Büro and the local ELSTER folder. For each of the first four the tests are: a
            // database file exists, then the folder exists, then only its parent exists.
            if (File.Exists(Path.Combine(elsterDatabasePath, "Elster.dd")) ||
                File.Exists(Path.Combine(elsterDatabasePath, "Elster.sdb")))
            {
                return elsterDatabasePath; // Verzeichnis ist valide
            }
            else if (Directory.Exists(elsterDatabasePath))
            {
                return elsterDatabasePath; // Verzeichnis existiert; Pfad ist gültig
            }
            else if (!String.IsNullOrEmpty(elsterDatabasePath) && Directory.Exists(Directory.GetParent(elsterDatabasePath).FullName))
            {
                // The returned Elster folder itself may not exist yet. Only its parent is known to
                // exist.
                return elsterDatabasePath; // Über-Verzeichnis existiert; Pfad ist gültig
            }
            else if (File.Exists(Path.Combine(proAppDataPath, "Elster.dd")) ||
                File.Exists(Path.Combine(proAppDataPath, "Elster.sdb")))
            {
                return proAppDataPath; // ProApp Verzeichnis ist valide
            }
            else if (Directory.Exists(proAppDataPath))
            {
                return proAppDataPath; // ProApp Verzeichnis existiert; Pfad ist gültig
            }
            else if (!String.IsNullOrEmpty(proAppDataPath) && Directory.Exists(Directory.GetParent(proAppDataPath).FullName))
            {
                return proAppDataPath; // ProApp Über-Verzeichnis existiert; Pfad ist gültig
            }
            else if (File.Exists(Path.Combine(logeStdDataPath, "Elster.dd")) ||
                File.Exists(Path.Combine(logeStdDataPath, "Elster.sdb")))
            {
                return logeStdDataPath;
            }
            else if (Directory.Exists(logeStdDataPath))
            {
                return logeStdDataPath;
            }
            else if (!String.IsNullOrEmpty(logeStdDataPath) && Directory.Exists(Directory.GetParent(logeStdDataPath).FullName))
            {
                return logeStdDataPath;
            }
            else if (File.Exists(Path.Combine(buhaStdDataPath, "Elster.dd")) ||
                File.Exists(Path.Combine(buhaStdDataPath, "Elster.sdb")))
            {
                return buhaStdDataPath; // Buha Verzeichnis ist valide
            }
            else if (Directory.Exists(buhaStdDataPath))
            {
                return buhaStdDataPath; // Buha Verzeichnis existiert; Pfad ist gültig
            }
            else if (!String.IsNullOrEmpty(buhaStdDataPath) && Directory.Exists(Directory.GetParent(buhaStdDataPath).FullName))
            {
                return buhaStdDataPath; // Buha Über-Verzeichnis existiert; Pfad ist gültig
            }
            else if (File.Exists(Path.Combine(beStdDataPath, "Elster.dd")) ||
                File.Exists(Path.Combine(beStdDataPath, "Elster.sdb")))
            {
                return beStdDataPath; // Büro Verzeichnis ist valide
            }
            else if (File.Exists(Path.Combine(elsterDataPath, "Elster.dd")) ||
                File.Exists(Path.Combine(elsterDataPath, "Elster.sdb")))
            {
                return elsterDataPath; // Lokales ELSTER-Verzeichnis ist valide
            }
            else if (Directory.Exists(beStdDataPath))
            {
                return beStdDataPath; // Büro Verzeichnis existiert; Pfad ist gültig
            }
            else if (!String.IsNullOrEmpty(beStdDataPath) && Directory.Exists(Directory.GetParent(beStdDataPath).FullName))
            {
                return beStdDataPath; // Büro Über-Verzeichnis existiert; Pfad ist gültig kann die mandantenspezifische DD mangels Fehlerdetailprüfung nicht erkennen ob vorhanden oder nicht
            }
            else if (Directory.Exists(elsterDataPath))
            {
                return elsterDataPath;// Fallback Lokal im ELSTER-Ordner
            }
            else
            {
                // Nothing matched, so the normalised input is returned unchanged. This may be an
                // empty string or a folder that does not exist.
                return elsterDatabasePath;
            }
        }

        /// <summary>
        /// Ermittelt den Pfad des Elster Verzeichnisses
        /// </summary>
        /// <param name="appId">Angabe, welche Programm-ID verwendet wird. Mindestens erforderlich bei: BüroEasy, Buha Pro und Loge Std.</param>
        /// <returns>Pfad des Elster Verzeichnisses</returns>
        public static string ValidElsterDatabasePathWithAppId(string appId)
        {
            // Makes the comparisons below case-insensitive. A null id throws here, so callers must
            // pass a non-empty value.
            appId = appId.ToLower();
            // Unlike the general search, these branches test only for Elster.dd, not Elster.sdb.
            if (appId == "buhapro" || appId == "logepro")
            {
                var proAppDataPath = GetValidElsterPathFromGivenPath(ElsterDbDeclarations.ProAppDataPath);
                if (File.Exists(Path.Combine(proAppDataPath, "Elster.dd")))
                {
                    return proAppDataPath; // ProApp Verzeichnis ist valide
                }
                else if (Directory.Exists(proAppDataPath))
                {
                    return proAppDataPath; // ProApp Verzeichnis existiert; Pfad ist gültig
                }
                else if (Directory.Exists(Directory.GetParent(proAppDataPath).FullName))
                {
                    return proAppDataPath; // ProApp Über-Verzeichnis existiert; Pfad ist gültig
                }
            }
            if (appId == "logestd")
            {
                var logeStdDataPath = GetValidElsterPathFromGivenPath(ElsterDbDeclarations.LogeStdDataPath);
                if (File.Exists(Path.Combine(logeStdDataPath, "Elster.dd")))
                {
                    return logeStdDataPath;
                }
                else if (Directory.Exists(logeStdDataPath))
                {
                    return logeStdDataPath;
                }
                else if (Directory.Exists(Directory.GetParent(logeStdDataPath).FullName))
                {
                    return logeStdDataPath;
                }
            }
            if (appId == "buhastd")
            {
                var buhaStdDataPath = GetValidElsterPathFromGivenPath(ElsterDbDeclarations.BuhaStdDataPath);
                if (File.Exists(Path.Combine(buhaStdDataPath, "Elster.dd")))
                {
                    return buhaStdDataPath; // Buha Verzeichnis ist valide
                }
                else if (Directory.Exists(buhaStdDataPath))
                {
                    return buhaStdDataPath; // Buha Verzeichnis existiert; Pfad ist gültig
                }
                else if (Directory.Exists(Directory.GetParent(buhaStdDataPath).FullName))
                {
                    return buhaStdDataPath; // Über-Verzeichnis existiert; Pfad ist gültig
                }
            }
            if (appId == "bueroeasy")
            {
                var beStdDataPath = GetValidElsterPathFromGivenPath(ElsterDbDeclarations.BeStdDataPath);
                if (File.Exists(Path.Combine(beStdDataPath, "Elster.dd")))
                {
                    return beStdDataPath; // Büro Verzeichnis ist valide
                }
                else if (Directory.Exists(beStdDataPath))
                {
                    return beStdDataPath; // Büro Verzeichnis existiert; Pfad ist gültig
                }
                else if (Directory.Exists(Directory.GetParent(beStdDataPath).FullName))
                {
                    return beStdDataPath; // Büro Über-Verzeichnis existiert; Pfad ist gültig kann die mandantenspezifische DD mangels Fehlerteilprüfung nicht erkennen ob vorhanden oder nicht
                }
            }
            // Returned for unknown ids, and for known ids where neither the file, the folder nor
            // its parent was found.
            return string.Empty;
        }

        // stellenweise wird der ".Elster"-Folder im "path" angehängt - wenn es nicht explizit angegeben wird. ("Parent"-Folder)
        private static string GetValidElsterPathFromGivenPath(string databasePath)
        {
            if (string.IsNullOrEmpty(databasePath)) return string.Empty;

            var elsterDatabasePath = databasePath;
            try
            {
                // Strips one trailing separator so the suffix test below sees the last folder
                // name.
                if (elsterDatabasePath[elsterDatabasePath.Length - 1] == Path.DirectorySeparatorChar)
                    elsterDatabasePath = elsterDatabasePath.Substring(0, elsterDatabasePath.Length - 1);

                // Any name ending in "elster", in any case, is kept as is. Examples: "C:\Data\"
                // becomes "C:\Data\Elster", and "C:\MyElster" stays unchanged. Inputs shorter than
                // six characters, such as "D:\" trimmed to "D:", make Substring throw and yield an
                // empty string.
                if (elsterDatabasePath.Substring(elsterDatabasePath.Length - 6).ToLower() != "elster")
                    elsterDatabasePath = Path.Combine(elsterDatabasePath, "Elster");
            }
            catch
            {
                return string.Empty;
            }
            return elsterDatabasePath;
        }
    }
}
