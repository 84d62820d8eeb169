/*
 * Hands a task dialog callback the open form and the dialog's buttons by id, so the callback can
 * enable or disable them; an unknown id is ignored.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Lannetra.Common.UI.TaskDialog
{
	/// <summary>The open task dialog, as its callback sees it.</summary>
	public class VistaActiveTaskDialog
	{
		private readonly Dictionary<int, Control> _buttons;

		internal VistaActiveTaskDialog(Form form, Dictionary<int, Control> buttons)
		{
			Form = form;
			_buttons = buttons;
		}

		internal Form Form { get; }

		public void EnableButton(int buttonId, bool enable)
		{
			Control button;
			if (_buttons.TryGetValue(buttonId, out button))
				button.Enabled = enable;
		}
	}
}
