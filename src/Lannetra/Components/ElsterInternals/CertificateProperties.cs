using System;
using Lannetra.Components.Elster.TransmissionInterfaces;

namespace Lannetra.Components.ElsterInternals
{
	/// <summary>
	/// The characteristics of a certificate as the configuration stores them (CertificateCharacteristics) and as
	/// a tax case keeps them from its sending. Two are equal when their characteristics are.
	/// </summary>
	public sealed class CertificateProperties : ICertificateProperties
	{
		private readonly string _characteristics;

		private CertificateProperties(string characteristics)
		{
			_characteristics = characteristics;
		}

		/// <summary>
		/// Null when no characteristics are given.
		/// </summary>
		public static CertificateProperties Create(string characteristics)
		{
			return string.IsNullOrEmpty(characteristics) ? null : new CertificateProperties(characteristics.Trim());
		}

		/// <summary>
		/// The characteristics as stored in XML text, with its escaped special characters made plain.
		/// </summary>
		public static string RemoveEscapedSpecialChars(string characteristics)
		{
			return characteristics
				.Replace("&lt;", "<")
				.Replace("&gt;", ">")
				.Replace("&quot;", "\"")
				.Replace("&apos;", "'")
				.Replace("&amp;", "&");
		}

		public override bool Equals(object obj)
		{
			var other = obj as CertificateProperties;
			return other != null && string.Equals(_characteristics, other._characteristics, StringComparison.Ordinal);
		}

		public override int GetHashCode()
		{
			return _characteristics.GetHashCode();
		}

		public override string ToString()
		{
			return _characteristics;
		}
	}
}
