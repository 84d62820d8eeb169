namespace Tallatix.Common.UI.PortalWindow
{
	/// <summary>
	/// Messages the host forwards to RunPreProcessControlMessage.
	/// </summary>
	public enum PreProcessControlMessages
	{
		KeyboardHit = 0x0100,
	}
}
