/*
 * Exposes the anchor's click callback as a .NET event. It shares its GUID with HTMLAnchorEvents,
 * which it names as its source interface.
 */
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport]
    [Guid("3050F29D-98B5-11CF-BB82-00AA00BDCE0B")]
    [ComEventInterface(typeof(HTMLAnchorEvents), typeof(HTMLAnchorEvents))]
    [TypeIdentifier("3050f1c5-98b5-11cf-bb82-00aa00bdce0b", "mshtml.HTMLAnchorEvents_Event")]
    public interface HTMLAnchorEvents_Event
    {
        /// <summary>
        /// Handlers attached here use the bool-returning delegate type declared alongside.
        /// </summary>
        event HTMLAnchorEvents_onclickEventHandler onclick;
    }
}
