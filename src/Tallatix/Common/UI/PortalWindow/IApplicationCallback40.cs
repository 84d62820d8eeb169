/*
 * A COM-visible dual interface, usable through the vtable and through IDispatch, with a fixed
 * GUID. COM clients use it to call back into the application. Through it they open URLs and portal
 * windows, close the window or set its height, read flags and the token, set the token, log out of
 * the business platform, and query or set an approval by URL. Early-bound callers depend on the
 * member order and signatures, because together they fix the vtable layout.
 */
using System;
using System.Runtime.InteropServices;

namespace Tallatix.Common.UI.PortalWindow
{
    /// <exclude/>   
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("92303359-3DDF-45DC-83E2-4F511B9C6E50")]
    public interface IApplicationCallback40
    {        
        void OpenExternalUrl(string url);
        void OpenDetails(string urlDetails, string urlOpen);
        void OpenBusinessPortal(string url);
        void DoClose();
        void InvokeAppAction(string command);
        object GetHip();
        void RefreshPage(int lCheckOnlineState);
        void OpenPortalWindowIDesk(string haufeindex);
        void ShowOfflineHelp();
        void ShowAdviceClicked(bool userWantsOfflineHelp);
        void SetDialogHeight(int contentHeight, int desiredHeight);
        void HideHelpAndNewsClicked(bool hideHelpAndNews);
        bool IsMarkedAsRead();
        bool IsViewMode();
        string GetToken();
        void OpenPortalWindowFAQ(string haufeindex);
        void OpenPortalWindowTopThema(string haufeindex);
        void OpenPortalWindowService(string haufeindex);
        void SetToken(String token);
        object GetIDispatchService(string service);
        void BusinessPlatformLogout();
        String GetAvvApprovalState(String avvApprovalUrl);
        bool SetAvvApproval(String avvApprovalUrl);
    }
}
