using System.IO;
using System.Linq;

namespace Lannetra.Components.ElsterUtilities
{
	public static class StringExtensions
	{
		/// <summary>The text made usable as a file or folder name: characters not allowed there become "_".</summary>
		public static string PathCompatible(this string text)
		{
			char[] invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
			return new string((text ?? string.Empty).Select(c => invalid.Contains(c) ? '_' : c).ToArray()).Trim();
		}
	}
}
