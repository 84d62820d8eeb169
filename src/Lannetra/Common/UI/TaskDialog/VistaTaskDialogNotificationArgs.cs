/*
 * One notification for the callback: its kind and the button, link or checkbox state involved.
 */
namespace Lannetra.Common.UI.TaskDialog
{
	public class VistaTaskDialogNotificationArgs
	{
		public VistaTaskDialogNotification Notification { get; set; }
		public int ButtonId { get; set; }
		public string Hyperlink { get; set; }
		public bool VerificationFlagChecked { get; set; }
	}
}
