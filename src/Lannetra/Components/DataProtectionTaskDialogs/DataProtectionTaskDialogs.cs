using System.Drawing;
using System.Windows.Forms;
using Lannetra.Components.GenerableTaskDialog;

namespace Lannetra.Components.DataProtectionTaskDialogs
{
	/// <summary>The product's data protection messages.</summary>
	public class DataProtectionTaskDialogs : TaskDialogBase
	{
		private DataProtectionTaskDialogs(string title, string text, DataprotectionIcons icon, TaskDialogCommonButtons buttons)
		{
			windowTitle = title;
			mainInstruction = text;
			commonButtons = buttons;
			mainIcon = ETaskDialogIcon.UseCustomIcon;
			CustomMainIcon = icon == DataprotectionIcons.Exclamation ? SystemIcons.Exclamation : SystemIcons.Shield;
		}

		/// <summary>Shows a data protection message and returns the id of the button that closed it.</summary>
		public static int GenericDataProtectionMessageBox(IWin32Window owner, string title, string text, DataprotectionIcons icon, TaskDialogCommonButtons buttons)
		{
			return new DataProtectionTaskDialogs(title, text, icon, buttons).Show(owner);
		}
	}
}
