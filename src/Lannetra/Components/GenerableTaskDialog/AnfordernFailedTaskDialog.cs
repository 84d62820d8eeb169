/*
 * Information dialog reporting that a support request for the ELSTER database update could not be
 * sent. It asks the user to check the internet settings and names a hotline. The constructor calls
 * Initialize to fill the TaskDialogBase fields.
 */
using Lannetra.Components.GenerableTaskDialog;

namespace Lannetra.Components.GenerableTaskDialog
{
	public class AnfordernFailedTaskDialog : TaskDialogBase
	{
		public AnfordernFailedTaskDialog()
		{
			Initialize();
		}

		public void Initialize()
		{
			windowTitle = "ELSTER Datenbank Update - Supportanfrage";
			mainInstruction = "Supportanfrage nicht erfolgt";
			content = "Ihre Supportanfrage konnte nicht versendet werden.\nBitte prüfen Sie Ihre Interneteinstellungen und versuchen Sie es erneut.\nSollten Sie weiterhin Probleme haben, kontaktieren Sie bitte die Hotline: \n0800 12 34 567*\n*(Kostenlos) Montag - Freitag von 08:00 - 18:00 Uhr";
			verificationText = "";
			expandedInformation = "";
			expandedControlText = "";
			collapsedControlText = "";
			footer = "";
			flags = 0;
			// Offers the standard Close button instead of OK, with no custom or radio buttons.
			commonButtons = TaskDialogCommonButtons.Close;
			buttonArray = new NativeDialogButton[0];
			radioButtonArray = new NativeDialogButton[0];
			defaultButton = 0;
			defaultRadioButton = 0;
			width = 0u;
			mainIcon = ETaskDialogIcon.Information;
			footerIcon = ETaskDialogIcon.Information;
			base.CustomMainIcon = null;
			base.CustomFooterIcon = null;
			callback = null;
			callbackData = null;
		}
	}
}
