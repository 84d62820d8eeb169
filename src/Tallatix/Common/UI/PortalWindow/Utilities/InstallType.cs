/*
 * Lists the WebView2 and Edge Chromium install variants, plus not installed.
 */
namespace Tallatix.Common.UI.PortalWindow.Utilities
{
	public enum InstallType
	{
		WebView2,
		EdgeChromiumBeta,
		EdgeChromiumCanary,
		EdgeChromiumDev,
		NotInstalled
	}
}
