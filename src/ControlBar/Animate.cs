using System.Runtime.InteropServices;

namespace ControlBar
{
	/// <summary>
	/// Coclass interface of the ControlBar type library (interop declaration): the animation control through its default interface.
	/// </summary>
	[ComImport, Guid("C4E591B1-5668-11D4-B468-00105AEFBBEF"), CoClass(typeof(AnimateClass))]
	public interface Animate : IAnimate
	{
	}
}
