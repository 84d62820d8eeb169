namespace Tallatix.Common.UI.ViewHeader
{
	/// <summary>Where a too long header text is shortened.</summary>
	public enum EllipsisPositions
	{
		RightEllipsis,
		LeftEllipsis
	}
}
