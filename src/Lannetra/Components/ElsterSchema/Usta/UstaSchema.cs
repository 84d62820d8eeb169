using System;
using System.Text.RegularExpressions;

namespace Lannetra.Components.ElsterSchema.Usta
{
	/// <summary>
	/// The Usta schemas of the ELSTER object model (ElsterXmlLibrary.UstaYYYY), one per year.
	/// </summary>
	public static class UstaSchema
	{
		private const string FirstYear = "2012";
		private const string LastYear = "2015";

		/// <summary>
		/// The root type of the schema that the XML is written in: the year of its version attribute or
		/// namespace (".../v2014" gives Usta2014.Elster); the last schema for a later year, the first for an earlier one.
		/// </summary>
		public static Type GetTypeOfXml(string xml)
		{
			Match year = Regex.Match(xml ?? string.Empty, @"(?:version=""|/v)(20\d\d)\b");
			string name = !year.Success || string.CompareOrdinal(year.Groups[1].Value, LastYear) > 0 ? LastYear
				: string.CompareOrdinal(year.Groups[1].Value, FirstYear) < 0 ? FirstYear : year.Groups[1].Value;
			return typeof(UstaSchema).Assembly.GetType("Lannetra.Components.ElsterXmlLibrary.Usta" + name + ".Elster", true);
		}
	}
}
