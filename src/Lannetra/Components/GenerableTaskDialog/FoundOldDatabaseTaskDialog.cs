/*
 * Warning dialog telling the user that only one ELSTER database is updated automatically after the
 * update is installed, and that further databases need support. The constructor calls Initialize
 * to fill the TaskDialogBase fields.
 */
using Lannetra.Components.GenerableTaskDialog;

namespace Lannetra.Components.GenerableTaskDialog
{
	public class FoundOldDatabaseTaskDialog : TaskDialogBase
	{
		public FoundOldDatabaseTaskDialog()
		{
			Initialize();
		}

		public void Initialize()
		{
			windowTitle = "ELSTER";
			// The whole message, hotline included, sits in mainInstruction, so content stays
			// empty.
			mainInstruction = "Nach der Installation der Aktualisierung wird nur eine ELSTER Datenbank automatisch upgedatet. \n\nDas Updaten weiterer ELSTER Datenbanken kann ausschließlich über unseren Support erfolgen. \n\nKontaktieren Sie bitte den Support:\n\n0800 12 34 567*\n\n*Montag – Freitag von 08:00 - 18:00 (kostenlos)";
			content = "";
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
			footerIcon = ETaskDialogIcon.Warning;
			base.CustomMainIcon = null;
			base.CustomFooterIcon = null;
			callback = null;
			callbackData = null;
		}
	}
}
