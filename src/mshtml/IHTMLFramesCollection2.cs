/*
 * Declares the frames collection COM interface, with a frame count and lookup through the default
 * member item.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport]
    [DefaultMember("item")]
    [Guid("332C4426-26CB-11D0-B483-00C04FD90119")]
    [TypeIdentifier]
    public interface IHTMLFramesCollection2
    {
        /// <summary>
        /// The index goes in as a VARIANT by reference, so callers must pass a boxed value held in
        /// a local variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object item([In][MarshalAs(UnmanagedType.Struct)] ref object pvarIndex);

        [DispId(1001)]
        int length
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1001)]
            get;
        }
    }
}
