// Stand-in for the maker's help caller (COM library LxHhlp10, class LXHelpClass), which opens a page of a
// CHM help file. There is no CHM viewer here: the call is written to the trace.
using System.Diagnostics;

namespace LxHhlp10
{
	public class LXHelpClass
	{
		public void CallHelp(int hwnd, string helpFile, int command, int contextId)
		{
			Trace.WriteLine(string.Format("LXHelpClass.CallHelp: {0} command {1} context {2}", helpFile, command, contextId));
		}
	}
}
