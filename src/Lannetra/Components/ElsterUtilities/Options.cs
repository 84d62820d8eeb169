namespace Lannetra.Components.ElsterUtilities
{
	/// <summary>
	/// The user's ELSTER options: values under HKCU\Software\Tallatix\Elektronische Steueranmeldung\Optionen.
	/// </summary>
	public static class Options
	{
		private const string OptionsKey = @"HKEY_CURRENT_USER\Software\Tallatix\Elektronische Steueranmeldung\Optionen\";

		/// <summary>
		/// The maker's services are called on their development servers (value UseDevService = 1).
		/// </summary>
		public static bool UseDevService
		{
			get { return RegUtil.GetRegValue(OptionsKey + "UseDevService", false); }
		}
	}
}
