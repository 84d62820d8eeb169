/*
 * Main icon choices for a task dialog; None is the default value.
 */
namespace Lannetra.Common.UI.TaskDialog
{
	public enum VistaTaskDialogIcon
	{
		None,
		Warning,
		Error,
		Information,
		Question
	}
}
