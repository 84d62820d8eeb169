namespace Lannetra.Components.ElsterUtilities
{
	public static class AppVersionMapper
	{
		/// <summary>
		/// The tax period (year) that a version of the product serves: the products count their major
		/// versions by year (major 25 serves 2025). 0 for a version that serves none.
		/// </summary>
		public static int GetMatchingPeriod(string appId, int majorVersion)
		{
			if (string.IsNullOrEmpty(appId) || majorVersion <= 0)
				return 0;
			return majorVersion < 100 ? 2000 + majorVersion : majorVersion;
		}
	}
}
