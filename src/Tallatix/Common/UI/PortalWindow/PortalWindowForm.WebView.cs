/*
 * WebView2 hosting for the left content area when the runtime is installed and enabled.
 * InitializeAsync creates an environment, optionally from a machine-wide runtime path in the
 * registry, with a per-user data folder, then configures the control; a close requested during
 * this await is deferred until the finally block. Navigation handlers cancel plain http
 * navigations other than to localhost, re-expose the applicationcallback host object to each new
 * document, record history and refresh the toolbar. Local HTML file paths are turned into file
 * URIs, with a reflection change that keeps their query string.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using Tallatix.Common.Exceptions.Presentation;
using Tallatix.Common.UI.PortalWindow.Utilities;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Win32;

namespace Tallatix.Common.UI.PortalWindow
{
  public partial class PortalWindowForm
  {
    /// <summary>
    /// True while InitializeAsync awaits; FormClosing checks it to postpone closing.
    /// </summary>
    private bool _webViewIsInitializing;

    #region WebView2 availability

    private bool _isWebViewInstalled
    {
      // Both availability properties query the installation helper on each access; nothing is
      // cached.
      get { return WebView2Installation.GetInstallationInfo().InstallationType != InstallType.NotInstalled; }
    }

    private bool _isWebViewEnabled
    {
      get { return WebView2Installation.IsWebViewEnabled(); }
    }

    private bool CanWebViewControlBeUsed()
    {
      return _isWebViewInstalled && _isWebViewEnabled;
    }

    #endregion

    #region Initialization

    private async Task InitializeAsync(WebView2 control)
    {
      try
      {
        // Set before the first await so a close arriving during initialisation is caught by
        // FormClosing.
        _webViewIsInitializing = true;

        CoreWebView2Environment environment = await CreateWebViewEnvironment();
        await control.EnsureCoreWebView2Async(environment);

        control.Size = new Size(DefaultBrowserControlWidth, DefaultBrowserControlHeight);

        // DevTools and the host object are set up once here; context menu and status bar settings
        // are also reapplied after each completed navigation.
        OpenDevToolsOnStartup();
        AddHostObjectToScript(control);
        HandleContextMenu();
        ConfigureWebViewCoreSettings();
      }
      catch (TargetInvocationException tie)
      {
        // Only TargetInvocationException and COMException are logged here.
        ValvavelLogger.Error(tie);
      }
      catch (COMException ce)
      {
        ValvavelLogger.Error(ce);
      }
      finally
      {
        _webViewIsInitializing = false;

        // A close cancelled by FormClosing during initialisation is replayed now that the flag is
        // cleared.
        if (_isClosePending)
        {
          Close();
        }
      }
    }

    private void AttachControlEventHandlers(WebView2 control)
    {
      control.CoreWebView2InitializationCompleted += WebView2Control_CoreWebView2InitializationCompleted;
      control.NavigationStarting += WebView2Control_NavigationStarting;
      control.NavigationCompleted += WebView2Control_NavigationCompleted;
      control.SourceChanged += WebView2Control_SourceChanged;
      control.ContentLoading += WebView2Control_ContentLoading;
    }

    private async Task<CoreWebView2Environment> CreateWebViewEnvironment()
    {
      // User data goes to a fixed subfolder of the user's local application data folder.
      string userDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Tallatix");
      // A null browser folder lets WebView2 use the installed runtime.
      return await CoreWebView2Environment.CreateAsync(GetCustomWebView2Path(), userDataFolder, null);
    }

    private string GetCustomWebView2Path()
    {
      try
      {
        // Returns the Path value under a machine-wide key, or null when the key is missing or
        // reading fails; an empty value is returned as it is.
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Tallatix\WebView2"))
        {
          if (key == null)
          {
            return null;
          }

          string path = key.GetValue("Path") as string;
          if (!string.IsNullOrEmpty(path))
          {
            ValvavelLogger.Debug("Use WebView2 from {0}", path);
          }

          return path;
        }
      }
      catch (Exception ex)
      {
        ValvavelLogger.Error(ex, "Error reading registry");
      }

      ValvavelLogger.Debug("No fix WebView2 version set");
      return null;
    }

    #endregion

    #region WebView2 events

    private void WebView2Control_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
    {
      ValvavelLogger.Debug($"WebView2Control_NavigationStarting - Uri: {e.Uri} - NavigationId: {e.NavigationId}");

      // Plain http URIs are cancelled unless their host is localhost; https and other schemes
      // pass. JavaScriptStringEncode escapes the URI so it can sit inside the single-quoted alert
      // string.
      if (IsUnSafeUri(e))
      {
        ValvavelLogger.Error($"Cancel unsafe navigation: {e.Uri}");
        _webView2Control.CoreWebView2.ExecuteScriptAsync("alert('" + HttpUtility.JavaScriptStringEncode(e.Uri) + " wird als unsicher eingestuft. Nur HTTPS Aufrufe werden unterstützt.')");
        e.Cancel = true;
      }
    }

    private void WebView2Control_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
    {
      ValvavelLogger.Debug($"WebView2Control_NavigationCompleted with Navigation ID: {e.NavigationId} - Success: {e.IsSuccess}");

      // Runs after every top-level navigation: reapplies settings, hides the loading image,
      // re-exposes the callback, records history and refreshes the toolbar.
      HandleContextMenu();
      ConfigureWebViewCoreSettings();
      HideLeftLoadingPictureBox();
      SetApplicationCallbackHostObject();
      HandleNavigationHistory(_webView2Control.Source);
      SetButtonState(ReasonToCall.OnDocumentComplete);
    }

    private void WebView2Control_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
    {
      // On failed initialisation the exception is logged and shown, and no core events are
      // subscribed.
      if (!e.IsSuccess)
      {
        ValvavelLogger.Error(e.InitializationException);
        ExceptionDialogs.ShowExceptionToCustomer(e.InitializationException);
        return;
      }

      _webView2Control.CoreWebView2.DOMContentLoaded += CoreWebView2_DOMContentLoaded;
      _webView2Control.CoreWebView2.SourceChanged += CoreWebView2_SourceChanged;
      _webView2Control.CoreWebView2.FrameNavigationStarting += CoreWebView2_FrameNavigationStarting;
      _webView2Control.CoreWebView2.FrameNavigationCompleted += CoreWebView2_FrameNavigationCompleted;
    }

    private void CoreWebView2_FrameNavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
    {
      void MonitorRedirectFromLogin(ulong navigationId)
      {
        // Records the id of a redirect whose URI contains the login marker.
        if (e.Uri.Contains("@@logged_in"))
        {
          _lastLoginRedirectNavigationId = navigationId;
          ValvavelLogger.Debug($"Save last redirect navigation id: {_lastLoginRedirectNavigationId}");
        }
      }

      ValvavelLogger.Debug("CoreWebView2_FrameNavigationStarting");

      if (e.IsRedirected)
      {
        ValvavelLogger.Debug($"Redirect with Navigation ID: {e.NavigationId} to: {e.Uri}");
        MonitorRedirectFromLogin(e.NavigationId);
      }
    }

    private void CoreWebView2_FrameNavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
    {
      void ForcePageRefreshIfRedirectFromLoginCompleted(ulong navigationId)
      {
        ValvavelLogger.Debug($"Compare last redirect navigation id: {_lastLoginRedirectNavigationId} with {navigationId}");

        // Only logs when the completed frame navigation is the recorded login redirect.
        if (navigationId == _lastLoginRedirectNavigationId)
        {
          ValvavelLogger.Debug("Force reload");
        }
      }

      ValvavelLogger.Debug($"CoreWebView2_FrameNavigationCompleted - with Navigation ID {e.NavigationId}");

      if (e.IsSuccess)
      {
        ValvavelLogger.Debug($"Success - CoreWebView2_FrameNavigationCompleted with Navigation ID: {e.NavigationId} to: {_webView2Control.Source}");
        ForcePageRefreshIfRedirectFromLoginCompleted(e.NavigationId);
      }
    }

    private void WebView2Control_ContentLoading(object sender, CoreWebView2ContentLoadingEventArgs e)
    {
      ValvavelLogger.Debug($"WebView2Control_ContentLoading with Navigation ID {e.NavigationId}");
      // The callback global is set again on content loading, DOM loaded and new-document source
      // changes, because each new document starts with fresh script globals.
      SetApplicationCallbackHostObject();
    }

    private void CoreWebView2_DOMContentLoaded(object sender, CoreWebView2DOMContentLoadedEventArgs e)
    {
      ValvavelLogger.Debug($"CoreWebView2_DOMContentLoaded with Navigation ID {e.NavigationId}");
      SetApplicationCallbackHostObject();
    }

    private void WebView2Control_SourceChanged(object sender, CoreWebView2SourceChangedEventArgs e)
    {
      ValvavelLogger.Debug($"WebView2Control_SourceChanged - IsNewDocument: {e.IsNewDocument}");

      if (e.IsNewDocument)
      {
        SetApplicationCallbackHostObject();
      }
    }

    private void CoreWebView2_SourceChanged(object sender, CoreWebView2SourceChangedEventArgs e)
    {
      ValvavelLogger.Debug($"CoreWebView2_SourceChanged - IsNewDocument: {e.IsNewDocument}");

      if (e.IsNewDocument)
      {
        SetApplicationCallbackHostObject();
      }
    }

    #endregion

    #region Application callback

    private void AddHostObjectToScript(WebView2 control)
    {
      try
      {
        if (control.CoreWebView2 != null)
        {
          // Registers _applicationCallback under the name applicationcallback; pages reach it
          // through chrome.webview.hostObjects.
          control.CoreWebView2.AddHostObjectToScript("applicationcallback", _applicationCallback);
        }
      }
      catch (Exception ex)
      {
        ValvavelLogger.Error(ex.Message);
      }
    }

    private void SetApplicationCallbackHostObject()
    {
      try
      {
        if (_webView2Control.CoreWebView2 != null)
        {
          // Assigns the synchronous host-object proxy to a page global so page script can call
          // applicationcallback by name.
          _webView2Control.CoreWebView2.ExecuteScriptAsync("applicationcallback = window.chrome.webview.hostObjects.sync.applicationcallback;");
        }
      }
      catch (Exception ex)
      {
        ValvavelLogger.Error(ex.Message);
      }
    }

    #endregion

    #region Navigation

    private void HandleNavigationHistory(Uri source)
    {
      bool isJS = IsJavascriptFunction(source.ToString());

      // Only Display-mode loads that are neither history moves nor javascript: URLs are recorded.
      if (!_moveInHistory && !isJS && _currentPortalWindowMode == PortalWindowMode.Display)
      {
        _historyCollection.Add(new HistoryItem(source, _currentPortalWindowMode, Browser.ServiceCenter, true, _noConnectionStateDisplayed));
      }

      // Reset on every call so only the one load triggered by a history move stays unrecorded.
      _moveInHistory = false;
    }

    private void ShowServiceCenterContent(string url)
    {
      _webView2Control.Source = BuildUri(url);
    }

    private Uri BuildUri(string url)
    {
      // Anything not matching the local path pattern goes to new Uri, which throws
      // UriFormatException for relative or malformed input.
      if (!IsLocalUrl(url))
      {
        return new Uri(url);
      }

      return GetLocalFileUri(url);
    }

    private static bool IsLocalUrl(string url)
    {
      ValvavelLogger.Debug("WebView: check if is local url: " + url);

      // Matches a drive letter or backslash start, backslash-separated segments of letters,
      // digits, underscore, hyphen, space or dot, and an html, htm or xml extension with an
      // optional query. Example: c:\help\index.html?x=1 and \\server\share\a.htm match; https
      // addresses do not.
      string pattern = @"^(?:[\w]\:|\\)(\\[a-z_\-\s0-9\.]+)+\.(html|htm|xml)+(\?.*)?$";
      Match match = Regex.Match(url.ToLower(), pattern, RegexOptions.IgnoreCase);

      return match.Success;
    }

    private static bool IsUnSafeUri(CoreWebView2NavigationStartingEventArgs e)
    {
      return e.Uri.StartsWith("http://") && !IsServedByLocalHost(e);
    }

    private static bool IsServedByLocalHost(CoreWebView2NavigationStartingEventArgs e)
    {
      // The host is compared without regard to case, and a URI that fails to parse counts as not
      // local.
      return Uri.TryCreate(e.Uri, UriKind.Absolute, out Uri uri) && string.Equals(uri.Host, "localhost", StringComparison.OrdinalIgnoreCase);
    }

    private static Uri GetLocalFileUri(string url)
    {
      Uri uri = new Uri("file:///" + url);

      // A '?' in the path with an empty parsed query means the file parser dropped the query, so
      // the URI is parsed again after the parser change.
      if (url.Contains("?") && string.IsNullOrEmpty(uri.Query))
      {
        uri = UseMayHaveQueryFixForLocalFiles(url);
      }

      ValvavelLogger.Debug("WebView: local url: " + url + " - " + uri.AbsoluteUri);

      return uri;
    }

    private static Uri UseMayHaveQueryFixForLocalFiles(string url)
    {
      Type uriParserType = typeof(UriParser);

      // Sets the flag named mayHaveQuery on the static file-scheme UriParser by reflection; that
      // parser instance is shared, so every file Uri created afterwards in the process is parsed
      // with the flag.
      FieldInfo fileUriField = uriParserType.GetField("FileUri", BindingFlags.Static | BindingFlags.NonPublic);
      UriParser fileUriParser = (UriParser)fileUriField.GetValue(null);

      FieldInfo flagsField = uriParserType.GetField("m_Flags", BindingFlags.Instance | BindingFlags.NonPublic);
      int flags = (int)flagsField.GetValue(fileUriParser);
      int mayHaveQuery = 32;
      flags |= mayHaveQuery;
      flagsField.SetValue(fileUriParser, flags);

      return new Uri("file:///" + url);
    }

    #endregion

    #region Settings

    private void HandleContextMenu()
    {
      if (_webView2Control.CoreWebView2 != null)
      {
        // Browser context menus are available only in debug mode.
        _webView2Control.CoreWebView2.Settings.AreDefaultContextMenusEnabled = IsDebug();
      }
    }

    private void ConfigureWebViewCoreSettings()
    {
      if (_webView2Control.CoreWebView2 != null)
      {
        _webView2Control.CoreWebView2.Settings.IsStatusBarEnabled = false;
      }
    }

    private void HideWebViewControl()
    {
      _webView2Control.Visible = false;
    }

    private void HideLeftLoadingPictureBox()
    {
      _leftLoadingPictureBox.Visible = false;
    }

    #endregion

    #region DevTools

    private void OpenDevToolsOnStartup()
    {
      // Opens the DevTools window at startup when the installation helper asks for it.
      if (WebView2Installation.OpenDevToolsOnStartup())
      {
        OpenDevTools();
      }
    }

    private void OpenDevTools()
    {
      if (_webView2Control.CoreWebView2 != null)
      {
        _webView2Control.CoreWebView2.OpenDevToolsWindow();
      }
    }

    private void OpenDevTools_Click(object sender, EventArgs e)
    {
      OpenDevTools();
    }

    #endregion
  }
}
