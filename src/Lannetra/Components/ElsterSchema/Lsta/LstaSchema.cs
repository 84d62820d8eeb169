using System;
using System.Text.RegularExpressions;

namespace Lannetra.Components.ElsterSchema.Lsta
{
	/// <summary>
	/// The Lsta schemas of the ELSTER object model (ElsterXmlLibrary.LstaYYYY), one per year.
	/// </summary>
	public static class LstaSchema
	{
		private const string FirstYear = "2012";
		private const string LastYear = "2015";

		/// <summary>
		/// The root type of the schema that the XML is written in: the year of its version attribute or
		/// namespace (".../v2014" gives Lsta2014.Elster); the last schema for a later year, the first for an earlier one.
		/// </summary>
		public static Type GetTypeOfXml(string xml)
		{
			Match year = Regex.Match(xml ?? string.Empty, @"(?:version=""|/v)(20\d\d)\b");
			string name = !year.Success || string.CompareOrdinal(year.Groups[1].Value, LastYear) > 0 ? LastYear
				: string.CompareOrdinal(year.Groups[1].Value, FirstYear) < 0 ? FirstYear : year.Groups[1].Value;
			return typeof(LstaSchema).Assembly.GetType("Lannetra.Components.ElsterXmlLibrary.Lsta" + name + ".Elster", true);
		}
	}
}
