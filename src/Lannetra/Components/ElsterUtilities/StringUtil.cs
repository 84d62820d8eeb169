using System.Text;

namespace Lannetra.Components.ElsterUtilities
{
	/// <summary>
	/// Text and the bytes of the database's blob columns (UTF-8).
	/// </summary>
	public static class StringUtil
	{
		public static string ByteArrayToString(this byte[] value)
		{
			return value == null ? string.Empty : Encoding.UTF8.GetString(value);
		}

		public static byte[] StringToByteArray(this string value)
		{
			return Encoding.UTF8.GetBytes(value ?? string.Empty);
		}
	}
}
