using System;
using System.IO;
using System.Text;

namespace Lannetra.Components.ElsterUtilities
{
	/// <summary>
	/// File helpers of the ELSTER data folders.
	/// </summary>
	public static class FileUtils
	{
		private const string Utf8RegKey = @"HKEY_CURRENT_USER\Software\Tallatix\Elektronische Steueranmeldung\Optionen\Utf8";

		/// <summary>
		/// The ELSTER subfolder of a product's data folder: "...\Daten" gives "...\Daten\Elster"; a path
		/// that already ends in "Elster" stays. Empty for an empty path.
		/// </summary>
		public static string GetValidElsterDatabaseSubdirectory(string dataPath)
		{
			if (string.IsNullOrEmpty(dataPath))
				return string.Empty;

			string path = dataPath.TrimEnd('\\', '/');
			if (path.Length >= 6 && path.Substring(path.Length - 6).Equals("elster", StringComparison.OrdinalIgnoreCase))
				return path;
			return Path.Combine(path, "Elster");
		}

		/// <summary>
		/// Makes sure that targetDir holds fileName: where it is missing, the template templateName of
		/// sourceDir is copied there under that name. False where neither exists.
		/// </summary>
		public static bool AssureExistingFileInTargetPath(string sourceDir, string targetDir, string fileName, string templateName)
		{
			string target = Path.Combine(targetDir, fileName);
			if (File.Exists(target))
				return true;

			string template = Path.Combine(sourceDir ?? string.Empty, templateName);
			if (string.IsNullOrEmpty(sourceDir) || !File.Exists(template))
				return false;

			Directory.CreateDirectory(targetDir);
			File.Copy(template, target);
			return true;
		}

		/// <summary>
		/// True where another process (or handle) holds the file open.
		/// </summary>
		public static bool IsFileLocked(string fileName)
		{
			if (!File.Exists(fileName))
				return false;
			try
			{
				using (new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
				{
					return false;
				}
			}
			catch (IOException)
			{
				return true;
			}
		}

		/// <summary>
		/// Writes the text as a UTF-8 file into the temp folder, only where the option Utf8 is set
		/// (a trace of the XML that the data server hands out).
		/// </summary>
		public static void WriteStringAsTextFileWithGivenEncodingIfUtf8RegKeyIsSet(string fileName, string content)
		{
			if (RegUtil.GetRegString(Utf8RegKey) != "1")
				return;
			File.WriteAllText(Path.Combine(Path.GetTempPath(), fileName), content ?? string.Empty, new UTF8Encoding(false));
		}
	}
}
