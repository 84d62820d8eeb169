using System.IO;
using System.Text;

namespace Lannetra.Components.ElsterObjects
{
	public static class Helper
	{
		/// <summary>
		/// Returns a stream over the text, UTF-8 encoded, positioned at its start.
		/// </summary>
		public static Stream GetStream(string text)
		{
			return new MemoryStream(Encoding.UTF8.GetBytes(text ?? string.Empty));
		}
	}
}
