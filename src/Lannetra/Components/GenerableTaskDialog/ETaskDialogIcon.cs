namespace Lannetra.Components.GenerableTaskDialog
{
	/// <summary>
	/// The icon of a task dialog (main area or footer).
	/// </summary>
	public enum ETaskDialogIcon
	{
		None,
		Warning,
		Error,
		Information,
		UseCustomIcon,
		QuestionBlue
	}
}
