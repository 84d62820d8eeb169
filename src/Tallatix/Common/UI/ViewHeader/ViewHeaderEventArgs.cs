using System;

namespace Tallatix.Common.UI.ViewHeader
{
	/// <summary>Which button of the view header was clicked ("Close" for the close button).</summary>
	public class ViewHeaderEventArgs : EventArgs
	{
		public ViewHeaderEventArgs(string button)
		{
			Button = button;
		}

		public string Button { get; }
	}
}
