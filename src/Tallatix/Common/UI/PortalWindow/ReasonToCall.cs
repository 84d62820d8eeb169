namespace Tallatix.Common.UI.PortalWindow
{
	/// <summary>
	/// Grund für den Aufruf der Tallatix.Common.UI.PortalWindow.OutputPages-Funktion im PortalWindow
	/// </summary>
	public enum ReasonToCall
	{
		/// <summary>
		/// Aufruf beim Ändern des Zustands.
		/// </summary>
		InitialState = 0x00,
		/// <summary>
		/// Aufruf beim Laden der Seite
		/// </summary>
		OnDocumentComplete = 0x01
	}
}
