/*
 * Handler signature for the anchor click event, which returns a bool.
 */
using System.Runtime.InteropServices;

namespace mshtml
{
    [TypeIdentifier("3050f1c5-98b5-11cf-bb82-00aa00bdce0b", "mshtml.HTMLAnchorEvents_onclickEventHandler")]
    public delegate bool HTMLAnchorEvents_onclickEventHandler();
}
