using System;
using System.Globalization;
using System.IO;
using System.Text;
using Lannetra.Components.ElsterUtilities;
using Lannetra.Components.ElsterInterfaces.V2;

namespace Lannetra.Components.ElsterObjects
{
	public static class Helper
	{
		/// <summary>
		/// Returns a stream over the text, UTF-8 encoded, positioned at its start.
		/// </summary>
		public static Stream GetStream(string text)
		{
			return new MemoryStream(Encoding.UTF8.GetBytes(text ?? string.Empty));
		}

		/// <summary>
		/// A value of the ELSTER key (HKLM SOFTWARE\Tallatix\Elektronische Steueranmeldung) named by subKey
		/// ("\\Name"), converted to T; the default where it is missing or not convertible.
		/// </summary>
		public static T GetElsterRegistryValue<T>(string subKey, T defaultValue)
		{
			string fullKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Elektronische Steueranmeldung" + subKey;
			if (typeof(T) == typeof(bool))
				return (T)(object)RegUtil.GetRegValue(fullKey, (bool)(object)defaultValue);
			string text = RegUtil.GetRegString(fullKey);
			if (text.Length == 0)
				return defaultValue;
			try
			{
				return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// The test marker (Testmerker) that the transfer header of a test sending of this kind of tax case carries.
		/// </summary>
		public static string GetTestmerker(ElsterTaxType taxType)
		{
			return "700000001";
		}
	}
}
