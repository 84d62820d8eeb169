using System.IO;
using Lannetra.Components.Elster.DbUtilities;

namespace LannetraComponentsElsterCrypt
{
	/// <summary>
	/// Reads the ELSTER info files of the host products, which the host may write encrypted.
	/// </summary>
	public static class ElsterCrypt
	{
		/// <summary>
		/// The text of the file: as it stands where it is plain XML, else as EncryptDecrypt decrypts it.
		/// </summary>
		public static void GetContentOfPossiblyEncryptedXmlFile(string pathFileName, out string content)
		{
			content = File.ReadAllText(pathFileName);
			if (!content.TrimStart('\uFEFF', ' ', '\t', '\r', '\n').StartsWith("<"))
				content = EncryptDecrypt.Decrypt(pathFileName) ?? string.Empty;
		}
	}
}
