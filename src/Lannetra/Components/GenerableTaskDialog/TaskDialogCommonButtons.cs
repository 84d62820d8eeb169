using System;

namespace Lannetra.Components.GenerableTaskDialog
{
	/// <summary>
	/// The common buttons of a task dialog; their ids are the dialog results (OK 1, Cancel 2, Retry 4, Yes 6,
	/// No 7, Close 8).
	/// </summary>
	[Flags]
	public enum TaskDialogCommonButtons
	{
		None = 0,
		Ok = 0x0001,
		Yes = 0x0002,
		No = 0x0004,
		Cancel = 0x0008,
		Retry = 0x0010,
		Close = 0x0020
	}
}
