using System.Globalization;
using Lannetra.Components.ElsterInterfaces.V2;

namespace Lannetra.Components.ElsterUtilities
{
	/// <summary>
	/// German names of the periods (Zeitraum codes) of the ELSTER tax cases, for messages.
	/// </summary>
	public static class Naming
	{
		/// <summary>
		/// 1-12: "Monat Januar", 41-44: "1. Quartal", 19: "Jahr"; the year is added where it is given (not 0).
		/// </summary>
		public static string GetTimespanName(int code, int year = 0)
		{
			string name;
			if (code >= 1 && code <= 12)
				name = "Monat " + CultureInfo.GetCultureInfo("de-DE").DateTimeFormat.GetMonthName(code);
			else if (code >= 41 && code <= 44)
				name = (code - 40).ToString(CultureInfo.InvariantCulture) + ". Quartal";
			else if (code == 19)
				name = "Jahr";
			else
				name = "Zeitraum " + code.ToString(CultureInfo.InvariantCulture);

			return year > 0 ? name + " " + year.ToString(CultureInfo.InvariantCulture) : name;
		}

		/// <summary>
		/// The period of a tax case of the given kind (code as stored, e.g. "00000041").
		/// </summary>
		public static string GetZeitraum(ElsterTaxType taxType, string code, int year)
		{
			int value;
			if (!int.TryParse(code, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
				return year.ToString(CultureInfo.InvariantCulture);
			if (taxType == ElsterTaxType.LStB)
				return "das Jahr " + year.ToString(CultureInfo.InvariantCulture);
			return "den " + GetTimespanName(value, year);
		}
	}
}
