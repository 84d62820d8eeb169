namespace Lannetra.Common.UI.TaskDialog
{
	/// <summary>A custom (or radio) button of a task dialog: the id it returns and its text.</summary>
	public class VistaTaskDialogButton
	{
		public VistaTaskDialogButton(int buttonId, string buttonText)
		{
			ButtonId = buttonId;
			ButtonText = buttonText;
		}

		public int ButtonId { get; }
		public string ButtonText { get; }
	}
}
