/*
 * Hosts the browser control and passes each call straight through to it, so the controllers deal
 * only with this UserControl; Initialize must run before content is set so the page's init call is
 * registered.
 */
using System;
using System.Windows.Forms;

namespace Lannetra.Components.Elster.Transmission.Dialog.View
{
    public partial class TransmissionControl : UserControl
    {
        public TransmissionControl()
        {
            InitializeComponent();
        }

        public void Initialize(ITransmissionController controller, string resourcePath)
        {
            _webBrowserControl.Initialize(controller, resourcePath);
        }

        public void SetHtmlDocument(string htmlDocument, Action callback)
        {
            _webBrowserControl.SetHtmlDocument(htmlDocument, callback);
        }

        public void InvokeScript(string jsMethod, params object[] args)
        {
            _webBrowserControl.InvokeScript(jsMethod, args);
        }

        public void ScrollToBottom()
        {
            _webBrowserControl.ScrollToBottom();
        }
    }
}
