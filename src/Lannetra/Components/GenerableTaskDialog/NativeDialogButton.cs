namespace Lannetra.Components.GenerableTaskDialog
{
	/// <summary>
	/// A custom button (or radio button) of a task dialog: the id that Show returns and its text.
	/// </summary>
	public class NativeDialogButton
	{
		public NativeDialogButton(int id, string text)
		{
			Id = id;
			Text = text;
		}

		public int Id { get; }

		public string Text { get; }
	}
}
