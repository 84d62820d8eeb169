/*
 * Classifies a WebView2 runtime version string by channel. A string containing dev, beta or canary
 * maps to that Edge Chromium channel, checked in that order; any other non-empty string maps to
 * WebView2, and an empty one to NotInstalled.
 */
namespace Tallatix.Common.UI.PortalWindow.Utilities
{
    public class InstallInfo
    {
        public InstallInfo(string version)
        {
            Version = version;
        }

        public string Version { get; }

        public InstallType InstallationType
        {
            get
            {
                // Version must not be null, because Contains would throw here.
                if (Version.Contains("dev"))
                {
                    return InstallType.EdgeChromiumDev;
                }
                else if (Version.Contains("beta"))
                {
                    return InstallType.EdgeChromiumBeta;
                }
                else if (Version.Contains("canary"))
                {
                    return InstallType.EdgeChromiumCanary;
                }
                else if (!string.IsNullOrEmpty(Version))
                {
                    return InstallType.WebView2;
                }
                else
                {
                    return InstallType.NotInstalled;
                }
            }
        }
    }
}
