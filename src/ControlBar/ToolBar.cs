using System.Runtime.InteropServices;

namespace ControlBar
{
	/// <summary>
	/// Coclass interface of the ControlBar type library (interop declaration): a tool bar (its class is not among the interop sources) through its default interface.
	/// </summary>
	[ComImport, Guid("C092C0C1-18F9-11D4-AA9F-204C4F4F5020")]
	public interface ToolBar : IToolBar
	{
	}
}
