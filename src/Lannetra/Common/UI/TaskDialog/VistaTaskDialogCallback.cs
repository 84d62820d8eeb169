namespace Lannetra.Common.UI.TaskDialog
{
	/// <summary>Called on the dialog's notifications; returning true on ButtonClicked keeps the dialog open.</summary>
	public delegate bool VistaTaskDialogCallback(VistaActiveTaskDialog taskDialog, VistaTaskDialogNotificationArgs args, object callbackData);
}
