/*
 * Alters pages shown in a hosted MSHTML browser. ApplyModifications checks whether the document
 * URL names the detail page of one particular service. If so, it rewrites marker-delimited text in
 * the first cmsContent div according to whether the page shows the service as active, and passes
 * the approval request as the click handler for activation_link. It then finds the serviceIframe
 * element, reaches its document through a COM service lookup, and applies the same steps to it
 * recursively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using VALVAVEL.Core.Diagnostics.LoggingV4;
using mshtml;
using SHDocVw;
using Lannetra.Components.AVVApprovement;

namespace Tallatix.Common.UI.PortalWindow
{
    internal partial class ServiceCenterModifier
    {
        private static readonly Logger ValvavelLogger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Recursion stops at the first document that has no serviceIframe or whose frame document
        /// cannot be reached.
        /// </summary>
        public static void ApplyModifications(HTMLDocument doc)
        {
            // apply modifications to service detail page
            if (IsServiceDetailPage(doc, "SIDN0035"))
            {
                ReplaceTextMarkers(doc);
                InterceptElementClick(doc, "activation_link", RequestAvvApproval);
            }

            // modify service iframe
            HTMLDocument iframeDoc = GetServiceIFrameDocument(doc);
            if (iframeDoc != null)
            {
                ApplyModifications(iframeDoc);
            }
        }

        private static bool IsServiceDetailPage(HTMLDocument doc, string serviceId)
        {
            // doc.url must be an absolute URI, because the Uri constructor throws otherwise.
            var uri = new Uri(doc.url);
            string dmsId = null;
            // Two URL forms are read: a path containing servicedetail.html with the id in
            // serviceid, or a path ending in bizportal/ with the id in id. Any other URL leaves
            // dmsId null, which never equals a non-null serviceId; the comparison ignores case.
            if (uri.AbsolutePath.Contains("servicedetail.html"))
            {
                dmsId = System.Web.HttpUtility.ParseQueryString(uri.Query).Get("serviceid");
            }
            else if (uri.AbsolutePath.EndsWith("bizportal/"))
            {
                dmsId = System.Web.HttpUtility.ParseQueryString(uri.Query).Get("id");
            }

            return string.Equals(dmsId, serviceId, StringComparison.InvariantCultureIgnoreCase);
        }

        public static HTMLDocument GetServiceIFrameDocument(HTMLDocument doc)
        {
            // The as cast gives null when the element is missing or is not a frame element.
            var iframe = doc.getElementById("serviceIframe") as IHTMLFrameBase2;
            if (iframe == null)
                return null;

            return GetFrameDoc(iframe.contentWindow);
        }

        /// <summary>
        /// Walks doc.frames by index, boxing each index because item takes it by ref, and yields
        /// only frames whose document can be reached.
        /// </summary>
        private static IEnumerable<HTMLDocument> GetFrameDocuments(HTMLDocument doc)
        {
            var frameCount = doc.frames.length;
            for (int i = 0; i < frameCount; i++)
            {
                object ind = i;
                object result = doc.frames?.item(ref ind);
                var htmlDocument = GetFrameDoc(result as IHTMLWindow2);
                if (htmlDocument != null)
                {
                    yield return htmlDocument;
                }
            }
        }

        /// <summary>
        /// Asks the frame window, as a service provider, for its browser object using the two ids
        /// below, then reads that browser's Document. A null frame, an empty lookup or a non-HTML
        /// document gives null; exceptions are logged and also give null.
        /// </summary>
        private static HTMLDocument GetFrameDoc(IHTMLWindow2 frame)
        {
            try
            {
                var svc = frame as IComServiceProvider;
                object br = null;

                if (svc != null)
                    svc.QueryService(ref IID_IWebBrowserApp, ref IID_IWebBrowser2, out br);

                var webBrowser = br as IWebBrowser2;
                var doc = webBrowser?.Document;

                return doc as HTMLDocument;
            }
            catch (Exception ex)
            {
                ValvavelLogger.Error(ex, $"GetFrameDoc failed: {ex.Message}");
                return null;
            }
        }

        [Guid("6D5140C1-7436-11CE-8034-00AA006009FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport(), ComVisible(true)]
        public interface IComServiceProvider
        {
            /// <summary>
            /// PreserveSig returns the HRESULT instead of throwing, so GetFrameDoc ignores it and
            /// relies on the out value.
            /// </summary>
            [MethodImpl(MethodImplOptions.PreserveSig)][return: MarshalAs(UnmanagedType.I4)] int QueryService(
                [In] ref Guid guidService, [In] ref Guid riid,
                [MarshalAs(UnmanagedType.Interface), Out] out object ppvObject);
        }

        /// <summary>
        /// These are non-readonly static fields because QueryService takes them by ref.
        /// </summary>
        private static Guid IID_IWebBrowserApp = new Guid("0002DF05-0000-0000-C000-000000000046");
        private static Guid IID_IWebBrowser2 = new Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E");
        
        private static bool IsSubscribed(HTMLDocument doc)
        {
            var outerHtml = doc.documentElement?.outerHTML;
            // Matches this exact text between tags anywhere in the page, case and spacing
            // included; a missing documentElement counts as not subscribed.
            return outerHtml?.Contains(">Service aktiviert<")==true;
        }

        private static bool RequestAvvApproval()
        {
            var approval = new AVVApprovement("https://download.vendor.example/pub/service/dsgvo/ServiceNotice.html");
            return approval.RequestApproval();
        }

        private static void ReplaceTextMarkers(HTMLDocument doc)
        {
            IHTMLElementCollection divs = doc.getElementsByTagName("div");
            var isSubscribed = IsSubscribed(doc);
            // Text between ~+~ pairs is meant for subscribed pages and text between ~-~ pairs for
            // the rest: the matching kind loses only its markers, and the other kind is cut out
            // along with its contents.
            var tagKeep = isSubscribed ? "~+~" : "~-~";
            var tagRemove = isSubscribed ? "~-~" : "~+~";
            // Only a div whose className is exactly cmsContent matches, so a div with extra
            // classes is skipped.
            var cmsContent = divs?.Cast<IHTMLElement>().FirstOrDefault(e => e.className ==  "cmsContent");
            if (cmsContent != null)
            {
                if (cmsContent.innerHTML.Contains(tagKeep) || cmsContent.innerHTML.Contains(tagRemove))
                {
                    // The attribute stops a repeated ApplyModifications call from processing the
                    // same div again; it lives on the div itself, so assigning innerHTML does not
                    // remove it.
                    if (!GetModifiedByClientFlag(cmsContent))
                    {
                        cmsContent.innerHTML = ReplaceTags(cmsContent.innerHTML, tagKeep, tagRemove);
                        SetModifiedByClientFlag(cmsContent);
                    }
                }
            }
        }

        private static string ReplaceTags(string text, string tagKeep, string tagRemove)
        {
            text = text.Replace(tagKeep, "");
            var start = text.IndexOf(tagRemove);
            // The closing marker is searched for after the opening one, and an unpaired last
            // marker is left in the text.
            var end = start >= 0 ? text.IndexOf(tagRemove, start + tagRemove.Length) : -1;

            while (start >= 0 && end >= 0)
            {
                // For "a~-~b~-~c~-~d", the first pass gives "ac~-~d", and the loop stops because
                // the remaining marker has no partner.
                text = text.Substring(0, start) + text.Substring(end + tagRemove.Length);

                start = text.IndexOf(tagRemove);
                end = start >= 0 ? text.IndexOf(tagRemove, start + tagRemove.Length) : -1;
            }
            
            return text;
        }

        private static bool GetModifiedByClientFlag(IHTMLElement element)
        {
            try
            {
                // Only the string "true" counts as modified; a null element is reported as not
                // modified through the caught exception.
                return element.getAttribute("IsModifiedByClient", 0) as string == "true";
            }
            catch (NullReferenceException)
            {
                return false;
            }
        }

        /// <summary>
        /// Passing false removes the attribute instead of storing "false".
        /// </summary>
        private static void SetModifiedByClientFlag(IHTMLElement element, bool value = true)
        {
            if (value)
                element.setAttribute("IsModifiedByClient", "true", 1);
            else
                element.removeAttribute("IsModifiedByClient", 1);
        }
    }
}
