namespace Lannetra.Components.Elster.TransmissionInterfaces
{
	/// <summary>
	/// The program a transmission is made for; the page script receives it as a number.
	/// </summary>
	public enum ApplicationId
	{
		LxElster
	}
}
