using Lannetra.Components.GenerableTaskDialog;

namespace Lannetra.Components.Elster.DbUpdate.Assistant
{
	/// <summary>
	/// Asked on closing the assistant after a failed update when no e-mail address was entered: without it
	/// the support cannot request the data backup (Datensicherung). 101 keeps the assistant open, 102 closes it.
	/// </summary>
	public class DasiAnfordernTaskDialog : TaskDialogBase
	{
		public DasiAnfordernTaskDialog()
		{
			Initialize();
		}

		public void Initialize()
		{
			windowTitle = "ELSTER Datenbank Update";
			mainInstruction = "Keine E-Mailadresse erfasst";
			content = "Das Update Ihrer ELSTER Datenbank ist fehlgeschlagen. Damit unser Support Ihre Datensicherung anfordern und das Update für Sie durchführen kann, erfassen Sie bitte Ihre E-Mailadresse.";
			verificationText = "";
			expandedInformation = "";
			expandedControlText = "";
			collapsedControlText = "";
			footer = "";
			flags = 0;
			commonButtons = TaskDialogCommonButtons.None;
			buttonArray = new NativeDialogButton[]
			{
				new NativeDialogButton(101, "E-Mailadresse erfassen"),
				new NativeDialogButton(102, "Assistent ohne Supportanfrage beenden")
			};
			radioButtonArray = new NativeDialogButton[0];
			defaultButton = 102;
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
