using System.Linq;

namespace Lannetra.Components.ElsterUtilities
{
	public static class TaxNumber
	{
		/// <summary>
		/// The 13-digit federal tax number of a tax number in the state's format: the state's prefix,
		/// the tax office, a 0, then district and number ("21/815/08150" in Hamburg gives 2221081508150).
		/// Null where the number does not fit the state's format.
		/// </summary>
		public static string GetFederalTaxNumber(string taxNr, FederalState state)
		{
			string digits = new string((taxNr ?? string.Empty).Where(char.IsDigit).ToArray());
			switch (state)
			{
				case FederalState.BadenWuerttemberg: return Short("28", digits);
				case FederalState.Berlin: return Short("11", digits);
				case FederalState.Bremen: return Short("24", digits);
				case FederalState.Hamburg: return Short("22", digits);
				case FederalState.Niedersachsen: return Short("23", digits);
				case FederalState.RheinlandPfalz: return Short("27", digits);
				case FederalState.SchleswigHolstein: return Short("21", digits);
				case FederalState.Hessen: return digits.Length == 11 && digits[0] == '0' ? Short("26", digits.Substring(1)) : null;
				case FederalState.Bayern: return Long("9", digits);
				case FederalState.Brandenburg:
				case FederalState.Sachsen:
				case FederalState.SachsenAnhalt: return Long("3", digits);
				case FederalState.MecklenburgVorpommern:
				case FederalState.Thueringen: return Long("4", digits);
				case FederalState.NordrheinWestfalen: return Long("5", digits);
				case FederalState.Saarland: return Long("1", digits);
				default: return null;
			}
		}

		// FF BBB UUUUP
		private static string Short(string prefix, string digits)
		{
			return digits.Length == 10 ? prefix + digits.Substring(0, 2) + "0" + digits.Substring(2) : null;
		}

		// FFF BBB UUUUP
		private static string Long(string prefix, string digits)
		{
			return digits.Length == 11 ? prefix + digits.Substring(0, 3) + "0" + digits.Substring(3) : null;
		}
	}
}
