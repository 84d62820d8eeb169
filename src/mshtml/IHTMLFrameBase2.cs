/*
 * Gives access to the window object inside a frame element.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport]
    [Guid("3050F6DB-98B5-11CF-BB82-00AA00BDCE0B")]
    [TypeIdentifier]
    public interface IHTMLFrameBase2
    {
        /// <summary>
        /// This property is read-only. The window comes back as an IHTMLWindow2 interface pointer
        /// rather than as IDispatch.
        /// </summary>
        [DispId(-2147415103)]
        IHTMLWindow2 contentWindow
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(-2147415103)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
