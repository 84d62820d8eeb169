/*
 * Declares the window COM interface as an extension of the frames collection.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport]
    [DefaultMember("item")]
    [Guid("332C4427-26CB-11D0-B483-00C04FD90119")]
    [TypeIdentifier]
    public interface IHTMLWindow2 : IHTMLFramesCollection2
    {
        /// <summary>
        /// Interop interfaces do not inherit base vtable slots, so item is declared again here with
        /// new.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Struct)]
        new object item([In][MarshalAs(UnmanagedType.Struct)] ref object pvarIndex);
    }
}
