/*
 * Information dialog confirming that a support request for the ELSTER database update was sent,
 * with a hotline to call if no confirmation arrives within 24 hours. The constructor calls
 * Initialize to fill the TaskDialogBase fields.
 */
using Lannetra.Components.GenerableTaskDialog;

namespace Lannetra.Components.GenerableTaskDialog
{
	public class AnfordernSucceededTaskDialog : TaskDialogBase
	{
		public AnfordernSucceededTaskDialog()
		{
			Initialize();
		}

		public void Initialize()
		{
			windowTitle = "ELSTER Datenbank Update - Supportanfrage";
			mainInstruction = "Supportanfrage versendet";
			content = "Ihre Supportanfrage wurde versendet.\nSollten Sie keine Bestätigung innerhalb 24 Stunden erhalten haben \nbitte kontaktieren Sie die Hotline: 0800 12 34 567*\n*(Kostenlos) Montag - Freitag von 08:00 - 18:00 Uhr";
			verificationText = "";
			// The spam-folder hint and the note that only ELSTER functions are unavailable go into
			// the expandable section rather than the main content.
			expandedInformation = "Bitte prüfen Sie Ihren Spam Ordner.\nSie können während der Zeit der Bearbeitung wie gewohnt mit Ihrem Tallatix Produkt weiterarbeiten. Das Datenbank Update betrifft ausschließlich die ELSTER Funktionalitäten, die während der Zeit der Bearbeitung nicht verfügbar sind.\n";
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
			mainIcon = ETaskDialogIcon.Information;
			footerIcon = ETaskDialogIcon.Information;
			base.CustomMainIcon = null;
			base.CustomFooterIcon = null;
			callback = null;
			callbackData = null;
		}
	}
}
