using System;

namespace Lannetra.Components.GenerableTaskDialog
{
	/// <summary>
	/// Flags of a task dialog.
	/// </summary>
	public static class TaskDialogUnsafeNativeMethods
	{
		[Flags]
		public enum TASKDIALOG_FLAGS
		{
			TDF_ALLOW_DIALOG_CANCELLATION = 0x0008,
			TDF_USE_COMMAND_LINKS = 0x0010
		}
	}
}
