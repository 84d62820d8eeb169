// Stand-in for Janus Systems' WinForms controls (Janus.Windows.GridEX, outside code that can't be had here):
// the border styles of the Janus edit controls.
namespace Janus.Windows.GridEX
{
	public enum BorderStyle
	{
		None,
		Flat,
		Sunken,
		RaisedLight3D,
		SunkenLight3D,
		Raised
	}
}
