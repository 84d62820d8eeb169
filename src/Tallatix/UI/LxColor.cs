namespace Tallatix.UI
{
	/// <summary>The host's UI colours.</summary>
	public enum LxColor
	{
		Back__Transparent_Button
	}
}
