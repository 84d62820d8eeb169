/*
 * Kinds of task dialog event handed to the callback in its args.
 */
namespace Lannetra.Common.UI.TaskDialog
{
	public enum VistaTaskDialogNotification
	{
		Created,
		Navigated,
		ButtonClicked,
		HyperlinkClicked,
		RadioButtonClicked,
		VerificationBoxStateChanged
	}
}
