using System.Drawing;

namespace Tallatix.UI
{
	/// <summary>The host's UI settings: colours and spacings, in pixels at 96 DPI.</summary>
	public class ManagedUISettings
	{
		public Color GetColor(LxColor color)
		{
			return SystemColors.Control;
		}

		public int GetMeasure(LxMeasure measure)
		{
			return measure == LxMeasure.Measure__X04__Small ? 8 : 6;
		}
	}
}
