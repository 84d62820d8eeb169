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
	}
}
