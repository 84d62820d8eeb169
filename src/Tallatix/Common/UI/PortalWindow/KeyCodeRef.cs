namespace Tallatix.Common.UI.PortalWindow
{
	/// <summary>
	/// Virtual key codes the host forwards with a keyboard hit.
	/// </summary>
	public enum KeyCodeRef
	{
		VK_ENTER = 0x0D,
		VK_ESCAPE = 0x1B,
	}
}
