/*
 * IDispatch declaration of the context help manager, used to read application values and to fill
 * #tag# placeholders in a query string.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

#pragma warning disable CA1060


namespace LxContextHelpManagerLib
{

    [TypeIdentifier]
    [ComImport]
    [Guid("E36A073A-5950-4CAB-9C5E-C342B08EA52D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ILXContextHelpManager
    {
        /// <summary>
        /// Calls bind through IDispatch by these DispIds, so they must match the COM server.
        /// </summary>
        [DispId(0x0E)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetApplicationValue([In, MarshalAs(UnmanagedType.BStr)] string bstrSelect);

        [DispId(62)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ReplaceTags([In, MarshalAs(UnmanagedType.BStr)] string bstrUrl);
    }
}
