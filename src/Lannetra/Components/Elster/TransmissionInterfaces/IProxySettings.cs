namespace Lannetra.Components.Elster.TransmissionInterfaces
{
	/// <summary>
	/// The proxy that the transmission goes through (ProxyHttps of the configuration).
	/// </summary>
	public interface IProxySettings
	{
		/// <summary>
		/// The proxy's IP address or, where IsUrl, its URL.
		/// </summary>
		string Host { get; }

		bool IsUrl { get; }

		/// <summary>
		/// -1 where the configuration gives no port.
		/// </summary>
		int Port { get; }

		bool NeedsAuthentication { get; }
	}
}
