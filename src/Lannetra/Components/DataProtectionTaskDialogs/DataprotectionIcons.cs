/*
 * Any value but Exclamation shows the shield icon in DataProtectionTaskDialogs.
 */
namespace Lannetra.Components.DataProtectionTaskDialogs
{
	public enum DataprotectionIcons
	{
		Archive,
		Exclamation
	}
}
