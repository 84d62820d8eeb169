/*
 * Main part of a Windows Forms window that shows portal, search and help pages in two ActiveX HTML
 * controls (left and right) or, on the left, in a WebView2 control. Public Open methods set the
 * close mode, layout and history, then NavigateToUrl loads a page; document-complete and error
 * events update navigation state, register the applicationcallback object, record history and
 * refresh the toolbar. Page script calls back through the public methods of the javascript region,
 * most of which forward to the context-help manager set by SetContextHelpManager. CloseWindow and
 * FreeResources tear down the HTML controls and reset state, and Dispose also clears private
 * Control fields by reflection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using LxContextHelpManagerLib;
using System.Reflection;
using System.IO;
using Tallatix.Common.Exceptions;
using System.Globalization;
using Tallatix.Common.Exceptions.Presentation;
using AxLxHtmlCtl;
using mshtml;
using MessageBox = System.Windows.Forms.MessageBox;
using IO = System.IO;
using Tallatix.Common.HighDPI;
using Tallatix.Common.UI.PortalWindow.Properties;
using Component = System.ComponentModel.Component;
using System.Runtime.InteropServices;
using SHDocVw;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Specialized;
using Tallatix.Common.UI.PortalWindow.Utilities;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;
using VALVAVEL.Core.Diagnostics.LoggingV4;
using Logger = VALVAVEL.Core.Diagnostics.LoggingV4.Logger;
using System.Web;

namespace Tallatix.Common.UI.PortalWindow
{
  /// <summary>
  /// Summary description for PortalWindowForm.
  /// </summary>
  public partial class PortalWindowForm : Form
  {
    /// <summary>
    /// One logger shared by every instance.
    /// </summary>
    private static readonly Logger ValvavelLogger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Subclass on a native owner window; set only by ShowAndCloseWithParent and released on
    /// closing or disposal.
    /// </summary>
    private MyWin32Hook _myWin32Hook;
    /// <summary>
    /// 0 until HandleCreated wins the Interlocked exchange and 1 afterwards, so WebView
    /// initialisation runs at most once per form.
    /// </summary>
    private int _webViewInitStarted = 0;

    /// <summary>
    /// Subclasses a native owner window that is not a managed control. When the owner receives
    /// WM_DESTROY, the owned form is closed, the subclass released and the form reference dropped,
    /// before the message reaches the original procedure.
    /// </summary>
    class MyWin32Hook : NativeWindow
    {
      private const int WM_DESTROY = 0x0002;
      private Form _Owned;

      public MyWin32Hook(Form Owned)
      {
        _Owned = Owned;
      }

      protected override void WndProc(ref Message m)
      {
        int msg = m.Msg;

        switch(msg)
        {
          case WM_DESTROY:
            // _Owned is typed Form, so this reads Control.IsDisposed, not the form's own
            // IsDisposed property.
            if (!_Owned.IsDisposed)
              _Owned.Close();
            this.ReleaseHandle();
            _Owned = null;
            break;
        }

        base.WndProc(ref m);
      }
    }

    #region Properties ...
    #region Properties Name: IsDisposed

        private bool _disposed;

        /// <summary>
        /// Hides Control.IsDisposed and reflects _disposed, which Dispose sets directly without
        /// going through this logging setter.
        /// </summary>
        public bool IsDisposed
        {
            get { return _disposed; }
            set
            {
                ValvavelLogger.Debug("Dispose");
                _disposed = value;
            }
        }
        #endregion

    #region Properties Name: ReasonToCall
    /// <summary>
    /// Delays the second ShowContentWithInfo call by 300 ms after a left document-complete.
    /// </summary>
    private readonly Timer _showInfoTimer = new Timer();
    private readonly int _showInfoTimeout = 300;

    /// <summary>
    /// URLs of the last completed left and right pages and the pending right target.
    /// </summary>
    private string _urlLeftBrowser = "";
    private string _urlRightBrowser = "";
    private string _urlRightBrowserNavigateTo = "";

    /// <summary>
    /// Widths in pixels at 96 DPI; only the minimum sizes in SetStateSizes are DPI scaled.
    /// </summary>
    private const int NoneWidth = 160;
    private const int NormalWidth = 288;
    private const int SearchListWidth = 288;
    private const int EnlargedWidth = 926;

    /// <summary>
    /// Designer size of the browser controls, also applied to the WebView after initialisation.
    /// </summary>
    private const int DefaultBrowserControlWidth = 764;
    private const int DefaultBrowserControlHeight = 372;
    private const string ContextHelpHtmlSubDir = "LxContextHelp";

    /// <summary>
    /// OnLoad clears this DOCHOST flag on the left control so it can show scrollbars.
    /// </summary>
    private const uint DOCHOSTUIFLAG_SCROLL_NO = 0x8;
    /// <summary>
    /// Window-long index that, with SetWindowLong, sets a top-level window's owner.
    /// </summary>
    private const int GWLP_HWNDPARENT = -8;

    private string _urlPortal;
    private string _urlSearchHitList;
    private string _urlSearchDetail;
    private string _urlSearchOpen;
    private string _helpItemId; // could be empty string
    /// <summary>
    /// Set by the open button and consumed by the next top-level left document-complete.
    /// </summary>
    private bool _needToShowInfos;
    /// <summary>
    /// null until the first lookup; an empty pattern turns SSO handling off.
    /// </summary>
    private string _ssoTokenPattern;

    #endregion

    #region Properties Name: _errorHtml
    /// <summary>
    /// {0} is the HTML-encoded URL and {1} the HTTP status; OnNavigationError shows the result in
    /// the HTML control.
    /// </summary>
    const string _errorHtml = "<p style='color: black; margin-left: 10px;font-size: 12pt; font-family: Tahoma'>" +
                              "Die Seite kann nicht geladen werden:<br /><a target='_blank' href='{0}'>{0}</a><br />Statuscode: {1}</p>";
    /// <summary>
    /// Set when a 503 triggers the single retry and cleared by each successful top-level
    /// document-complete.
    /// </summary>
    private bool _retryFromError;
    /// <summary>
    /// URL just handed over by NewWindow3, so the duplicate BeforeNavigate2 for it is dropped.
    /// </summary>
    private string _urlExternalNewWindow;
    private string _urlPortalDemo;
    /// <summary>
    /// null means not evaluated yet; see IsDemo.
    /// </summary>
    private bool? _isDemo = null;

    /// <summary>
    /// Standard Win32 message and activation-state values for the WndProc filter.
    /// </summary>
    private const int WM_ACTIVATE = 0x0006;
    private const int WM_CHAR = 0x0102;

    private const int WA_ACTIVE = 1;
    private const int WA_CLICKACTIVE = 2;
    private const int WA_INACTIVE = 0;

    private const int WM_LBUTTONDOWN = 0x201;

    private PortalWindowMode _currentPortalWindowMode = PortalWindowMode.Undefined;
    private LxContextHelpManagerLib.ILXContextHelpManager _contextHelpManager;
    private ApplicationCallback40 _applicationCallback;
    /// <summary>
    /// Owner handle from the first SecureShowEx; 0 until the form is shown.
    /// </summary>
    private int _hwndOwner;
    /// <summary>
    /// Set by CloseWindow so FormClosing does not free resources a second time.
    /// </summary>
    private bool _closeIsAllowed;
    private CloseMode _closeMode = CloseMode.Undefined;
    /// <summary>
    /// Replaced in OnLoad by the registry AutoClose value, which defaults to off.
    /// </summary>
    private bool _useAutoClose = true;
    private Stopwatch _deactivationIgnoreWatch;
    private bool _activationHappened;
    private readonly Timer _deactivationCheckTimer = new Timer();
    private readonly int _deactivationTimeout = 300;
    private PortalWindowState _windowState = PortalWindowState.Undefined;
    private bool _noConnectionStateDisplayed;
    private bool _isClosing;
    private bool _isClosePending;
    /// <summary>
    /// Drives the deferred 50 ms close in View mode; disposed and nulled after its first tick.
    /// </summary>
    private Timer _exitTimer = new Timer();
    private Form _newWindowForm;
    private Action _currentAction = Action.None;
    /// <summary>
    /// False while OpenAdviceWindow runs, which blocks auto-close.
    /// </summary>
    private bool _isAllowedToClose = true;
    /// <summary>
    /// -1 until the first count, so the first real count always updates the label.
    /// </summary>
    private int _searchHitListCount = -1;
    private readonly Timer _searchTimer = new Timer();
    private readonly int _searchTimeout = 1000;
    /// <summary>
    /// Fraction of the usable height taken as default window height.
    /// </summary>
    private readonly double _maxScreenHeightPercentage = 0.8;

    private bool _isMouseDown;
    private Point _mouseDownPoint = new Point(0, 0);
    /// <summary>
    /// Kept between calls; OpenBusinessPortal reuses the last modal choice.
    /// </summary>
    private bool _bIsModal = false;

    private bool _positionCollisionFreeAllowed = false;

    #endregion

    #region Properties Name: _leftBrowserState

    /// <summary>
    /// GetAction, DoAction and the script helpers run page functions only when the left state is
    /// NavigationCompleted.
    /// </summary>
    private NavigationState _leftBrowserState = NavigationState.Undefined;

    #endregion

    #region Properties Name: _rightBrowserState

    private NavigationState _rightBrowserState = NavigationState.Undefined;

    #endregion

    #region Properties Name: _searchTerm
    /// <summary>
    /// Property for storing the word of the last companys from the search window.
    /// </summary>
    private string _searchTerm;

    #endregion

    #region Properties Name: _NewWindow3EventCalled
    /// <summary>
    /// WindowOpen3 event fires on all browser windows. Internal event handler want to
    /// know if window3 event was called. Always false before navigation.
    /// </summary>
    private bool _NewWindow3EventCalled;
    #endregion

    #region Properties Name: _historyCollection

    private HistoryList _historyCollection;

    #endregion

    #region Properties Name: _moveInHistory

    /// <summary>
    /// True while a history move reloads a page so that load is not recorded again; the next
    /// completed load resets it.
    /// </summary>
    private bool _moveInHistory;

    #endregion

    #region Properties Name: _marginTop
    /// <summary>
    /// Offsets from the application window's top and right edge used by GetLocation; copied from
    /// the manager when a window opens.
    /// </summary>
    private int _marginTop;
    #endregion
    #region Properties Name: _marginRight
    private int _marginRight;
    #endregion

    #endregion

    #region Constructor ...

    public PortalWindowForm(PortalWindowMode mode)
    {
      // Minimum sizes are registered before anything reads MinimumSize.
      SetStateSizes();

      try
      {
        InitializeComponent();


        // Only forms created in Display mode start WebView2 initialisation when the handle is
        // created.
        if (PortalWindowMode.Display == mode)
        {
          if (CanWebViewControlBeUsed())
          {
            HandleCreated += PortalWindowForm_HandleCreated;
          }

          ToggleVisibilityOfBrowserControls();

        }

        // Scales the layout by DPI relative to the 96 DPI design.
        AutoScaleDimensions = new SizeF(96, 96);
        AutoScaleMode = AutoScaleMode.Dpi;

        FormClosing += PortalWindowForm_FormClosing;
      }
      catch (System.Exception x)
      {
        ValvavelLogger.Error(x, x.Message + "\r\n" + x.StackTrace);

        // Designer failures are logged and rethrown as SilentAbortException.
        throw new SilentAbortException(ErrorCode.InitializeComponent.EnumToIdentifier(), x.Message, x);
      } // catch

      try
      {
        // Animated images replace the designer images; a load failure leaves those in place.
        _rightLoadingPictureBox.Image = Resources.Portalrahmen_Progress_animation;
        _leftLoadingPictureBox.Image = Resources.Portalrahmen_Progress_animation;
      }
      catch (Exception)
      { }
      // Callback object, deactivation stopwatch and history list are created after the controls.
      _applicationCallback = new ApplicationCallback40(this);
      _deactivationIgnoreWatch = new Stopwatch();
      _historyCollection = new HistoryList(this);
    }

    #endregion

    #region AVV approval

    internal string GetAvvApprovalState(string avvApprovalUrl)
    {
      // Each call builds a fresh approval component for the URL and returns its state as the enum
      // name.
      var approvement = new Lannetra.Components.AVVApprovement.AVVApprovement(avvApprovalUrl);
      return approvement.GetApprovalState2().ToString();
    }

    internal bool SetApproval(string avvApprovalUrl)
    {
      var approvement = new Lannetra.Components.AVVApprovement.AVVApprovement(avvApprovalUrl);
      return approvement.SetApproval();
    }

    #endregion

    #region CreateParams
    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams createParams = base.CreateParams;
        // The native window is created with this fixed caption in place of Text.
        createParams.Caption = "$Skin.Portal";
        return createParams;
      }
    }
    #endregion

    #region Demo mode

    private void ResetAllUrls()
    {
      // Clears the four page URLs so a new open does not reuse URLs from another mode; the demo
      // URL and help item id are kept.
      _urlPortal = null;
      _urlSearchHitList = null;
      _urlSearchDetail = null;
      _urlSearchOpen = null;
    }

    private bool IsDemo()
    {
      try
      {
        // The result is cached once evaluated with a manager; without a manager false is returned
        // uncached, so a later call can still detect demo mode.
        if (_isDemo.HasValue)
          return _isDemo.Value;

        if (_contextHelpManager == null)
          return false;

        string demoVersion = _contextHelpManager.GetApplicationValue("DemoVersion");
        // Demo mode needs DemoVersion "1" and a non-empty demo portal URL.
        if (demoVersion == "1")
        {
          _isDemo = true;
          _urlPortalDemo = _contextHelpManager.GetUrl((int)UrlKey.PortalDemo);
          if (string.IsNullOrEmpty(_urlPortalDemo))
            _isDemo = false;
        }
        else
        {
          _isDemo = false;
        }

        return _isDemo.Value;
      }
      catch (Exception e)
      {
        // Errors return false without caching.
        DebugOut(OutputType.Error, e.Message);
      }
      return false;
    }

    public string ReplaceInDemoMode(string url)
    {
      if (IsDemo())
        return _urlPortalDemo;

      return url;
    }

    #endregion

    #region Event handling

    #region HandleCreated
    private async void PortalWindowForm_HandleCreated(object sender, EventArgs e)
    {
      try
      {

        // Only the first HandleCreated proceeds, even if the handle is recreated later.
        if (System.Threading.Interlocked.CompareExchange(ref _webViewInitStarted, 1, 0) == 1)
        {
          return;
        }

        if (CanWebViewControlBeUsed())
        {
          await InitializeAsync(_webView2Control);
          // Event handlers are attached after initialisation has finished.
          AttachControlEventHandlers(_webView2Control);
        }
      }
      catch (ArgumentException ae)
      {
        ValvavelLogger.Error(ae, "Error during init WebView2: " + ae.Message);


        // Only ArgumentException is reported to the user here.
        MessageBox.Show("Während des Iniziieren des Browsers ist ein Fehler aufgetreten: " + ae.GetType().Name + "\r\n" + ae.Message, "Fehler beim Laden", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }
    #endregion

    #region FormClosing
    private void PortalWindowForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Closing during WebView initialisation is cancelled and replayed by InitializeAsync when it
      // finishes.
      if (_webViewIsInitializing)
      {
        _isClosePending = true;
        e.Cancel = true;
        return;
      }

      // Closes not started by CloseWindow, such as Alt+F4 or a destroyed owner, still free the
      // HTML controls unless the form is modal.
      if (_myWin32Hook != null)
      {
        // Releasing the subclass stops the owner's destruction from reaching this closing form.
        _myWin32Hook.ReleaseHandle();
        _myWin32Hook = null;
      }

      // Notlösung, da die Konzeption um schließen überarbeitet werden muss
      if (!_bIsModal && !_closeIsAllowed)
        FreeResources();
    }
    #endregion

    #region PortalWindowsForm_Load: Sets visibility state of the browser controls based on the decision if we should use ie or webview
    private void ToggleVisibilityOfBrowserControls()
    {
      // Hides the left ActiveX control when WebView2 is used, otherwise hides the WebView.
      if (CanWebViewControlBeUsed())
      {
        SetVisibilityStateOfIeBrowserControl(Browser.Left, false);

      }
      else
      {
        HideWebViewControl();
      }
    }
    #endregion

    #region SetStateSizes
    public void SetStateSizes()
    {
      // Minimums are DPI scaled. This method is public, but each state can be registered once; a
      // second call throws from Dictionary.Add.
      SetMinSizeForPortalWindowState(PortalWindowState.None, new Size(HighDPIHelper.GetInstance().ScaleX(NoneWidth), HighDPIHelper.GetInstance().ScaleY(25)));
      var minWindowSize = new Size(HighDPIHelper.GetInstance().ScaleX(463), HighDPIHelper.GetInstance().ScaleY(400));
      SetMinSizeForPortalWindowState(PortalWindowState.Enlarged, minWindowSize);
      SetMinSizeForPortalWindowState(PortalWindowState.Normal, new Size(HighDPIHelper.GetInstance().ScaleX(NormalWidth), HighDPIHelper.GetInstance().ScaleY(200)));
      SetMinSizeForPortalWindowState(PortalWindowState.Undefined, new Size(0, 0));
    }
    #endregion

    #region Dispose
    ///<summary>
    /// Used to clean up managed and unmanaged resources. Dispose form.
    /// This method overrides Dispose in the base class.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      try
      {
        // The base form is disposed once, and its errors are logged.
        if (!base.IsDisposed)
          base.Dispose(disposing);
      }
      catch (Exception e) {
        ValvavelLogger.Error(e, e.Message + "\r\n" + e.StackTrace);
      }

      // _disposed guards the custom cleanup, which runs only when disposing with components still
      // present; a finalizer call never sets it.
      if (_disposed)
        return;

      try
      {
        if (disposing && components != null)
        {
          if (_historyCollection != null)
          {
            _historyCollection.Clear();
            _historyCollection = null;
          }

          components.Dispose();

          _applicationCallback = null;
          _contextHelpManager = null;

          if (_myWin32Hook != null)
          {
            _myWin32Hook.ReleaseHandle();
            _myWin32Hook = null;
          }

          // Disposes the form's event handler list.
          Events.Dispose();

          components = null;
          Parent = null;

          try
          {
            // Nulls private Control fields by reflection; if GetField finds no field, SetValue
            // throws and the error is logged.
            FieldInfo fieldForPropertyStore = typeof(Control).GetField("propertyStore", BindingFlags.Instance | BindingFlags.NonPublic);
            fieldForPropertyStore.SetValue(this, null);

            fieldForPropertyStore = typeof(Control).GetField("window", BindingFlags.Instance | BindingFlags.NonPublic);
            fieldForPropertyStore.SetValue(this, null);
          }
          catch (System.Exception ee)
          {
            ValvavelLogger.Error(ee, "Cleanup: {0}\r\n{1}", ee.Message, ee.StackTrace);
          }

          _disposed = true;
        }
      }
      catch (System.Reflection.TargetInvocationException ie)
      {
        ValvavelLogger.Error(ie);
      }
      catch (System.Runtime.InteropServices.COMException ce)
      {
        ValvavelLogger.Error(ce);
      }
      catch (System.Exception e)
      {
        ValvavelLogger.Error(e, e.Message + "\r\n" + e.StackTrace);
      }
    }
    #endregion

    #region OnLoad

    protected override void OnLoad(EventArgs e)
    {
      // Starts the one-second ignore window so focus changes right after showing do not trigger
      // auto-close.
      StartDeactivationIgnore();

      _useAutoClose = UseAutoClose();

      base.OnLoad(e);

      // Border and control box are set after base.OnLoad; the designer creates the form without a
      // control box.
      FormBorderStyle = FormBorderStyle.Sizable;
      ControlBox = true;


      // Either control may already be null after FreeResources.
      if (_rightLxHtmlControl != null)
        _rightLxHtmlControl.SetParam("EnableISM", 0);
      if (_leftLxHtmlControl != null)
      {
        _leftLxHtmlControl.SetParam("EnableISM", 0);
        _leftLxHtmlControl.DocHostFlags &= ~DOCHOSTUIFLAG_SCROLL_NO;
      }

      if (_contextHelpManager != null)
      {
        // Browser context menus are enabled only in debug mode.
        if (_rightLxHtmlControl != null)
          _rightLxHtmlControl.EnableContextMenu = (_contextHelpManager.IsDebug() != 0);
        if (_leftLxHtmlControl != null)
          _leftLxHtmlControl.EnableContextMenu = (_contextHelpManager.IsDebug() != 0);
      }

      // Details mode moves the print button to x = 288 + 227 = 515; Display keeps the designer
      // position.
      var positionMapping = new Dictionary<PortalWindowMode, Point>();
      var normalPosition = new Point(_printButton.Location.X, _printButton.Location.Y);
      positionMapping.Add(PortalWindowMode.Display, new Point(normalPosition.X, normalPosition.Y));
      positionMapping.Add(PortalWindowMode.Details, new Point(NormalWidth + 227, normalPosition.Y));
      _printButton.Locations = positionMapping;

      // Intervals are 1000 ms for the search lock and 300 ms for deactivation and info timers;
      // their Tick handlers are attached here.
      _searchTimer.Interval = _searchTimeout;
      _searchTimer.Tick += SearchTimerTick;

      _deactivationCheckTimer.Interval = _deactivationTimeout;
      _deactivationCheckTimer.Tick += DeactivationTimerTick;

      _showInfoTimer.Interval = _showInfoTimeout;
      _showInfoTimer.Tick += ShowInfoTimerTick;
    }
    #endregion

    #region SetVisibilityStateOfIeBrowserControl
    private void SetVisibilityStateOfIeBrowserControl(Browser leftOrRight, bool visible)
    {
      // Any value other than Browser.Left selects the right control.
      AxLxHtmlControl currentControl = leftOrRight == Browser.Left ? _leftLxHtmlControl : _rightLxHtmlControl;

      if (currentControl != null)
      {
        currentControl.Visible = visible;
      }
    }
    #endregion

    #region SuppressFinalizeAxHostOleInterfaces
    private void SuppressFinalizeAxHostOleInterfaces()
    {
      // Reads AxHost's private oleSite field; if it does not exist nothing is done.
      var fieldInfo = typeof(AxHost).GetField("oleSite", BindingFlags.NonPublic | BindingFlags.Instance);

      if (fieldInfo == null)
      {
        return;
      }

      if (_rightLxHtmlControl != null)
      {
        var rightOleSite = fieldInfo.GetValue(_rightLxHtmlControl);

        // Suppresses the site finalizers before FreeResources disposes the controls.
        GC.SuppressFinalize(rightOleSite);
      }

      if (_leftLxHtmlControl != null)
      {
        var leftOleSite = fieldInfo.GetValue(_leftLxHtmlControl);

        GC.SuppressFinalize(leftOleSite);
      }
    }

    #endregion

    #region InitializeComponent ...

      private SplitContainer _contentSplitContainer;
      private System.Windows.Forms.PictureBox _leftLoadingPictureBox;
      private System.Windows.Forms.PictureBox _rightLoadingPictureBox;
      /// <summary>
      /// Left and right ActiveX HTML controls; FreeResources disposes and nulls them, after which
      /// NavigateToUrl throws.
      /// </summary>
      private AxLxHtmlControl _rightLxHtmlControl;
      private AxLxHtmlControl _leftLxHtmlControl;
      private WebView2 _webView2Control;
      /// <summary>
      /// Navigation id of the last redirect whose URI contained the login marker; compared when a
      /// frame navigation completes.
      /// </summary>
      private ulong _lastLoginRedirectNavigationId = 0;
      private SplitContainer _headerSplitContainer;
      private Panel _expandedPanel;
      private Label _searchToolbarLabel;
      private PortalWindowButton _backButton;
      private PortalWindowButton _homeButton;
      private PortalWindowButton _forwardButton;
      private PortalWindowButton _printButton;
      private PortalWindowButton _sendButton;
      private PortalWindowButton _openButton;
      private Panel _hipPanel;
      private PortalWindowButton _searchButton;
      private SuggestBox40 _searchTextBox;
      private PictureBox _searchTextBoxBackground;
      private System.ComponentModel.IContainer components;

      #region Method: InitializeComponent
      /// <summary>
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
          components = new Container();
          ComponentResourceManager resources = new ComponentResourceManager(typeof(PortalWindowForm));
          _contentSplitContainer = new SplitContainer();
          _progressBarLoad = new ProgressBar();
          _leftLoadingPictureBox = new PictureBox();
          _leftLxHtmlControl = new AxLxHtmlControl();
          _webView2Control = new WebView2();
          _rightLoadingPictureBox = new PictureBox();
          _rightLxHtmlControl = new AxLxHtmlControl();
          _devToolsButton = new PortalWindowButton();
          _headerSplitContainer = new SplitContainer();
          _expandedPanel = new Panel();
          _debugButton = new PortalWindowButton();
          _searchToolbarLabel = new Label();
          _backButton = new PortalWindowButton();
          _homeButton = new PortalWindowButton();
          _forwardButton = new PortalWindowButton();
          _printButton = new PortalWindowButton();
          _sendButton = new PortalWindowButton();
          _openButton = new PortalWindowButton();
          _hipPanel = new Panel();
          _searchButton = new PortalWindowButton();
          _searchTextBox = new SuggestBox40();
          _searchTextBoxBackground = new PictureBox();
          _debugMenu = new ContextMenuStrip(components);
          _valvavelServiceCloudCoreMenuItem = new ToolStripMenuItem();
          _connectionTestsMenuItem = new ToolStripMenuItem();
          _getFilesMenuItem = new ToolStripMenuItem();
          _debugSettingsMenuItem = new ToolStripMenuItem();
          _applicationSettingsMenuItem = new ToolStripMenuItem();
          _meldecenterDiagnoseToolStripMenuItem = new ToolStripMenuItem();
          _cloudDiagnostics = new ToolStripMenuItem();
          ((ISupportInitialize)(this._contentSplitContainer)).BeginInit();
          this._contentSplitContainer.Panel1.SuspendLayout();
          this._contentSplitContainer.Panel2.SuspendLayout();
          this._contentSplitContainer.SuspendLayout();
          ((ISupportInitialize)(this._leftLoadingPictureBox)).BeginInit();
          ((ISupportInitialize)(this._leftLxHtmlControl)).BeginInit();
          ((ISupportInitialize)(this._webView2Control)).BeginInit();
          ((ISupportInitialize)(this._rightLoadingPictureBox)).BeginInit();
          ((ISupportInitialize)(this._rightLxHtmlControl)).BeginInit();
          ((ISupportInitialize)(this._headerSplitContainer)).BeginInit();
          this._headerSplitContainer.Panel1.SuspendLayout();
          this._headerSplitContainer.Panel2.SuspendLayout();
          this._headerSplitContainer.SuspendLayout();
          this._expandedPanel.SuspendLayout();
          ((ISupportInitialize)(this._searchTextBoxBackground)).BeginInit();
          _debugMenu.SuspendLayout();
          this.SuspendLayout();
          // 
          // _contentSplitContainer
          // 
          this._contentSplitContainer.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                      | AnchorStyles.Left)
                      | AnchorStyles.Right)));
          this._contentSplitContainer.BackColor = SystemColors.Control;
          this._contentSplitContainer.FixedPanel = FixedPanel.Panel2;
          this._contentSplitContainer.Location = new Point(0, 36);
          this._contentSplitContainer.Name = "_contentSplitContainer";
          // 
          // _contentSplitContainer.Panel1
          // 
          this._contentSplitContainer.Panel1.Controls.Add(_progressBarLoad);
          this._contentSplitContainer.Panel1.Controls.Add(this._leftLoadingPictureBox);
          this._contentSplitContainer.Panel1.Controls.Add(this._leftLxHtmlControl);
          this._contentSplitContainer.Panel1.Controls.Add(this._webView2Control);
          this._contentSplitContainer.Panel1MinSize = 0;
          // 
          // _contentSplitContainer.Panel2
          // 
          this._contentSplitContainer.Panel2.Controls.Add(this._rightLoadingPictureBox);
          this._contentSplitContainer.Panel2.Controls.Add(this._rightLxHtmlControl);
          this._contentSplitContainer.Panel2MinSize = 0;
          this._contentSplitContainer.Size = new Size(EnlargedWidth, DefaultBrowserControlHeight);
          this._contentSplitContainer.SplitterDistance = DefaultBrowserControlWidth;
          this._contentSplitContainer.SplitterWidth = 1;
          this._contentSplitContainer.TabIndex = 6;

          //
          // _progressBarLoad
          //
          this._progressBarLoad.ForeColor = Color.LawnGreen;
          this._progressBarLoad.Location = new Point(0,560);
          this._progressBarLoad.Name = "_progressBarLoad";
          this._progressBarLoad.Size = new Size(644, 5);
          this._progressBarLoad.Style = ProgressBarStyle.Continuous;
          this._progressBarLoad.TabIndex = 27;
          this._progressBarLoad.Visible = false;

          // 
          // _leftLoadingPictureBox
          // 
          this._leftLoadingPictureBox.BackColor = Color.White;
          this._leftLoadingPictureBox.Dock = DockStyle.Fill;
          this._leftLoadingPictureBox.Location = new Point(0, 0);
          this._leftLoadingPictureBox.Name = "_leftLoadingPictureBox";
          this._leftLoadingPictureBox.Size = new Size(764, 372);
          this._leftLoadingPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
          this._leftLoadingPictureBox.TabIndex = 22;
          this._leftLoadingPictureBox.TabStop = false;
          // 
          // _leftLxHtmlControl
          // 
          this._leftLxHtmlControl.Visible = !CanWebViewControlBeUsed();
          this._leftLxHtmlControl.Dock = DockStyle.Fill;
          this._leftLxHtmlControl.Enabled = true;
          this._leftLxHtmlControl.Location = new Point(0, 0);
          this._leftLxHtmlControl.Name = "_leftLxHtmlControl";
          this._leftLxHtmlControl.OcxState = ((AxHost.State)(resources.GetObject("_leftLxHtmlControl.OcxState")));
          this._leftLxHtmlControl.Size = new Size(764, 372);
          this._leftLxHtmlControl.TabIndex = 21;
          this._leftLxHtmlControl.OnBeforeNavigate2 += _leftLxHtmlControl_OnBeforeNavigate2;
          this._leftLxHtmlControl.OnDocumentComplete += _leftLxHtmlControl_OnDocumentComplete;
          this._leftLxHtmlControl.OnDownloadBegin += _leftLxHtmlControl_OnDownloadBegin;
          this._leftLxHtmlControl.OnDownloadComplete += _leftLxHtmlControl_OnDownloadComplete;
          this._leftLxHtmlControl.OnNavigateError += _leftLxHtmlControl_OnNavigateError;
          this._leftLxHtmlControl.OnNewWindow2 += _leftLxHtmlControl_OnNewWindow2;
          this._leftLxHtmlControl.OnProgressChange += _leftLxHtmlControl_OnProgressChange;
          this._leftLxHtmlControl.OnNewWindow3 += _leftLxHtmlControl_OnNewWindow3;
          // 
          // _webView2Control
          // 

          this._webView2Control.Visible = CanWebViewControlBeUsed();
          this._webView2Control.CreationProperties = null;
          this._webView2Control.DefaultBackgroundColor = Color.White;
          this._webView2Control.Dock = DockStyle.Fill;
          this._webView2Control.Location = new Point(0, 0);
          this._webView2Control.Name = "_webView2Control";
          this._webView2Control.Size = new Size(764, 372);
          this._webView2Control.TabIndex = 28;
          this._webView2Control.ZoomFactor = 1D;
          // 
          // _rightLoadingPictureBox
          // 
          this._rightLoadingPictureBox.BackColor = System.Drawing.Color.White;
          this._rightLoadingPictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
          this._rightLoadingPictureBox.Image = global::Tallatix.Common.UI.PortalWindow.Properties.Resources.Portalrahmen_Progress_NoAnimation;
          this._rightLoadingPictureBox.Location = new System.Drawing.Point(0, 0);
          this._rightLoadingPictureBox.Name = "_rightLoadingPictureBox";
          this._rightLoadingPictureBox.Size = new System.Drawing.Size(161, 372);
          this._rightLoadingPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
          this._rightLoadingPictureBox.TabIndex = 22;
          this._rightLoadingPictureBox.TabStop = false;
          // 
          // _rightLxHtmlControl
          // 
          this._rightLxHtmlControl.Dock = System.Windows.Forms.DockStyle.Fill;
          this._rightLxHtmlControl.Enabled = true;
          this._rightLxHtmlControl.Location = new System.Drawing.Point(0, 0);
          this._rightLxHtmlControl.Name = "_rightLxHtmlControl";
          this._rightLxHtmlControl.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("_rightLxHtmlControl.OcxState")));
          this._rightLxHtmlControl.Size = new System.Drawing.Size(161, 372);
          this._rightLxHtmlControl.TabIndex = 1;
          this._rightLxHtmlControl.OnDocumentComplete += _rightLxHtmlControl_OnDocumentComplete;
          this._rightLxHtmlControl.OnNavigateError += _rightLxHtmlControl_OnNavigateError;
          // 
          // _devToolsButton
          // 
          this._devToolsButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
          this._devToolsButton.ForeColor = System.Drawing.Color.White;
          this._devToolsButton.Image = null;
          this._devToolsButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this._devToolsButton.Location = new System.Drawing.Point(540, 0);
          this._devToolsButton.Name = "_devToolsButton";
          this._devToolsButton.Selected = false;
          this._devToolsButton.ShowBackgroundOnHover = true;
          this._devToolsButton.Size = new System.Drawing.Size(115, 32);
          this._devToolsButton.TabIndex = 29;
          this._devToolsButton.Text = "Open DevTools";
          this._devToolsButton.Click += new System.EventHandler(this.OpenDevTools_Click);
          // 
          // _headerSplitContainer
          // 
          this._headerSplitContainer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(65)))), ((int)(((byte)(70)))));
          this._headerSplitContainer.Dock = System.Windows.Forms.DockStyle.Top;
          this._headerSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
          this._headerSplitContainer.IsSplitterFixed = true;
          this._headerSplitContainer.Location = new System.Drawing.Point(0, 0);
          this._headerSplitContainer.Name = "_headerSplitContainer";
          // 
          // _headerSplitContainer.Panel1
          // 
          this._headerSplitContainer.Panel1.Controls.Add(this._expandedPanel);
          this._headerSplitContainer.Panel1MinSize = 0;
          // 
          // _headerSplitContainer.Panel2
          // 
          this._headerSplitContainer.Panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(65)))), ((int)(((byte)(70)))));
          this._headerSplitContainer.Panel2.Controls.Add(this._hipPanel);
          this._headerSplitContainer.Panel2MinSize = 0;
          this._headerSplitContainer.Size = new System.Drawing.Size(926, 36);
          this._headerSplitContainer.SplitterDistance = 732;
          this._headerSplitContainer.SplitterWidth = 1;
          this._headerSplitContainer.TabIndex = 26;
          // 
          // _expandedPanel
          // 
          this._expandedPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(65)))), ((int)(((byte)(70)))));
          this._expandedPanel.Controls.Add(this._debugButton);
          this._expandedPanel.Controls.Add(this._searchToolbarLabel);
          this._expandedPanel.Controls.Add(this._backButton);
          this._expandedPanel.Controls.Add(this._homeButton);
          this._expandedPanel.Controls.Add(this._forwardButton);
          this._expandedPanel.Controls.Add(this._printButton);
          this._expandedPanel.Controls.Add(this._sendButton);
          this._expandedPanel.Controls.Add(this._openButton);
          this._expandedPanel.Controls.Add(this._devToolsButton);
          this._expandedPanel.Location = new System.Drawing.Point(0, 0);
          this._expandedPanel.Name = "_expandedPanel";
          this._expandedPanel.Size = new System.Drawing.Size(727, 36);
          this._expandedPanel.TabIndex = 1;
          this._expandedPanel.Visible = false;
          this._expandedPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this._hipPanel_MouseDown);
          this._expandedPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this._hipPanel_MouseMove);
          this._expandedPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this._hipPanel_MouseUp);
          // 
          // _debugButton
          // 
          this._debugButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
          this._debugButton.ForeColor = System.Drawing.Color.White;
          this._debugButton.Image = null;
          this._debugButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this._debugButton.Location = new System.Drawing.Point(447, 0);
          this._debugButton.Name = "_debugButton";
          this._debugButton.Selected = false;
          this._debugButton.ShowBackgroundOnHover = true;
          this._debugButton.Size = new System.Drawing.Size(81, 32);
          this._debugButton.TabIndex = 27;
          this._debugButton.Text = "DebugInfo";
          this._debugButton.Click += new System.EventHandler(this._debugButton_Click);
          // 
          // _searchToolbarLabel
          // 
          this._searchToolbarLabel.AutoSize = true;
          this._searchToolbarLabel.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
          this._searchToolbarLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
          this._searchToolbarLabel.Location = new System.Drawing.Point(15, 0);
          this._searchToolbarLabel.Name = "_searchToolbarLabel";
          this._searchToolbarLabel.Size = new System.Drawing.Size(0, 29);
          this._searchToolbarLabel.TabIndex = 25;
          // 
          // _backButton
          // 
          this._backButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
          this._backButton.ForeColor = System.Drawing.Color.White;
          this._backButton.Image = Resources.BackIcon;
          this._backButton.Location = new System.Drawing.Point(12, 0);
          this._backButton.Name = "_backButton";
          this._backButton.Selected = false;
          this._backButton.ShowBackgroundOnHover = true;
          this._backButton.Size = new System.Drawing.Size(83, 32);
          this._backButton.TabIndex = 20;
          this._backButton.Text = "Zurück";
          this._backButton.UseVisualStyleBackColor = true;
          this._backButton.Click += new System.EventHandler(this._backButton_Click);
          // 
          // _homeButton
          // 
          this._homeButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
          this._homeButton.ForeColor = System.Drawing.Color.White;
          this._homeButton.Image = Resources.HomeIcon;
          this._homeButton.Location = new System.Drawing.Point(100, 0);
          this._homeButton.Name = "_homeButton";
          this._homeButton.Selected = false;
          this._homeButton.ShowBackgroundOnHover = true;
          this._homeButton.Size = new System.Drawing.Size(30, 32);
          this._homeButton.TabIndex = 21;
          this._homeButton.Click += new System.EventHandler(this._homeButton_Click);
          // 
          // _forwardButton
          // 
          this._forwardButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
          this._forwardButton.ForeColor = System.Drawing.Color.White;
          this._forwardButton.Image = Resources.ForwardIcon;
          this._forwardButton.Location = new System.Drawing.Point(138, 0);
          this._forwardButton.Name = "_forwardButton";
          this._forwardButton.Selected = false;
          this._forwardButton.ShowBackgroundOnHover = true;
          this._forwardButton.Size = new System.Drawing.Size(85, 32);
          this._forwardButton.TabIndex = 22;
          this._forwardButton.Text = global::Tallatix.Common.UI.PortalWindow.Properties.Resources.Forward;
          this._forwardButton.Click += new System.EventHandler(this._forwardButton_Click);
          // 
          // _printButton
          // 
          this._printButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
          this._printButton.ForeColor = System.Drawing.Color.White;
          this._printButton.Image = Resources.PrintIcon;
          this._printButton.Location = new System.Drawing.Point(230, 0);
          this._printButton.Name = "_printButton";
          this._printButton.Selected = false;
          this._printButton.ShowBackgroundOnHover = true;
          this._printButton.Size = new System.Drawing.Size(82, 32);
          this._printButton.TabIndex = 23;
          this._printButton.Text = global::Tallatix.Common.UI.PortalWindow.Properties.Resources.Print;
          this._printButton.Click += new System.EventHandler(this._printButton_Click);
          // 
          // _sendButton
          // 
          this._sendButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
          this._sendButton.ForeColor = System.Drawing.Color.White;
          this._sendButton.Image = Resources.SendIcon;
          this._sendButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
          this._sendButton.Location = new System.Drawing.Point(317, 0);
          this._sendButton.Name = "_sendButton";
          this._sendButton.Selected = false;
          this._sendButton.ShowBackgroundOnHover = true;
          this._sendButton.Size = new System.Drawing.Size(95, 32);
          this._sendButton.TabIndex = 26;
          this._sendButton.Text = global::Tallatix.Common.UI.PortalWindow.Properties.Resources.Send;
          this._sendButton.Click += new System.EventHandler(this._sendButton_Click);
          // 
          // _openButton
          // 
          this._openButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
          this._openButton.ForeColor = System.Drawing.Color.White;
          this._openButton.Image = Resources.Icon_Toolbar_Oeffnen;
          this._openButton.Location = new System.Drawing.Point(395, 0);
          this._openButton.Name = "_openButton";
          this._openButton.Selected = false;
          this._openButton.ShowBackgroundOnHover = true;
          this._openButton.Size = new System.Drawing.Size(111, 32);
          this._openButton.TabIndex = 25;
          this._openButton.Text = global::Tallatix.Common.UI.PortalWindow.Properties.Resources.Open;
          this._openButton.Click += new System.EventHandler(this._openButton_Click);
          // 
          // _hipPanel
          // 
          this._hipPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(65)))), ((int)(((byte)(70)))));
          this._hipPanel.Dock = System.Windows.Forms.DockStyle.Fill;
          this._hipPanel.Location = new System.Drawing.Point(0, 0);
          this._hipPanel.Controls.Add(this._searchButton);
          this._hipPanel.Controls.Add(this._searchTextBox);
          this._hipPanel.Controls.Add(this._searchTextBoxBackground);
          this._hipPanel.Name = "_hipPanel";
          this._hipPanel.Size = new System.Drawing.Size(193, 36);
          this._hipPanel.TabIndex = 21;
          this._hipPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this._hipPanel_MouseDown);
          this._hipPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this._hipPanel_MouseMove);
          this._hipPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this._hipPanel_MouseUp);
          // 
          // _searchButton
          // 
          this._searchButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
          this._searchButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
          this._searchButton.ForeColor = System.Drawing.Color.White;
          this._searchButton.Image = global::Tallatix.Common.UI.PortalWindow.Properties.Resources.btn_loupe_bright;
          this._searchButton.Location = new System.Drawing.Point(145, 10);
          this._searchButton.Name = "_searchButton";
          this._searchButton.Selected = false;
          this._searchButton.ShowBackgroundOnHover = false;
          this._searchButton.Size = new System.Drawing.Size(21, 19);
          this._searchButton.TabIndex = 21;
          this._searchButton.Click += new System.EventHandler(this._searchButton_Click);
          this._searchButton.MouseEnter += new System.EventHandler(this._searchButton_MouseEnter);
          this._searchButton.MouseLeave += new System.EventHandler(this._searchButton_MouseLeave);

          // 
          // _searchTextBox
          // 
          this._searchTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
          this._searchTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
          this._searchTextBox.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
          this._searchTextBox.Location = new System.Drawing.Point(18, 13);
          this._searchTextBox.Name = "_searchTextBox";
          this._searchTextBox.Size = new System.Drawing.Size(121, 17);
          this._searchTextBox.TabIndex = 20;
          this._searchTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this._searchTextBox_KeyDown);
          // 
          // _searchTextBoxBackground
          // 
          this._searchTextBoxBackground.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
          this._searchTextBoxBackground.BackgroundImage = global::Tallatix.Common.UI.PortalWindow.Properties.Resources.TextboxBackground;
          this._searchTextBoxBackground.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
          this._searchTextBoxBackground.Location = new System.Drawing.Point(13, 8);
          this._searchTextBoxBackground.Name = "_searchTextBoxBackground";
          this._searchTextBoxBackground.Size = new System.Drawing.Size(126, 22);
          this._searchTextBoxBackground.TabIndex = 1;
          this._searchTextBoxBackground.TabStop = false;
          // 
          // _debugMenu
          // 
          this._debugMenu.ImageScalingSize = new Size(20, 20);
          this._debugMenu.Items.AddRange(new ToolStripItem[] {
            _valvavelServiceCloudCoreMenuItem,
            _connectionTestsMenuItem,
            _getFilesMenuItem,
            _debugSettingsMenuItem,
            _applicationSettingsMenuItem,
            _meldecenterDiagnoseToolStripMenuItem,
              this._cloudDiagnostics});
          this._debugMenu.Name = "_debugMenu";
          this._debugMenu.Size = new Size(331, 172);
          // 
          // _valvavelServiceCloudCoreMenuItem
          // 
          this._valvavelServiceCloudCoreMenuItem.Name = "_valvavelServiceCloudCoreMenuItem";
          this._valvavelServiceCloudCoreMenuItem.Size = new Size(330, 24);
          this._valvavelServiceCloudCoreMenuItem.Text = "Valvavel.ServiceCloud.Core Diagnose...";
          this._valvavelServiceCloudCoreMenuItem.Click += new EventHandler(this.valvavelServiceCloudCoreMenuItem_Click);
          // 
          // _connectionTestsMenuItem
          // 
          this._connectionTestsMenuItem.Name = "_connectionTestsMenuItem";
          this._connectionTestsMenuItem.Size = new Size(330, 24);
          this._connectionTestsMenuItem.Text = "Verbindungstests...";
          this._connectionTestsMenuItem.Click += new EventHandler(this.connectionTestsMenuItem_Click);
          // 
          // _getFilesMenuItem
          // 
          this._getFilesMenuItem.Name = "_getFilesMenuItem";
          this._getFilesMenuItem.Size = new Size(330, 24);
          this._getFilesMenuItem.Text = "H&N Dateien aktualisieren";
          this._getFilesMenuItem.Click += new EventHandler(this.getFilesMenuItem_Click);
          // 
          // _debugSettingsMenuItem
          // 
          this._debugSettingsMenuItem.Name = "_debugSettingsMenuItem";
          this._debugSettingsMenuItem.Size = new Size(330, 24);
          this._debugSettingsMenuItem.Text = "Diagnose Einstellungen und Logging...";
          this._debugSettingsMenuItem.Click += new EventHandler(this.debugSettingsMenuItem_Click);
          // 
          // _applicationSettingsMenuItem
          // 
          this._applicationSettingsMenuItem.Name = "_applicationSettingsMenuItem";
          this._applicationSettingsMenuItem.Size = new Size(330, 24);
          this._applicationSettingsMenuItem.Text = "Anwendungseinstellungen...";
          this._applicationSettingsMenuItem.Click += new EventHandler(this.applicationSettingsMenuItem_Click);
          // 
          // _meldecenterDiagnoseToolStripMenuItem
          // 
          this._meldecenterDiagnoseToolStripMenuItem.Name = "_meldecenterDiagnoseToolStripMenuItem";
          this._meldecenterDiagnoseToolStripMenuItem.Size = new System.Drawing.Size(330, 24);
          this._meldecenterDiagnoseToolStripMenuItem.Text = "Meldecenter Diagnose...";
          this._meldecenterDiagnoseToolStripMenuItem.Click += new System.EventHandler(_meldecenterDiagnoseToolStripMenuItem_Click);
          // 
          // _cloudDiagnostics
          // 
          this._cloudDiagnostics.Name = "_cloudDiagnostics";
          this._cloudDiagnostics.Size = new System.Drawing.Size(330, 24);
          this._cloudDiagnostics.Text = "Servicecloud Diagnose...";
          this._cloudDiagnostics.Click += new System.EventHandler(_cloudDiagnosticsToolStripMenuItem_Click);
          // 
          // PortalWindowForm
          // 
          this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
          this.ClientSize = new System.Drawing.Size(926, 411);
          this.ControlBox = false;
          this.Controls.Add(this._headerSplitContainer);
          this.Controls.Add(this._contentSplitContainer);
          this.DoubleBuffered = false;
          this.MaximizeBox = false;
          this.MinimizeBox = false;
          this.Name = "PortalWindowForm";
          this.ShowIcon = false;
          this.ShowInTaskbar = false;
          this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
          this.Text = "Service Center";
          this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PortalWindow_KeyDown);
          this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.PortalWindowForm_PreviewKeyDown);
          this._contentSplitContainer.Panel1.ResumeLayout(false);
          this._contentSplitContainer.Panel2.ResumeLayout(false);
          ((System.ComponentModel.ISupportInitialize)(this._contentSplitContainer)).EndInit();
          this._contentSplitContainer.ResumeLayout(false);
          ((System.ComponentModel.ISupportInitialize)(this._leftLoadingPictureBox)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this._leftLxHtmlControl)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this._webView2Control)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this._rightLoadingPictureBox)).EndInit();
          ((System.ComponentModel.ISupportInitialize)(this._rightLxHtmlControl)).EndInit();
          this._headerSplitContainer.Panel1.ResumeLayout(false);
          this._headerSplitContainer.Panel2.ResumeLayout(false);
          ((System.ComponentModel.ISupportInitialize)(this._headerSplitContainer)).EndInit();
          this._headerSplitContainer.ResumeLayout(false);
          this._expandedPanel.ResumeLayout(false);
          this._expandedPanel.PerformLayout();
          ((System.ComponentModel.ISupportInitialize)(this._searchTextBoxBackground)).EndInit();
          _debugMenu.ResumeLayout(false);
          this.ResumeLayout(false);

      }
      #endregion

      #region SetContextHelpManager

      public void SetContextHelpManager(object manager)
      {
        // The as-cast leaves the field null for objects not implementing ILXContextHelpManager,
        // while the search box receives the raw object.
        _contextHelpManager = manager as ILXContextHelpManager;
        _searchTextBox.SetContextHelpManager(manager);
      }

      #endregion

      #region OpenAdviceWindow ...

      /// <summary>
      /// Set while an advice dialog is open; ShowOfflineHelp closes it and clears this field.
      /// </summary>
      private OfflineSearchAdvice _offlineAdviceForm;

      private ProgressBar _progressBarLoad;
      private PortalWindowButton _debugButton;
      private ToolStripMenuItem _valvavelServiceCloudCoreMenuItem;
      private ToolStripMenuItem _connectionTestsMenuItem;
      private ContextMenuStrip _debugMenu;
      private ToolStripMenuItem _debugSettingsMenuItem;
      /// <summary>
      /// Result returned by OpenAdviceWindow; ShowOfflineHelp sets it to UserClosedWindow.
      /// </summary>
      private AdviceDialogResult _offlineAdviceResult = AdviceDialogResult.Undefined;
      private ToolStripMenuItem _applicationSettingsMenuItem;
      private ToolStripMenuItem _getFilesMenuItem;
      private ToolStripMenuItem _meldecenterDiagnoseToolStripMenuItem;
      private ToolStripMenuItem _cloudDiagnostics;
      /// <summary>
      /// Set on every left document-complete, including about:blank and subframes, before those are
      /// filtered; shown in diagnostics.
      /// </summary>
      private string _lastUrlLeftLxHtmlControl;
      private PortalWindowButton _devToolsButton;

      public AdviceDialogResult OpenAdviceWindow(int parentwindow)
      {
        try
        {
          // Auto-close is blocked while the advice dialog runs and allowed again in finally, even
          // on exceptions.
          _isAllowedToClose = false;
          _offlineAdviceResult = AdviceDialogResult.Undefined;
          _offlineAdviceForm = new OfflineSearchAdvice(this, _contextHelpManager, _applicationCallback);
          _offlineAdviceForm.OpenAdvice(Handle.ToInt32());
        }
        finally
        {
          _isAllowedToClose = true;
        }
        // Returns whatever the result field holds when OpenAdvice returns.
        return _offlineAdviceResult;
      }

      #endregion

      #region OpenSearchWindow
      public void OpenSearchWindow(int hwndOwner, string url, PortalWindowMode mode, string searchterm)
      {
        // In demo mode the demo portal replaces every search.
        if (IsDemo())
        {
          // Im DemoMode wird immer das Portal angezeigt
          OpenBusinessPortal(hwndOwner, _urlPortalDemo);
          return;
        }
        // Takes effect only if no close mode is set yet.
        SetCloseMode(CloseMode.View);
        if(_contextHelpManager != null)
        {
            MarginRight = _contextHelpManager.MarginRight;
            MarginTop = _contextHelpManager.MarginTop;
        }

        _searchTextBox.Text = searchterm;
        _searchTerm = searchterm;

        _moveInHistory = false;
        // A new search starts with an empty history.
        _historyCollection.Clear();

        SecureShow(hwndOwner);
        _currentPortalWindowMode = mode;
        _noConnectionStateDisplayed = false;

        switch (mode)
        {
          case PortalWindowMode.Search:
            // The same hit-list URL as before keeps the current page and layout; the window is
            // still shown.
            if (_urlSearchHitList == url)
              break;
            _urlSearchHitList = url;
            EnlargedWithDetails();
            NavigateToUrl(Browser.Right, _urlSearchHitList);
            break;
          case PortalWindowMode.Details:
            _urlSearchDetail = url;
            EnlargedWithDetails();
            NavigateToUrl(Browser.Left, _urlSearchDetail);
            break;
          case PortalWindowMode.NoConnection:
            _noConnectionStateDisplayed = true;
            // The no-connection search page comes from the manager, so this case needs
            // _contextHelpManager.
            _urlSearchDetail = _contextHelpManager.GetUrl((int)UrlKey.NoConnectionSearchPage);
            EnlargedWindow();
            NavigateToUrl(Browser.Left, _urlSearchDetail);
            break;
          default:
            break;
        }
      }
      #endregion

      /// <summary>
      /// OpenDetailSearchWindow: Opens details page with given url
      /// </summary>
      /// <param name="urlDetail"></param>
      /// <param name="urlOpen"></param>
      public void OpenDetailSearchWindow(string urlDetail, string urlOpen)
      {
        // Neither shows the window nor clears history; used from OpenDetails while a search window
        // is open.
        _currentPortalWindowMode = PortalWindowMode.Details;

        _urlSearchDetail = urlDetail;
        _urlSearchOpen = urlOpen;

        EnlargedWithDetails();
        NavigateToUrl(Browser.Left, _urlSearchDetail);
      }

      #region OpenBusinessPortal ...

      private void OpenBusinessPortal(int hwndOwner, string urlPortal)
      {
        // Reuses the modal choice of the last OpenBusinessPortalEx call.
        OpenBusinessPortalEx(hwndOwner, urlPortal, _bIsModal, string.Empty);
      }
      public void OpenBusinessPortalEx(int hwndOwner, string urlPortal, bool bModal, string postData)
      {
        _bIsModal = bModal;

        // A manager is required, since tags, URLs and the online state come from it.
        if (_contextHelpManager == null)
          throw new InvalidOperationException("_contextHelpManager has to be set first");

        ValvavelLogger.Debug($"WebView2 installed: {_isWebViewInstalled} - Enabled: {_isWebViewEnabled}");

        if (_contextHelpManager != null)
        {
          MarginRight = _contextHelpManager.MarginRight;
          MarginTop = _contextHelpManager.MarginTop;
        }

        ResetAllUrls();

        // Replaces placeholders in the URL; an empty result falls back to the manager's portal
        // URL.
        urlPortal = _contextHelpManager.ReplaceTags(urlPortal);

        _urlPortal = urlPortal;

        if (string.IsNullOrEmpty(_urlPortal))
          _urlPortal = _contextHelpManager.GetUrl((int) UrlKey.Portal);
        SetCloseMode(CloseMode.View);

        // Coming from a details page, and not by a history move, pushes the details URL so Back
        // returns there.
        if (!_moveInHistory)
        {
          if (_currentPortalWindowMode == PortalWindowMode.Details)
          {
            if (!string.IsNullOrEmpty(_urlSearchDetail))
            {
              _historyCollection.Add(new HistoryItem(new Uri(_urlSearchDetail), _currentPortalWindowMode, Browser.Left, true, _noConnectionStateDisplayed));
            }
          }
        }

        _searchTextBox.Text = string.Empty;
        _noConnectionStateDisplayed = false;

        _currentPortalWindowMode = PortalWindowMode.Display;

        string url = _urlPortal;
        Browser browser = Browser.Left;

        EnlargedWindow();

        if (IsWebLink(url))
        {
          // Offline and user-interaction states show the no-connection page, Unknown shows the
          // connection check page; each of them marks the no-connection state, which disables
          // Home.
          switch ((enOnlineState) _contextHelpManager.IsOnline())
          {
            case enOnlineState.Offline:
              url = _contextHelpManager.GetUrl((int) UrlKey.NoConnectionPage);
              _noConnectionStateDisplayed = true;
              break;
            case enOnlineState.Unknown:
              url = _contextHelpManager.GetUrl((int) UrlKey.CheckConnectionPage);
              _noConnectionStateDisplayed = true;
              break;
            case enOnlineState.Online:
              break;
            case enOnlineState.UserInteraction:
              url = _contextHelpManager.GetUrl((int) UrlKey.NoConnectionPage);
              _noConnectionStateDisplayed = true;
              break;
          }
        }

        // Navigation starts before the window is shown; for a modal call ShowDialog then blocks
        // until the form closes.
        NavigateToUrl(browser, url, postData);
        
        SecureShowEx(hwndOwner, bModal);
      }

      public void OpenHip(int parentwindow, PortalWindowMode mode, string urlPortal, string urlHip, string helpItemId)
      {
        if (_contextHelpManager != null)
        {
          MarginRight = _contextHelpManager.MarginRight;
          MarginTop = _contextHelpManager.MarginTop;
        }

        ResetAllUrls();

        _urlPortal = urlPortal;
        _helpItemId = helpItemId;
        _noConnectionStateDisplayed = false;

        // First use is detected before SetCloseMode changes the mode.
        bool bFirstUsing = (_closeMode == CloseMode.Undefined);
        // Help opens in View mode, every other mode in Dialog mode; the mode only changes if none
        // is set.
        if (mode == PortalWindowMode.Help)
          SetCloseMode(CloseMode.View);
        else
          SetCloseMode(CloseMode.Dialog);

        _currentPortalWindowMode = mode;

        _searchTextBox.Text = string.Empty;
        _moveInHistory = false;
        if (_historyCollection != null)
          _historyCollection.Clear();

        // Collision-free positioning is armed only on the first use in View mode.
        if ((bFirstUsing) && (_closeMode == CloseMode.View))
        {
          _positionCollisionFreeAllowed = true;
        }

        // NormalWindow resizes through CurrentWindowState, which calls PositionCollisionFree while
        // the flag is armed.
        NormalWindow();

        SecureShow(parentwindow);

        NavigateToUrl(Browser.Right, urlHip);

        // The history item is built after navigation starts; new Uri throws for a relative or
        // malformed urlHip.
        HistoryItem item = new HistoryItem(new Uri(urlHip), mode, Browser.Right, true, _noConnectionStateDisplayed);

        if (_historyCollection != null)
          _historyCollection.Add(item);
      }

      public void CloseWindowByUserAction()
      {
        CloseWindow();
      }

      public void CloseWindow()
      {
        // es muss freigegeben werden sonst eine Exception im CloseWindow,
        _closeIsAllowed = true;

        // Modal forms just close; FormClosing then skips FreeResources because the form is modal.
        if (_bIsModal)
        {
          Close();
          return;
        }


        try
        {
          // Stores enlarged geometry; errors are logged and closing continues.
          SavePositionIfEnlarged();
        }
        catch (Exception ex)
        {
          ValvavelLogger.Error(ex, "SavePos: " + ex.Message);
          DebugOut(OutputType.Error, ex.Message);
        }
        // Captured before FreeResources resets the close mode to Undefined.
        CloseMode closeMode = _closeMode;
        FreeResources();

        if (closeMode == CloseMode.View)
        {
          // View mode closes 50 ms later from ExitTimerTick, with IsClosing true meanwhile; the
          // timer is null after its first tick, so this branch starts it once per form.
          _isClosing = true;
          if (_exitTimer != null)
          {
            _exitTimer.Interval = 50;
            _exitTimer.Tick += ExitTimerTick;
            _exitTimer.Start();
          }
        }
        else
        {
          ValvavelLogger.Debug("PortalWindowForm.Close");

          // Other modes destroy the native window before Close; reading Handle creates one if none
          // exists.
          IntPtr hwnd = this.Handle;
          if (hwnd != IntPtr.Zero)
          {
            NativeWindow nw = NativeWindow.FromHandle(hwnd);
            nw.DestroyHandle();
          }
          Close();
        }
      }

      private void FreeResources()
      {
        // Finalizers of the ActiveX sites are suppressed before the controls are disposed.
        SuppressFinalizeAxHostOleInterfaces();

        if (_leftLxHtmlControl != null)
        {
          _leftLxHtmlControl.Dispose();
          _leftLxHtmlControl = null;
        }

        if (_rightLxHtmlControl != null)
        {
          _rightLxHtmlControl.Dispose();
          _rightLxHtmlControl = null;
        }

        // Resets mode, close mode, URLs and history so the form can be opened again.
        _closeMode = CloseMode.Undefined;
        _currentPortalWindowMode = PortalWindowMode.Undefined;

        ResetAllUrls();
        _moveInHistory = false;
        if (_historyCollection != null)
          _historyCollection.Clear();
      }

      private void SavePositionIfEnlarged()
      {
        // CreateSubKey creates the key when it does not exist.
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Tallatix\ContextHelp"))
        {
          if (key != null)
          {
            // Writes only while Enlarged; the CurrentWindowState setter calls this before leaving
            // Enlarged and CloseWindow before closing.
            if (CurrentWindowState == PortalWindowState.Enlarged)
            {
              key.SetValue("PortalWindowWidthEnlarged", ClientSize.Width);
              key.SetValue("PortalWindowHeightEnlarged", ClientSize.Height);
              key.SetValue("PortalWindowLocationXEnlarged", Location.X);
              key.SetValue("PortalWindowLocationYEnlarged", Location.Y);
            }

            key.Close();
          }
        }
      }

      public int MarginTop
      {
        get { return _marginTop; }
        set { _marginTop = value; }
      }
      public int MarginRight
      {
        get { return _marginRight; }
        set { _marginRight = value; }
      }

      #endregion

      #region property IsClosing
      public bool IsClosing { get { return _isClosing; } }
      #endregion

      #region SecureShow ...

      private void SecureShow(int hwndOwner)
      {
        SecureShowEx(hwndOwner, false);
      }

      /// <summary>
      /// SetWindowLongPtr is exported only from 64-bit user32, so SetWindowLong picks the entry
      /// point by pointer size.
      /// </summary>
      [DllImport("user32.dll", EntryPoint = "SetWindowLong", CharSet = CharSet.Auto)]
      public static extern IntPtr SetWindowLongPtr32(HandleRef hWnd, int nIndex, HandleRef dwNewLong);

      [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr", CharSet = CharSet.Auto)]
      public static extern IntPtr SetWindowLongPtr64(HandleRef hWnd, int nIndex, HandleRef dwNewLong);

      public static IntPtr SetWindowLong(HandleRef hWnd, int nIndex, HandleRef dwNewLong)
      {
        if (IntPtr.Size == 4)
        {
          return SetWindowLongPtr32(hWnd, nIndex, dwNewLong);
        }
        return SetWindowLongPtr64(hWnd, nIndex, dwNewLong);
      }

      private void SecureShowEx(int hwndOwner, bool bModal)
      {
        if (bModal)
        {
          // A visible modal form is not shown again.
          if (Visible)
            return;
          ShowDialog(NativeWindow.FromHandle(new IntPtr(hwndOwner)));
          return;
        }

        // An already visible non-modal form is only brought to the front.
        if (Visible)
        {
          BringToFront();
          return;
        }

        // The owner is bound on the first non-modal show; later shows reuse it through base.Show.
        if (_hwndOwner == 0)
        {
          _hwndOwner = hwndOwner;

          // Control.FromHandle finds a managed control only for Windows Forms windows in this
          // process; otherwise the native-owner path is taken.
          IWin32Window owner = System.Windows.Forms.Control.FromHandle(new IntPtr(hwndOwner));

          if (owner != null)
            Show(owner);
          else
            ShowAndCloseWithParent(new IntPtr(hwndOwner));
        }
        else
        {
          base.Show();
        }
      }

      private void ShowAndCloseWithParent(IntPtr handleOwner)
      {
        // The subclass closes this form when the native owner is destroyed.
        _myWin32Hook = new MyWin32Hook(this);
        _myWin32Hook.AssignHandle(handleOwner);

        // Sets the native owner so the form stays above it and follows it when minimised.
        SetWindowLong(new HandleRef(this, Handle), GWLP_HWNDPARENT, new HandleRef(null, handleOwner));

        Visible = true;
      }
      #endregion

      #region NavigateToUrl
      private void NavigateToUrl(Browser leftOrRight, string url)
      {
        NavigateToUrl(leftOrRight, url, string.Empty);
      }
      private void NavigateToUrl(Browser leftOrRight, string url, string postData)
      {
        // Only Browser.Left is routed to the WebView; Browser.ServiceCenter and Browser.Right use
        // the ActiveX controls, which must still exist.
        var control = leftOrRight == Browser.Left || leftOrRight == Browser.ServiceCenter    // ServiceCenter ist pre .NET 4.8 1:1 leftBrowser
            ? _leftLxHtmlControl
            : _rightLxHtmlControl;

        if (control == null)
        {
          throw new InvalidOperationException("NavigateToUrl: The browser is null. It is not possible to navigate to a new url.");
        }

        switch (leftOrRight)
        {
          case Browser.Left:
          case Browser.ServiceCenter:
            // Demo mode replaces every left URL with the demo portal.
            url = ReplaceInDemoMode(url);
            _leftBrowserState = NavigationState.Navigating;
            break;
          default:
            _rightBrowserState = NavigationState.Navigating;
            // The right target is kept until a navigation error clears it.
            _urlRightBrowserNavigateTo = url;
            break;
        }

        // CheckForSSOToken may replace an empty SSO token parameter in url with a fresh token
        // before loading.
        try
        {
          // SSO
          CheckForSSOToken(ref url, false);

          // Post data is handed to the ActiveX control as UTF-8 bytes.
          if (!string.IsNullOrEmpty(postData))
          {
            var enc = new UTF8Encoding();

            control.SetParam("PostData", enc.GetBytes(postData));

            DebugOut(OutputType.Message, "Calling: " + url + postData);
          }

          string logString = string.Format(CultureInfo.InvariantCulture, "NavigateToUrl Url={0}", url);
          DebugOut(OutputType.Link, logString);

          if (leftOrRight == Browser.Left && CanWebViewControlBeUsed())
          {
            ShowServiceCenterContent(url);
            return;
          }

          // Sets the page and loads it in the ActiveX control.
          control.HTMLFile = url;
          control.ShowContent();
        }
        catch (Exception e)
        {
          ExceptionDialogs.ShowExceptionToCustomer(e);
        }
      }
      #endregion


      #region _rightLxHtmlControl_OnDocumentComplete
      private void _rightLxHtmlControl_OnDocumentComplete(object sender, DLxHtmlControlEvents_OnDocumentCompleteEvent e)
      {
        var browserUrl = e.uRL as string;

        if (browserUrl != null)
        {
          // about:blank and subframe completions are ignored.
          if (browserUrl == "about:blank") return;

          if (!e.topLevelFrame)
            return;

          _retryFromError = false;

          SetApplicationCallback(
            htmlControl: _rightLxHtmlControl,
            pictureBox: _rightLoadingPictureBox,
            url: browserUrl,
            stateBrowser: ref _rightBrowserState,
            browserSide: "right",
            browserUrl: ref _urlRightBrowser,
            browser: Browser.Right
            );
        }
      }
      #endregion

      #region SetDialogHeight: Set height of XtremeDockingPane
      /// <summary>
      /// Changes the dockingpane's height. May be called by Javascript.
      /// </summary>
      public void SetDialogHeight(int contentHeight, int desiredHeight)
      {
        // Only Help and News windows in Normal state shrink or grow. Example: content 500, desired
        // 350 and client height 600 give a new height of 600 - 150 = 450.
        switch (_currentPortalWindowMode)
        {
          case PortalWindowMode.Help:
          case PortalWindowMode.News:
            if (CurrentWindowState == PortalWindowState.Normal)
              AdjustClientSize(ClientSize.Width, ClientSize.Height - (contentHeight - desiredHeight));
            break;
        }
      }
      #endregion

      #region _leftLxHtmlControl_OnDocumentComplete
      private void _leftLxHtmlControl_OnDocumentComplete(object sender, DLxHtmlControlEvents_OnDocumentCompleteEvent e)
      {
        _lastUrlLeftLxHtmlControl = e.uRL as string;
        if (_lastUrlLeftLxHtmlControl != null)
        {
          if (_lastUrlLeftLxHtmlControl == "about:blank") return;

          // Subframes get the callback object registered per frame and are otherwise ignored.
          if (!e.topLevelFrame)
          {
            // ActiveX zu iframes hinzufügen (anders geht es nicht, weil das applicationcallback category not supported fehlerdings geworfen wird
            try
            {
              _leftLxHtmlControl.AddNamedItem(e.pDisp, "applicationcallback", _applicationCallback, false);
            }
            catch (Exception)
            { }
            return;
          }

          // A successful top-level load clears the new-window marker and allows another 503 retry.
          _urlExternalNewWindow = null;
          _retryFromError = false;

          SetApplicationCallback(
            htmlControl: _leftLxHtmlControl,
            pictureBox: _leftLoadingPictureBox,
            url: _lastUrlLeftLxHtmlControl,
            stateBrowser: ref _leftBrowserState,
            browserSide: "left",
            browserUrl: ref _urlLeftBrowser,
            browser: Browser.Left
            );

          // Shows tree and info panes now and again after 300 ms.
          if (_needToShowInfos)
          {
            ShowContentWithInfo();

            _showInfoTimer.Start();
            _needToShowInfos = false;
          }
        }
      }
      #endregion

      #region Browser events
      private void _leftLxHtmlControl_OnNavigateError(object sender, DLxHtmlControlEvents_OnNavigateErrorEvent e)
      {
        var navigateUrl = e.uRL as string;
        if (navigateUrl == null)
        {
          // Not all fields available and not the relevant check
          return;
        }


        // A missing status counts as 0.
        int statusCode = 0;
        if (e.statusCode != null)
          statusCode = (int)e.statusCode;

        // Status 200 reported as an error is handed to OpenExternalUrl with tags replaced; every
        // other code goes to OnNavigationError.
        if (statusCode == 200)
        {
          if(_contextHelpManager != null)
          {
            StartDeactivationIgnore();
            OpenExternalUrl(_contextHelpManager.ReplaceTags(navigateUrl));
          }
        }
        else
        {
          OnNavigationError(navigateUrl, Browser.Left, statusCode);
        }
      }

      private void _rightLxHtmlControl_OnNavigateError(object sender, DLxHtmlControlEvents_OnNavigateErrorEvent e)
      {
        var navigateUrl = e.uRL as string;
        if (navigateUrl == null)
        {
          // Not all fields available and not the relevant check
          return;
        }

        int statusCode = 0;

        if (e.statusCode != null)
          statusCode = (int)e.statusCode;

        // Clears the pending right target before handling the error.
        _urlRightBrowserNavigateTo = "";
        OnNavigationError(navigateUrl, Browser.Right, statusCode);
      }

      private void SetApplicationCallback(
        AxLxHtmlControl htmlControl, 
        PictureBox pictureBox, 
        string url, 
        ref NavigationState stateBrowser, 
        string browserSide, 
        ref string browserUrl, 
        Browser browser)
      {
        // A control disposed by FreeResources stops the handling here.
        if (htmlControl == null)
          return;
        pictureBox.Visible = false;

        try
        {
          // A null frame registers the object for the top-level document; registration errors are
          // ignored.
          htmlControl.AddNamedItem(null, "applicationcallback", _applicationCallback, false);
        }
        catch (System.Exception)
        {
        }

        // The ref parameters write the state and URL of the chosen side.
        stateBrowser = NavigationState.NavigationCompleted;
        browserUrl = url;

        bool isJS = IsJavascriptFunction(url);
        // Only Display-mode loads in the left browser are recorded.
        if (!_moveInHistory && !isJS)
        {
          // Browser component will directly be useed to search for items ({0}) or list personal items
          // We need to check if we are in that mode
          // It would be better to have a second browser component for these
          if (_currentPortalWindowMode == PortalWindowMode.Display && browser == Browser.Left)
          {
            // don't add PortalWindowMode.Search - right Side browser - don't use (in*) because there would be an endless loop in url navigation
            _historyCollection.Add(new HistoryItem(new Uri(url), _currentPortalWindowMode, browser, true, _noConnectionStateDisplayed));
          }
        }
        _moveInHistory = false;

        // javascript: URLs leave the toolbar unchanged.
        if (!isJS)
        {
          SetButtonState(ReasonToCall.OnDocumentComplete);
        }
      }

      private void OnNavigationError(string url, Browser browser, int iStatus)
      {
        try
        {
          PictureBox loadingPictureBox = null;
          AxLxHtmlControl htmlControl = null;
          if (browser == Browser.Left)
          {
            loadingPictureBox = _leftLoadingPictureBox;
            htmlControl = _leftLxHtmlControl;
            _leftBrowserState = NavigationState.NavigationError;
          }
          else
          {
            loadingPictureBox = _rightLoadingPictureBox;
            htmlControl = _rightLxHtmlControl;
            _rightBrowserState = NavigationState.NavigationError;
          }
          // Nothing is shown when the control was already freed.
          if (htmlControl == null) return;
          loadingPictureBox.Visible = false;
          _moveInHistory = false;

          // The manager decides whether the failure is a connectivity problem.
          enOnlineState iOnlineState = (enOnlineState)_contextHelpManager.CheckNavigationError(url);
          if (iOnlineState == enOnlineState.Online)
          {
            try
            {
              // One retry per successful load: the first 503 reloads the URL, a second one shows
              // the error page.
              if (!_retryFromError)
              {
                if (iStatus == 503/*Service Unavailable*/)
                {
                  _retryFromError = true;
                  NavigateToUrl(browser, url);
                  return;
                }
              }
              // The URL is HTML-encoded before it is placed in the error markup.
              string error = string.Format(CultureInfo.InvariantCulture, _errorHtml, System.Net.WebUtility.HtmlEncode(url), iStatus);

              htmlControl.HTMLString = error;
              htmlControl.ShowContent();
            }
            catch (Exception)
            {
            }
          }
          else
          {
            try
            {
              // A connectivity problem shows the no-connection page instead.
              htmlControl.HTMLFile = _contextHelpManager.GetUrl((int)UrlKey.NoConnectionPage);
              htmlControl.ShowContent();
            }
            catch (Exception)
            {
            }
          }
        }
        catch (Exception e)
        {
          ExceptionDialogs.ShowExceptionToCustomer(e);
        }
      }

      private void _leftLxHtmlControl_OnNewWindow3(object sender, DLxHtmlControlEvents_OnNewWindow3Event e)
      {
        try
        {
          // Tells NewWindow2 that NewWindow3 already handled this request.
          _NewWindow3EventCalled = true;
          _urlExternalNewWindow = null;

          string logString = string.Format(CultureInfo.InvariantCulture, "NewWindow3 occured: url: {0} flags: {1} context: {2}", e.bstrUrl, e.dwFlags, e.bstrUrlContext);
          DebugOut(OutputType.Html, logString);

          // New windows are ignored while the left browser shows a navigation error.
          if (_leftBrowserState == NavigationState.NavigationError)
            return;

          if (UseNewWindowInternal())
          {
            // URLs that pass IsValidNewWindowUrl open through OpenExternalUrl and the new window
            // is cancelled.
            if (IsValidNewWindowUrl(e.bstrUrl))
            {
              logString = string.Format(CultureInfo.InvariantCulture, "NewWindow3 open: url: {0}", e.bstrUrl);
              DebugOut(OutputType.Html, logString);

              OpenExternalUrl(_contextHelpManager.ReplaceTags(e.bstrUrl));
              e.cancel = true;
            }
            else
            {
              // Iframe zu dialog mit neuem Fenster
              _urlExternalNewWindow = e.bstrUrl;
              // Other URLs are remembered and passed to the manager as an application link.
              if (_contextHelpManager != null) // if running in desktop customizer there is no context help manager
              {
                e.cancel = true;
                _contextHelpManager.OpenApplicationLink((int)ApplicationLink.GuiPortal, e.bstrUrl);
              }
            }
          }

        }
        catch (Exception err)
        {
          ExceptionDialogs.ShowExceptionToCustomer(err);
        }
      }

      private void _leftLxHtmlControl_OnNewWindow2(object sender, DLxHtmlControlEvents_OnNewWindow2Event e)
      {
        try
        {
          // Skipped once NewWindow3 has fired on this form.
          if (_NewWindow3EventCalled)
            return;

          if (UseNewWindowInternal())
          {
            // An advice form supplies the dispatch object for the new browser window.
            var oam = new OfflineSearchAdvice(this, _contextHelpManager, _applicationCallback);
            var disp = oam.OpenNewWindow(this);
            e.ppDisp = disp;
          }
        }
        catch (Exception err)
        {
          ExceptionDialogs.ShowExceptionToCustomer(err);
        }
      }

      private void _leftLxHtmlControl_OnBeforeNavigate2(object sender, DLxHtmlControlEvents_OnBeforeNavigate2Event e)
      {
        if (e == null) return;

        string browserUrl = (string)e.uRL;
        if (browserUrl == null) return;

        ValvavelLogger.Debug("OnBeforeNavigat url: " + browserUrl);

        if (browserUrl == "about:blank") return;

        if (_contextHelpManager == null)
          return;

        try
        {
          // javascript: URLs pass through untouched.
          if (IsJavascriptFunction(browserUrl))
            return;

          // A URL ending in startdownload is opened externally even when the manager does not call
          // it external.
          bool forceStartDownload = browserUrl.ToLower(CultureInfo.InvariantCulture)
            .EndsWith("startdownload", true, CultureInfo.InvariantCulture);

          // check if external url has to be opened in dialog
          int result =
            _contextHelpManager.IsExternalUrl(browserUrl);
          // The non-short-circuit | evaluates both conditions; either one cancels the navigation.
          if ((result != 0) | forceStartDownload)
          {
            e.cancel = true;
            // kommt manchmal aus einem NewWindow doppelt an
            if (_urlExternalNewWindow != null &&
                _urlExternalNewWindow.CompareTo(browserUrl) == 0)
            {
              // The same URL already handed over by NewWindow3 is dropped this once.
              _urlExternalNewWindow = null;
              return;
            }

            StartDeactivationIgnore();
            OpenExternalUrl(_contextHelpManager.ReplaceTags(browserUrl));
          }
          _urlExternalNewWindow = null;

          // Runs after the external check; it may stop this navigation and start a new one with a
          // token.
          CheckForSSOToken(ref browserUrl, true);
        }
        catch (Exception ex)
        {
          ExceptionDialogs.ShowExceptionToCustomer(ex);
        }
      }

      private void CheckForSSOToken(ref string url, bool inOnBeforeNavigate)
      {
        try
        {
          if(_contextHelpManager == null)
          {
            return;
          }
          // The SSO URL pattern is read once from the manager and then cached.
          if(_ssoTokenPattern == null)
          {
            // lazy load
            _ssoTokenPattern = _contextHelpManager.GetUrl((int)UrlKey.SSO);
          }

          // An empty pattern turns SSO handling off.
          if (string.IsNullOrEmpty(_ssoTokenPattern))
          {
            return;
          }

          string tokenToReplace;
          string paramName;
          // Continues only for a URL whose token parameter holds a placeholder.
          if (!IsEmptySSOToken(url, out tokenToReplace, out paramName, inOnBeforeNavigate))
          {
            return;
          }

          if (inOnBeforeNavigate)
          {
            // GetToken shows dialogs on errors and returns an empty string, which leaves the
            // navigation untouched.
            string token = GetToken();

            if (!string.IsNullOrEmpty(token))
            {
              // navigation ans post müssen abgebrochen werden... hoffentlich
              IWebBrowser2 wb2 = (IWebBrowser2)_leftLxHtmlControl.WebBrowser;

              if (wb2 != null)
              {
                // Stops the running navigation before restarting with the token.
                wb2.Stop();
              }

              // Example: a URL ending ssotoken= with token a b becomes ssotoken=a%20b.
              token = Uri.EscapeDataString(token);
              url = url.Replace(tokenToReplace, string.Format(CultureInfo.InvariantCulture, "{0}={1}", paramName, token));

              // Restarts the left navigation with the token; that call finds a filled token and
              // leaves the URL alone.
              NavigateToUrl(Browser.Left, url);
            }
          }
          else
          {
            // Outside BeforeNavigate2 the token comes from TryToLogOn and is only written into the
            // ref url.
            string token = TryToLogOn();

            if (!string.IsNullOrEmpty(token))
            {
              token = Uri.EscapeDataString(token);

              url = url.Replace(tokenToReplace, string.Format(CultureInfo.InvariantCulture, "{0}={1}", paramName, token));
            }
          }
        }
        catch (System.Exception ex)
        {
          DebugOut(OutputType.Error, ex.Message);
        }
      }

      private bool IsEmptySSOToken(string url, out string tokenToReplace, out string paramName, bool inOnBeforeNavigate)
      {
        paramName = string.Empty;
        tokenToReplace = string.Empty;

        Uri uri = null;

        try
        {
          // An unparsable URL is reported as having no empty token.
          uri = new Uri(url);
        }
        catch (Exception)
        {
          return false; // invalid uri
        }

        if (inOnBeforeNavigate)
        {
          // In BeforeNavigate2 the part before the query must contain the SSO pattern.
          string[] stokenSplit = uri.AbsoluteUri.Split('?');

          if (stokenSplit.Length == 0 || !stokenSplit[0].Contains(_ssoTokenPattern))
          {
            return false;
          }
        }

        NameValueCollection queryParams = new NameValueCollection();

        string query = uri.Query;
        if (query.StartsWith("?"))
        {
          query = query.Substring(1); // skip ?
        }

        string[] queryPairs = query.Split('&');
        // Splits each query pair into a name of word characters and the rest as value.
        string pattern = @"(?<name>\w+)=(?<value>.*)";

        Regex regex = new Regex(pattern);

        foreach (string queryPair in queryPairs)
        {
          Match m = regex.Match(queryPair);
          if (m.Success)
          {
            queryParams.Set(m.Groups["name"].Value, m.Groups["value"].Value);
          }
        }

        // Looks up iPlanetDirectoryPro first, then ssotoken, then ssoToken; paramName ends as the
        // name of the last lookup made.
        string token = queryParams.Get("iPlanetDirectoryPro");
        paramName = "iPlanetDirectoryPro";

        if (token == null)
        {
          token = queryParams.Get("ssotoken");
          paramName = "ssotoken";

          if (token == null)
          {
            token = queryParams.Get("ssoToken");
            paramName = "ssoToken";
          }
        }

        if (token == null)
        {
          return false; // Kein Token gefunden
        }

        // An empty value or one of two placeholders counts as empty. Example: query a=1&ssotoken=
        // gives tokenToReplace ssotoken= and returns true.
        if (token == string.Empty || token == "#token#" || token == "#ssotoken#")
        {
          tokenToReplace = string.Format("{0}={1}", paramName, token);

          return true;
        }

        return false;
      }

      private void _leftLxHtmlControl_OnDownloadBegin(object sender, EventArgs e)
      {
        // A new download resets the progress bar and keeps it hidden.
        _progressBarLoad.Visible = false;
        _progressBarLoad.Value = 0;
      }

      private void _leftLxHtmlControl_OnDownloadComplete(object sender, EventArgs e)
      {
        // Applies the page modifications to the left document once the download completes.
        ServiceCenterModifier.ApplyModifications(_leftLxHtmlControl.HtmlDocument as HTMLDocument);

        _progressBarLoad.Visible = false;
      }

      private void _leftLxHtmlControl_OnProgressChange(object sender, DLxHtmlControlEvents_OnProgressChangeEvent e)
      {
        try
        {
          if (e == null) return;

          #region progressMax
          // The maximum follows the control's value only when that value is positive.
          if (_progressBarLoad.Maximum != e.progressMax)
            if (e.progressMax > 0)
              _progressBarLoad.Maximum = e.progressMax;
          #endregion

          #region progress
          // -1 progress values are ignored.
          if (e.progress == -1) return;

          int max = 0;
          // Example: progress 120 with maximum 100 sets the bar to 100, provided 120 still lies
          // within the bar's range.
          if (e.progress <= e.progressMax)
            max = e.progress;
          else
            max = e.progressMax;

          if ((e.progress >= _progressBarLoad.Minimum) &&
              (e.progress <= _progressBarLoad.Maximum))
            _progressBarLoad.Value = max;

          #endregion
        }
        catch (Exception err)
        {
          ExceptionDialogs.ShowExceptionToCustomer(err);
        }
      }

      private static bool IsJavascriptFunction(string url)
      {
        // Case-sensitive prefix check.
        return url.StartsWith("javascript:");
      }

      private static bool IsWebLink(string url)
      {
        url = url.ToLower(CultureInfo.InvariantCulture);
        return url.StartsWith("http:") || url.StartsWith("https:") || url.StartsWith("www.");
      }

      #endregion

      internal bool IsDebug()
      {
        if (_contextHelpManager == null)
          return false;

        // Any positive manager debug level counts as debug.
        return _contextHelpManager.IsDebug() > 0;

      }

      internal void DebugOut(OutputType outputType, string message)
      {
        // Messages are logged and forwarded only when a manager is set.
        if (_contextHelpManager != null)
        {
          ValvavelLogger.Debug(message);
          _contextHelpManager.DebugOut((int)outputType, message);
        }
      }

      internal void ShowDialogInformation()
      {
        if (_contextHelpManager == null)
          return;

        // Shows the F3 information only at debug level 1.
        if (_contextHelpManager.IsDebug() != 1)
          return;

        if (_leftLxHtmlControl == null || _rightLxHtmlControl == null)
          return;

        string logString = string.Format(CultureInfo.InvariantCulture,
          "Dialog-Properties:\n" +
          "Location: {0}\n" +
          "ClientSize: {1}\n" +
          "Size: {2}\n" +
          "\n" +
          "Control-Properties:\n" +
          "_leftLxHtmlControl.Size: {3}\n" +
          "_leftLxHtmlControl.Location: {4}\n" +
          "_rightLxHtmlControl.Size: {5}\n" +
          "_rightLxHtmlControl.Location: {6}\n" +
          "\n",
          Location.ToString(), ClientSize.ToString(), Size.ToString(),
          _leftLxHtmlControl.Size.ToString(), _leftLxHtmlControl.Location.ToString(),
          _rightLxHtmlControl.Size.ToString(), _rightLxHtmlControl.Location.ToString());

        MessageBox.Show(logString);
      }

      private bool UseNewWindowInternal()
      {
        // New windows are handled internally unless the registry holds a value other than "1".
        bool res = true;
        //
        //  57CF  LexXl  NewWindowInternal
        //
        try
        {
          RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Tallatix\ContextHelp");
          if (key == null) return res;
          object regSetting = key.GetValue("NewWindowInternal");
          key.Close();
          if (regSetting == null) return res;
          if (regSetting.ToString() != "1")
          {
            res = false;
            return res;
          }
        }
        catch (Exception e)
        {
          DebugOut(OutputType.Error, e.Message);
        }
        return res;
      }

      private bool IsSupportDialogEnabled()
      {
        try
        {
          // The support dialog needs the registry value "1"; a missing key or value means off.
          RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Tallatix\ContextHelp");
          if (key == null) return false;
          object regSetting = key.GetValue("Support");
          key.Close();
          if (regSetting == null) return false;
          if (regSetting.ToString() == "1")
          {
            return true;
          }
        }
        catch (Exception e)
        {
          DebugOut(OutputType.Error, e.Message);
        }
        return false;
      }

      private bool UseAutoClose()
      {
        // Auto-close is off unless the registry value is "1".
        bool res = false;
        //
        //  57CF  AutoClose
        //
        try
        {
          RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Tallatix\ContextHelp");
          if (key == null) return res;
          object regSetting = key.GetValue("AutoClose");
          key.Close();
          if (regSetting == null) return res;
          res = regSetting.ToString() == "1";
        }
        catch (Exception e)
        {
          DebugOut(OutputType.Error, e.Message);
        }
        return res;
      }

      private bool IsValidNewWindowUrl(string url)
      {
        bool res = false;
        try
        {
          // Unparsable URLs give false.
          Uri validUri = new Uri(url);

          if (validUri.Host == "docs.helpcenter.example")
            res = true;

          if (validUri.Host == "kb.helpcenter.example")
            res = true;

          // With a manager present, the manager's IsExternalUrl result replaces the host checks
          // above.
          if (_contextHelpManager != null)
          {
            res = _contextHelpManager.IsExternalUrl(url) == 0;
          }
        }
        catch (Exception e)
        {
          DebugOut(OutputType.Error, e.Message);
        }
        return res;
      }

      #region javascript functions ...

      public void OpenTestUrl(string url)
      {
        // A new advice form opens the URL as a child of this window.
        var oam = new OfflineSearchAdvice(this, _contextHelpManager, _applicationCallback);
        oam.OpenUrl(Handle.ToInt32(), url);
      }

      private static string ActionToString(Action action)
      {
        // Maps actions to element ids for the page script; unmapped actions yield an empty string.
        string falseAction = "";
        switch (action)
        {
          case Action.Back:
            falseAction = "idBack";
            break;
          case Action.Home:
            falseAction = "idHome";
            break;
          case Action.Forward:
            falseAction = "idForward";
            break;
          case Action.Content:
            falseAction = "idContent";
            break;
          case Action.Print:
            falseAction = "idPrint";
            break;
          case Action.Send:
            falseAction = "idSend";
            break;
        }
        return falseAction;
      }

      private int GetAction(Action action)
      {
        try
        {
          // The page function runs only on a fully loaded left page; otherwise the result is 0.
          if (_leftBrowserState == NavigationState.NavigationCompleted)
          {
            AxLxHtmlControl htmlControl = _leftLxHtmlControl;

            if (htmlControl == null)
            {
              return 0;
            }
            object sRes = htmlControl.RunScript(null, "BusinessPortal_GetAction", ActionToString(action));
            // A result that is not an int gives 0; a null result throws inside the try and is
            // logged as a script error.
            Type typeRes = sRes.GetType();
            if (typeRes == typeof(int))
            {
              return (int)sRes;
            }
          }
          else
            return 0;
        }
        catch (System.Exception e)
        {
          string logString = string.Format(CultureInfo.InvariantCulture,
            "Fehler bei BusinessPortal_GetAction({0}) in Url {1}\n{2}",
            ActionToString(action), _urlLeftBrowser, e.Message);
          DebugOut(OutputType.Javascript, logString);
        }
        return 0;
      }

      private void DoAction(Action action)
      {
        try
        {
          // Records the action before it runs.
          _currentAction = action;

          if (action == Action.Back)
          {
            // Back on a portal page with a navigation error reloads the current history entry
            // instead of stepping back.
            if (_currentPortalWindowMode == PortalWindowMode.Display) // GuiPortal
            {
              if(_leftBrowserState == NavigationState.NavigationError)
              {
                MoveToHistoryItem(_historyCollection.CurrentItem);
              }
              else
              {
                MoveToHistoryItem(_historyCollection.MoveBack());
              }
            }
            else {
              MoveToHistoryItem(_historyCollection.MoveBack());
            }
          }
          else if (action == Action.Forward)
          {
            MoveToHistoryItem(_historyCollection.MoveForward());
          }
          else if (action == Action.Home)
          {
            // Home and Content load manager URLs into the left browser.
            NavigateToUrl(Browser.Left, _contextHelpManager.GetUrl((int)UrlKey.Portal));
          }
          else if (action == Action.Content)
          {
            NavigateToUrl(Browser.Left, _contextHelpManager.GetUrl((int)UrlKey.Content));
          }
          else if (_leftBrowserState == NavigationState.NavigationCompleted)
          {
            AxLxHtmlControl htmlControl = _leftLxHtmlControl;
            if (htmlControl == null)
              return;
            htmlControl.RunScript(null, "BusinessPortal_DoAction", ActionToString(action));
          }
        }
        catch (System.Exception e)
        {
          string logString = string.Format(CultureInfo.InvariantCulture,
            "Fehler bei BusinessPortal_DoAction({0}) in Url {1}\n{2}",
            ActionToString(action), _urlLeftBrowser, e.Message);
          DebugOut(OutputType.Javascript, logString);
        }
      }

      private int GetSearchHitListCount()
      {
        try
        {
          // Asks the right page for its hit count; any failure or non-int result gives 0.
          if (_rightBrowserState == NavigationState.NavigationCompleted)
          {
            AxLxHtmlControl htmlControl = _rightLxHtmlControl;
            if (htmlControl == null)
              return 0;
            object sRes = htmlControl.RunScript(null, "BusinessPortal_GetSearchHitListCount", null);
            Type typeRes = sRes.GetType();

            if (typeRes == typeof(int))
            {
              DebugOut(OutputType.Javascript, string.Format(CultureInfo.InvariantCulture, "BusinessPortal_GetSearchHitListCount() ergab {0}');", sRes));
              return (int)sRes;
            }
          }
        }
        catch (System.Exception e)
        {
          string logString = string.Format(CultureInfo.InvariantCulture,
            "Fehler bei GetSearchHitListCount() in Url {0}\n{1}",
            _urlRightBrowser, e.Message);
          DebugOut(OutputType.Javascript, logString);
        }
        return 0;
      }

      private int ShowContentFullScreen()
      {
        #region HideTreeAndInfo
        try
        {
          // Hides tree and info panes of the left page; the method returns 0 in every case.
          if (_leftBrowserState == NavigationState.NavigationCompleted)
          {
            AxLxHtmlControl htmlControl = _leftLxHtmlControl;
            if (htmlControl == null)
              return 0;
            htmlControl.RunScript(null, "HideTreeAndInfo", null);
          }
        }
        catch (System.Exception e)
        {
          string logString = string.Format(CultureInfo.InvariantCulture,
            "Fehler bei ShowContentFullScreen() beim Aufruf von HideTreeAndInfo() in Url {0}\n{1}",
            _urlLeftBrowser, e.Message);
          DebugOut(OutputType.Javascript, logString);
        }
        #endregion

        return 0;
      }

      private int ShowContentWithInfo()
      {
        #region ShowTreeAndInfo
        try
        {
          // Shows tree and info panes of the left page; the method returns 0 in every case.
          if (_leftBrowserState == NavigationState.NavigationCompleted)
          {
            AxLxHtmlControl htmlControl = _leftLxHtmlControl;
            if (htmlControl == null)
              return 0;
            htmlControl.RunScript(null, "ShowTreeAndInfo", null);
          }
        }
        catch (System.Exception e)
        {
          string logString = string.Format(CultureInfo.InvariantCulture,
            "Fehler bei ShowContentWithInfo() beim Aufruf von ShowTreeAndInfo() in Url {0}\n{1}",
            _urlLeftBrowser, e.Message);
          DebugOut(OutputType.Javascript, logString);
        }
        #endregion

        return 0;
      }

      private void ShowInfoTimerTick(object sender, EventArgs e)
      {
        _showInfoTimer.Stop();
        ShowContentWithInfo();
      }

      private void MoveToHistoryItem(HistoryItem item)
      {
        if (item == null)
        {
          return;
        }
        DebugOut(OutputType.History, string.Format(CultureInfo.InvariantCulture, "MoveToHistoryItem: {0}", item));
        // Marks the move so the resulting load is not recorded again.
        _moveInHistory = true;

        switch (item.WindowMode)
        {
          case PortalWindowMode.Display: // GuiPortal
            // Portal entries reopen the portal at the stored URL.
            OpenBusinessPortal(_hwndOwner, item.Url.AbsoluteUri);
            return;

          case PortalWindowMode.Help:
          case PortalWindowMode.News:
            string url = item.Url.AbsoluteUri;
            switch (item.WindowMode)
            {
              case PortalWindowMode.Display: // GuiPortal
                OpenBusinessPortal(_hwndOwner, item.Url.AbsoluteUri);
                break;
              default:
                // Help and News entries reopen through OpenHip, which clears the history and adds
                // this entry again.
                OpenHip(_hwndOwner, item.WindowMode, _urlPortal, url, _helpItemId);
                break;
            }
            return;
           
          case PortalWindowMode.Search:
            // Search and Details reopen with the stored URLs and search term; OpenSearchWindow
            // clears the history.
            OpenSearchWindow(_hwndOwner, _urlSearchHitList, item.WindowMode, _searchTerm);
            break;

          case PortalWindowMode.Details:
            OpenSearchWindow(_hwndOwner, _urlSearchDetail, item.WindowMode, _searchTerm);
            break;
        }
      }

      public void OpenExternalUrl(string url)
      {
        try
        {
          DebugOut(OutputType.Javascript, string.Format(CultureInfo.InvariantCulture, "BusinessPortal_OpenExternalUrl('{0}');", url));

          // Starts the ignore window so focus moving to the opened link does not auto-close this
          // form.
          StartDeactivationIgnore();
          _contextHelpManager.OpenApplicationLink((int)ApplicationLink.GuiPortal, url);

        }
        catch (Exception err)
        {
          ExceptionDialogs.ShowExceptionToCustomer(err);
        }
      }

      public void OpenDetails(string urlDetails, string urlOpen)
      {
        try
        {
          DebugOut(OutputType.Javascript, string.Format(CultureInfo.InvariantCulture, "BusinessPortal_OpenDetails('{0}', '{1}');", urlDetails, urlOpen));

          // In search or details mode the details page opens; in every other mode a new search
          // starts with the search box text.
          switch (_currentPortalWindowMode)
          {
            case PortalWindowMode.Search:
            case PortalWindowMode.Details:
              OpenDetailSearchWindow(urlDetails, urlOpen);
              UpdateHitListCount();
              break;
            default:
              _contextHelpManager.SearchForHelp(_searchTextBox.Text);
              break;
          }
        }
        catch (Exception e)
        {
          ExceptionDialogs.ShowExceptionToCustomer(e);
        }
      }

      public void OpenBusinessPortal(string url)
      {
        try
        {
          // Reuses the owner recorded at the first show.
          OpenBusinessPortal(_hwndOwner, url);
        }
        catch (Exception e)
        {
          ExceptionDialogs.ShowExceptionToCustomer(e);
        }
      }

      public void DoClose()
      {
        try
        {
          CloseWindow();
        }
        catch (Exception e)
        {
          ExceptionDialogs.ShowExceptionToCustomer(e);
        }
      }

      public void InvokeAppAction(string command)
      {
        try
        {
          _contextHelpManager.InvokeAppAction(command);
        }
        catch (Exception e)
        {
          ExceptionDialogs.ShowExceptionToCustomer(e);
        }
      }

      public object GetHip()
      {
        try
        {
          // Returns the manager object to page script.
          return _contextHelpManager;
        }
        catch (Exception e)
        {
          ExceptionDialogs.ShowExceptionToCustomer(e);
        }
        return null;
      }

      // 57CR H&N
      public void RefreshPage(int lCheckOnlineState)
      {
        try
        {
          // RefreshCurrentPage reloads the portal, or repeats the search with the hit-list URL
          // cleared so OpenSearchWindow does not skip it; the other values ask the manager to
          // recheck or open the connection.
          switch (lCheckOnlineState)
          {
            case (int)CheckOnlineState.RefreshCurrentPage: // Aktuelle Seite neu laden
              {
                switch (_currentPortalWindowMode)
                {
                  case PortalWindowMode.Display:
                    OpenBusinessPortal(_hwndOwner, _urlPortal);
                    break;
                  case PortalWindowMode.Search:
                  case PortalWindowMode.Details:
                  case PortalWindowMode.NoConnection:
                    _urlSearchHitList = null;
                    _contextHelpManager.SearchForHelp(_searchTextBox.Text);
                    break;
                }
                break;
              }
            case (int)CheckOnlineState.CheckAgain: // Internetverbindung prüfen
              _contextHelpManager.RefreshOnlineState();
              break;
            case (int)CheckOnlineState.Connect: // Internetverbindung herstellen
              _contextHelpManager.OpenInternetConnection();
              break;
          }
        }
        catch (Exception e)
        {
          ExceptionDialogs.ShowExceptionToCustomer(e);
        }
      }

      public void OpenPortalWindowIDesk(string haufeindex)
      {
        try
        {
          String idesk = _contextHelpManager.GetUrl((int)UrlKey.IdeskAdviceBoard);
          // Replaces the #hid# placeholder in the manager's URL with the given index.
          idesk = idesk.Replace("#hid#", haufeindex);

          DebugOut(OutputType.Link, idesk);

          OpenBusinessPortal(idesk);
        }
        catch (Exception e)
        {
          ExceptionDialogs.ShowExceptionToCustomer(e);
        }
      }

      public void OpenPortalWindowFAQ(string haufeindex)
      {
        try
        {
          // FAQ, top topic and service windows are opened by the manager.
          _contextHelpManager.OpenPortalWindowFAQ(haufeindex);
        }
        catch (Exception e)
        {
          ExceptionDialogs.ShowExceptionToCustomer(e);
        }
      }

      public void OpenPortalWindowTopThema(string haufeindex)
      {
        try
        {
          _contextHelpManager.OpenPortalWindowTopThema(haufeindex);
        }
        catch (Exception e)
        {
          ExceptionDialogs.ShowExceptionToCustomer(e);
        }
      }

      public void OpenPortalWindowService(string haufeindex)
      {
        try
        {
          _contextHelpManager.OpenPortalWindowService(haufeindex);
        }
        catch (Exception e)
        {
          ExceptionDialogs.ShowExceptionToCustomer(e);
        }
      }

      public void SetToken(string token)
      {
        try
        {
          #region BusinessPlatform.SetSSOToken(token)
          string className = null;

          object businessplatform;
          // Passes the token to the platform's set method; errors are only logged.
          Type classType = GetBusinessPlatform(out businessplatform, out className);

          string methodname = "SetSSOToken";
          MethodInfo methodinfo = classType.GetMethod(methodname, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
          if (methodinfo == null)
          {
            throw new UserException(string.Format(CultureInfo.InvariantCulture, "The method {0} from class {1} does not exist.", methodname, className),
              ErrorCode.BusinessPlatformCreation.EnumToIdentifier(), "");
          }

          object[] parameters = new object[] { token };
          methodinfo.Invoke(businessplatform, parameters);
          #endregion
        }
        catch (Exception e)
        {
          DebugOut(OutputType.Error, e.Message);
        }
      }

      public void ShowOfflineHelp()
      {
        try
        {
          // With an advice dialog open, it is closed and the result recorded; otherwise an offline
          // search starts and this window closes.
          if (_offlineAdviceForm != null)
          {
            _offlineAdviceResult = AdviceDialogResult.UserClosedWindow;
            _offlineAdviceForm.Close();
            _offlineAdviceForm = null;
          }
          else
          {
            _contextHelpManager.SearchForHelpEx(_searchTextBox.Text, (int)PortalWindowMode.NotUsingPortal,"","");
            CloseWindow();
          }
        }
        catch (Exception e)
        {
          ExceptionDialogs.ShowExceptionToCustomer(e);
        }
      }

      public void ShowAdviceClicked(bool userWantsOfflineHelp)
      {
        try
        {
          // The flag is passed to the manager as 1 or 0.
          _contextHelpManager.SetUserWantsDirectOfflineHelp(userWantsOfflineHelp ? 1 : 0);
        }
        catch (Exception e)
        {
          ExceptionDialogs.ShowExceptionToCustomer(e);
        }
      }

      public void HideHelpAndNewsClicked(bool hideHelpAndNews)
      {
        try
        {
          // Stores the read state for the help item shown by OpenHip.
          _contextHelpManager.SetMarkedAsReadStateById(_helpItemId, hideHelpAndNews ? 1 : 0);
        }
        catch (Exception e)
        {
          ExceptionDialogs.ShowExceptionToCustomer(e);
        }
      }

      public bool IsMarkedAsRead()
      {
        try
        {
          // A manager value other than 0 means read; errors give false.
          return _contextHelpManager.IsMarkedAsReadById(_helpItemId) != 0;
        }
        catch (Exception e)
        {
          ExceptionDialogs.ShowExceptionToCustomer(e);
        }

        return false;
      }

      /// <summary>
      /// Zeigt ein Fenster mit Debug Informationen
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void valvavelServiceCloudCoreMenuItem_Click(object sender, EventArgs e)
      {
        try
        {
          // Collects diagnostics for the assemblies matching the pattern and adds the mode and the
          // last left URL.
          Diagnostic diagnostic = new Diagnostic("Valvavel.ServiceCloud*.dll");

          Dictionary<string, string> additionalInfos = new Dictionary<string, string>();
          additionalInfos.Add("Mode", IsSupportDialogEnabled() ? "Support" : "Debug");
          additionalInfos.Add("ServiceCenter_URL", _lastUrlLeftLxHtmlControl);
          diagnostic.ShowUi(additionalInfos);
        }
        catch(Exception x)
        {
          ExceptionDialogs.ShowExceptionToCustomer(x);
        }
      }

      /// <summary>
      /// Zeigt den Connectiontests Dialog an.
      /// Der ContextHelpManager kümmert sich unabhängig von der
      /// benutzten Jol-Version.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void connectionTestsMenuItem_Click(object sender, EventArgs e)
      {
        // The connection tests dialog is shown by the manager.
        if (_contextHelpManager != null)
          _contextHelpManager.ShowDebugSettingsDialog(DebugDialog.Connectiontests);
      }

      /// <summary>
      /// Zeigt die Anwendungseinstellungen an
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void applicationSettingsMenuItem_Click(object sender, EventArgs e)
      {
        if (_contextHelpManager != null)
        {
          // The settings dialog opens only when a manager is set.
          using (var settingsForm = new SettingsForm())
          {
            settingsForm.ShowDialog();
          }
        }
      }

      /// <summary>
      /// Zeigt der Debug Dialog an
      /// Der ContextHelpManager kümmert sich unabhängig von der
      /// benutzten Jol-Version.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void debugSettingsMenuItem_Click(object sender, EventArgs e)
      {
        if (_contextHelpManager != null)
          _contextHelpManager.ShowDebugSettingsDialog(DebugDialog.Debug);
      }


      /// <summary>
      /// refreshes the help and news (holt nachrichten) 
      /// and read the latest version to the file
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void getFilesMenuItem_Click(object sender, EventArgs e)
      {
        try
        {
          // Wait cursor until the update and reload finish; finally restores the arrow even on
          // errors.
          Cursor = Cursors.WaitCursor;

          // Updates the news files first; the help file is then read again through the manager.
          GetHelpAndNewsFiles();

          if (_contextHelpManager != null)
          {
            // as well read the help files back in (if the getfiles fails we could roll back to the old file format)
            _contextHelpManager.ReadHelpFile(_contextHelpManager.GetHelpFile());
          }
        }
        finally
        {
          Cursor = Cursors.Arrow;
        }
      }

      private void GetHelpAndNewsFiles()
      {
        object lisa;
        try
        {
          // The update component is created from its COM ProgID; failure is shown and ends the
          // update.
          lisa = Activator.CreateInstance(Type.GetTypeFromProgID("Tallatix.InternetUpdate.Lisa"));
        }
        catch (Exception ex)
        {
          MessageBox.Show("Die Komponente für das Tallatix Internet Update (Lisa) konnte nicht geladen werden." + ex.Message);
          return;
        }
        // The update interface must be implemented, otherwise a message is shown.
        Tallatix.Lisa.Interfaces.ILisa2 lisa2 = lisa as Tallatix.Lisa.Interfaces.ILisa2;
        if (lisa2 == null)
        {
          MessageBox.Show("Die Schnittstelle ILisa2 konnte nicht gefunden werden.");
          return;
        }
        try
        {
          // Updates the feed directory below the manager's HTML path; an empty path skips the
          // update.
          string AppPath = _contextHelpManager.HtmlPath;
          if (!string.IsNullOrEmpty(AppPath))
          {
            string htmlPath = Path.Combine(AppPath, ContextHelpHtmlSubDir);
            lisa2.UpdateNewsForFeedDirectory(0, true, htmlPath);
          }
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message);
        }
      }

      private void _meldecenterDiagnoseToolStripMenuItem_Click(object sender, EventArgs e)
      {
        try
        {
          string filepath = "Lannetra.ServiceCloud.Meldecenter.dll";
          // The diagnostics assembly must exist in the application folder, otherwise a message is
          // shown.
          filepath = Path.Combine(Application.StartupPath, filepath);

          if (!File.Exists(filepath))
          {
            MessageBox.Show($"Die Meldecenter Datei { filepath } existiert nicht. Der Diagnosedialog kann nicht angezeigt werden.");
            return;
          }

          Assembly assembly = Assembly.LoadFrom(filepath);

          if (assembly == null)
          {
            return;
          }

          string className = "Lannetra.ServiceCloud.Meldecenter.MeldecenterService";
          // The service type is loaded by name, created and its support form method invoked
          // without arguments.
          Type classType = assembly.GetType(className);
          if (classType == null)
          {
            throw new UserException(string.Format(CultureInfo.InvariantCulture, "The type {0} does not exist.", className),
              ErrorCode.BusinessPlatformCreation.EnumToIdentifier(), "");
          }

          object meldecenterService = Activator.CreateInstance(classType);
          if (meldecenterService == null)
          {
            return;
          }

          var method = classType.GetMethod("ShowSupportForm");
          if (method == null)
          {
            return;
          }


          method.Invoke(meldecenterService, null);
        }
        catch (Exception ex)
        {
          ExceptionDialogs.ShowExceptionToCustomer(ex);
        }
      }

      private void _cloudDiagnosticsToolStripMenuItem_Click(object sender, EventArgs e)
      {
        try
        {
          // Builds the diagnostics view from the left ActiveX control's document; errors,
          // including a freed control, are shown.
          var viewModel = new DiagnosticsWindowViewModel(_leftLxHtmlControl.HtmlDocument as HTMLDocument);

          var diagnosticsWindow = new DiagnosticsWindow(viewModel);

          diagnosticsWindow.ShowDialog();
        }
        catch (Exception exception)
        {
          ExceptionDialogs.ShowExceptionToCustomer(exception);
        }
      }

      public static Type GetBusinessPlatform(out object businessplatform, out string className)
      {
        string path = "Valvavel.ServiceCloud.Core.Interfaces.dll";
        // The interfaces assembly is loaded from the application folder.
        path = Path.Combine(Application.StartupPath, path);
        className = "Valvavel.ServiceCloud.Core.ServiceCloudKernel";
        Assembly assembly = Assembly.LoadFrom(path);

        Type serviceCloudKernelType = assembly.GetType(className);
        if (serviceCloudKernelType == null)
        {
          throw new UserException(string.Format(CultureInfo.InvariantCulture, "The class {0} from {1} could not be found.", className, path),
            ErrorCode.BusinessPlatformCreation.EnumToIdentifier(), "");
        }

        // ServiceCloudKernel.BusinessPlatform
        PropertyInfo BusinessPlatformProperty = serviceCloudKernelType.GetProperty("BusinessPlatform");
        // BusinessPlatform is read as a static property of the kernel type.
        businessplatform = BusinessPlatformProperty.GetValue(null, new object[] { });


        // Returns the runtime type of the platform object, so the methods looked up by callers are
        // found on its concrete class.
        return businessplatform.GetType();
      }
      #endregion
      #endregion
    #endregion
    }
}
