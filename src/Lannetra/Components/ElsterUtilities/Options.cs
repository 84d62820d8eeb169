namespace Lannetra.Components.ElsterUtilities
{
	/// <summary>
	/// The user's ELSTER options (HKCU\Software\Tallatix\Elektronische Steueranmeldung\Optionen), "1" = set.
	/// </summary>
	public static class Options
	{
		private const string OptionsKey = @"HKEY_CURRENT_USER\Software\Tallatix\Elektronische Steueranmeldung\Optionen\";

		/// <summary>
		/// Suppresses the clean-up of old files and orphan tax cases when the data server starts.
		/// </summary>
		public static bool ActivateCleanupSupression => RegUtil.GetRegString(OptionsKey + "CleanupSupression") == "1";

		/// <summary>
		/// Skips the check of locked years and sending locks (support).
		/// </summary>
		public static bool IsSkipRightsCheckRegKeySet => RegUtil.GetRegString(OptionsKey + "SkipRightsCheck") == "1";

		/// <summary>
		/// Set by the database update when it ran before the payroll product had set up its data.
		/// </summary>
		public static bool ElsterDbUpdateRanButLogeNotInitialized
		{
			get { return RegUtil.GetRegString(OptionsKey + "DbUpdateRanButLogeNotInitialized") == "1"; }
			set { RegUtil.SetRegString(OptionsKey + "DbUpdateRanButLogeNotInitialized", value ? "1" : "0"); }
		}

		/// <summary>
		/// Tax cases without a test marker are given the test marker of their tax type (tests against ELSTER).
		/// </summary>
		public static bool TestmerkerActivated => RegUtil.GetRegString(OptionsKey + "TestmerkerActivated") == "1";

		/// <summary>
		/// How many databases the data server found at its last start (kept for the database update).
		/// </summary>
		public static int SdbCount
		{
			get { return (int)RegUtil.GetRegLong(OptionsKey + "SdbCount"); }
			set { RegUtil.SetRegString(OptionsKey + "SdbCount", value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		}

		/// <summary>
		/// The user confirmed the tax authority's data protection note before the first transmission.
		/// </summary>
		public static bool UserDidReadEricDataProtection
		{
			get { return RegUtil.GetRegString(OptionsKey + "EricDataProtectionRead") == "1"; }
			set { RegUtil.SetRegString(OptionsKey + "EricDataProtectionRead", value ? "1" : "0"); }
		}

		/// <summary>
		/// The user agreed that the software certificate is kept for the LStB protocol retrieval.
		/// </summary>
		public static bool UserDidAcceptTemporaryCertificateStoringNote
		{
			get { return RegUtil.GetRegString(OptionsKey + "TemporaryCertificateStoring") == "1"; }
			set { RegUtil.SetRegString(OptionsKey + "TemporaryCertificateStoring", value ? "1" : "0"); }
		}

		/// <summary>
		/// The answer to the certificate storing note was given once (the value exists, whatever it says).
		/// </summary>
		public static bool TemporaryCertificateStoringNoteRegKeyExists => RegUtil.GetRegString(OptionsKey + "TemporaryCertificateStoring") != "";

		/// <summary>
		/// The ELSTER data folder (HKLM ...\Verzeichnisse\Daten).
		/// </summary>
		public static string ElsterDataDir => Helper.GetElsterDatenPath();

		/// <summary>
		/// Set while the database update dialog may not be shown again.
		/// </summary>
		public static bool IsUpdateDialogLocked
		{
			get { return RegUtil.GetRegString(OptionsKey + "UpdateDialogLocked") == "1"; }
			set { RegUtil.SetRegString(OptionsKey + "UpdateDialogLocked", value ? "1" : "0"); }
		}

		/// <summary>
		/// The data folder of the host's professional products (HKLM SOFTWARE\Tallatix\Tallatix professional\Verzeichnisse\Client).
		/// </summary>
		public static string TallatixProProductsDataPath => RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Tallatix professional\Verzeichnisse\Client");

		/// <summary>
		/// The company filter of the lists asks the data server for the known companies even when the host named its
		/// active companies (test setting).
		/// </summary>
		public static bool ForceElsterInfoFallbackFunctionality => RegUtil.GetRegString(OptionsKey + "ForceElsterInfoFallback") == "1";

		/// <summary>
		/// Where the lists took their companies from, for the support (written by the lists, read by the support).
		/// </summary>
		public static string EchoPosition
		{
			get { return RegUtil.GetRegString(OptionsKey + "EchoPosition"); }
			set { RegUtil.SetRegString(OptionsKey + "EchoPosition", value); }
		}
	}
}
