/*
 * Window layout, auto-close and toolbar logic of the portal form. A layout method (NormalWindow,
 * EnlargedWindow, EnlargedWithDetails) assigns CurrentWindowState. The setter stores the geometry
 * of an outgoing Enlarged window in the per-user ContextHelp registry key, then SetSizeAndLocation
 * applies stored or default size and position; panel visibility and SetButtonState follow.
 * WM_ACTIVATE handling in WndProc, CanClose, the deactivation stopwatch and the 300 ms check timer
 * together decide when the window closes itself after losing focus. Buttons, keys and header mouse
 * drags forward to DoAction, search and close methods, and the last region reaches the business
 * platform object by reflection on the type returned by GetBusinessPlatform.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Tallatix.Common.Exceptions;
using Tallatix.Common.Exceptions.Presentation;
using Tallatix.Common.UI.PortalWindow.Properties;
using System.Drawing;
using System.Globalization;
using System.IO;
using Tallatix.Common.HighDPI;
using System.Runtime.ExceptionServices;
using System.Net;
using LxContextHelpManagerLib;
using Microsoft.Win32;

namespace Tallatix.Common.UI.PortalWindow
{
  /// <summary>
  /// Summary description for PortalWindowForm.
  /// </summary>
  public partial class PortalWindowForm : Form
  {
    #region Minimums & Maximums
    /// <summary>
    /// Layout for help items: only the right content panel and the header search area are shown.
    /// The state is assigned first, so any resize from the setter happens before the panels change,
    /// and the toolbar is then reset with InitialState.
    /// </summary>
    private void NormalWindow()
    {
      CurrentWindowState = PortalWindowState.Normal;
      SetPanelState(contentLeftVisible: false, contentRightVisible: true, headerLeftVisible: false, headerRightVisible: true);
      SetButtonState(ReasonToCall.InitialState);
    }

    /// <summary>
    /// Layout for the portal and the no-connection page: the left content panel plus both header
    /// halves, with the right content panel collapsed.
    /// </summary>
    private void EnlargedWindow()
    {
      CurrentWindowState = PortalWindowState.Enlarged;
      SetPanelState(contentLeftVisible: true, contentRightVisible: false, headerLeftVisible: true, headerRightVisible: true);
      SetButtonState(ReasonToCall.InitialState);
    }

    /// <summary>
    /// Shows both content panels. This layout shares the Enlarged state with EnlargedWindow, so
    /// switching between the two keeps the state and neither resizes nor reloads stored geometry.
    /// </summary>
    private void EnlargedWithDetails()
    {
      CurrentWindowState = PortalWindowState.Enlarged;
      SetPanelState(contentLeftVisible: true, contentRightVisible: true, headerLeftVisible: true, headerRightVisible: true);
      SetButtonState(ReasonToCall.InitialState);
    }

    #region SetPanelState

    /// <summary>
    /// Sets the visibility state of panels
    /// </summary>
    /// <param name="contentLeftVisible">Left Content Panel (Navigator) is visible.</param>
    /// <param name="contentRightVisible">Right Content Panel (Helptext) is visible.</param>
    /// <param name="headerLeftVisible">Left Header Panel is visible.</param>
    /// <param name="headerRightVisible">Right Header Panel is visible.</param>
    private void SetPanelState(bool contentLeftVisible, bool contentRightVisible, bool headerLeftVisible, bool headerRightVisible)
    {
      // Collapsing a panel instead of hiding it lets the split container give the remaining panel
      // the whole width.
      _contentSplitContainer.Panel1Collapsed = !contentLeftVisible;
      _contentSplitContainer.Panel2Collapsed = !contentRightVisible;
      _headerSplitContainer.Panel1Collapsed = !headerLeftVisible;
      // The right header half is switched through the search panel's visibility, not by collapsing
      // Panel2 of the header container.
      _hipPanel.Visible = headerRightVisible;

      _contentSplitContainer.Invalidate();
      _headerSplitContainer.Invalidate();
    }
    #endregion

    #region CurrentWindowState
    /// <summary>
    /// Assigning a different state saves the geometry of an outgoing Enlarged window, then applies
    /// the new state's size and location. Assigning the current state again does nothing, so it
    /// neither resizes nor repositions the window.
    /// </summary>
    private PortalWindowState CurrentWindowState
    {
      get { return _windowState; }
      set
      {
        if (_windowState != value)
        {
          // _windowState still holds the old state here, so the position is saved only when
          // leaving Enlarged and before the new size replaces it.
          if (_windowState == PortalWindowState.Enlarged)
          {
            SavePositionIfEnlarged();
          }

          _windowState = value;

          SetSizeAndLocation();
        }
      }
    }
    #endregion

    #region MinimumSize
    /// <summary>
    /// The getter ignores the stored base value and looks up the minimum for the current state in
    /// the table filled by SetStateSizes; a state without an entry throws KeyNotFoundException. The
    /// setter still hands the value to the base class.
    /// </summary>
    public override Size MinimumSize
    {
      get
      {
        return GetMinSizeForPortalWindowState(CurrentWindowState);
      }
      set
      {
        base.MinimumSize = value;
      }
    }
    #endregion

    /// <summary>
    /// Changes the dockingpane's width. May be called by Javascript.
    /// </summary>
    /// <param name="width"></param>
    private void AdjustClientSize(int width, int height)
    {
      // On a skinned window the resize is requested from the skin manager with a registered
      // message carrying width and height; otherwise ClientSize is set directly.
      if (IsSkinned(Handle))
      {
        uint msgId = NativeMethods.RegisterWindowMessage("SkinManager:WM_XTP_ADJUSTSIZE");
        NativeMethods.SendMessage(Handle, msgId, (IntPtr)width, (IntPtr)height);
      }
      else
      {
        ClientSize = new Size(width, height);
      }

      // Splitter korrigieren, damit z.B. das Contextheft bei der Suche nach den Personenfunktionsverwaltung nicht verschwindet.
      int newSplitterLoc = width;
      // Example: width 926 in Enlarged places the splitter at 926 - 288 = 638, leaving 288 pixels
      // for the right column; in Normal the splitter sits at the full width.
      if (CurrentWindowState == PortalWindowState.Enlarged)
      {
        // Subtract width of linke Leiste.
        newSplitterLoc -= SearchListWidth;
      }
      // Header and content containers get the same splitter position so their columns line up.
      _headerSplitContainer.SplitterDistance = newSplitterLoc;
      if (_contentSplitContainer != null)
      {
        _contentSplitContainer.SplitterDistance = newSplitterLoc;
      }
    }

    /// <summary>
    /// Checks whether one of the available screens contains point p.
    /// </summary>
    /// <param name="p"></param>
    /// <returns></returns>
    private static bool IsPointOnScreen(Point p)
    {
      foreach (Screen screen in Screen.AllScreens)
      {
        // Working areas exclude taskbars and docked toolbars, so a point under a taskbar counts as
        // off screen.
        if (screen.WorkingArea.Contains(p))
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Sets the size and the location of the frame window. According to the actual state.
    /// </summary>
    private void SetSizeAndLocation()
    {
      // The values stay null unless the state is Enlarged and the key holds them, so every other
      // state falls back to computed defaults.
      object widthObject = null;
      object heightObject = null;
      object locationXObject = null;
      object locationYObject = null;

      try
      {
        if (CurrentWindowState == PortalWindowState.Enlarged)
        {
          using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Tallatix\ContextHelp"))
          {
            if (key != null)
            {
              widthObject = key.GetValue("PortalWindowWidthEnlarged");
              heightObject = key.GetValue("PortalWindowHeightEnlarged");
              locationXObject = key.GetValue("PortalWindowLocationXEnlarged");
              locationYObject = key.GetValue("PortalWindowLocationYEnlarged");

              key.Close();
            }
          }
        }
      }
      catch (Exception e)
      {
        // Registry read errors are only logged; the method continues with the defaults.
        DebugOut(OutputType.Error, e.Message);
      }

      Rectangle applicationWindowRect = GetApplicationWindowRect();
      // Wert in der Registry vorhanden für Size?
      Size size;
      if (widthObject != null && heightObject != null)
      {
        // The stored values are cast straight to int, so they must be the DWORD values written by
        // SavePositionIfEnlarged.
        size = new Size((int)widthObject, (int)heightObject);
      }
      else
      {
        size = GetDefaultSize(applicationWindowRect);
      }
      // The size is applied before the location is computed because GetLocation reads the form's
      // new Size to align its right edge.
      AdjustClientSize(size.Width, size.Height);

      // Wert in der Registry vorhanden für Location?
      Point location;
      if (locationXObject != null && locationYObject != null)
      {
        location = new Point((int)locationXObject, (int)locationYObject);

        // Die vorhandene Position ist die obere linke Ecke
        // Nach dieser wird geprüft, ob sie auf dem Bildschirm sichtbar ist.
        Point p = location;
        // The test point lies one caption height below the stored corner, so a window whose title
        // area would be off every screen is moved to the computed default instead.
        p.Offset(0, SystemInformation.CaptionHeight);
        if(!IsPointOnScreen(p))
        {
          location = GetLocation(applicationWindowRect);
        }
      }
      else
      {
        location = GetLocation(applicationWindowRect);
      }
      Location = location;

      // Runs after Location is set so collision-free positioning starts from the final position.
      PositionCollisionFree();
    }

    private void PositionCollisionFree()
    {
      // One-shot: OpenHip arms the flag on the first view-mode use and it is cleared after the
      // first call, so later resizes keep the user's position.
      if (_contextHelpManager != null && _positionCollisionFreeAllowed)
      {
        _contextHelpManager.PositionCollisionFree();
        _positionCollisionFreeAllowed = false;
      }
    }

    /// <summary>
    /// Gets rect of the anwendung window.
    /// </summary>
    /// <returns></returns>
    private Rectangle GetApplicationWindowRect()
    {
      NativeMethods.WINDOWINFO info = new NativeMethods.WINDOWINFO();
      // GetWindowInfo requires cbSize to hold the structure size before the call.
      info.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(info);

      // The manager's application window is preferred; without a manager the owner handle recorded
      // by SecureShowEx is used.
      if (_contextHelpManager != null)
        NativeMethods.GetWindowInfo(_contextHelpManager.ApplicationWindow, ref info);
      else
        NativeMethods.GetWindowInfo(_hwndOwner, ref info);
      // Border widths are removed on each side. Example: rcWindow left 100, right 1100 and
      // cxWindowBorders 8 give X 108 and width 1100 - 8 - 108 = 984.
      return new Rectangle(
          info.rcWindow.left + info.cxWindowBorders,
          info.rcWindow.top + info.cyWindowBorders,
          info.rcWindow.right - info.cxWindowBorders - (info.rcWindow.left + info.cxWindowBorders),
          info.rcWindow.bottom - info.cyWindowBorders - (info.rcWindow.top + info.cyWindowBorders)
          );
    }
    #region GetDefaultSize

    /// <summary>
    /// Gets default size of window.
    /// </summary>
    /// <returns></returns>
    private Size GetDefaultSize(Rectangle applicationWindowRect)
    {
      // The None state gets a 0 x 0 size.
      Size size = new Size(0, 0);

      // We have None or Normal.
      if (CurrentWindowState == PortalWindowState.None)
      {
        return size;
      }
       
      // Align at standard height.
      int screenHeight = Math.Min(Screen.PrimaryScreen.WorkingArea.Height, applicationWindowRect.Height);
      // Height is 80 percent of the smaller of primary working-area height and application window
      // height, raised to the state's minimum. Example: working height 1040, application height
      // 900 gives 720; the Enlarged minimum at 96 DPI is 400, so the result is 720 high and 926
      // wide.
      int maxHeight = (int) (screenHeight * _maxScreenHeightPercentage);
      Size minSize = GetMinSizeForPortalWindowState(CurrentWindowState);
      size.Height = Math.Max(minSize.Height, maxHeight);

      // Window height is done.
      size.Width = GeDefaultWidthForState(CurrentWindowState);

      return size;
    }
    #endregion

    #region GetLocation
    /// <summary>
    /// Gets upper left locationpoint of the window.
    /// </summary>
    /// <returns></returns>
    private Point GetLocation(Rectangle applicationWindowRect)
    {
      // Example: application right edge 1900, current form width 942 and MarginRight 20 give X
      // 938; Y is the application top plus MarginTop.
      Point location;
      // Der Eckpunkt des FrameWindows wird an dem des Anwendungsfensters angelegt. (0,0)
      location = new Point(
          applicationWindowRect.Right - Size.Width - MarginRight, /*x*/
          applicationWindowRect.Top + MarginTop /*y*/
      );

      // If the top-left corner lies in no working area, the window falls back to screen
      // coordinates (0,0).
      if(!IsPointOnScreen(location))
      {
        location.X = 0;
        location.Y = 0;
      }

      return location;
    }
    #endregion

    #region Properties Name: _minWindowSize
    /// <summary>
    /// Minwindowsize indexed by PortalWindowState
    /// </summary>
    /// 
    private Dictionary<PortalWindowState, Size> _minWindowSize = new Dictionary<PortalWindowState, Size>();

    #endregion

    #region SetMinSizeForPortalWindowState
    /// <summary>
    /// Each state can be registered once; Dictionary.Add throws ArgumentException for a state
    /// already present.
    /// </summary>
    private void SetMinSizeForPortalWindowState(PortalWindowState state, Size minSize)
    {
      _minWindowSize.Add(state, minSize);
    }
    #endregion

    #region GetMinSizeForPortalWindowState
    /// <summary>
    /// Throws KeyNotFoundException for a state SetStateSizes did not register.
    /// </summary>
    private Size GetMinSizeForPortalWindowState(PortalWindowState state)
    {
      return _minWindowSize[state];
    }
    #endregion

    #region GeDefaultWidthForState
    private int GeDefaultWidthForState(PortalWindowState state)
    {
      // Only Normal (288) and Enlarged (926) have default widths; every other state yields 0.
      // These widths are not DPI scaled, unlike the minimums.
      switch (state)
      {
        case PortalWindowState.Normal:
          return NormalWidth;
        case PortalWindowState.Enlarged:
          return EnlargedWidth;
        default:
          break;
      }
      return 0;
    }
    #endregion

    #region ShowWithoutActivation
    /// <summary>
    /// GetShowWithoutActivation
    /// </summary>
    protected override bool ShowWithoutActivation
    {
      // Windows Forms reads this when the window is shown; in View close mode the form appears
      // without taking the focus.
      get
      {
        // Wird benötigt, weil sonst beim Browser Navigator nach dem Open auf den parent-Browser zurückgesprungen wird.
        // Wenn der ContextHelp-Dialog im Browser geöffnet wird, dürfen wir nicht den Fokus aktivieren, weil sonst die
        // schließen Mechanismen anfangen zu zicken.
        if (_closeMode == CloseMode.View)
          return true;
        return false;
      }
    }
    #endregion
    #endregion

    #region Rest
    private void SetButtonState(ReasonToCall reason)
    {
      // Everything starts hidden and each mode turns on what it needs; Help and News leave the
      // toolbar panel hidden. InitialState is passed when a layout is applied, OnDocumentComplete
      // after a page has loaded.
      bool bSearchPanelVisible = false;
      bool bBackButtonVisible = false;
      bool bHomeButtonVisible = false;
      bool bForwardButtonVisible = false;
      bool bPrintButtonVisible = false;
      bool bSendButtonVisible = false;
      bool bOpenButtonVisible = false;
      bool bExpandedPanelVisible = false;

      switch (_currentPortalWindowMode)
      {
        case PortalWindowMode.Display: // GuiPortal
          bBackButtonVisible = true;
          bHomeButtonVisible = true;
          bForwardButtonVisible = true;

          if (reason == ReasonToCall.OnDocumentComplete)
          {
            // The send button appears only when the loaded page's script reports the Send action
            // as available, which needs a completed left navigation.
            bSendButtonVisible = (GetAction(Action.Send) != 0);
          }

          bOpenButtonVisible = false;
          bExpandedPanelVisible = true;
          break;

        case PortalWindowMode.Search:
          bSearchPanelVisible = true;
          // InitialState resets the hit count to 0 and shows the searching text; later calls ask
          // the right page for its count.
          if (reason == ReasonToCall.InitialState)
          {
            _searchHitListCount = 0;
            _searchToolbarLabel.Text = "Suche läuft...";
          }
          else
          {
            _searchHitListCount = GetSearchHitListCount();
            _searchToolbarLabel.Text = string.Format(CultureInfo.InvariantCulture, "Suchtreffer ({0})", _searchHitListCount);
          }
          bExpandedPanelVisible = true;
          break;


        case PortalWindowMode.Details:
          bPrintButtonVisible = true;
          bSearchPanelVisible = true;

          // The open button needs the open URL stored by OpenDetailSearchWindow.
          if (String.IsNullOrEmpty(_urlSearchOpen))
            bOpenButtonVisible = false;
          else
          {
            bOpenButtonVisible = true;

            // Navigate only on first call! Stop Script to navigate back... 
            if (reason == ReasonToCall.OnDocumentComplete)
            {
              // Tree and info panes of the details page are hidden after a page has loaded, not on
              // the InitialState call.
              ShowContentFullScreen();
            }
          }
          bExpandedPanelVisible = true;
          break;

        case PortalWindowMode.Help:
          break;

        case PortalWindowMode.News:
          break;
      }

      _expandedPanel.Visible = bExpandedPanelVisible;

      // Navigation buttons are updated only while the panel is shown; modes with a hidden panel
      // keep the previous values.
      if (bExpandedPanelVisible)
      {
        _searchToolbarLabel.Visible = bSearchPanelVisible;
        _backButton.Visible = bBackButtonVisible;
        _homeButton.Visible = bHomeButtonVisible;
        _forwardButton.Visible = bForwardButtonVisible;

        // Home is disabled while a no-connection page is displayed.
        if (_noConnectionStateDisplayed)
          _homeButton.Enabled = false;
        else
          _homeButton.Enabled = true;

        if (_historyCollection != null)
        {
          // Back and forward mirror the position in the history list.
          _backButton.Enabled = _historyCollection.CanMoveBack;
          _forwardButton.Enabled = _historyCollection.CanMoveForward;
        }
      }

      // Moves the print button to the position mapped for the mode in OnLoad.
      _printButton.Relocate(_currentPortalWindowMode);
      _printButton.Visible = bPrintButtonVisible;

      _sendButton.Visible = bSendButtonVisible;
      _openButton.Visible = bOpenButtonVisible;

      // Support mode takes precedence over debug mode: it relabels the debug button, hides each
      // menu entry whose text lacks a fixed prefix and returns before the debug check.
      if(IsSupportDialogEnabled())
      {
        _debugButton.Text = "Support Info";
        _debugButton.Size = new Size(80, 32);
        _debugButton.Visible = true;

        foreach (ToolStripItem menuItem in _debugMenu.Items)
        {
          if (!menuItem.Text.StartsWith("Valvavel.ServiceCloud", StringComparison.OrdinalIgnoreCase))
          {
            menuItem.Enabled = false;
            menuItem.Visible = false;
          }
        }

        // The developer tools button is offered only when the WebView2 runtime is installed and
        // enabled.
        _devToolsButton.Visible = CanWebViewControlBeUsed();

        return;
      }

      // Debug mode shows the debug button with the menu unchanged.
      if (_contextHelpManager != null && _contextHelpManager.IsDebug() != 0)
      {
        _debugButton.Visible = true;
        _devToolsButton.Visible = CanWebViewControlBeUsed();
        return;
      }

      _debugButton.Visible = false;
      _devToolsButton.Visible = false;
    }

    private void UpdateHitListCount()
    {
      // The label is rewritten only when the right page reports a different count.
      int hitListCount = GetSearchHitListCount();

      if (hitListCount != _searchHitListCount)
      {
        _searchHitListCount = hitListCount;
        _searchToolbarLabel.Text = string.Format(CultureInfo.InvariantCulture, "Suchtreffer ({0})", _searchHitListCount);
      }
    }

    private void _backButton_Click(object sender, EventArgs e)
    {
      DoAction(Action.Back);
    }

    private void _forwardButton_Click(object sender, EventArgs e)
    {
      DoAction(Action.Forward);
    }

    private void _homeButton_Click(object sender, EventArgs e)
    {
      DoAction(Action.Home);
    }

    private void _printButton_Click(object sender, EventArgs e)
    {
      DoAction(Action.Print);
    }

    private void _sendButton_Click(object sender, EventArgs e)
    {
      DoAction(Action.Send);
    }

    private void _openButton_Click(object sender, EventArgs e)
    {
      // Flags the next top-level left document-complete to show tree and info panes, then opens
      // the portal at the stored open URL.
      _needToShowInfos = true;
      OpenBusinessPortal(_hwndOwner, _urlSearchOpen);
    }

    private void _debugButton_Click(object sender, EventArgs e)
    {
      // The menu drops below the button: its bottom-left corner is converted to screen
      // coordinates.
      Point location = PointToScreen(new Point(_debugButton.Left, _debugButton.Bottom));
      _debugMenu.Show(location);
    }

    #region mouse handling for moving form on the hippanel surface (it has no systemstandard caption)
    private void _hipPanel_MouseDown(object sender, MouseEventArgs e)
    {
      _isMouseDown = true;
      // The grab point is stored in panel coordinates.
      _mouseDownPoint = e.Location;
    }

    private void _hipPanel_MouseMove(object sender, MouseEventArgs e)
    {
      if (_isMouseDown)
      {
        // The panel moves with the form, so the grab point keeps its panel coordinates and the
        // difference to the current mouse position is the distance still to move.
        Left += (e.X - _mouseDownPoint.X);
        Top += (e.Y - _mouseDownPoint.Y);
      }
    }

    private void _hipPanel_MouseUp(object sender, MouseEventArgs e)
    {
      _isMouseDown = false;
    }
    #endregion

    private void _searchButton_MouseEnter(object sender, EventArgs e)
    {
      // Each hover change creates a new Bitmap copy of the resource image.
      _searchButton.Image = new Bitmap(Resources.btn_loupe_mouseover);
    }

    private void _searchButton_MouseLeave(object sender, EventArgs e)
    {
      _searchButton.Image = new Bitmap(Resources.btn_loupe_bright);
    }

    private void PortalWindowForm_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
      if (e.KeyCode == Keys.Escape)
      {
        CloseWindowByUserAction();
      }
    }

    private void PortalWindow_KeyDown(object sender, KeyEventArgs e)
    {
      // Escape closes the window and marks the key handled; F3 shows the debug dialog information;
      // every key except Escape is passed on unhandled.
      if (e.KeyCode == Keys.Escape)
      {
        e.Handled = true;
        CloseWindowByUserAction();
        return;
      }
      else
        if (e.KeyCode == Keys.F3)
      {
        ShowDialogInformation();
      }
      e.Handled = false;
    }

    private void _searchTextBox_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Escape)
      {
        CloseWindowByUserAction();
      }
    }

    /// <summary>
    /// Called from the dropdown window when the user has made a choice)
    /// </summary>
    public void StartSearchFromSearchBox()
    {
      if(!_searchTextBox.Focused)
      {
        // When user demands an offline window while there is still text in the suggestbox
        // we get a SelectedText event that will start a search although the textbox does not show the focus
        return;
      }
      // _searchTimer serves as a one-second lock: it starts here and stops itself on its first
      // tick, so repeated triggers within that time are ignored.
      if ((!string.IsNullOrEmpty(_searchTextBox.Text)) && (!_searchTimer.Enabled))
      {
        _searchTimer.Start();
        _searchTextBox.StartSearch();
      }
    }

    private void _searchButton_Click(object sender, EventArgs e)
    {
      if ((!string.IsNullOrEmpty(_searchTextBox.Text)) && (!_searchTimer.Enabled))
      {
        _searchTimer.Start();

        // Unlike StartSearchFromSearchBox, the button asks the manager directly, so
        // _contextHelpManager must be set.
        _contextHelpManager.SearchForHelp(_searchTextBox.Text);
      }
    }

    private void SearchTimerTick(object sender, EventArgs e)
    {
      _searchTimer.Stop();
    }

    #region ExitTimerTick
    public void ExitTimerTick(object sender, EventArgs e)
    {
      #region exitTimer.Stop();
      // The timer is stopped, disposed and nulled so it fires once and a later CloseWindow cannot
      // restart it.
      if (_exitTimer != null)
      {
        _exitTimer.Stop();
        _exitTimer.Dispose();
        _exitTimer = null;
      }
      #endregion

      // IsClosing is cleared before Close, which raises FormClosing.
      _isClosing = false;

      Close();
    }
    #endregion

    private void DeactivationTimerTick(object sender, EventArgs e)
    {
      // Fires once, 300 ms after DelayedClose; if WndProc saw the form reactivated in the
      // meantime, the close is dropped.
      _deactivationCheckTimer.Stop();
      if (_activationHappened)
      {
        return;
      }


      CloseWindow();
    }

    private void StartDeactivationIgnore()
    {
      // Restarts the stopwatch DelayedClose uses to ignore deactivations for one second; it is
      // called on load and before external links open.
      _deactivationIgnoreWatch.Reset();
      _deactivationIgnoreWatch.Start();
    }

    private void DelayedClose()
    {
      // Last browser controll event must be older then a second, otherwise the windows will close immediate/not
      if (_deactivationIgnoreWatch.ElapsedMilliseconds < 1000) return;

      _activationHappened = false;
      _deactivationCheckTimer.Start();
    }

    public void CheckAutoCloseWindow()
    {
      // Public entry that applies the first three CanClose checks and then the delayed close,
      // without the window-handle checks.
      if (!_useAutoClose)
      {
        return;
      }
      if (!_isAllowedToClose)
      {
        return;
      }
      if (_closeMode == CloseMode.View)
      {
        return;
      }

      DelayedClose();
    }

    private bool CanClose(IntPtr hWndSelf, IntPtr hWndToActivate)
    {
      // Auto-close needs the registry switch, no advice dialog in progress, a close mode other
      // than View, focus moving to neither a child of this form nor a live new-window form, focus
      // moving into the owner application and no browser dialog in the foreground.
      if (!_useAutoClose)
      {
        // Kein autoclose gewünscht
        return false;
      }
      if (!_isAllowedToClose)
      {
        return false;
      }
      if (_closeMode == CloseMode.View)
      {
        return false;
      }
      if (IsChildWindow(hWndSelf, hWndToActivate))
      {
        return false;
      }
      if (_newWindowForm != null)
      {
        // A disposed new-window form is forgotten; a live one blocks closing.
        if (_newWindowForm.IsDisposed)
        {
          _newWindowForm = null;
        }
        else
        {
          IntPtr two = _newWindowForm.Handle;
          return false;
        }
      }
      if (!IsApplicationWindow(hWndToActivate))
      {
        return false;
      }
      if (IsBrowserWindow())
      {
        return false;
      }
      return true;
    }

    private static bool IsChildWindow(IntPtr hwndSelf, IntPtr hWndToActivate)
    {
      bool bResult = false;
      StringBuilder title = new StringBuilder(1000);

      // Walks from the window being activated up its parent chain; the result is true when the
      // chain reaches this form.
      for (IntPtr hWindow = hWndToActivate;
           hWindow != IntPtr.Zero;
           hWindow = NativeMethods.GetParent(hWindow))
      {
        NativeMethods.GetWindowText(hWindow, title, 1000);
        if (hWindow == hwndSelf)
        {
          bResult = true;
          break;
        }
      }
      return bResult;
    }

    private static bool IsChildWindowAlive(IntPtr hwndSelf)
    {
      //GW_ENABLEDPOPUP = 6
      IntPtr hWndAssignedByMyWin32Hook = NativeMethods.GetWindow(hwndSelf, 6);
      return (hWndAssignedByMyWin32Hook != hwndSelf);
    }


    private bool IsApplicationWindow(IntPtr hWndToActivate)
    {
      bool bResult = false;
      StringBuilder title = new StringBuilder(1000);

      // Same parent walk as IsChildWindow, but the target is the owner handle recorded by
      // SecureShowEx.
      for (IntPtr hWindow = hWndToActivate;
           hWindow != IntPtr.Zero;
           hWindow = NativeMethods.GetParent(hWindow))
      {
        NativeMethods.GetWindowText(hWindow, title, 1000);
        if (hWindow == new IntPtr(_hwndOwner))
        {
          bResult = true;
          break;
        }
      }
      return bResult;
    }

    private static bool IsBrowserWindow()
    {
      IntPtr hWnd = IntPtr.Zero;
      string hWindowTxt = GetActiveWindowTitle(ref hWnd);
      // The foreground window title is compared with fixed English dialog titles; an untitled
      // window yields an empty string, which matches none.
      if (hWindowTxt.Equals("Print") || hWindowTxt.Equals("Alert") || hWindowTxt.Equals("File Download - Security Warning") ||
        hWindowTxt.Equals("Internet Explorer Script Error"))
        return true;
      return false;
    }

    private static bool IsSkinned(IntPtr handle)
    {
      // RegisterWindowMessage returns the same id for the same string in every process, so the
      // handler of that message in the window procedure recognises the query; a nonzero reply
      // means skinning is on.
      uint msgId = NativeMethods.RegisterWindowMessage("SkinManager:WM_XTP_ISSKINNINGENABLED");
      int isSkinningEnabled = NativeMethods.SendMessage(handle, msgId, IntPtr.Zero, IntPtr.Zero).ToInt32();
      return (isSkinningEnabled != 0);
    }

    private static string GetActiveWindowTitle(ref IntPtr handle)
    {
      handle = IntPtr.Zero;
      StringBuilder title = new StringBuilder(1000);

      handle = NativeMethods.GetForegroundWindow();

      // An empty string is returned when the foreground window has no title or GetWindowText
      // fails.
      if (NativeMethods.GetWindowText(handle, title, 1000) > 0)
      {
        return title.ToString();
      }

      return string.Empty;
    }


    protected override void WndProc(ref Message m)
    {
      switch (m.Msg)
      {
        case WM_ACTIVATE:
          #region the handle parameter
          // For WM_ACTIVATE, WParam holds the activation state and LParam the other window
          // involved in the change.
          switch ((int)m.WParam)
          {
            case WA_INACTIVE:
              #region mouse click, etc... something occures, than the window will be deactivated.
              if (m.HWnd == Handle)
              {
                IntPtr hWndSelf = Handle;
                IntPtr hWndToActivate = m.LParam;

                // avoid close at first activation after showing
                if (hWndToActivate == hWndSelf) break;


                // Only a deactivation towards a window that passes CanClose starts the delayed
                // close.
                if (CanClose(hWndSelf, hWndToActivate))
                {
                  this.DelayedClose();
                }
              }
              break;
            #endregion
            case WA_ACTIVE:
              #region e.g. alt+tab... one will back to the form. shift window to foreground
              if (m.HWnd == Handle)
              {
                // Marks the reactivation so a pending DeactivationTimerTick keeps the window open.
                _activationHappened = true;
              }
              break;
            #endregion
            case WA_CLICKACTIVE:
              #region e.g. first activation after showing... form brings to foreground.
              if (m.HWnd == Handle)
              {
                _activationHappened = true;
              }
              break;
            #endregion
          }
          break;
        #endregion

        case WM_CHAR:
          break;

        case WM_LBUTTONDOWN:
          break;
      }

      try
      {
        // Every message, including WM_ACTIVATE, still reaches the base procedure; its exceptions
        // are logged and swallowed.
        base.WndProc(ref m);
      }
      catch (Exception ex)
      {
        ValvavelLogger.Error(ex, "WndProc.base failed" + ex.Message);
      }
    }

    private void closeButton_Click(object sender, EventArgs e)
    {
      CloseWindowByUserAction();
    }
    #endregion

    private void SetCloseMode(CloseMode mode)
    {
      // The first mode since construction or FreeResources wins; later calls are ignored until
      // FreeResources resets it to Undefined.
      if (_closeMode == CloseMode.Undefined)
      {
        _closeMode = mode;
      }
    }

    public bool IsViewMode()
    {
      return _closeMode == CloseMode.View;
    }

    #region dynamic method call business platform
    public String GetToken()
    {
      try
      {
        string className = null;
        object businessplatform;
        // Gets the business platform instance and invokes its token method by name, whether
        // private or public, static or instance.
        Type classType = GetBusinessPlatform(out businessplatform, out className);

        string methodname = "GetValidSSOTokenString";
        MethodInfo methodinfo = classType.GetMethod(methodname, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
        if (methodinfo == null)
        {
          throw new UserException(string.Format(CultureInfo.InvariantCulture, "The method {0} from class BusinessPlatform does not exist.", methodname), ErrorCode.BusinessPlatformCreation.EnumToIdentifier(), "");
        }

        return (String)methodinfo.Invoke(businessplatform, new object[0]);
      }
      catch (TargetInvocationException e)
      {
        // When the exception thrown by the invoked method wraps a WebException, a
        // connection-failed message replaces the generic exception dialog.
        if(e.InnerException != null && e.InnerException.InnerException != null && e.InnerException.InnerException is WebException)
        {
          MessageBox.Show(Resources.ConnectionFailed, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        else
        {
          ExceptionDialogs.ShowExceptionToCustomer(e);
        }
      }
      catch (Exception e)
      {
        ExceptionDialogs.ShowExceptionToCustomer(e);
      }
      // Each failure path returns an empty string.
      return String.Empty;
    }

    // Is used by netdesk components
    public object GetIDispatchService(string service)
    {
      try
      {
        string className = null;

        object businessplatform;
        Type classType = GetBusinessPlatform(out businessplatform, out className);

        string methodname = "GetIDispatchService";
        MethodInfo methodinfo = classType.GetMethod(methodname, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
        if (methodinfo == null)
        {
          throw new UserException(
            String.Format(CultureInfo.InvariantCulture, "The method {0} from class BusinessPlatform does not exist.", methodname),
            ErrorCode.BusinessPlatformCreation.EnumToIdentifier(), "");
        }

        // The service name is passed as the only argument; on errors the dialog is shown and null
        // returned.
        return methodinfo.Invoke(businessplatform, new object[] { service });
      }
      catch (Exception e)
      {
        ExceptionDialogs.ShowExceptionToCustomer(e);
      }
      return null;
    }

    // Is used by the Gui Portal
    public object BusinessPlatformLogout()
    {
      try
      {
        string className;
        object businessplatform;
        Type classType = GetBusinessPlatform(out businessplatform, out className);

        string methodname = "LogOff";
        MethodInfo methodinfo = classType.GetMethod(methodname, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
        if (methodinfo == null)
        {
          throw new UserException(string.Format(CultureInfo.InvariantCulture, "The method {0} from class BusinessPlatform does not exist.", methodname),
            ErrorCode.BusinessPlatformCreation.EnumToIdentifier(), "");
        }

        // Invokes the logoff method without arguments and returns its result, or null after
        // showing an error.
        return methodinfo.Invoke(businessplatform, new object[] { });
      }
      catch (Exception e)
      {
        ExceptionDialogs.ShowExceptionToCustomer(e);
      }
      return null;
    }

    public String TryToLogOn()
    {
      try
      {
        string className = null;
        object businessplatform;
        Type classType = GetBusinessPlatform(out businessplatform, out className);

        string methodname = "TryLogOn";
        MethodInfo methodinfo = classType.GetMethod(methodname, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
        if (methodinfo == null)
        {
          throw new UserException(string.Format(CultureInfo.InvariantCulture, "The method {0} from class BusinessPlatform does not exist.", methodname),
            ErrorCode.BusinessPlatformCreation.EnumToIdentifier(), "");
        }

        return (String) methodinfo.Invoke(businessplatform, new object[] {});
      }
      catch (Exception e)
      {
        // Errors are only logged, not shown, so callers such as CheckForSSOToken get an empty
        // string and leave the URL unchanged.
        DebugOut(OutputType.Error, e.Message);
      }
      return string.Empty;
    }
    #endregion
  }
}
