/*
 * Wraps a COM control-bar library for .NET: managed declarations for its coclasses, interfaces,
 * error codes and opaque handle types, plus glue that turns its menu events into .NET delegates.
 * Calls to the ComImport classes and interfaces go straight to the COM objects through the
 * runtime, so the shown code only fixes signatures, marshalling and identity. Events flow the
 * other way. An event provider looks up a connection point on the event source and registers one
 * sink helper per subscribed delegate. The source then calls the sink's methods by dispatch ID,
 * and each sink forwards to the single delegate it holds. Add and remove calls on the provider are
 * serialized by a lock on the provider, and the connection point is fetched lazily on the first
 * add and released when the last sink is removed.
 */
namespace ControlBar {
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Sink object handed to the connection point's Advise, so it receives DMenuEvents calls from
    /// the COM event source. The add methods below set exactly one of its three delegate fields per
    /// instance, so a sink forwards one kind of event and silently drops the other two. It is
    /// hidden in the type library and exposes no class interface, so COM sees it only through
    /// DMenuEvents.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(ClassInterfaceType.None)]
    public sealed class DMenuEvents_SinkHelper : object, DMenuEvents {
        
        /// <summary>
        /// Target for OnInitMenu; it stays null on sinks created for the other two events, and then
        /// those calls return without doing anything.
        /// </summary>
        public DMenuEvents_OnInitMenuEventHandler m_OnInitMenuDelegate;
        
        /// <summary>
        /// Target for OnBeforeMenuItemChange; it is set only by add_OnBeforeMenuItemChange and
        /// matched with Equals by the remove method.
        /// </summary>
        public DMenuEvents_OnBeforeMenuItemChangeEventHandler m_OnBeforeMenuItemChangeDelegate;
        
        /// <summary>
        /// Target for OnMenuItemChange; it is set only by add_OnMenuItemChange and matched with
        /// Equals by the remove method.
        /// </summary>
        public DMenuEvents_OnMenuItemChangeEventHandler m_OnMenuItemChangeDelegate;
        
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this sink. The provider passes it back to
        /// Unadvise to detach exactly this sink, so it has to be stored before the sink is used for
        /// removal.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Called by the event source with dispatch ID 1; the menu argument is passed through
        /// unchanged. A null delegate makes the call a no-op rather than an error, because other
        /// sinks on the same connection point receive the same event.
        /// </summary>
        public void OnInitMenu(object menu) {
            if ((this.m_OnInitMenuDelegate != null)) {
                this.m_OnInitMenuDelegate(menu);
                return;
            }
            return;
        }
        
        /// <summary>
        /// Dispatch ID 2; same null-guarded forwarding as OnInitMenu, passing the item object
        /// through untouched.
        /// </summary>
        public void OnBeforeMenuItemChange(object item) {
            if ((this.m_OnBeforeMenuItemChangeDelegate != null)) {
                this.m_OnBeforeMenuItemChangeDelegate(item);
                return;
            }
            return;
        }
        
        /// <summary>
        /// Dispatch ID 3; same null-guarded forwarding, passing the item object through untouched.
        /// </summary>
        public void OnMenuItemChange(object item) {
            if ((this.m_OnMenuItemChangeDelegate != null)) {
                this.m_OnMenuItemChangeDelegate(item);
                return;
            }
            return;
        }
        
