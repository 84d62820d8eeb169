using System.Diagnostics;
using System.IO;

namespace Lannetra.Components.ElsterUtilities
{
	/// <summary>The version of the installed ELSTER module.</summary>
	public static class ElsterVersion
	{
		/// <summary>
		/// The file version of the transmission program LxElster.exe in the ELSTER program folder ("0.0.0.0" when
		/// it is missing); its first two digits are the program generation.
		/// </summary>
		public static string GetElsterVersion()
		{
			string program = Path.Combine(Helper.GetElsterProgPath(), "LxElster.exe");
			return File.Exists(program) ? FileVersionInfo.GetVersionInfo(program).FileVersion ?? "0.0.0.0" : "0.0.0.0";
		}
	}
}
