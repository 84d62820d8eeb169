/*
 * Drives the HTML transmission dialog from a background task, while all view updates run on the UI
 * thread that constructed the controller. PerformAsync runs the caller's transmission work on a
 * task. The first HandleTransmissionInfo call loads the page and creates the script controller.
 * Every call then adds an entry and hooks that transmission's result and progress callbacks, so
 * they are marshalled to the UI dispatcher. Any exception, from the work or from a UI call, is
 * logged and stored, and it closes the dialog; the caller picks it up afterwards through
 * RethrowExexcutionException.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Threading;
using Lannetra.Components.Elster.Transmission.Dialog.Model;
using Lannetra.Components.Elster.Transmission.Dialog.View;
using Lannetra.Components.Elster.Transmission.Dialog.ViewModel;
using Lannetra.Components.Elster.TransmissionInterfaces;
using Lannetra.Components.ElsterUtilities;
using VALVAVEL.Core.Diagnostics.LoggingV4;

namespace Lannetra.Components.Elster.Transmission.Dialog
{
    public class TransmissionDialogController
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set when closing starts, so HandleException does not start a second close if closing
        /// itself throws.
        /// </summary>
        private bool _closingTransmissionDialog;
        private readonly ITransmissionController _transmissionController;
        /// <summary>
        /// Null when built with the control-only constructor or after the dialog was closed; every
        /// use checks for null.
        /// </summary>
        private TransmissionDialog _transmissionDialog;
        private readonly Dispatcher _uiDispatcher;
        private readonly HtmlGenerator _htmlGenerator;
        private readonly int _numOfTransmissions;
        private readonly bool _isElstamTransmission;
        private readonly ResultHandler _resultHandler;
        private string _resourcePath;
        private Exception _executionException;
        private string _style;
        private string _script;
        private bool _initialized;
        private ProgressHandler _progressHandler;
        private ITransmissionInfo _currentTransmission;


        public TransmissionDialogController(TransmissionDialog dialog, int numOfTransmissions, string dataPath, string appId, bool isElstamTransmission)
            : this(dialog.TransmissionControl, numOfTransmissions, dataPath, appId, isElstamTransmission)
        {
            _transmissionDialog = dialog;
        }

        /// <summary>
        /// Dispatcher.CurrentDispatcher binds all later UI calls to the constructing thread, so
        /// this must be created on the thread that owns the control.
        /// </summary>
        public TransmissionDialogController(TransmissionControl control, int numOfTransmissions, string dataPath, string appId, bool isElstamTransmission)
        {
            _uiDispatcher = Dispatcher.CurrentDispatcher;
            _htmlGenerator = new HtmlGenerator();
            _numOfTransmissions = numOfTransmissions;
            _isElstamTransmission = isElstamTransmission;
            // ResourcePath is read here during construction, so its lazy value is computed before
            // any page exists.
            _transmissionController = GetTransmissionController(control, dataPath, appId, ResourcePath);
            _resultHandler = new ResultHandler(_transmissionController);
        }

        /// <summary>
        /// The returned task does not fault for exceptions from executeTransmissions: they are
        /// caught, the view is set to finished first, and then HandleException stores them for
        /// RethrowExexcutionException.
        /// </summary>
        public Task PerformAsync(Action executeTransmissions)
        {
            Log.Trace("Start transmission");

            return Task.Factory.StartNew(() =>
                                         {
                                             TransmissionIsStarting();
                                             try
                                             {
                                                 executeTransmissions.Invoke();
                                                 TransmissionIsFinished();
                                             }
                                             catch (Exception e)
                                             {
                                                 TransmissionIsFinished();
                                                 HandleException(e);
                                             }
                                         });
        }

        public void HandleTransmissionInfo(ITransmissionInfo transmission)
        {
            // First call only. The page is loaded synchronously, because CreateJsController needs
            // a loaded document; otherwise its InvokeScript would find no document and do nothing.
            if (!_initialized)
            {
                InitializeView(new TransmissionDialogModel
                {
                    Style = GetStyle(),
                    Script = GetScript()
                },
                false);

                SafeUiCall(() =>
                 {
                     // Create for each transmission in the bundle one of those entries on the web page
                     _transmissionController.CreateJsController(_numOfTransmissions, IsBundledTransmission, GetElsterVersion());
                 });

                _initialized = true;
            }

            // create a model of the information passed by Elster
            TransmissionModel model = TransmissionModel.Create(transmission);

            // memorize the current transmission so that it can be updated in case of response events (result/progress)
            _currentTransmission = transmission;

            // create handler for progress updates
            _progressHandler = new ProgressHandler(_transmissionController, _currentTransmission.Type);

            // save the model in the transmission info to be accessible in the update methods
            _currentTransmission.ResultCallback = result => SafeUiCall(() => _resultHandler.OnResult(model, result));
            // The result lambda captures this call's model. The progress lambda reads the
            // _progressHandler field when a step arrives, so it uses the handler created by the
            // latest HandleTransmissionInfo call.
            _currentTransmission.ProgressCallback = step => SafeUiCall(() => _progressHandler.OnProgress(step));

            // update view
            SafeUiCall(() => _transmissionController.AddTransmission(model, _currentTransmission.Type));
        }

        /// <summary>
        /// The flag is set before the UI call, so a failure inside it, routed through
        /// HandleException, does not call back in here. The dialog is closed and the field cleared
        /// on the UI thread, so later TransmissionIsStarting and TransmissionIsFinished calls skip
        /// it.
        /// </summary>
        public void CloseTransmissionDialog()
        {
            Log.Trace("CloseTransmissionDialog(): Start");

            _closingTransmissionDialog = true;

            if (_transmissionDialog != null)
            {
                Log.Debug("CloseTransmissionDialog(): Before SafeUiCall()");
                SafeUiCall(() =>
                           {
                               Log.Debug("CloseTransmissionDialog(): Before _transmissionDialog.TransmissionIsFinished()");
                               _transmissionDialog.TransmissionIsFinished();

                               Log.Debug("CloseTransmissionDialog(): Before _transmissionDialog.Close()");
                               _transmissionDialog.Close();

                               Log.Debug("CloseTransmissionDialog(): Before _transmissionDialog = null");
                               _transmissionDialog = null;

                               Log.Debug("CloseTransmissionDialog(): After _transmissionDialog = null");
                           });
                Log.Debug("CloseTransmissionDialog(): After SafeUiCall()");
            }

            Log.Trace("CloseTransmissionDialog(): End");
        }

        /// <summary>
        /// Clears the stored exception before throwing, so a second call returns normally. throw ex
        /// starts a new stack trace here, while the original trace is in the text logged by
        /// HandleException.
        /// </summary>
        public void RethrowExexcutionException()
        {
            if (_executionException == null)
            {
                return;
            }

            var ex = _executionException;
            _executionException = null;
            throw ex;
        }

        public string ElsterInfo => _resultHandler.ElsterInfo;

        /// <summary>
        /// Example: 3 transmissions that are not Elstam give true; 3 Elstam transmissions, or a
        /// single transmission, give false.
        /// </summary>
        private bool IsBundledTransmission => !_isElstamTransmission && _numOfTransmissions > 1;

        /// <summary>
        /// With async false, this blocks the calling thread until the browser raises
        /// DocumentCompleted for the new content. If the UI call failed, contentSet is false and
        /// there is no wait, so a failed load cannot hang here. On the UI thread itself, the wait
        /// would stop the message loop that raises DocumentCompleted, so this is only usable off
        /// the UI thread.
        /// </summary>
        private void InitializeView(TransmissionDialogModel model, bool async)
        {
            var continuationSignal = new System.Threading.AutoResetEvent(false);
            var callbackWrapper = async
                                  ? (Action)null
                                  : () => continuationSignal.Set();

            string htmlContent = _htmlGenerator.Generate(model);
            bool contentSet = SafeUiCall(() => { _transmissionController.SetContent(htmlContent, callbackWrapper); return true; });

            if (!async && contentSet)
            {
                continuationSignal.WaitOne();
            }
        }

        private void TransmissionIsStarting()
        {
            if (_transmissionDialog != null)
            {
                SafeUiCall(_transmissionDialog.TransmissionIsStarting);
            }
        }

        private void TransmissionIsFinished()
        {
            Log.Trace("Finished transmission");

            // Marks the page finished after a failure too, since PerformAsync calls this on both
            // paths.
            SafeUiCall(_transmissionController.SetToFinished);

            if (_transmissionDialog != null)
            {
                SafeUiCall(_transmissionDialog.TransmissionIsFinished);
            }
        }

        /// <summary>
        /// Computed once: the directory of this assembly with backslashes turned to slashes, e.g.
        /// C:\App\bin becomes C:/App/bin, for the page's init script. If the location has no
        /// directory, the value stays null and is recomputed on the next read.
        /// </summary>
        private string ResourcePath
        {
            get
            {
                if (_resourcePath == null)
                {
                    _resourcePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    if (_resourcePath != null)
                    {
                        _resourcePath = _resourcePath.Replace("\\", "/");
                    }
                    Log.Debug(CultureInfo.InvariantCulture, "Html dialog resource path={0}", _resourcePath);
                }
                return _resourcePath;
            }
        }

        private string GetStyle()
        {
            return _style ?? (_style = Helper.ReadResource("css.main.css"));
        }

        /// <summary>
        /// The resources are concatenated into one script, so they run in the order appended here,
        /// beginning with jQuery. The result is cached. After an OutOfMemoryException, only a trace
        /// of at most 30 characters is logged and null is returned, so the next call tries again.
        /// </summary>
        private string GetScript()
        {
            if (_script == null)
            {
                try
                {
                    StringBuilder scriptBuilder = new StringBuilder();
                    scriptBuilder.Append(Helper.ReadResource("js.jquery-1.12.4.min.js"));
                    scriptBuilder.Append(Helper.ReadResource("js.spin.min.js"));
                    scriptBuilder.Append(Helper.ReadResource("js.helper.js"));
                    scriptBuilder.Append(Helper.ReadResource("js.types.js"));
                    scriptBuilder.Append(Helper.ReadResource("js.result.js"));
                    scriptBuilder.Append(Helper.ReadResource("js.transmission.js"));
                    scriptBuilder.Append(Helper.ReadResource("js.transmission_controller.js"));
                    scriptBuilder.Append(Helper.ReadResource("js.elster.js"));
                    _script = scriptBuilder.ToString();
                }
                catch (OutOfMemoryException)
                {
                    var outOfMemErrorMsg = $"OutOfMem: {MethodBase.GetCurrentMethod().Name.ToString()}";
                    Log.Trace(outOfMemErrorMsg.Substring(0, Math.Min(30, outOfMemErrorMsg.Length)));
                }
            }
            return _script;
        }

        /// <summary>
        /// Runs the action synchronously on the UI dispatcher. An exception there is not
        /// propagated; it goes to HandleException, which stores it and closes the dialog.
        /// </summary>
        private void SafeUiCall(Action a)
        {
            try
            {
                _uiDispatcher.Invoke(a);
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }

        /// <summary>
        /// On failure returns default(T), e.g. false for the bool used by InitializeView.
        /// </summary>
        private T SafeUiCall<T>(Func<T> f)
        {
            var returnValue = default(T);
            Action action = () => returnValue = f();
            try
            {
                _uiDispatcher.Invoke(action);
                return returnValue;
            }
            catch (Exception e)
            {
                HandleException(e);
                return default;
            }
        }

        /// <summary>
        /// Each call overwrites _executionException, so only the latest exception reaches
        /// RethrowExexcutionException.
        /// </summary>
        private void HandleException(Exception exception)
        {
            Log.Debug("HandleException(): Start: ex.Message = {0}, _closingTransmissionDialog = {1}",
                      exception.Message,
                      (_closingTransmissionDialog) ? "true" : "false"
                      );

            _executionException = exception;
            Log.Error(exception.ToString());

            if (!_closingTransmissionDialog)
            {
                CloseTransmissionDialog();
            }
        }

        /// <summary>
        /// Both registered callbacks close over the control, dataPath and appId given here, and
        /// receive the GUID parsed from the page's request.
        /// </summary>
        private static ITransmissionController GetTransmissionController(TransmissionControl control, string dataPath, string appId, string resourcePath)
        {
            var controller = new TransmissionControlController(control,
                                                               resourcePath);
            controller.AddDisplayTransmissionProtocolCallback(
                transmissionGuid =>
                ProtocolViewProvider.ShowTransmissionProtocol(control,
                                                              dataPath,
                                                              appId,
                                                              transmissionGuid));
            controller.AddDisplayErrorProtocolCallback(
                transmissionGuid =>
                ProtocolViewProvider.ShowErrorProtocol(control,
                                                       dataPath,
                                                       appId,
                                                       transmissionGuid));
            return controller;
        }

        private static string GetElsterVersion()
        {
            return ElsterVersion.GetElsterVersion();
        }
    }
}
