using System;

namespace Valvavel.Components.ElsterControl20
{
	/// <summary>
	/// The period of a tax case as the lists show it (Text, e.g. "Januar 2024" or "I. Quartal 2024"); sorts by
	/// year and month.
	/// </summary>
	public class CPeriod : IComparable
	{
		public string Text { get; set; }
		public int Code { get; set; }
		public int Year { get; set; }
		public int Month { get; set; }

		public override string ToString()
		{
			return Text;
		}

		public int CompareTo(object obj)
		{
			var other = obj as CPeriod;
			if (other == null)
			{
				return 1;
			}
			int byYear = Year.CompareTo(other.Year);
			return byYear != 0 ? byYear : Month.CompareTo(other.Month);
		}
	}
}
