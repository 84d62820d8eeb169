namespace Lannetra.Components.ElsterUtilities
{
	/// <summary>
	/// The version of the ELSTER components: that of their assembly.
	/// </summary>
	public static class ElsterVersion
	{
		public static string GetElsterVersion()
		{
			return typeof(ElsterVersion).Assembly.GetName().Version.ToString();
		}
	}
}
