/*
 * Carries one dialog notification and its details to the callback.
 */
namespace Lannetra.Components.GenerableTaskDialog
{
	public class TaskDialogNotificationArgs
	{
		public ActiveTaskDialogNotification Notification { get; set; }
		public int ButtonId { get; set; }
		public string Hyperlink { get; set; }
		public bool VerificationFlagChecked { get; set; }
	}
}