        /// <summary>
        /// Internal, so only code in this assembly (the event provider's add methods) creates
        /// sinks. It starts with no cookie and no delegate; both are filled in after Advise
        /// succeeds.
        /// </summary>
        internal DMenuEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_OnInitMenuDelegate = null;
            this.m_OnBeforeMenuItemChangeDelegate = null;
            this.m_OnMenuItemChangeDelegate = null;
        }
    }
    
    internal sealed partial class DMenuEvents_EventProvider : object, DMenuEvents_Event, System.IDisposable {
        
        /// <summary>
        /// Holds the event source as IConnectionPointContainer without keeping it alive, because
        /// the reference is created with trackResurrection false. The provider implements
        /// DMenuEvents_Event and IDisposable, and every add or remove runs under a Monitor lock on
        /// this instance.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        
        /// <summary>
        /// One entry per subscribed delegate, in subscription order. It is null both before the
        /// first add and after the last remove; remove methods check for null, and add methods
        /// recreate it through Init.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Connection point obtained in Init. Null means not connected, and add methods use that as
        /// the signal to call Init again.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Resolves the connection point for the event interface and resets the sink list. It must
        /// run before any Advise, and it runs again after the last sink has been removed and both
        /// fields were cleared. It dereferences the weak reference's Target at call time.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            // Interface ID passed to FindConnectionPoint, built from the sixteen bytes below with
            // the Guid byte-array constructor.
            System.Guid tmp = new System.Guid(new byte[] {
                        180,
                        192,
                        146,
                        192,
                        249,
                        24,
                        212,
                        17,
                        170,
                        159,
                        32,
                        76,
                        79,
                        79,
                        80,
                        32});
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(this.m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref tmp, out pCP);
            // The cast repeats the declared type of pCP; the result becomes the shared connection
            // point for every sink this provider registers.
            this.m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(pCP));
            // A fresh list on each Init, so sinks from a previous connection are never carried
            // over.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Subscribes one handler by creating a dedicated sink and advising it on the connection
        /// point. Adding the same delegate twice creates two sinks and two Advise registrations, so
        /// the handler then runs twice per event until it is removed twice.
        /// </summary>
        public void add_OnInitMenu(DMenuEvents_OnInitMenuEventHandler value) {
            DMenuEvents_SinkHelper pSink;
            int dwCookie;
            // Locks on the provider itself so that Init, Advise and list updates from concurrent
            // add and remove calls cannot interleave.
            System.Threading.Monitor.Enter(this);
            try {
                // Lazy connection: the first subscription, or the first one after everything was
                // removed, resolves the connection point here.
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                // Each subscription gets its own sink object, so each can be unadvised on its own
                // using its cookie.
                pSink = new DMenuEvents_SinkHelper();
                dwCookie = 0;
                // If Advise throws, the finally block still releases the lock and the sink is
                // never added to the list, so no stale entry remains.
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                pSink.m_dwCookie = dwCookie;
                // The delegate is assigned after Advise, so an event arriving in between reaches a
                // sink whose delegate is still null, and that sink ignores it.
                pSink.m_OnInitMenuDelegate = value;
                // Recorded only after a successful Advise, which keeps the list in step with what
                // is registered on the connection point.
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Unsubscribes the first sink whose OnInitMenu delegate Equals the given value; later
        /// duplicates stay registered. A value that matches nothing, or a call made before any add,
        /// leaves all state unchanged.
        /// </summary>
        public void remove_OnInitMenu(DMenuEvents_OnInitMenuEventHandler value) {
            int count;
            DMenuEvents_SinkHelper pSink;
            System.Threading.Monitor.Enter(this);
            try {
                // Null means no connection has been made, or everything was already torn down, so
                // there is nothing to unadvise.
                if ((this.m_aEventSinkHelpers != null)) {
                    count = this.m_aEventSinkHelpers.Count;
                    for (int index = 0; (index < count); index = (index + 1)) {
                        pSink = ((DMenuEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        // Only sinks created for this event have a non-null OnInitMenu delegate,
                        // so sinks for the other two events are skipped even if they hold an equal
                        // delegate.
                        if (((pSink.m_OnInitMenuDelegate != null) 
                                    && pSink.m_OnInitMenuDelegate.Equals(value))) {
                            // Removing while iterating is acceptable here because every path after
                            // a match breaks out of the loop, so the shifted indexes are never
                            // visited.
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            // Detaches the sink from the COM source using the cookie saved during
                            // the add.
                            this.m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            // count was read before RemoveAt. For example, with 3 sinks, count is
                            // 3 and 2 remain, so the connection stays open. With 1 sink, count is
                            // 1 and the list is now empty, so teardown follows.
                            if ((count > 1)) {
                                break;
                            }
                            // When the last sink of any event kind is gone, the connection point's
                            // runtime wrapper is released and both fields are set to null, so the
                            // next add starts over through Init.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Same sequence as add_OnInitMenu, with the delegate stored in the before-change slot:
        /// lazy Init, a new sink, Advise, save the cookie, then add to the list.
        /// </summary>
        public void add_OnBeforeMenuItemChange(DMenuEvents_OnBeforeMenuItemChangeEventHandler value) {
            DMenuEvents_SinkHelper pSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                pSink = new DMenuEvents_SinkHelper();
                dwCookie = 0;
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                pSink.m_dwCookie = dwCookie;
                pSink.m_OnBeforeMenuItemChangeDelegate = value;
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Same search and teardown as remove_OnInitMenu, matching only on the before-change
        /// delegate. Removing the last sink here also closes the connection used by the other two
        /// events, because all three share one list.
        /// </summary>
        public void remove_OnBeforeMenuItemChange(DMenuEvents_OnBeforeMenuItemChangeEventHandler value) {
            int count;
            DMenuEvents_SinkHelper pSink;
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    count = this.m_aEventSinkHelpers.Count;
                    for (int index = 0; (index < count); index = (index + 1)) {
                        pSink = ((DMenuEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        if (((pSink.m_OnBeforeMenuItemChangeDelegate != null) 
                                    && pSink.m_OnBeforeMenuItemChangeDelegate.Equals(value))) {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            if ((count > 1)) {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Same sequence as add_OnInitMenu, with the delegate stored in the item-change slot.
        /// </summary>
        public void add_OnMenuItemChange(DMenuEvents_OnMenuItemChangeEventHandler value) {
            DMenuEvents_SinkHelper pSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                pSink = new DMenuEvents_SinkHelper();
                dwCookie = 0;
                this.m_ConnectionPoint.Advise(pSink, out dwCookie);
                pSink.m_dwCookie = dwCookie;
                pSink.m_OnMenuItemChangeDelegate = value;
                this.m_aEventSinkHelpers.Add(pSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Same search and teardown as remove_OnInitMenu, matching only on the item-change
        /// delegate.
        /// </summary>
        public void remove_OnMenuItemChange(DMenuEvents_OnMenuItemChangeEventHandler value) {
            int count;
            DMenuEvents_SinkHelper pSink;
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    count = this.m_aEventSinkHelpers.Count;
                    for (int index = 0; (index < count); index = (index + 1)) {
                        pSink = ((DMenuEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        if (((pSink.m_OnMenuItemChangeDelegate != null) 
                                    && pSink.m_OnMenuItemChangeDelegate.Equals(value))) {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            if ((count > 1)) {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Only stores a weak reference; no COM call happens until the first add. The cast throws
        /// InvalidCastException if container does not implement IConnectionPointContainer.
        /// </summary>
        public DMenuEvents_EventProvider(object container) {
            this.m_wkConnectionPointContainer = new System.WeakReference(((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container)), false);
        }
        
        /// <summary>
        /// Calls Release and then tells the garbage collector not to run a finalizer for this
        /// instance.
        /// </summary>
        public void Dispose() {
            this.Release();
            System.GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    /// COM coclass identified by this GUID. Creating it and calling its extern methods goes through
    /// the runtime's COM interop, and no managed body exists for any member.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("C4E591B0-5668-11D4-B468-00105AEFBBEF")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public class AnimateClass : IAnimate, Animate {
        
        /// <summary>
        /// The string is marshalled as a BSTR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Open([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string avi);
        
        /// <summary>
        /// The three unsigned values are passed as-is to the COM object; any range checks happen on
        /// the COM side.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Play([System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint nFrom, [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint nTo, [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint nRep);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Stop();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Seek([System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint nTo);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Close();
    }
    
    /// <summary>
    /// HRESULT-style failure codes the library can return. Each value is negative as an int, so its
    /// high severity bit is set. For example, E_CB_ERROR is 0x80040200, and the values increase by
    /// one up to E_CB_BMP at 0x80040209.
    /// </summary>
    public enum CBERRORS {
        
        /// <summary>
        /// Base of the range; the other codes follow it by offset.
        /// </summary>
        E_CB_ERROR = -2147220992,
        
        E_CB_BANDID = -2147220991,
        
        E_CB_DUPID = -2147220990,
        
        E_CB_MENUBAR = -2147220989,
        
        E_CB_HINST = -2147220988,
        
        E_CB_RES = -2147220987,
        
        E_CB_TOOLB = -2147220986,
        
        E_CB_MENU = -2147220985,
        
        E_CB_ICON = -2147220984,
        
        E_CB_BMP = -2147220983,
        
        /// <summary>
        /// The sequence skips here: 0x80040210 follows 0x80040209, so 0x8004020A through 0x8004020F
        /// have no names in this enum.
        /// </summary>
        E_CB_SUBMENU = -2147220976,
        
        E_CB_TBDATA = -2147220975,
        
        E_CB_ENTRY = -2147220974,
        
        E_CB_ITEMID = -2147220973,
        
        E_CB_INVALIDITEM = -2147220972,
        
        E_CB_VIRTUALITEM = -2147220971,
    }
    
    [System.Runtime.InteropServices.TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.GuidAttribute("C092C0A0-18F9-11D4-AA9F-204C4F4F5020")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComConversionLossAttribute()]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public class CommandBarClass : ICommandBar, CommandBar {
        
        /// <summary>
        /// Exposed as a get_ method rather than a property; the handle comes back as a raw IntPtr.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.HINSTANCE")]
        public virtual extern System.IntPtr get_ResInst();
        
        /// <summary>
        /// The setter takes the handle struct by reference, so a pointer to its one int field is
        /// what crosses to COM, not an IntPtr.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void set_ResInst([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.HINSTANCE")] ref HINSTANCE__ pVal);
        
        /// <summary>
        /// The three ids are passed through unchanged. The result is marshalled back as an
        /// interface pointer typed IMenuBar.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern IMenuBar LoadMenuBar([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint idrMenu, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint idrToolbar, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint idBand);
        
        /// <summary>
        /// Like LoadMenuBar but without a menu resource; the result is typed ToolBar.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern ToolBar LoadToolBar([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint idrToolbar, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint idBand);
        
        /// <summary>
        /// Both AddDW and RemoveDW take the window object as a bare IUnknown, so any COM object can
        /// be passed and type checks happen on the COM side.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void AddDW([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pOleWindow);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void RemoveDW([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pOleWindow);
        
        /// <summary>
        /// Marked hidden in the type library.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(TypeLibFuncFlags.FHidden)]
        public virtual extern void About();
    }
    
    /// <summary>
    /// Creatable coclass for the library's context menu, implementing ICtxMenu and CtxMenu.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(ClassInterfaceType.None)]
    [System.Runtime.InteropServices.GuidAttribute("C092C0D0-18F9-11D4-AA9F-204C4F4F5020")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public class CtxMenuClass : ICtxMenu, CtxMenu {
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void LoadMenu([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.HINSTANCE")] ref HINSTANCE__ hInstResource, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint idrMenu, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint idrBitmap);
        
        /// <summary>
        /// bNotify is a Win32-style BOOL carried in an int and defaults to 1 (true) when omitted.
        /// The window handle and point are passed by reference, so COM receives pointers to them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")]
        public virtual extern uint Track([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.HWND")] ref HWND__ HWND, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint nSubMenu, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.POINT")] ref POINT pt, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.BOOL")] int bNotify = 1);
    }
    
    /// <summary>
    /// Outgoing event interface, dispatch-only, so the event source calls its members through
    /// IDispatch by the DispIds below. Those IDs, not the method names or their order, connect an
    /// event to the matching sink method.
    /// </summary>
    [System.Runtime.InteropServices.InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.GuidAttribute("C092C0B4-18F9-11D4-AA9F-204C4F4F5020")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface DMenuEvents {
        
        /// <summary>
        /// Each argument arrives as a bare IUnknown and is handed on as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void OnInitMenu([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object menu);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void OnBeforeMenuItemChange([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object item);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        void OnMenuItemChange([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object item);
    }
    
    /// <summary>
    /// The three delegate types mirror the DMenuEvents signatures and are hidden from COM. The sink
    /// helper stores one of them per instance.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void DMenuEvents_OnBeforeMenuItemChangeEventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object item);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void DMenuEvents_OnInitMenuEventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object menu);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void DMenuEvents_OnMenuItemChangeEventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object item);
    
    /// <summary>
    /// Opaque handle type: a single four-byte int laid out sequentially. Code never reads the
    /// field; passing one of these structs by ref gives COM a pointer-typed handle argument.
    /// HIMAGELIST__, HINSTANCE__, HMENU__ and HWND__ below follow the same pattern.
    /// </summary>
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=4)]
    public struct HICON__ {
        
        public int unused;
    }
    
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=4)]
    public struct HIMAGELIST__ {
        
        public int unused;
    }
    
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=4)]
    public struct HINSTANCE__ {
        
        public int unused;
    }
    
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=4)]
    public struct HMENU__ {
        
        public int unused;
    }
    
    [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=4)]
    public struct HWND__ {
        
        public int unused;
    }
    
    /// <summary>
    /// Vtable-based interface: COM calls go through slots in declaration order, so reordering or
    /// inserting members here would send calls to the wrong methods.
    /// </summary>
    [System.Runtime.InteropServices.InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.GuidAttribute("C4E591B1-5668-11D4-B468-00105AEFBBEF")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface IAnimate {
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Open([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string avi);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Play([System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint nFrom, [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint nTo, [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint nRep);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Stop();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Seek([System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint nTo);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Close();
    }
    
    /// <summary>
    /// Vtable interface for a band. The DispIds are consecutive, one per property.
    /// </summary>
    [System.Runtime.InteropServices.InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.GuidAttribute("C092C0A3-18F9-11D4-AA9F-204C4F4F5020")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface IBand {
        
        /// <summary>
        /// Read-only from managed code because only a getter is declared.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610678272)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")]
        uint Id {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")]
            get;
        }
        
        /// <summary>
        /// BOOL carried as an int: zero means hidden, any other value means visible.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610678273)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.BOOL")]
        int Visible {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.BOOL")]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.BOOL")]
            set;
        }
    }
    
    /// <summary>
    /// Vtable interface behind CommandBarClass. The member order must match the COM vtable,
    /// including ResInst as separate get_ and set_ methods.
    /// </summary>
    [System.Runtime.InteropServices.ComConversionLossAttribute()]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.GuidAttribute("C092C0A1-18F9-11D4-AA9F-204C4F4F5020")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface ICommandBar {
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.HINSTANCE")]
        System.IntPtr get_ResInst();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void set_ResInst([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.HINSTANCE")] ref HINSTANCE__ pVal);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        IMenuBar LoadMenuBar([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint idrMenu, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint idrToolbar, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint idBand);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        ToolBar LoadToolBar([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint idrToolbar, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint idBand);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddDW([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pOleWindow);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveDW([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pOleWindow);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(TypeLibFuncFlags.FHidden)]
        void About();
    }
    
    /// <summary>
    /// Vtable interface behind CtxMenuClass; the order is LoadMenu, then Track.
    /// </summary>
    [System.Runtime.InteropServices.InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.GuidAttribute("C092C0D1-18F9-11D4-AA9F-204C4F4F5020")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface ICtxMenu {
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void LoadMenu([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.HINSTANCE")] ref HINSTANCE__ hInstResource, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint idrMenu, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint idrBitmap);
        
        /// <summary>
        /// The default bNotify = 1 is applied at compile time by C# callers that omit it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")]
        uint Track([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.HWND")] ref HWND__ HWND, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint nSubMenu, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.POINT")] ref POINT pt, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.BOOL")] int bNotify = 1);
    }
    
    /// <summary>
    /// Vtable interface for a menu: items are added with AddItem, looked up and removed by numeric
    /// Id, and TbVisible is a BOOL property.
    /// </summary>
    [System.Runtime.InteropServices.InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    [System.Runtime.InteropServices.GuidAttribute("C092C0B3-18F9-11D4-AA9F-204C4F4F5020")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface IMenu {
        
        /// <summary>
        /// Label and MsgText are marshalled as BSTRs, and the bitmap is passed by reference as a
        /// _userHBITMAP. The new item is returned as an interface pointer typed MenuItem.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        MenuItem AddItem([System.Runtime.InteropServices.InAttribute()] ushort entry, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint Id, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Label, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string MsgText, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.wireHBITMAP")] ref _userHBITMAP hbmp);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        MenuItem item([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint Id);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Remove([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.UINT")] uint Id);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CancelEvent();
        
        /// <summary>
        /// Declared after the four methods, so its getter and setter take the next vtable slots in
        /// that order.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610678276)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.BOOL")]
        int TbVisible {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.BOOL")]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.ComAliasNameAttribute("ControlBar.BOOL")]
            set;
        }
    }
}
