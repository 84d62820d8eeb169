namespace Tallatix.Common.UI.PortalWindow
{
	/// <summary>
	/// Enumeration von Output für das PortalWindow
	/// </summary>
	public enum OutputType
	{
		/// <summary>
		/// keine Ausgabe
		/// </summary>
		None = 0x0,

		/// <summary>
		/// Ausgabe einer Message
		/// </summary>
		Message = 0x1,
		/// <summary>
		/// Ausgabe eines Errors
		/// </summary>
		Error = 0x2,
		/// <summary>
		/// Ausgabe eines Links
		/// </summary>
		Link = 0x4,
		/// <summary>
		/// Ausgabe Onlineseite
		/// </summary>
		Online = 0x8,
		/// <summary>
		/// Ausgabe Html-Blatt
		/// </summary>
		Html = 0x10,

		/// <summary>
		/// Ausgabe Hilfe über objekt-id
		/// </summary>
		HelpId = 0x20,

		HelpDlgAction = 0x40,

		/// <summary>
		/// Ausgabe Hilfe über Dialog-id
		/// </summary>
		HelpDlgConstruction = 0x80,

		/// <summary>
		/// Hook wird ausgeführt
		/// </summary>
		Hook = 0x100,

		/// <summary>
		/// Timer wird ausgeführt
		/// </summary>
		Timer = 0x200,

		/// <summary>
		/// all inline output will be ignored, window will be shown via ShowPortalWindow
		/// </summary>
		ShowWindow = 0x400,

		/// <summary>
		/// Ausgabe von Javascriptcode
		/// </summary>
		Javascript = 0x800,

		/// <summary>
		/// Es liegt eine Historie vor
		/// </summary>
		History = 0x1000
	}
}
