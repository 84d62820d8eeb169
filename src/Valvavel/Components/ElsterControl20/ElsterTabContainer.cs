/*
 * Hosts the same Elster history and outbox lists as a COM-visible control, but on two tab pages
 * with asynchronous loading. Each show call runs the update assistant and rebuilds the data server
 * and controller in Initialize, selects the matching tab and starts CreateViewModelsAsync. The
 * continuation returns to the UI thread, where AfterLoading fills the list and ends the loading
 * state. Selecting a tab by hand starts the same load through the Selecting handler. A failed
 * update assistant sets _isToClose, which stops later outbox shows, tab loads and help
 * registration in OnLoad.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using Lannetra.Components.Elster.DataProvider;
using Lannetra.Components.Elster.TransmissionInterfaces;
using Lannetra.Components.Elster.DataServer;
using VALVAVEL.Core.Diagnostics.LoggingV4;
using Lannetra.Components.Elster.DbUpdate.Assistant;
using Lannetra.Components.ElsterUtilities;

namespace Valvavel.Components.ElsterControl20
{
    [ComVisible(true)]
    [Guid("5B0B195D-22B3-409A-91C1-FEA705DEBB88")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IElsterContainer20))]
    [ProgId("Valvavel.Components.ElsterTabContainer20")]
    public class ElsterTabContainer : UserControl, IElsterContainer20
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Set on the first Paint so that context help is registered only once, from the paint
        /// handler.
        /// </summary>
        private bool _painted;
        private string _appId;
        private string _dataPath;
        private Lannetra.Components.Elster.DataServer.IDataServer _dataServer;
        private ElsterController _controller;
        private bool _isLoading;
        /// <summary>
        /// Set when the update assistant fails and never reset, so the instance stays inactive for
        /// outbox shows, tab changes and OnLoad afterwards.
        /// </summary>
        private bool _isToClose;

        #region backwards compatibility COM

        public void ShowHistory()
        {
            Log.Debug("ShowHistory");
            Initialize();
            elsterTabControl.SelectedTab = tabPageHistory;

            // Without a controller nothing is loaded and the loading state is not entered, so no
            // toggle is left unbalanced.
            if (_controller != null)
            {
                ToggleLoadingState();
                // The continuation runs on the synchronization context captured here, so the call
                // must come from the UI thread. It runs whether the task succeeded or faulted, and
                // AfterLoading then ends the loading state.
                _controller.CreateViewModelsAsync(false)
                    .ContinueWith(t => SafelyCallUiThread(() => AfterLoading(t)),
                        TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        public void ShowOutbox()
        {
            if (_isToClose)
            {
                return;
            }

            Log.Debug("ShowOutbox");
            // The loading state is entered before Initialize, so the update dialog and the data
            // server setup run with the lists disabled; the else branch below leaves it again when
            // no controller exists.
            ToggleLoadingState();
            Initialize();
            elsterTabControl.SelectedTab = tabPageAusgangskorb;

            if (_controller != null)
            {
                _controller.CreateViewModelsAsync(true)
                    .ContinueWith(t => SafelyCallUiThread(() => AfterLoading(t)),
                        TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                ToggleLoadingState();
            }
        }

        public void SetDataPath(string dataPath)
        {
            Log.Debug(CultureInfo.InvariantCulture, "SetDataPath", dataPath);
            _dataPath = dataPath;
        }

        public void SetAppId(string appId)
        {
            Log.Debug(CultureInfo.InvariantCulture, "SetAppId", appId);
            _appId = appId;
        }

        public void PrintPreview(string szGuid, int parentWnd)
        {
            new CPrintPreview {AppId = _appId, DataPath = _dataPath}.PrintPreview(szGuid, (IntPtr) parentWnd);
        }

        #endregion backwards compatibility COM
        
        public ElsterTabContainer()
        {
            InitializeComponent();
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;

            // Only the first paint registers context help, and only for the page selected at that
            // moment.
            Paint += (sender, args) =>
            {
                if (_painted == false)
                {
                    if (elsterTabControl.SelectedTab == tabPageHistory)
                    {
                        historyControl.RegisterControl();
                    }
                    else
                    {
                        ausgangskorbControl.RegisterControl();
                    }
                    _painted = true;
                }
            };
        }

        /// <summary>
        /// Every call disposes any previous data server and creates a new server and controller,
        /// then hands both to the two list controls. If the assistant fails, the existing server
        /// and controller stay as they were.
        /// </summary>
        private void Initialize()
        {
            Log.Debug("Initialize");
            Lannetra.Components.ElsterUtilities.Options.IsUpdateDialogLocked = false;
            var updateAssistant = new ElsterDbUpdateAssistant { DataPath = _dataPath, AppId = _appId };
            if (!updateAssistant.StartElsterDbUpdate(new WindowHandles().GetMainProcessWindowHandle()))
            {
                _isToClose = true;
                return;
            }

            InfoIdMeasurementRecorder.Instance.ReloadStatistics();
            InfoIdMeasurementRecorder.Instance.StartLoadingTimeInitElsterDb();
            if (_dataServer != null)
            {
                _dataServer.Dispose();
                _dataServer = null;
            }
            _dataServer = GetDataServer(_dataPath, _appId);
            InfoIdMeasurementRecorder.Instance.StopLoadingTimeInitElsterDb();

            _controller = new ElsterController(_dataServer);

            historyControl.Initialize(_controller, _dataServer, _dataPath, _appId);
            ausgangskorbControl.Initialize(_controller, _dataServer, _dataPath, _appId);
            var taxMedium = ElsterControlItem.GetApplicationId(_appId);
            InfoIdMeasurementRecorder.Instance.EvaluateTaxCaseCounts(_dataServer, taxMedium);
        }

        /// <summary>
        /// Registers context help for both pages, unless the update assistant has failed.
        /// </summary>
        protected override void OnLoad(EventArgs eventArgs)
        {
            if (_isToClose)
            {
                return;
            }

            historyControl.RegisterControl();
            ausgangskorbControl.RegisterControl();
        }

        /// <summary>
        /// Nothing is released while the handle is only being recreated. Unlike the panel
        /// container, the controller and the list contents are not cleared here; only the data
        /// server is released.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs eventArgs)
        {
            Log.Debug("OnHandleDestroyed");
            base.OnHandleDestroyed(eventArgs);
            if (RecreatingHandle)
            {
                return;
            }

            if (_dataServer != null)
            {
                _dataServer.Dispose();
                _dataServer = null;
            }
            // Statistics are saved under the id derived from _appId, after the data server has
            // been closed.
            // Disposing is already set when the handle is destroyed by Dispose itself (Mono destroys it again from there).
            if (!Disposing)
            {
                base.Dispose();
            }
            var taxMedium = ElsterControlItem.GetApplicationId(_appId);
            InfoIdMeasurementRecorder.Instance.Save(taxMedium);
        }

        /// <summary>
        /// Ownership of the new server passes to the caller only after Initialize and
        /// CleanupElstamRecords succeed; on any exception the finally block disposes the half-built
        /// server.
        /// </summary>
        private static Lannetra.Components.Elster.DataServer.IDataServer GetDataServer(string dataPath, string appId)
        {
            // Initialize the magpie by pathname
            Lannetra.Components.Elster.DataServer.MagpieDataServer dataServerInstance = null;
            try
            {
                dataServerInstance = new Lannetra.Components.Elster.DataServer.MagpieDataServer();
                if (!string.IsNullOrEmpty(dataPath) && !string.IsNullOrEmpty(appId))
                {
                    Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations.ErrorCode errCode = default(Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations.ErrorCode);
                    string errText = null;
                    dataServerInstance.SetParam(Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations.ParamIdentifier.DataPath, dataPath, out errCode, out errText);
                    dataServerInstance.SetParam(Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations.ParamIdentifier.AppID, appId, out errCode, out errText);
                }
                dataServerInstance.Initialize();
                dataServerInstance.CleanupElstamRecords();

                var result = dataServerInstance;
                dataServerInstance = null;
                return result;
            }
            finally
            {
                if (dataServerInstance != null)
                {
                    dataServerInstance.Dispose();
                }
            }
        }

        /// <summary>
        /// When SelectedTab is the outbox page, the change is cancelled while history view models
        /// are still loading; otherwise it is cancelled while outbox view models are still loading.
        /// If the change is not cancelled, the handler enters the loading state and loads the list
        /// chosen by forOutbox.
        /// </summary>
        private void elsterTabControltab_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (_isToClose || _controller == null)
            {
                return;
            }

            var forOutbox = elsterTabControl.SelectedTab == tabPageAusgangskorb;
            var stillLoading = forOutbox
                ? _controller.ViewModelsForHistoryStillLoading
                : _controller.ViewModelsForOutboxStillLoading;
            if (stillLoading)
            {
                e.Cancel = true;
                return;
            }

            ToggleLoadingState();

            _controller.CreateViewModelsAsync(forOutbox)
                .ContinueWith(t => SafelyCallUiThread(() => AfterLoading(t)),
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void UpdatePageControl(bool forOutbox, ElsterDataSet dataSet)
        {
            // Pending window messages are processed before the data set is applied.
            Application.DoEvents();
            if (forOutbox)
            {
                ausgangskorbControl.UpdateDataSet(dataSet);
                ausgangskorbControl.EnableButtonDelete();
            }
            else
            {
                historyControl.UpdateDataSet(dataSet);
            }
        }

        /// <summary>
        /// Each call flips the state, so every call that enters loading must be matched by exactly
        /// one that leaves it, as AfterLoading does.
        /// </summary>
        private void ToggleLoadingState()
        {
            if (_isLoading)
            {
                historyControl.Enabled = true;
                ausgangskorbControl.Enabled = true;
                UseWaitCursor = false;
                Application.UseWaitCursor = false;
                _isLoading = false;
            }
            else
            {
                historyControl.Enabled = false;
                ausgangskorbControl.Enabled = false;
                UseWaitCursor = true;
                Application.UseWaitCursor = true;
                _isLoading = true;
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Item1 tells which list the result is for. A fault is logged and leaves that list
        /// unchanged, and the loading state ends in both cases.
        /// </summary>
        private void AfterLoading(System.Threading.Tasks.Task<Tuple<bool, ElsterDataSet>> task)
        {
            if (task.Exception == null)
            {
                var forOutbox = task.Result.Item1;
                var dataSet = task.Result.Item2;
                UpdatePageControl(forOutbox, dataSet);
            }
            else
            {
                Log.Error(task.Exception, "Valvavel.Components.ElsterControl20.ElsterTabContainer::AfterLoading");
            }
            ToggleLoadingState();
        }

        /// <summary>
        /// Reposts itself to the UI thread with BeginInvoke when needed and then runs the action
        /// there; the caller does not wait for it.
        /// </summary>
        private void SafelyCallUiThread(Action action)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => SafelyCallUiThread(action)));
            }
            else
            {
                action();
            }
        }

        private IContainer components;
        private TabControl elsterTabControl;
        private TabPage tabPageAusgangskorb;
        private TabPage tabPageHistory;
        private AusgangskorbControl ausgangskorbControl;
        private HistoryControl historyControl;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            elsterTabControl = new TabControl();
            tabPageAusgangskorb = new TabPage();
            ausgangskorbControl = new AusgangskorbControl();
            tabPageHistory = new TabPage();
            historyControl = new HistoryControl();
            elsterTabControl.SuspendLayout();
            tabPageAusgangskorb.SuspendLayout();
            tabPageHistory.SuspendLayout();
            SuspendLayout();
            // 
            // elsterTabControl
            // 
            elsterTabControl.Controls.Add(tabPageAusgangskorb);
            elsterTabControl.Controls.Add(tabPageHistory);
            elsterTabControl.Dock = DockStyle.Fill;
            elsterTabControl.Location = new System.Drawing.Point(0, 0);
            elsterTabControl.Margin = new Padding(0);
            elsterTabControl.Name = "elsterTabControl";
            elsterTabControl.SelectedIndex = 0;
            elsterTabControl.Size = new System.Drawing.Size(780, 610);
            elsterTabControl.TabIndex = 0;
            elsterTabControl.Selecting += elsterTabControltab_Selecting;
            // 
            // tabPageAusgangskorb
            // 
            tabPageAusgangskorb.Controls.Add(ausgangskorbControl);
            tabPageAusgangskorb.Location = new System.Drawing.Point(4, 22);
            tabPageAusgangskorb.Name = "tabPageAusgangskorb";
            tabPageAusgangskorb.Padding = new Padding(3);
            tabPageAusgangskorb.Size = new System.Drawing.Size(772, 584);
            tabPageAusgangskorb.TabIndex = 0;
            tabPageAusgangskorb.Text = "Offene Vorgänge";
            tabPageAusgangskorb.UseVisualStyleBackColor = true;
            // 
            // ausgangskorbControl
            // 
            ausgangskorbControl.Dock = DockStyle.Fill;
            ausgangskorbControl.Location = new System.Drawing.Point(3, 3);
            ausgangskorbControl.Margin = new Padding(5);
            ausgangskorbControl.Name = "ausgangskorbControl";
            ausgangskorbControl.Size = new System.Drawing.Size(766, 578);
            ausgangskorbControl.TabIndex = 0;
            // 
            // tabPageHistory
            // 
            tabPageHistory.Controls.Add(historyControl);
            tabPageHistory.Location = new System.Drawing.Point(4, 22);
            tabPageHistory.Name = "tabPageHistory";
            tabPageHistory.Padding = new Padding(3);
            tabPageHistory.Size = new System.Drawing.Size(712, 513);
            tabPageHistory.TabIndex = 1;
            tabPageHistory.Text = "Historie";
            tabPageHistory.UseVisualStyleBackColor = true;
            // 
            // historyControl
            // 
            historyControl.Dock = DockStyle.Fill;
            historyControl.Location = new System.Drawing.Point(3, 3);
            historyControl.Margin = new Padding(4);
            historyControl.Name = "historyControl";
            historyControl.Size = new System.Drawing.Size(718, 504);
            historyControl.TabIndex = 0;
            // 
            // ElsterTabContainer
            // 
            Controls.Add(elsterTabControl);
            Name = "ElsterTabContainer";
            Size = new System.Drawing.Size(780, 610);
            elsterTabControl.ResumeLayout(false);
            tabPageAusgangskorb.ResumeLayout(false);
            tabPageHistory.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
