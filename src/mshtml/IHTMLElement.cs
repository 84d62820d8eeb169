/*
 * Declares a COM interface for an HTML element, covering attribute access, the class name, the
 * click handler, the inner and outer markup, a programmatic click and the child list. Each member
 * gives its DispId, so calls can be dispatched by those IDs.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{

    [ComImport]
    [Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B")]
    [TypeIdentifier]
    public interface IHTMLElement
    {
        /// <summary>
        /// lFlags defaults to 1 here but to 0 in getAttribute, so callers who omit it get different
        /// flags per call. AttributeValue is passed as a VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-2147417611)]
        void setAttribute([In][MarshalAs(UnmanagedType.BStr)] string strAttributeName, [In][MarshalAs(UnmanagedType.Struct)] object AttributeValue, [In] int lFlags = 1);

        /// <summary>
        /// Returns the value as a VARIANT-marshaled object, which callers must cast to the type
        /// they expect.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-2147417610)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object getAttribute([In][MarshalAs(UnmanagedType.BStr)] string strAttributeName, [In] int lFlags = 0);

        /// <summary>
        /// Uses the same default flag of 1 as setAttribute and returns a bool rather than void.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-2147417609)]
        bool removeAttribute([In][MarshalAs(UnmanagedType.BStr)] string strAttributeName, [In] int lFlags = 1);

        [DispId(-2147417111)]
        string className
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(-2147417111)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(-2147417111)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// The handler travels as a VARIANT object, not a .NET delegate, so callers assign and read
        /// it as an untyped object.
        /// </summary>
        [DispId(-2147412104)]
        object onclick
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(-2147412104)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(-2147412104)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// Both markup properties move strings as BSTRs. Setting innerHTML replaces the element's
        /// content, while setting outerHTML replaces the element itself.
        /// </summary>
        [DispId(-2147417086)]
        string innerHTML
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(-2147417086)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(-2147417086)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(-2147417084)]
        string outerHTML
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(-2147417084)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(-2147417084)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-2147417079)]
        void click();

        /// <summary>
        /// This property is read-only and marshaled as a raw IDispatch, so callers must cast the
        /// result to a concrete interface before use.
        /// </summary>
        [DispId(-2147417075)]
        object children
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(-2147417075)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
    }
}
