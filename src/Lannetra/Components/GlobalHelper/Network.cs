using System.Net;

namespace Lannetra.Components.GlobalHelper
{
	/// <summary>
	/// Network settings of the process for the connections to ELSTER and the maker's services.
	/// </summary>
	public static class Network
	{
		/// <summary>
		/// Lets the process connect with TLS 1.2: added to the protocols in use, or, with useSystemDefault,
		/// the choice left to the operating system.
		/// </summary>
		public static void SetSecurityProtocol(bool useSystemDefault)
		{
			if (useSystemDefault)
			{
				ServicePointManager.SecurityProtocol = SecurityProtocolType.SystemDefault;
			}
			else
			{
				ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
			}
		}
	}
}
