using System;
using System.Collections.Generic;

namespace Lannetra.Components.ElsterUtilities
{
	public static class Casts
	{
		/// <summary>
		/// The GUIDs of a comma separated list; empty entries are passed over.
		/// </summary>
		public static IEnumerable<Guid> GetGuidEnumeratorFromCommaSeparatedList(string list)
		{
			foreach (string value in (list ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (value.Trim().Length > 0)
					yield return new Guid(value.Trim());
			}
		}
	}
}
