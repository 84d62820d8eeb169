// Stand-in for the MFC WinForms interop interfaces (Microsoft.VisualC.MFC, mfcmifc80.dll) that an MFC host uses to talk to a WinForms view.
namespace Microsoft.VisualC.MFC
{
	public interface ICommandUI
	{
		bool Enabled { get; set; }
	}
}
