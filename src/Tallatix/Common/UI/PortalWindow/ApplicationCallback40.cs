/*
 * Exposes a COM-creatable object with a fixed CLSID and ProgID, no generated class interface, and
 * IApplicationCallback40 as its default interface. Each of its methods forwards one call to the
 * PortalWindowForm given at construction, passing the arguments through and returning the result
 * unchanged. It holds no state besides that form, so all behaviour, ordering and error handling
 * belong to the form.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Tallatix.Common.Exceptions.Presentation;

namespace Tallatix.Common.UI.PortalWindow
{
	[ComVisible(true)]
	[Guid("C70E7F6E-2778-453F-978E-8E77BF430A29")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IApplicationCallback40))]
	[ProgId("Tallatix.Common.UI.ApplicationCallback40")]
	// ReSharper disable once InconsistentNaming
	public class ApplicationCallback40 : IApplicationCallback40
	{
		/// <summary>
		/// Target of every call; it is set only by the second constructor and is never reassigned.
		/// </summary>
		PortalWindowForm _portalWindowForm;

		/// <summary>
		/// Leaves the form unset, and each method dereferences the field without a check, so calls
		/// on an instance built this way throw NullReferenceException. COM activation by ProgID or
		/// CLSID uses this public parameterless constructor.
		/// </summary>
		public ApplicationCallback40()
		{
		}

		/// <summary>
		/// The normal construction path; it binds the callback to one form for its whole lifetime.
		/// </summary>
		public ApplicationCallback40(PortalWindowForm portalWindowForm)
		{
			_portalWindowForm = portalWindowForm;
		}

		public void OpenExternalUrl(string url)
		{
			_portalWindowForm.OpenExternalUrl(url);
		}

		public void OpenDetails(string urlDetails, string urlOpen)
		{
			_portalWindowForm.OpenDetails(urlDetails, urlOpen);
		}

		public void OpenBusinessPortal(string url)
		{
			_portalWindowForm.OpenBusinessPortal(url);
		}

		public void DoClose()
		{
			_portalWindowForm.DoClose();
		}

		public void InvokeAppAction(string command)
		{
			_portalWindowForm.InvokeAppAction(command);
		}

		/// <summary>
		/// Returns whatever the form supplies, typed as object so it crosses COM as a VARIANT.
		/// </summary>
		public object GetHip()
		{
			return _portalWindowForm.GetHip();
		}

		public void RefreshPage(int lCheckOnlineState)
		{
			_portalWindowForm.RefreshPage(lCheckOnlineState);
		}

		public void OpenPortalWindowIDesk(string haufeindex)
		{
			_portalWindowForm.OpenPortalWindowIDesk(haufeindex);
		}

		public void ShowOfflineHelp()
		{
			_portalWindowForm.ShowOfflineHelp();
		}

		public void ShowAdviceClicked(bool userWantsOfflineHelp)
		{
			_portalWindowForm.ShowAdviceClicked(userWantsOfflineHelp);
		}

		[SuppressMessage("Microsoft.Design", "CA1720:DoNotUsePrimitiveTypeNamesInIdentifiers")]
		public void SetDialogHeight(int contentHeight, int desiredHeight)
		{
			_portalWindowForm.SetDialogHeight(contentHeight, desiredHeight);
		}

		public void HideHelpAndNewsClicked(bool hideHelpAndNews)
		{
			_portalWindowForm.HideHelpAndNewsClicked(hideHelpAndNews);
		}

		public bool IsMarkedAsRead()
		{
			return _portalWindowForm.IsMarkedAsRead();
		}

		public bool IsViewMode()
		{
			return _portalWindowForm.IsViewMode();
		}

		public string GetToken()
		{
			return _portalWindowForm.GetToken();
		}

		public void OpenPortalWindowFAQ(string haufeindex)
		{
			_portalWindowForm.OpenPortalWindowFAQ(haufeindex);
		}

		public void OpenPortalWindowTopThema(string haufeindex)
		{
			_portalWindowForm.OpenPortalWindowTopThema(haufeindex);
		}

		public void OpenPortalWindowService(string haufeindex)
		{
			_portalWindowForm.OpenPortalWindowService(haufeindex);
		}

		public void SetToken(string token)
		{
			_portalWindowForm.SetToken(token);
		}

		public object GetIDispatchService(string service)
		{
			return _portalWindowForm.GetIDispatchService(service);
		}

		public void BusinessPlatformLogout()
		{
			_portalWindowForm.BusinessPlatformLogout();
		}

		public string GetAvvApprovalState(string avvApprovalUrl)
		{
			return _portalWindowForm.GetAvvApprovalState(avvApprovalUrl);
		}

		/// <summary>
		/// The COM-facing name differs from the form method: this forwards to SetApproval, not to a
		/// SetAvvApproval member.
		/// </summary>
		public bool SetAvvApproval(string avvApprovalUrl)
		{
			return _portalWindowForm.SetApproval(avvApprovalUrl);
		}
	}
}
