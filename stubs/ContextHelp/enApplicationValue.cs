// Stand-in for the context-help manager's COM type library LxContextHelpManagerLib (outside code, the host
// application's help and portal manager): the names of the application values (GetApplicationValue).
namespace LxContextHelpManagerLib
{
	public enum enApplicationValue
	{
		MaterialNr,
		ApplicationNr,
		DemoVersion,
		Product,
		Version,
		Application,
		Components,
		HtmlPath,
		Debug,
	}
}
