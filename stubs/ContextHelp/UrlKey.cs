// Stand-in for the context-help manager's COM type library LxContextHelpManagerLib (outside code, the host
// application's help and portal manager): the ids of the URLs that GetUrl answers.
namespace LxContextHelpManagerLib
{
	public enum UrlKey
	{
		Portal = 1,
		Content = 2,
		SSO = 3,
		PortalDemo = 4,
		NoConnectionPage = 5,
		CheckConnectionPage = 6,
		NoConnectionSearchPage = 7,
		IdeskAdviceBoard = 8,
		Suggest = 21,
	}
}
