using System.Drawing;
using System.Windows.Forms;

namespace Tallatix.DevXPress.CustomControls
{
	/// <summary>
	/// The product's round help button ("?").
	/// </summary>
	public class HelpButton : Button
	{
		public HelpButton()
		{
			Text = "?";
			Size = new Size(24, 24);
			Font = new Font(Font, FontStyle.Bold);
		}
	}
}
