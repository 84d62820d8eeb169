/*
 * The portal window's COM contract: the host opens portal, help, search or offline-advice views,
 * forwards keyboard messages, and shows, hides or closes the window.
 */
using System;
using System.Runtime.InteropServices;

namespace Tallatix.Common.UI.PortalWindow
{
	/// <summary>
	/// The COM interface through which the host drives the portal window (PortalWindowImplementation40).
	/// </summary>
	[ComVisible(true)]
	public interface IPortalWindow40
	{
		/// <summary>
		/// Takes messages listed in PreProcessControlMessages, such as a KeyboardHit with a
		/// KeyCodeRef key code.
		/// </summary>
		bool RunPreProcessControlMessage(long hWnd, int nMes, int wPar, int lPar);
		void CloseWindow();
		void OpenBusinessPortal(int hwndOwner, string urlPortal);
		void OpenBusinessPortalEx(int hwndOwner, string urlPortal, bool bModal, string postData);
		void OpenHip(int parentwindow, PortalWindowMode mode, string urlPortal, string urlHip, string helpItemId);
		void OpenSearchWindow(int parentwindow, string url, PortalWindowMode mode, string searchterm);
		void SetContextHelpManager(object manager);
		int GetHWnd();
		void ShowWindow(bool bShow);
		AdviceDialogResult OpenSearchOfflineAdvice(int parentwindow);
		void CheckAutoCloseWindow();
		void OpenSettingsDialog();
	}
}
