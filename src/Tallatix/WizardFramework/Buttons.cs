using System;

namespace Tallatix.WizardFramework
{
	/// <summary>
	/// The buttons of a wizard form; can be combined.
	/// </summary>
	[Flags]
	public enum Buttons
	{
		BtnBack = 1,
		BtnNext = 2,
		BtnFinish = 4,
		BtnCancel = 8,
		BtnHelp = 16
	}
}
