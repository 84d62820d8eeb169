using System.Runtime.InteropServices;

namespace Tallatix.Common.UI.PortalWindow
{
	/// <summary>
	/// The answer of the offline search advice dialog.
	/// </summary>
	[ComVisible(true)]
	public enum AdviceDialogResult
	{
		Undefined = 0,
		Cancel = 1,
		UserClosedWindow = 2,
	}
}
