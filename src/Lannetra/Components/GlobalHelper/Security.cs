using System.Windows.Forms;
using Lannetra.Components.ElsterUtilities;

namespace Lannetra.Components.GlobalHelper
{
	/// <summary>
	/// Checks of the system's security settings.
	/// </summary>
	public static class Security
	{
		private const string StrongCryptoKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\.NETFramework\v4.0.30319\SchUseStrongCrypto";

		/// <summary>
		/// True where the system lets .NET programs use TLS 1.2 (strong cryptography switched on); else false,
		/// and with showHint the user is told.
		/// </summary>
		public static bool CheckTls12SystemSettings(bool showHint)
		{
			bool isSet = RegUtil.GetRegValue(StrongCryptoKey, false);
			if (!isSet && showHint)
			{
				MessageBox.Show("Die Systemeinstellungen erlauben keine verschlüsselte Verbindung über TLS 1.2. "
					+ "Bitte wenden Sie sich an Ihren Systemadministrator.", "Sicherheitseinstellungen",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			return isSet;
		}
	}
}
