using System;
using System.Runtime.InteropServices;

namespace Tallatix.Common.UI.PortalWindow
{
	/// <summary>
	/// The COM interface of the search box with suggestions (SuggestBox40).
	/// </summary>
	[ComVisible(true)]
	[Guid("2E8C4A61-7B0D-4F43-A1C5-3D9E6F5B1C40")]
	public interface ISuggestBox40
	{
		void SetContextHelpManager(object manager);
		void StartSearch();
		void CheckPopupVisibility();
	}
}
