using System.Runtime.InteropServices;

namespace ControlBar
{
	/// <summary>
	/// Coclass interface of the ControlBar type library (interop declaration): the command bar through its default interface.
	/// </summary>
	[ComImport, Guid("C092C0A1-18F9-11D4-AA9F-204C4F4F5020"), CoClass(typeof(CommandBarClass))]
	public interface CommandBar : ICommandBar
	{
	}
}
