/*
 * Wraps a WinForms WebBrowser that shows the dialog's HTML and exchanges calls with its script.
 * Initialize exposes the controller to page script and calls the page's init function after every
 * completed load. SetHtmlDocument loads new HTML with an optional one-time completion callback,
 * and script calls are skipped while no document exists.
 */
using System;
using System.Windows.Forms;

namespace Lannetra.Components.Elster.Transmission.Dialog.View
{
    internal partial class WebBrowserControl : UserControl
    {
        public WebBrowserControl()
        {
            InitializeComponent();
        }

        public void Initialize(ITransmissionController controller, string resourcePath)
        {
            _webBrowser.ScriptErrorsSuppressed = true;
            _webBrowser.WebBrowserShortcutsEnabled = false;
            _webBrowser.ObjectForScripting = controller;
            // Registered once and never removed, so init runs after each document load, before any
            // callback added later by SetHtmlDocument.
            _webBrowser.DocumentCompleted += (a, e) => Init(resourcePath);
        }

        public void SetHtmlDocument(string htmlDocument, Action callback)
        {
            if (callback != null)
            {
                // The handler removes itself after its first run. It is attached before
                // DocumentText is set, so the completion event cannot be missed.
                WebBrowserDocumentCompletedEventHandler onDocumentCompleted = null;
                onDocumentCompleted = (sender, args) =>
                                      {
                                          callback();
                                          _webBrowser.DocumentCompleted -= onDocumentCompleted;
                                      };
                _webBrowser.DocumentCompleted += onDocumentCompleted;
            }

            _webBrowser.DocumentText = htmlDocument;
        }

        public void InvokeScript(string jsMethod, params object[] args)
        {
            if (_webBrowser.Document != null)
            {
                _webBrowser.Document.InvokeScript(jsMethod, args);
            }
        }

        public void ScrollToBottom()
        {
            if (_webBrowser.Document != null && _webBrowser.Document.Window != null)
            {
                _webBrowser.Document.Window.ScrollTo(0, GetCurrentViewHeight());
            }
        }

        private void Init(string resourcePath)
        {
            InvokeScript("init", resourcePath);
        }

        /// <summary>
        /// Falls back to int.MaxValue when there is no document or eval does not return an int,
        /// which still scrolls to the bottom.
        /// </summary>
        private int GetCurrentViewHeight()
        {
            if (_webBrowser.Document != null)
            {
                var result = _webBrowser.Document.InvokeScript("eval", new object[] { "document.body.scrollHeight" }) as int?;
                if (result.HasValue)
                {
                    return result.Value;
                }
            }
            return int.MaxValue;
        }
    }
}
