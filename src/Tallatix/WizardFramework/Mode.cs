namespace Tallatix.WizardFramework
{
	/// <summary>
	/// How a wizard form lays out its pages.
	/// </summary>
	public enum Mode
	{
		/// <summary>
		/// Wizard 97 style: each page brings its own header (title and subtitle); the buttons sit in a row at
		/// the bottom.
		/// </summary>
		Wizard97
	}
}
