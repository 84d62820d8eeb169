/*
 * Bridges the .NET side of the transmission dialog and the script running in the hosted HTML page.
 * Calls from the dialog controller become named JavaScript function calls through
 * TransmissionControl.InvokeScript, with enums passed as their int values. The class is
 * COM-visible and is handed to the browser as its scripting object, so the page can call back into
 * DisplayTransmissionProtocol, DisplayErrorProtocol and DisplayLstbErrorProtocol with a GUID
 * string. These methods parse the string and forward it to the Action<Guid> delegates registered
 * through the Add…Callback methods. Callbacks must be added before the page calls back, or the
 * request is dropped.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using Lannetra.Components.Elster.Transmission.Dialog.Model;
using Lannetra.Components.Elster.Transmission.Dialog.View;
using Lannetra.Components.Elster.TransmissionInterfaces;
using ApplicationId = Lannetra.Components.Elster.TransmissionInterfaces.ApplicationId;
using VALVAVEL.Core.Diagnostics.LoggingV4;

namespace Lannetra.Components.Elster.Transmission.Dialog
{
    /// <summary>
    /// The COM attributes expose only the ITransmissionController members to the browser's script
    /// host, with no generated class interface, so the page reaches this object through the
    /// scripting object set in WebBrowserControl.Initialize.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ITransmissionController))]
    public class TransmissionControlController : ITransmissionController
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Multicast delegates built up by the Add…Callback methods; each stays null until its
        /// first callback is added, and until then the matching Display method does nothing.
        /// </summary>
        private Action<Guid> _displayTransmissionProtocol;
        private Action<Guid> _displayErrorProtocol;
        private Action<Guid> _displayLstbErrorProtocol;

        private readonly TransmissionControl _control;

        /// <summary>
        /// Initialize hands this instance to the browser as its scripting object and registers the
        /// page's init call on every document load, so the control should belong to this one
        /// controller.
        /// </summary>
        public TransmissionControlController(TransmissionControl control, string resourcePath)
        {
            _control = control;
            _control.Initialize(this, resourcePath);
        }

        public void SetContent(string content, Action callback)
        {
            _control.SetHtmlDocument(content, callback);
        }

        /// <summary>
        /// The page document must already be loaded, because InvokeScript does nothing while the
        /// browser has no document.
        /// </summary>
        public void CreateJsController(int numOfTransmissions, bool isBundledTransmission, string elsterVersion)
        {
            _control.InvokeScript("createController", numOfTransmissions, isBundledTransmission, elsterVersion);
        }

        /// <summary>
        /// Chooses the page function by send case: the two LSTB cases also pass the case as an int,
        /// the three Elstam list cases share one function, and ElstamDifferenz and ElstamFortsVar
        /// both use the Aend list function with a false or true flag. Every other case falls to the
        /// generic addTransmission.
        /// </summary>
        public void AddTransmission(TransmissionModel transmission, SendCaseType type)
        {
            switch (type)
            {
                case SendCaseType.LstbCheckCertificateForward:
                case SendCaseType.LstbSuppliedContinue:
                    _control.InvokeScript("addLstbTransmission", transmission, (int) type);
                    break;
                case SendCaseType.ElstamAendListAbh:
                case SendCaseType.ElstamAendListAbhBestaetDift:
                case SendCaseType.ElstamAendListAbhFortsVarVBest:
                    _control.InvokeScript("addElstamTransmission", transmission);
                    break;
                case SendCaseType.ElstamDifferenz:
                {
                    _control.InvokeScript("addElstamAendListAbhTransmission", transmission, false);
                    break;
                }
                case SendCaseType.ElstamFortsVar:
                {
                    _control.InvokeScript("addElstamAendListAbhTransmission", transmission, true);
                    break;
                }
                default:
                    _control.InvokeScript("addTransmission", transmission);
                    break;
            }

            // Keeps the newest entry visible after it is appended.
            _control.ScrollToBottom();
        }

        public void SetStepToTransmission()
        {
            _control.InvokeScript("setToTransmissionStep");
        }

        public void SetSuccess(ApplicationId appId)
        {
            _control.InvokeScript("setSuccess", (int)appId);
        }

        public void SetFailure(TransmissionFailureModel failure)
        {
            _control.InvokeScript("setFailure", failure);
        }

        public void SetLstbProtocolPending(ApplicationId appId)
        {
            _control.InvokeScript("setLstbProtocolPending", (int)appId);
        }

        public void SetLstbProtocolPendingLongLasting(ApplicationId appId, string transferTicket, DateTime dateSupplied)
        {
            // Only the date part is sent, formatted with the current culture's long date pattern,
            // so the time of day never reaches the page.
            _control.InvokeScript("setLstbProtocolPendingLongLasting", (int)appId, transferTicket, dateSupplied.Date.ToLongDateString());
        }

        public void SetLstbProtocolDifferentCertificate(ApplicationId appId, string workaroundMessage)
        {
            _control.InvokeScript("setLstbProtocolDifferentCertificate", (int)appId, workaroundMessage);
        }

        public void SetLstbProtocolPartiallyAccepted(ApplicationId appId)
        {
            _control.InvokeScript("setLstbProtocolPartiallyAccepted", (int)appId);
        }

        public void SetLstbProtocolRejected(ApplicationId appId)
        {
            _control.InvokeScript("setLstbProtocolRejected", (int)appId);
        }

        public void SetToFinished()
        {
            _control.InvokeScript("setToFinished");
        }

        public void SetTransmissionStepDataRetrieval(TransmissionStepDataRetrieval step)
        {
            _control.InvokeScript("setTransmissionStepDataRetrieval", (int)step);
        }

        /// <summary>
        /// Called from page script. A missing callback or an unparseable GUID returns quietly, with
        /// the latter logged, so the page sees no error; an exception from the callback is logged
        /// and rethrown to the calling script host.
        /// </summary>
        public void DisplayTransmissionProtocol(string guid)
        {
            if (_displayTransmissionProtocol == null) return;
            if (!Guid.TryParse(guid, out var transmissionGuid))
            {
                Log.Error(CultureInfo.InvariantCulture, "{0} is not a valid GUID", guid);
                return;
            }
            try
            {
                _displayTransmissionProtocol(transmissionGuid);
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
                throw;
            }
        }

        public void DisplayErrorProtocol(string guid)
        {
            if (_displayErrorProtocol == null) return;
            if (!Guid.TryParse(guid, out var transmissionGuid))
            {
                Log.Error(CultureInfo.InvariantCulture, "{0} is not a valid GUID", guid);
                return;
            }
            try
            {
                _displayErrorProtocol(transmissionGuid);
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
                throw;
            }
        }

        public void DisplayLstbErrorProtocol(string guid)
        {
            if (_displayLstbErrorProtocol == null) return;
            if (!Guid.TryParse(guid, out var transmissionGuid))
            {
                Log.Error(CultureInfo.InvariantCulture, "{0} is not a valid GUID", guid);
                return;
            }
            try
            {
                _displayLstbErrorProtocol(transmissionGuid);
            }
            catch (Exception e)
            {
                Log.Error(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Uses += so repeated registrations all run, in the order they were added; adding the same
        /// delegate twice runs it twice.
        /// </summary>
        public void AddDisplayTransmissionProtocolCallback(Action<Guid> callback)
        {
            _displayTransmissionProtocol += callback;
        }

        public void AddDisplayErrorProtocolCallback(Action<Guid> callback)
        {
            _displayErrorProtocol += callback;
        }

        public void AddDisplayLstbErrorProtocolCallback(Action<Guid> callback)
        {
            _displayLstbErrorProtocol += callback;
        }
    }
}
