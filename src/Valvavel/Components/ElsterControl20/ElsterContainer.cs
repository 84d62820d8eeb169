/*
 * Hosts a COM-visible Windows Forms control that shows either a history list or an outbox list of
 * Elster tax cases in one panel, switching which one is visible. ShowHistory and ShowOutbox first
 * run a database update assistant. ShowControl then loads the data server and controller once per
 * instance, builds the view models synchronously and passes the resulting data set to the matching
 * child control. SetDataPath and SetAppId should be called before the first show, because the data
 * server is created from those values only once. When the window handle is finally destroyed, the
 * data server is disposed, both lists are cleared and statistics are saved.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Lannetra.Components.Elster.DataProvider;
using Lannetra.Components.Elster.TransmissionInterfaces;
using VALVAVEL.Core.Diagnostics.LoggingV4;

namespace Valvavel.Components.ElsterControl20
{
    /// <summary>
    /// COM clients reach the control only through IElsterContainer20, because
    /// ClassInterfaceType.None suppresses an automatically generated class interface.
    /// </summary>
    [ComVisible(true)]
    [Guid("33180D82-BA25-438B-825E-41A89C634302")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IElsterContainer20))]
    [ProgId("Valvavel.Components.ElsterContainer20")]
    public class ElsterContainer : UserControl, IElsterContainer20
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        
        private string _appId;
        private string _dataPath;
        private Lannetra.Components.Elster.DataServer.IDataServer _dataServer;
        private ElsterController _controller;
        /// <summary>
        /// Records whether ToggleLoadingState has disabled the child controls; every call that
        /// enters loading must be matched by one that leaves it, or the lists stay disabled.
        /// </summary>
        private bool _isLoading;
        /// <summary>
        /// Set once LoadDataFromDb has run, so later shows reuse the same data server and
        /// controller.
        /// </summary>
        private bool _dbLoaded;
        /// <summary>
        /// Cleared after the first notification or hint is shown, so the LSTB state message appears
        /// at most once per instance.
        /// </summary>
        private bool _showLstbStateErrorMessage = true;

        public void ShowHistory()
        {
            // The lock is reset before each show so the update assistant may show its dialog; if
            // the assistant reports failure, nothing is shown and no data is loaded.
            Lannetra.Components.ElsterUtilities.Options.IsUpdateDialogLocked = false;
            var updateAssistant = new Lannetra.Components.Elster.DbUpdate.Assistant.ElsterDbUpdateAssistant { DataPath = _dataPath };
            if (!updateAssistant.StartElsterDbUpdate(new Lannetra.Components.ElsterUtilities.WindowHandles().GetMainProcessWindowHandle()))
            {
                return;
            }
            
            Log.Debug("ShowHistory");
            ShowControl(true);

            // The check needs _dataServer, which LoadDataFromDb sets during ShowControl; the
            // checker belongs to the history list even when the outbox is shown.
            if (_showLstbStateErrorMessage && _dataServer != null)
            {
                if (historyControl.EcObject.LstbStateChecker.CheckTaxCases() || historyControl.EcObject.LstbStateChecker.NeedToShowNotification)
                {
                    historyControl.EcObject.LstbStateChecker.ShowNotification(Handle, false);
                    _showLstbStateErrorMessage = false;
                }
            }
        }

        public void ShowOutbox()
        {
            Lannetra.Components.ElsterUtilities.Options.IsUpdateDialogLocked = false;
            var updateAssistant = new Lannetra.Components.Elster.DbUpdate.Assistant.ElsterDbUpdateAssistant { DataPath = _dataPath };
            if (!updateAssistant.StartElsterDbUpdate(new Lannetra.Components.ElsterUtilities.WindowHandles().GetMainProcessWindowHandle()))
            {
                return;
            }

            Log.Debug("ShowOutbox");
            ShowControl(false);

            if (_showLstbStateErrorMessage && _dataServer != null)
            {
                if (historyControl.EcObject.LstbStateChecker.CheckTaxCases() || historyControl.EcObject.LstbStateChecker.NeedToShowNotification)
                {
                    historyControl.EcObject.LstbStateChecker.ShowNotification(Handle, false);
                    _showLstbStateErrorMessage = false;
                }
                else if (historyControl.EcObject.LstbStateChecker.NeedToShowMessage)
                {
                    ausgangskorbControl.ShowLstbErrorStateHinweis();
                    _showLstbStateErrorMessage = false;
                }
            }
        }

        public void SetDataPath(string dataPath)
        {
            Log.Debug(CultureInfo.InvariantCulture, "SetDataPath {0}", dataPath);
            _dataPath = dataPath;
        }

        public void SetAppId(string appId)
        {
            Log.Debug(CultureInfo.InvariantCulture, "SetAppId {0}", appId);
            _appId = appId;
        }

        public void PrintPreview(string xmlData, int parentWnd)
        {
            new CPrintPreview { AppId = _appId, DataPath = _dataPath }.PrintPreviewLstB(xmlData, (IntPtr)parentWnd);
        }

        #region backwards compatibility COM

        /// <summary>
        /// Both child controls share one panel, and exactly one is made visible. The loading state
        /// is switched on before loading and off again in OnShowControlAfterLoading, or in the
        /// catch block if loading the database throws, so the toggle stays balanced.
        /// </summary>
        private void ShowControl(bool showHistory)
        {
            if (showHistory)
            {
                ausgangskorbControl.Visible = false;
                historyControl.Visible = true;
                Dock = DockStyle.Fill;
            }
            else
            {
                historyControl.Visible = false;
                ausgangskorbControl.Visible = true;
                Dock = DockStyle.Fill;
            }

            ToggleLoadingState();
            InfoIdMeasurementRecorder.Instance.ReloadStatistics();

            try
            {
                LoadDataFromDb();
            }
            catch
            {
                ToggleLoadingState();
                throw;
            }

            // Passing !showHistory requests outbox view models when the outbox is shown; Wait
            // blocks the UI thread until the view models are built or the task faults.
            var task = _controller.CreateViewModelsAsync(!showHistory);
            try
            {
                task.Wait();
            }
            catch (AggregateException)
            {
                // The failure is read from task.Exception and logged below.
            }
            OnShowControlAfterLoading(task);
        }

        /// <summary>
        /// The body runs only once per instance. Order matters: the data server must exist before
        /// old tax cases are cleaned, and before the controller and both child controls are
        /// initialized with that same server and controller.
        /// </summary>
        private void LoadDataFromDb()
        {
            if (_dbLoaded)
            {
                return;
            }

            InfoIdMeasurementRecorder.Instance.StartLoadingTimeInitElsterDb();
            _dataServer = GetDataServer(_dataPath, _appId);
            InfoIdMeasurementRecorder.Instance.StopLoadingTimeInitElsterDb();

            _dataServer.CleanOldTaxCases(_appId);
                
            _controller = new ElsterController(_dataServer);
            historyControl.Initialize(_controller, _dataServer, _dataPath, _appId);
            ausgangskorbControl.Initialize(_controller, _dataServer, _dataPath, _appId);
            var taxMedium = ElsterControlItem.GetApplicationId(_appId);
            InfoIdMeasurementRecorder.Instance.EvaluateTaxCaseCounts(_dataServer, taxMedium);
                
            _dbLoaded = true;
        }

        /// <summary>
        /// Item1 of the result tells which list the data set belongs to. On a faulted task the
        /// error is only logged, and the lists keep their previous data. The final toggle ends the
        /// loading state started in ShowControl.
        /// </summary>
        private void OnShowControlAfterLoading(System.Threading.Tasks.Task<Tuple<bool, ElsterDataSet>> task)
        {
            if (task.Exception == null)
            {
                var forOutbox = task.Result.Item1;
                var dataSet = task.Result.Item2;

                UpdatePageControl(forOutbox, dataSet);
            }
            else
            {
                Log.Error(task.Exception, "Valvavel.Components.ElsterControl20.ElsterContainer::OnShowControlAfterLoading");
            }

            ToggleLoadingState();
        }
        
        #endregion backwards compatibility COM
        
        public ElsterContainer()
        {
            InitializeComponent();
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
        }

        private void UpdatePageControl(bool forOutbox, ElsterDataSet dataSet)
        {
            // Pending window messages are processed before the data set is applied to a list.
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
        /// Each call flips between two states: the first call disables both lists and shows the
        /// wait cursor, and the next call re-enables them. Application.DoEvents lets the cursor and
        /// the enabled state repaint at once.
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
        
        protected override void OnHandleDestroyed(EventArgs eventArgs)
        {
            Log.Debug("OnHandleDestroyed");
            base.OnHandleDestroyed(eventArgs);
            // A handle that is recreated, for example after a style change, leaves the control
            // alive, so nothing is released in that case.
            if (RecreatingHandle)
            {
                return;
            }

            if (_dataServer != null)
            {
                _dataServer.Dispose();
                _dataServer = null;
            }
            if (_controller != null)
            {
                _controller.Clear();
            }
            if (historyControl != null)
            {
                historyControl.EcObject.Clear();
            }
            if (ausgangskorbControl != null)
            {
                ausgangskorbControl.EcObject.Clear();
            }
            // Disposing is already set when the handle is destroyed by Dispose itself (Mono destroys it again from there).
            if (!Disposing)
            {
                base.Dispose();
            }
            // Statistics are saved after the data server has been closed, keyed by the id derived
            // from _appId.
            var taxMedium = ElsterControlItem.GetApplicationId(_appId);
            InfoIdMeasurementRecorder.Instance.Save(taxMedium);
        }

        /// <summary>
        /// Ownership of the new server passes to the caller only after Initialize and
        /// CleanupElstamRecords succeed. Setting the local variable to null before returning keeps
        /// the finally block from disposing it, while any exception disposes the half-built server.
        /// </summary>
        private static Lannetra.Components.Elster.DataServer.IDataServer GetDataServer(string dataPath, string appId)
        {
            // Initialize the magpie by pathname
            Lannetra.Components.Elster.DataServer.MagpieDataServer dataServerInstance = null;
            try
            {
                dataServerInstance = new Lannetra.Components.Elster.DataServer.MagpieDataServer();
                // Path and app id are passed to the server only when both are non-empty; otherwise
                // Initialize runs without these parameters.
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
        /// Posts the action to the UI thread with BeginInvoke when called from another thread; the
        /// reposted call checks InvokeRequired again and then runs the action. The caller does not
        /// wait for it.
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
        private HistoryControl historyControl;
        private AusgangskorbControl ausgangskorbControl;
        private Panel panel1;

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
            historyControl = new HistoryControl();
            ausgangskorbControl = new AusgangskorbControl();
            panel1 = new Panel();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // historyControl
            // 
            historyControl.Dock = DockStyle.Fill;
            historyControl.Location = new System.Drawing.Point(0, 0);
            historyControl.Name = "historyControl";
            historyControl.Size = new System.Drawing.Size(780, 610);
            historyControl.TabIndex = 1;
            // 
            // ausgangskorbControl
            // 
            ausgangskorbControl.Dock = DockStyle.Fill;
            ausgangskorbControl.Location = new System.Drawing.Point(0, 0);
            ausgangskorbControl.Margin = new Padding(2);
            ausgangskorbControl.Name = "ausgangskorbControl";
            ausgangskorbControl.Size = new System.Drawing.Size(780, 610);
            ausgangskorbControl.TabIndex = 2;
            ausgangskorbControl.Visible = false;
            // 
            // panel1
            // 
            panel1.Controls.Add(historyControl);
            panel1.Controls.Add(ausgangskorbControl);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Margin = new Padding(0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(780, 610);
            panel1.TabIndex = 0;
            // 
            // ElsterContainer
            // 
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(panel1);
            Name = "ElsterContainer";
            Size = new System.Drawing.Size(780, 610);
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
