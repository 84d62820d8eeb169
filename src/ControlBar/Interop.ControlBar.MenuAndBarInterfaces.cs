/*
 * Declares the COM interfaces and coclasses that .NET code uses to drive a native menu bar, menu
 * items, a progress control, a status bar and a toolbar, plus one Win32-style point struct. All
 * bodies are supplied by the runtime: each call goes through a runtime callable wrapper to the COM
 * object's vtable, so declaration order inside each interface fixes the slot each method occupies
 * after IUnknown's three. Casting a wrapper to one of these interfaces performs a QueryInterface
 * for that interface's GUID. Strings travel as BSTRs, `object` arguments as VARIANTs, and handle
 * structs by address.
 */
namespace ControlBar
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// IUnknown-based rather than dual, so no IDispatch slots precede these methods and late
    /// binding through IDispatch is not available through this declaration; reordering, inserting
    /// or removing a member here shifts every later slot and makes calls land on the wrong native
    /// method.
    /// </summary>
    [Guid("C092C0B5-18F9-11D4-AA9F-204C4F4F5020")]
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMenu2 : IMenu
    {
        /// <summary>
        /// Label and MsgText are converted to freshly allocated BSTRs for the call; the returned
        /// interface pointer is wrapped as a MenuItem, and hbmp is passed as the address of the
        /// caller's struct rather than a copy of its value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        MenuItem AddItem([In] ushort entry, [In, ComAliasName("ControlBar.UINT")] uint Id, [In, MarshalAs(UnmanagedType.BStr)] string Label, [In, MarshalAs(UnmanagedType.BStr)] string MsgText, [In, ComAliasName("ControlBar.wireHBITMAP")] ref _userHBITMAP hbmp);
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        MenuItem item([In, ComAliasName("ControlBar.UINT")] uint Id);
        /// <summary>
        /// Takes the same uint command id that AddItem and item take, so an item is found by that
        /// id rather than by its position.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Remove([In, ComAliasName("ControlBar.UINT")] uint Id);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void CancelEvent();
        /// <summary>
        /// Both arguments and the result marshal as VARIANTs: a boxed int, a string or null on the
        /// managed side becomes the matching VARIANT type, and the VARIANT returned is converted
        /// back to a boxed value, string or wrapper, so callers must cast the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Command([In, MarshalAs(UnmanagedType.Struct)] object var1, [In, MarshalAs(UnmanagedType.Struct)] object var2);
        /// <summary>
        /// GetParam and SetParam form a pair keyed by the same VARIANT-typed `what` argument, so
        /// whatever key type one accepts the other is expected to accept too.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        object GetParam([In, MarshalAs(UnmanagedType.Struct)] object what);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetParam([In, MarshalAs(UnmanagedType.Struct)] object what, [In, MarshalAs(UnmanagedType.Struct)] object Param);
    }

    /// <summary>
    /// Its own vtable is only these two methods after IUnknown; MenuBarClass reaches them through a
    /// separate QueryInterface on the same COM object.
    /// </summary>
    [ComImport, Guid("C092C0B1-18F9-11D4-AA9F-204C4F4F5020"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMenuBar
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ToggleMenu([In, ComAliasName("ControlBar.UINT")] uint idrMenu, [In, ComAliasName("ControlBar.UINT")] uint idrToolbar);
        /// <summary>
        /// sz goes by reference, so the callee receives a pointer to the caller's SIZE.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetMenuBarImage([In, ComAliasName("ControlBar.UINT")] uint idrIcon, [In, ComAliasName("ControlBar.SIZE")] ref SIZE sz);
    }

    /// <summary>
    /// Differs from IMenu2 in that AddItem has no leading ushort argument and Remove takes no id,
    /// so each call acts on the item object it is invoked on.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("25BEBB57-3C60-11D4-9A0C-0050DA48B0F0")]
    public interface IMenuItem
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        MenuItem AddItem([In, ComAliasName("ControlBar.UINT")] uint Id, [In, MarshalAs(UnmanagedType.BStr)] string Label, [In, MarshalAs(UnmanagedType.BStr)] string MsgText, [In, ComAliasName("ControlBar.wireHBITMAP")] ref _userHBITMAP hbmp);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Remove();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void CancelEvent();
    }

    /// <summary>
    /// Every handle parameter here is a ref to a handle struct, which sends the address of the
    /// caller's variable; the caller must keep that variable alive and valid only for the duration
    /// of the call.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("C092C0B2-18F9-11D4-AA9F-204C4F4F5020")]
    public interface IOleMenuBar
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void LabelCntMenu([In, ComAliasName("ControlBar.HMENU")] ref HMENU__ hCntMenu);
        /// <summary>
        /// Six arguments in this order; himl carries OptionalAttribute, which marks it optional in
        /// metadata, but the signature still declares it as a ref.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ToggleOleMenu([In, ComAliasName("ControlBar.HWND")] ref HWND__ hWndServer, [In, ComAliasName("ControlBar.HMENU")] ref HMENU__ hCntMenu, [In, ComAliasName("ControlBar.HMENU")] ref HMENU__ hOleMenu, [In, ComAliasName("ControlBar.UINT")] uint idrToolbar, [In] ref tbData_t ptbData, [Optional, In, ComAliasName("ControlBar.HIMAGELIST")] ref HIMAGELIST__ himl);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetOleMenuBarImage([In, ComAliasName("ControlBar.HICON")] ref HICON__ HICON, [In, ComAliasName("ControlBar.SIZE")] ref SIZE sz);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetCntMenu([In, ComAliasName("ControlBar.HMENU")] ref HMENU__ hCntMenu);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ReleaseCntMenu([In, ComAliasName("ControlBar.HMENU")] ref HMENU__ hCntMenu);
    }

    /// <summary>
    /// Values are unsigned, so SetRange and GetRange cover 0 through uint.MaxValue with no negative
    /// positions representable.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("C4E591A1-5668-11D4-B468-00105AEFBBEF")]
    public interface IProgress
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetRange([In, ComAliasName("ControlBar.UINT")] uint Min, [In, ComAliasName("ControlBar.UINT")] uint Max);
        /// <summary>
        /// Both bounds come back through out parameters in one call rather than as two getters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void GetRange([Out, ComAliasName("ControlBar.UINT")] out uint pMin, [Out, ComAliasName("ControlBar.UINT")] out uint pMax);
        /// <summary>
        /// Inc is unsigned, so this signature cannot express a backward step; passing a negative
        /// int needs an explicit cast and would arrive as a large positive value, for example -1
        /// becomes 4294967295.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void DeltaPos([In, ComAliasName("ControlBar.UINT")] uint Inc);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void StepIt();
    }

    /// <summary>
    /// Accessors are declared as plain methods named get_ and set_, not as C# properties, so
    /// callers invoke them directly, and each getter's slot precedes its setter's.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("C092C0E1-18F9-11D4-AA9F-204C4F4F5020")]
    public interface IStatusBar
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Label([In, ComAliasName("ControlBar.UINT")] uint idPane);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Label([In, ComAliasName("ControlBar.UINT")] uint idPane, [In, MarshalAs(UnmanagedType.BStr)] string pVal);
        /// <summary>
        /// Returns a Win32-style BOOL in an int: zero is false and any nonzero value is true, so
        /// test against zero rather than comparing with 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: ComAliasName("ControlBar.BOOL")]
        int get_Border([In, ComAliasName("ControlBar.UINT")] uint idPane);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Border([In, ComAliasName("ControlBar.UINT")] uint idPane, [In, ComAliasName("ControlBar.BOOL")] int pVal);
        [return: ComAliasName("ControlBar.UINT")]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        uint get_CmdID([In, ComAliasName("ControlBar.UINT")] uint nIndex);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetMessageText([In, MarshalAs(UnmanagedType.BStr)] string MsgText);
        /// <summary>
        /// indicators is a ref to one uint, so the marshaller passes that variable's address; the
        /// short argument is sent alongside it as a separate 16-bit value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetIndicators([In, ComAliasName("ControlBar.UINT")] ref uint indicators, [In] short SIZE);
        /// <summary>
        /// The result is marshalled as a raw IUnknown and surfaces as an untyped object wrapper;
        /// the caller must cast it to a specific interface, which triggers a QueryInterface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object get_Control([In] SBPane Pane);
        /// <summary>
        /// SaveMessageText and RestoreMessageText take and return nothing, so whatever they save is
        /// held inside the COM object, not by the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SaveMessageText();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void RestoreMessageText();
    }

    /// <summary>
    /// Every per-button accessor takes the same uint idButton, and BOOL-valued state uses the int
    /// zero/nonzero convention described for IStatusBar.
    /// </summary>
    [ComImport, Guid("C092C0C1-18F9-11D4-AA9F-204C4F4F5020"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IToolBar
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: ComAliasName("ControlBar.BOOL")]
        int get_Checked([In, ComAliasName("ControlBar.UINT")] uint idButton);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Checked([In, ComAliasName("ControlBar.UINT")] uint idButton, [In, ComAliasName("ControlBar.BOOL")] int pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: ComAliasName("ControlBar.BOOL")]
        int get_Pressed([In, ComAliasName("ControlBar.UINT")] uint idButton);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Pressed([In, ComAliasName("ControlBar.UINT")] uint idButton, [In, ComAliasName("ControlBar.BOOL")] int pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: ComAliasName("ControlBar.BOOL")]
        int get_Hidden([In, ComAliasName("ControlBar.UINT")] uint idButton);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Hidden([In, ComAliasName("ControlBar.UINT")] uint idButton, [In, ComAliasName("ControlBar.BOOL")] int pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Label([In, ComAliasName("ControlBar.UINT")] uint idButton);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void set_Label([In, ComAliasName("ControlBar.UINT")] uint idButton, [In, MarshalAs(UnmanagedType.BStr)] string pVal);
        /// <summary>
        /// Takes nIndex where the other members take idButton, and returns a uint in the same
        /// ControlBar.UINT alias used for button ids.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: ComAliasName("ControlBar.UINT")]
        uint get_CmdID([In, ComAliasName("ControlBar.UINT")] uint nIndex);
    }

    /// <summary>
    /// Creating it with new calls CoCreateInstance using this GUID as the CLSID;
    /// ClassInterfaceType.None means no class interface is generated, so callers work through the
    /// listed interfaces. The ComSourceInterfaces string names the event source interface and ends
    /// with the double null terminator its format requires.
    /// </summary>
    [Guid("C092C0B0-18F9-11D4-AA9F-204C4F4F5020")]
    [ComImport, ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("ControlBar.DMenuEvents\0\0")]
    public class MenuBarClass : IMenu2, MenuBar, DMenuEvents_Event, IMenuBar, IOleMenuBar, IMenu
    {
        /// <summary>
        /// The public virtual members implement IMenu2 and, where their names and signatures match,
        /// the other interfaces the class lists; all of them are extern, so the runtime routes each
        /// call to the COM object's vtable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public extern virtual MenuItem AddItem([In] ushort entry, [In, ComAliasName("ControlBar.UINT")] uint Id, [In, MarshalAs(UnmanagedType.BStr)] string Label, [In, MarshalAs(UnmanagedType.BStr)] string MsgText, [In, ComAliasName("ControlBar.wireHBITMAP")] ref _userHBITMAP hbmp);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public extern virtual MenuItem item([In, ComAliasName("ControlBar.UINT")] uint Id);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void Remove([In, ComAliasName("ControlBar.UINT")] uint Id);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void CancelEvent();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public extern virtual object Command([In, MarshalAs(UnmanagedType.Struct)] object var1, [In, MarshalAs(UnmanagedType.Struct)] object var2);
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual object GetParam([In, MarshalAs(UnmanagedType.Struct)] object what);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void SetParam([In, MarshalAs(UnmanagedType.Struct)] object what, [In, MarshalAs(UnmanagedType.Struct)] object Param);
        /// <summary>
        /// ToggleMenu through LabelCntMenu and the OLE members below implement IMenuBar and
        /// IOleMenuBar, each reached through its own IID on the same underlying object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void ToggleMenu([In, ComAliasName("ControlBar.UINT")] uint idrMenu, [In, ComAliasName("ControlBar.UINT")] uint idrToolbar);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void SetMenuBarImage([In, ComAliasName("ControlBar.UINT")] uint idrIcon, [In, ComAliasName("ControlBar.SIZE")] ref SIZE sz);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void LabelCntMenu([In, ComAliasName("ControlBar.HMENU")] ref HMENU__ hCntMenu);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void ToggleOleMenu([In, ComAliasName("ControlBar.HWND")] ref HWND__ hWndServer, [In, ComAliasName("ControlBar.HMENU")] ref HMENU__ hCntMenu, [In, ComAliasName("ControlBar.HMENU")] ref HMENU__ hOleMenu, [In, ComAliasName("ControlBar.UINT")] uint idrToolbar, [In] ref tbData_t ptbData, [Optional, In, ComAliasName("ControlBar.HIMAGELIST")] ref HIMAGELIST__ himl);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void SetOleMenuBarImage([In, ComAliasName("ControlBar.HICON")] ref HICON__ HICON, [In, ComAliasName("ControlBar.SIZE")] ref SIZE sz);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void SetCntMenu([In, ComAliasName("ControlBar.HMENU")] ref HMENU__ hCntMenu);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void ReleaseCntMenu([In, ComAliasName("ControlBar.HMENU")] ref HMENU__ hCntMenu);
        /// <summary>
        /// IMenu2 redeclares AddItem, item, Remove and CancelEvent with identical signatures, which
        /// hides IMenu's members of the same name, so IMenu's members need these explicit
        /// implementations; calls made through an IMenu reference use IMenu's own vtable slots.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        extern MenuItem IMenu.AddItem([In] ushort entry, [In, ComAliasName("ControlBar.UINT")] uint Id, [In, MarshalAs(UnmanagedType.BStr)] string Label, [In, MarshalAs(UnmanagedType.BStr)] string MsgText, [In, ComAliasName("ControlBar.wireHBITMAP")] ref _userHBITMAP hbmp);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        extern MenuItem IMenu.item([In, ComAliasName("ControlBar.UINT")] uint Id);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void IMenu.Remove([In, ComAliasName("ControlBar.UINT")] uint Id);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void IMenu.CancelEvent();
        /// <summary>
        /// Reachable only through an IMenu reference because it is implemented explicitly; the
        /// value is a BOOL held in an int, where zero means false.
        /// </summary>
        [ComAliasName("ControlBar.BOOL")]
        extern int IMenu.TbVisible { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: ComAliasName("ControlBar.BOOL")] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [param: In, ComAliasName("ControlBar.BOOL")] set; }
        /// <summary>
        /// These extern events are provided by the runtime; attaching a handler subscribes to the
        /// COM object's event source named in ComSourceInterfaces, and detaching it removes that
        /// subscription.
        /// </summary>
        public virtual extern event DMenuEvents_OnInitMenuEventHandler OnInitMenu;
        public virtual extern event DMenuEvents_OnBeforeMenuItemChangeEventHandler OnBeforeMenuItemChange;
        public virtual extern event DMenuEvents_OnMenuItemChangeEventHandler OnMenuItemChange;
    }

    /// <summary>
    /// Creatable with new through CoCreateInstance under this GUID; it exposes the IMenuItem
    /// methods as public members, and the wrappers AddItem returns are typed as MenuItem.
    /// </summary>
    [ComImport]
    [Guid("25BEBB58-3C60-11D4-9A0C-0050DA48B0F0")]
    [ClassInterface(ClassInterfaceType.None)]
    public class MenuItemClass : IMenuItem, ControlBar.MenuItem
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public extern virtual MenuItem AddItem([In, ComAliasName("ControlBar.UINT")] uint Id, [In, MarshalAs(UnmanagedType.BStr)] string Label, [In, MarshalAs(UnmanagedType.BStr)] string MsgText, [In, ComAliasName("ControlBar.wireHBITMAP")] ref _userHBITMAP hbmp);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void Remove();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public extern virtual void CancelEvent();
    }

    /// <summary>
    /// Sequential layout with 4-byte packing gives two 32-bit ints at offsets 0 and 4, eight bytes
    /// in all, the same layout as the Win32 POINT; the FHidden flag only marks the type hidden in
    /// the type library.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=4), TypeLibType(TypeLibTypeFlags.FHidden)]
    public struct POINT
    {
        /// <summary>
        /// Field order is the native order, so swapping x and y would swap the coordinates the
        /// native side reads.
        /// </summary>
        public int x;
        public int y;
    }
}
