using System.Diagnostics;
using System.IO;

namespace Lannetra.Components.ElsterUtilities
{
	/// <summary>
	/// The folders of the ELSTER installation (HKLM SOFTWARE\Tallatix\Elektronische Steueranmeldung\Verzeichnisse)
	/// and the start of the ELSTER configuration.
	/// </summary>
	public static class Helper
	{
		private const string DirectoriesKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Elektronische Steueranmeldung\Verzeichnisse\";

		/// <summary>The program folder of ELSTER (value Prog).</summary>
		public static string GetElsterProgPath()
		{
			return RegUtil.GetRegString(DirectoriesKey + "Prog");
		}

		/// <summary>The ELSTER data folder (value Daten).</summary>
		public static string GetElsterDatenPath()
		{
			return RegUtil.GetRegString(DirectoriesKey + "Daten");
		}

		/// <summary>The program folder of the host's professional products.</summary>
		public static string GetTallatixProProgPath()
		{
			return RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Tallatix professional\Verzeichnisse\Prog");
		}

		/// <summary>
		/// Starts the ELSTER configuration: the transmission program LxElster.exe of the ELSTER program folder
		/// in its configuration mode, for the application and data folder given (empty: the installation's).
		/// </summary>
		public static void RunElsterConfig(string appId, string dataPath, string htmlPath)
		{
			string program = Path.Combine(GetElsterProgPath(), "LxElster.exe");
			string arguments = string.Format("/Konfiguration \"{0}\" \"{1}\" \"{2}\"", appId ?? "", dataPath ?? "", htmlPath ?? "");
			using (Process.Start(program, arguments))
			{
			}
		}

		/// <summary>The folder of the ELSTER log files: the ELSTER data folder.</summary>
		public static string GetElsterLogPath()
		{
			return GetElsterDatenPath();
		}

		/// <summary>
		/// A tax number as the tax office lookup reads it: its parts separated by spaces ("21/815/08150" gives
		/// "21 815 08150").
		/// </summary>
		public static string FormatTaxNr(string taxNr)
		{
			return (taxNr ?? string.Empty).Trim().Replace('/', ' ');
		}
	}
}
