using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Lannetra.Components.Elster.TransmissionInterfaces;
using Lannetra.Components.ElsterInterfaces.V2;
using LxContextHelpManagerLib;

namespace Lannetra.Components.ElsterUtilities
{
	/// <summary>
	/// "Engel": notices of the context help that block an action for certain cases (a tax type, a year, a
	/// certificate). A notice is an application value "Engel.{id}" of the context help: "Name=Value" pairs
	/// separated by ";"; the action is blocked when every pair of the notice matches a comparison value.
	/// </summary>
	public static class EngelHelper
	{
		public class ComparisonValue
		{
			public ComparisonValue(string name, string value)
			{
				Name = name;
				Value = value;
			}

			public string Name { get; }
			public string Value { get; }
		}

		public static ComparisonValue CreateForTaxType(ElsterTaxType taxType)
		{
			return new ComparisonValue("TaxType", taxType.ToString());
		}

		public static ComparisonValue CreateForYear(int year)
		{
			return new ComparisonValue("Year", year.ToString(CultureInfo.InvariantCulture));
		}

		public static ComparisonValue CreateForCertificateRemainingValidity(int remainingValidityInDays)
		{
			return new ComparisonValue("CertificateRemainingValidity", remainingValidityInDays.ToString(CultureInfo.InvariantCulture));
		}

		public static ComparisonValue CreateForCertificateType(CertificateType type)
		{
			return new ComparisonValue("CertificateType", type.ToString());
		}

		public static ComparisonValue CreateForCertificateName(string name)
		{
			return new ComparisonValue("CertificateName", name ?? string.Empty);
		}

		/// <summary>True when an active notice of the context help blocks the action for these values; the notice is then shown.</summary>
		public static bool IsBlockedByEngel(IntPtr? parentWnd, string id, IEnumerable<ComparisonValue> values)
		{
			var manager = new LXContextHelpManagerClass();
			string notice = manager.GetApplicationValue("Engel." + id);
			if (string.IsNullOrEmpty(notice))
			{
				return false;
			}
			List<ComparisonValue> given = values.ToList();
			bool blocked = notice.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(pair => pair.Split(new[] { '=' }, 2))
				.All(pair => pair.Length == 2 && given.Any(v => v.Name == pair[0].Trim() && string.Equals(v.Value, pair[1].Trim(), StringComparison.OrdinalIgnoreCase)));
			if (blocked)
			{
				manager.ShowHelpAndNews(parentWnd.HasValue ? parentWnd.Value.ToInt32() : 0, id);
			}
			return blocked;
		}
	}
}
