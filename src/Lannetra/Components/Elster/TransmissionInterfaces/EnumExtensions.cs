namespace Lannetra.Components.Elster.TransmissionInterfaces
{
	public static class EnumExtensions
	{
		/// <summary>The identifier under which a host names the application (the 2.0 containers' SetAppId): the member's name.</summary>
		public static string GetBridgeIdentifier(this ApplicationId applicationId)
		{
			return applicationId.ToString();
		}
	}
}
