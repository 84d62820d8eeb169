using System.Runtime.InteropServices;

namespace Tallatix.Common.UI.PortalWindow
{
	/// <summary>
	/// What the portal window shows; the host passes it to OpenHip and OpenSearchWindow.
	/// </summary>
	[ComVisible(true)]
	public enum PortalWindowMode
	{
		Undefined = 0,
		Main = 1,
		Display = 2,
		BusinessPlatform = 3,
		Details = 4,
		Help = 5,
		News = 6,
		NoConnection = 7,
		NotUsingPortal = 8,
		Search = 9,
	}
}
