// Stand-in for the maker's PDF viewer control (Lannetra.Components.SimplePdfViewer181), which can't be had here.
namespace Lannetra.Components.SimplePdfViewer181
{
	public enum ZoomMode
	{
		PageWidth,
		FullPage
	}
}
