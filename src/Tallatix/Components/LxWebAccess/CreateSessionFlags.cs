/*
 * Options for LxWebAccess.CreateSession, which does not read them.
 */
namespace Tallatix.Components.LxWebAccess
{
	public enum CreateSessionFlags
	{
		LXWEB_CS_DEFAULT = 0,
	}
}
