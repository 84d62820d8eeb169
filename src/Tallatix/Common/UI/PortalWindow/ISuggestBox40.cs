using System;
using System.Runtime.InteropServices;

namespace Tallatix.Common.UI.PortalWindow
{
	/// <summary>
	/// The COM interface of the search box with suggestions (SuggestBox40).
	/// </summary>
	[ComVisible(true)]
	public interface ISuggestBox40
	{
		void SetContextHelpManager(object manager);
		void StartSearch();
		void CheckPopupVisibility();
	}
}
