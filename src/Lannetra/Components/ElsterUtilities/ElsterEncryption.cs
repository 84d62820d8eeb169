using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Lannetra.Components.ElsterUtilities
{
	/// <summary>
	/// Reversible encryption of short secrets that the ELSTER components store (PINs): AES-256 (CBC), the key derived
	/// from the components' passphrase with a salt of its own per value. The result is Base64 text (salt, IV, cipher).
	/// </summary>
	public static class ElsterEncryption
	{
		private const string Passphrase = "Lannetra.Components.Elster";
		private const int SaltSize = 16;
		private const int Iterations = 10000;

		/// <summary>
		/// Verschlüsselt den Text; null oder leer bleibt unverändert.
		/// </summary>
		public static string EncryptString(string plainText)
		{
			if (string.IsNullOrEmpty(plainText))
				return plainText;

			byte[] salt = new byte[SaltSize];
			using (var random = RandomNumberGenerator.Create())
				random.GetBytes(salt);

			using (Aes aes = CreateAes(salt))
			using (var output = new MemoryStream())
			{
				aes.GenerateIV();
				output.Write(salt, 0, salt.Length);
				output.Write(aes.IV, 0, aes.IV.Length);
				using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
				{
					byte[] data = Encoding.UTF8.GetBytes(plainText);
					crypto.Write(data, 0, data.Length);
				}
				return Convert.ToBase64String(output.ToArray());
			}
		}

		/// <summary>
		/// Entschlüsselt einen mit EncryptString verschlüsselten Text; null oder leer bleibt unverändert.
		/// </summary>
		public static string DecryptString(string encryptedText)
		{
			if (string.IsNullOrEmpty(encryptedText))
				return encryptedText;

			byte[] input = Convert.FromBase64String(encryptedText);
			byte[] salt = new byte[SaltSize];
			Array.Copy(input, salt, SaltSize);

			using (Aes aes = CreateAes(salt))
			{
				byte[] iv = new byte[aes.BlockSize / 8];
				Array.Copy(input, SaltSize, iv, 0, iv.Length);
				aes.IV = iv;
				int offset = SaltSize + iv.Length;
				using (ICryptoTransform decryptor = aes.CreateDecryptor())
				{
					byte[] data = decryptor.TransformFinalBlock(input, offset, input.Length - offset);
					return Encoding.UTF8.GetString(data);
				}
			}
		}

		private static Aes CreateAes(byte[] salt)
		{
			Aes aes = Aes.Create();
			using (var key = new Rfc2898DeriveBytes(Passphrase, salt, Iterations))
				aes.Key = key.GetBytes(32);
			return aes;
		}
	}
}
