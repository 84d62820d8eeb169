using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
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

		/// <summary>
		/// Null when no characteristics are given; escaped characteristics (as the configuration's
		/// CertificateCharacteristics holds them) are made plain first. The properties are taken from the
		/// characteristics alone, not from the rest of the configuration.
		/// </summary>
		public static CertificateProperties Create(string characteristics, XDocument configData, bool escaped)
		{
			return Create(escaped && characteristics != null ? RemoveEscapedSpecialChars(characteristics) : characteristics);
		}

		public string EscapedProperties
		{
			get
			{
				return _characteristics
					.Replace("&", "&amp;")
					.Replace("<", "&lt;")
					.Replace(">", "&gt;")
					.Replace("\"", "&quot;")
					.Replace("'", "&apos;");
			}
		}

		/// <summary>
		/// Days from today to the date of the characteristics' GueltigBis element; -1 where they are no XML or
		/// give no such date.
		/// </summary>
		public int RemainingValidityInDays
		{
			get
			{
				XElement root;
				try
				{
					root = XElement.Parse(_characteristics);
				}
				catch (XmlException)
				{
					return -1;
				}

				var validTo = root.DescendantsAndSelf().FirstOrDefault(e => e.Name.LocalName == "GueltigBis");
				DateTime date;
				if (validTo == null || !DateTime.TryParseExact(validTo.Value.Trim(), new[] { "yyyyMMdd", "yyyy-MM-dd", "dd.MM.yyyy" },
					CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
				{
					return -1;
				}

				return (date - DateTime.Today).Days;
			}
		}
	}
}
