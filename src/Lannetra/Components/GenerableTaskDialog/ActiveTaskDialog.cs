using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Lannetra.Components.GenerableTaskDialog
{
	/// <summary>The open task dialog, as the callback of a TaskDialogBase sees it.</summary>
	public class ActiveTaskDialog
	{
		private readonly Form _form;

		internal ActiveTaskDialog(Form form)
		{
			_form = form;
		}

		/// <summary>Enables or disables the button with this id.</summary>
		public void EnableButton(int buttonId, bool enable)
		{
			foreach (Button button in AllControls(_form).OfType<Button>().Where(b => b.Tag is int id && id == buttonId))
			{
				button.Enabled = enable;
			}
		}

		internal static IEnumerable<Control> AllControls(Control parent)
		{
			foreach (Control control in parent.Controls)
			{
				yield return control;
				foreach (Control child in AllControls(control))
				{
					yield return child;
				}
			}
		}
	}
}
