/*
 * Sorts text in natural order. Runs of digits compare by numeric value, and every other character
 * compares singly, ignoring case, in the current culture.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Lannetra.Components.ElsterUtilities
{
	/// <summary>Compares texts as Windows Explorer sorts names: runs of digits by their number ("Firma 2" before "Firma 10").</summary>
	public class LogicalStringComparer : IComparer<string>
	{
		public int Compare(string x, string y)
		{
			// With a null, the ordinal comparison sorts null before any string.
			if (x == null || y == null)
			{
				return string.CompareOrdinal(x, y);
			}
			int i = 0, j = 0;
			while (i < x.Length && j < y.Length)
			{
				if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
				{
					int si = i, sj = j;
					while (i < x.Length && char.IsDigit(x[i])) i++;
					while (j < y.Length && char.IsDigit(y[j])) j++;
					// Leading zeros are dropped, and then the longer run is the larger number.
					// Runs of equal length compare by digit, so "9" < "10", "007" equals "7", and
					// long runs cannot overflow.
					string a = x.Substring(si, i - si).TrimStart('0'), b = y.Substring(sj, j - sj).TrimStart('0');
					int byNumber = a.Length != b.Length ? a.Length.CompareTo(b.Length) : string.CompareOrdinal(a, b);
					if (byNumber != 0)
					{
						return byNumber;
					}
				}
				else
				{
					int byChar = string.Compare(x[i].ToString(), y[j].ToString(), CultureInfo.CurrentCulture, CompareOptions.IgnoreCase);
					if (byChar != 0)
					{
						return byChar;
					}
					i++;
					j++;
				}
			}
			// When all compared parts are equal, the string with more left over is larger. "a1"
			// and "a01" compare as 0.
			return (x.Length - i).CompareTo(y.Length - j);
		}
	}
}
