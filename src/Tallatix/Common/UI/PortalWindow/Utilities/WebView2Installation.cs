/*
 * Reads the installed WebView2 runtime version and two per-user registry switches under the
 * ContextHelp key. Each method catches its own exceptions, logs only the message and falls back to
 * a default: an empty version, WebView2 enabled, or developer tools off.
 */
using System;
using System.Collections.Generic;
using VALVAVEL.Core.Diagnostics.LoggingV4;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;

namespace Tallatix.Common.UI.PortalWindow.Utilities
{
    public static class WebView2Installation
    {
        private static readonly Logger ValvavelLogger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Matched after ToLowerInvariant, so "FALSE" or "Nein" match as well; a DWORD value of 0
        /// is read back as "0".
        /// </summary>
        private static List<string> _negativeRegistryValues = new List<string> { "0", "false", "nein" };
        private static List<string> _positiveRegistryValues = new List<string> { "1", "true", "ja" };

        public static InstallInfo GetInstallationInfo()
        {
            string webView2Version = GetWebView2Version();

            return new InstallInfo(webView2Version);
        }

        /// <summary>
        /// Mit dem Registry-Key kann die WebView2-Komponente deaktiviert werden
        /// </summary>
        /// <returns></returns>
        public static bool IsWebViewEnabled()
        {
            try
            {
                // Only a value from the negative list disables the component. A missing key, a
                // missing value or any other value, such as "2", leaves it enabled.
                var currentUser = Registry.CurrentUser.OpenSubKey(@"Software\Tallatix\ContextHelp");
                if (currentUser != null)
                {
                    var registryValue = currentUser.GetValue("WebView2Enabled");
                    currentUser.Close();
                    if (registryValue != null)
                    {
                        if (_negativeRegistryValues.Contains(registryValue.ToString().ToLowerInvariant()))
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ValvavelLogger.Error(ex.Message);
            }

            return true;
        }

        /// <summary>
        /// Mit dem Registry-Key kann die Entwicklerkonsole von WebView2 gestartet werden.
        /// </summary>
        /// <returns></returns>
        public static bool OpenDevToolsOnStartup()
        {
            try
            {
                // The opposite default: only a value from the positive list, such as "1" or
                // "TRUE", opens the tools, and anything else returns false.
                var currentUser = Registry.CurrentUser.OpenSubKey(@"Software\Tallatix\ContextHelp");
                if (currentUser != null)
                {
                    var registryValue = currentUser.GetValue("OpenDevToolsOnStartup");
                    currentUser.Close();
                    if (registryValue != null)
                    {
                        if (_positiveRegistryValues.Contains(registryValue.ToString().ToLowerInvariant()))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ValvavelLogger.Error(ex.Message);
            }

            return false;
        }

        /// <summary>
        /// An empty string on failure makes InstallInfo report NotInstalled.
        /// </summary>
        private static string GetWebView2Version()
        {
            try
            {
                return CoreWebView2Environment.GetAvailableBrowserVersionString();
            }
            catch (Exception e)
            {
                ValvavelLogger.Error(e.Message);
            }

            return string.Empty;
        }
    }
}
