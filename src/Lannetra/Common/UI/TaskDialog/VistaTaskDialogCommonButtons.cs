using System;

namespace Lannetra.Common.UI.TaskDialog
{
	/// <summary>
	/// The common buttons of a task dialog (the flags of the Windows task dialog); each button returns its
	/// dialog result id: OK 1, Cancel 2, Retry 4, Yes 6, No 7, Close 8.
	/// </summary>
	[Flags]
	public enum VistaTaskDialogCommonButtons
	{
		None = 0,
		Ok = 0x1,
		Yes = 0x2,
		No = 0x4,
		Cancel = 0x8,
		Retry = 0x10,
		Close = 0x20
	}
}
