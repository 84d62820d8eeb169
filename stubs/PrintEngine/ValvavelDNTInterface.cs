// Stand-in for the maker's native NT print engine (COM library, namespace TalbeVel), which prints the forms
// (*.vmb) of the tax authority's layouts. The engine and its forms can't be had here: Print hands the form name
// and the print type on to the trace.
using System.Diagnostics;

namespace TalbeVel
{
	public class ValvavelDNTInterface : IValvavelPrint2
	{
		public void Print(string form, uint printType, IElsterPrint20 printData)
		{
			Trace.WriteLine(string.Format("ValvavelDNTInterface.Print: form {0}, type {1}", form, printType));
		}
	}
}
