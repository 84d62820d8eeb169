/*
 * Builds proxy settings through two factory methods, one for an IP address and one for a URL. The
 * private constructor lets only these factories set IsUrl, and the shown code sets no value after
 * construction.
 */
namespace Lannetra.Components.Elster.TransmissionInterfaces
{
	/// <summary>
	/// The proxy that the transmission goes through, given by IP address or by URL.
	/// </summary>
	public class ProxySettings : IProxySettings
	{
		private ProxySettings(string host, bool isUrl, int port, bool needsAuthentication)
		{
			Host = host;
			IsUrl = isUrl;
			Port = port;
			NeedsAuthentication = needsAuthentication;
		}

		public static IProxySettings CreateSettingsForHostIp(string ip, int port, bool needsAuthentication)
		{
			return new ProxySettings(ip, false, port, needsAuthentication);
		}

		public static IProxySettings CreateSettingsForHostUrl(string url, int port, bool needsAuthentication)
		{
			return new ProxySettings(url, true, port, needsAuthentication);
		}

		public string Host { get; private set; }

		public bool IsUrl { get; private set; }

		/// <summary>
		/// Stored as passed with no range check, so -1 for "no port" reaches callers unchanged.
		/// </summary>
		public int Port { get; private set; }

		public bool NeedsAuthentication { get; private set; }
	}
}
