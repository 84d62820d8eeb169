/*
 * Kinds of event an open task dialog reports to its callback.
 */
namespace Lannetra.Components.GenerableTaskDialog
{
	public enum ActiveTaskDialogNotification
	{
		Created,
		Navigated,
		ButtonClicked,
		HyperlinkClicked,
		RadioButtonClicked,
		VerificationBoxStateChanged
	}
}
