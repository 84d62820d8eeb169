/*
 * Declares the handler signature for navigation-error events carrying
 * WebBrowserNavigateErrorEventArgs.
 */
namespace Lannetra.Components.ElsterControlLibrary
{
  public delegate void WebBrowserNavigateErrorEventHandler(object sender, WebBrowserNavigateErrorEventArgs e);
}
