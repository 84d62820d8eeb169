using System;
using mshtml;

namespace Tallatix.Common.UI.PortalWindow
{
    internal partial class ServiceCenterModifier
    {
        /// <summary>
        /// A click on the element runs onClick first, and the click goes ahead only when it returns
        /// true. The element is marked, so repeated runs on the same page hook it once.
        /// </summary>
        private static void InterceptElementClick(HTMLDocument doc, string elementId, Func<bool> onClick)
        {
            IHTMLElement element = doc.getElementById(elementId);
            if (element is HTMLAnchorEvents_Event anchor && element.getAttribute("IsClickIntercepted", 0) as string != "true")
            {
                anchor.onclick += () => onClick();
                element.setAttribute("IsClickIntercepted", "true", 1);
            }
        }
    }
}
