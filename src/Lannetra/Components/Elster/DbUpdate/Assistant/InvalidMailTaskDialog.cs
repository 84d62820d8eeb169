/*
 * Warning dialog titled ELSTER that reports an incorrect e-mail address. The update sheet shows it
 * and cancels closing when the result page's address fails validation. The constructor calls
 * Initialize, which fills the TaskDialogBase fields and offers only the standard OK button.
 */
using Lannetra.Components.GenerableTaskDialog;

namespace Lannetra.Components.Elster.DbUpdate.Assistant
{
	public class InvalidMailTaskDialog : TaskDialogBase
	{
		public InvalidMailTaskDialog()
		{
			Initialize();
		}

		public void Initialize()
		{
			windowTitle = "ELSTER";
			mainInstruction = "Fehler bei E-Mailadresse";
			content = "Die erfasste E-Mailadresse ist nicht korrekt.\nBitte prüfen und korrigieren Sie die Eingabe.";
			verificationText = "";
			expandedInformation = "";
			expandedControlText = "";
			collapsedControlText = "";
			footer = "";
			flags = 0;
			commonButtons = TaskDialogCommonButtons.Ok;
			buttonArray = new NativeDialogButton[0];
			radioButtonArray = new NativeDialogButton[0];
			defaultButton = 0;
			defaultRadioButton = 0;
			width = 0u;
			mainIcon = ETaskDialogIcon.Warning;
			footerIcon = ETaskDialogIcon.Information;
			base.CustomMainIcon = null;
			base.CustomFooterIcon = null;
			callback = null;
			callbackData = null;
		}
	}
}
