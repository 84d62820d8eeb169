// Stand-in for the context-help manager's COM type library LxContextHelpManagerLib (outside code, the host
// application's help and portal manager): the members the components call.
using System.Runtime.InteropServices;

namespace LxContextHelpManagerLib
{
	[Guid("E36A073A-5950-4CAB-9C5E-C342B08EA52D")]
	public interface ILXContextHelpManager
	{
		string GetApplicationValue(string bstrSelect);
		void SetApplicationValue(string bstrSelect, string bstrValue);
		string ReplaceTags(string bstrUrl);
		string GetUrl(int urlId);
		int IsDebug();
		void DebugOut(int outputType, string message);
		int MarginRight { get; }
		int MarginTop { get; }
		int ApplicationWindow { get; set; }
		string HtmlPath { get; }
		int IsOnline();
		void RefreshOnlineState();
		void OpenInternetConnection();
		int CheckNavigationError(string url);
		int IsExternalUrl(string url);
		void OpenApplicationLink(int link, string url);
		void SearchForHelp(string searchTerm);
		void SearchForHelpEx(string searchTerm, int mode, string url, string helpItemId);
		void InvokeAppAction(string command);
		void OpenPortalWindowFAQ(string haufeIndex);
		void OpenPortalWindowTopThema(string haufeIndex);
		void OpenPortalWindowService(string haufeIndex);
		void SetUserWantsDirectOfflineHelp(int wantsOfflineHelp);
		void SetMarkedAsReadStateById(string helpItemId, int markedAsRead);
		int IsMarkedAsReadById(string helpItemId);
		void ShowDebugSettingsDialog(DebugDialog dialog);
		string GetHelpFile();
		void ReadHelpFile(string helpFile);
		string GetPortalInfoXml();
		void SetPortalInfoXml(string portalInfoXml);
		void PositionCollisionFree();
		void RegisterDialog(int hwnd, string dialogId);
		void ShowHelpAndNews(int hwnd, string dialogId);
		int IsBlockingHelpAndNewsActive(int hwnd, string dialogId);
	}
}
