using System.Text.RegularExpressions;

namespace Lannetra.Components.ElsterUtilities
{
	/// <summary>
	/// Splits a street line into street, house number and addition ("Hauptstraße 12 a", "Hauptstr. 12a").
	/// </summary>
	public static class AddressParser
	{
		private static readonly Regex StreetLine = new Regex(@"^(?<street>.*?\D)\s*(?<number>\d+)\s*(?<addition>[^\d\s].*)?$", RegexOptions.Compiled);

		/// <summary>
		/// The parts of the street line; where no house number is found, all of it is the street.
		/// trim: blanks around the parts are removed.
		/// </summary>
		public static AddressParts Parse(string streetLine, bool trim)
		{
			string text = streetLine ?? string.Empty;
			Match match = StreetLine.Match(text.Trim());
			if (!match.Success)
				return new AddressParts { Street = trim ? text.Trim() : text, HouseNumber = string.Empty, AddressAddition = string.Empty };

			var parts = new AddressParts
			{
				Street = match.Groups["street"].Value,
				HouseNumber = match.Groups["number"].Value,
				AddressAddition = match.Groups["addition"].Value
			};
			if (trim)
			{
				parts.Street = parts.Street.Trim();
				parts.AddressAddition = parts.AddressAddition.Trim();
			}
			return parts;
		}

		public sealed class AddressParts
		{
			public string Street { get; set; }
			public string HouseNumber { get; set; }
			public string AddressAddition { get; set; }
		}
	}
}
