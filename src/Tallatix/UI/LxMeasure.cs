namespace Tallatix.UI
{
	/// <summary>The host's UI spacings.</summary>
	public enum LxMeasure
	{
		Measure__X03__Small,
		Measure__X04__Small
	}
}
