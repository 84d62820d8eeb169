namespace Lannetra.Components.GenerableTaskDialog
{
	/// <summary>Called on the dialog's notifications; returning true on ButtonClicked keeps the dialog open.</summary>
	public delegate bool TaskDialogCallback(ActiveTaskDialog taskDialog, TaskDialogNotificationArgs args, object callbackData);
}
