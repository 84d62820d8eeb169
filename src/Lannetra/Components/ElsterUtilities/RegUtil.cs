using System;
using System.Globalization;
using Microsoft.Win32;

namespace Lannetra.Components.ElsterUtilities
{
	/// <summary>
	/// Registry access by full path. The path names the hive, the key and, as its last part, the value:
	/// "HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\...\Daten" or "HKCU/Software/Tallatix/{id}/Elster/Name";
	/// backslash and slash both separate the parts.
	/// </summary>
	public static class RegUtil
	{
		#region read

		/// <summary>
		/// Returns the value as text, or an empty string where the key or the value is missing.
		/// </summary>
		public static string GetRegString(string fullKey)
		{
			object value = GetRegObject(fullKey);
			return value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Returns the value as a number, or 0 where it is missing or no number.
		/// </summary>
		public static long GetRegLong(string fullKey)
		{
			long result;
			return long.TryParse(GetRegString(fullKey), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
		}

		/// <summary>
		/// Returns the value as a flag ("1"/"0", "true"/"false", or a number), or the default where it is missing.
		/// </summary>
		public static bool GetRegValue(string fullKey, bool defaultValue)
		{
			string text = GetRegString(fullKey).Trim();
			if (text.Length == 0)
				return defaultValue;

			bool flag;
			if (bool.TryParse(text, out flag))
				return flag;

			long number;
			return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? number != 0 : defaultValue;
		}

		/// <summary>
		/// True where the value that the path names exists.
		/// </summary>
		public static bool RegKeyExists(string fullKey)
		{
			return GetRegObject(fullKey) != null;
		}

		#endregion

		#region write

		/// <summary>
		/// Writes the value, creating its key where it is missing.
		/// </summary>
		public static void SetRegString(string fullKey, string value)
		{
			string valueName;
			using (RegistryKey key = OpenKey(fullKey, true, out valueName))
			{
				key.SetValue(valueName, value ?? string.Empty, RegistryValueKind.String);
			}
		}

		/// <summary>
		/// Creates the key and the value that the path names, the value empty; an existing value stays.
		/// </summary>
		public static void CreateRegKey(string fullKey)
		{
			if (!RegKeyExists(fullKey))
				SetRegString(fullKey, string.Empty);
		}

		#endregion

		#region helper

		private static object GetRegObject(string fullKey)
		{
			string valueName;
			using (RegistryKey key = OpenKey(fullKey, false, out valueName))
			{
				return key?.GetValue(valueName);
			}
		}

		private static RegistryKey OpenKey(string fullKey, bool create, out string valueName)
		{
			if (string.IsNullOrEmpty(fullKey))
				throw new ArgumentException("Parameter cannot be null or empty", "fullKey");

			string[] parts = fullKey.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length < 2)
				throw new ArgumentException("The registry path names no value: " + fullKey, "fullKey");

			RegistryKey hive = GetHive(parts[0]);
			valueName = parts[parts.Length - 1];
			string subKey = string.Join("\\", parts, 1, parts.Length - 2);

			if (subKey.Length == 0)
				return hive;
			return create ? hive.CreateSubKey(subKey) : hive.OpenSubKey(subKey, false);
		}

		private static RegistryKey GetHive(string name)
		{
			switch (name.ToUpperInvariant())
			{
				case "HKEY_LOCAL_MACHINE":
				case "HKLM":
					return Registry.LocalMachine;
				case "HKEY_CURRENT_USER":
				case "HKCU":
					return Registry.CurrentUser;
				case "HKEY_CLASSES_ROOT":
				case "HKCR":
					return Registry.ClassesRoot;
				case "HKEY_USERS":
				case "HKU":
					return Registry.Users;
				default:
					throw new ArgumentException("Unknown registry hive: " + name, "name");
			}
		}

		#endregion
	}
}
