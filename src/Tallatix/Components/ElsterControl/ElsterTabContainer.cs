/*
 * A COM-visible WinForms user control that shows ELSTER tax cases on an outbox tab and a history
 * tab, under a header whose close button asks the host to close. The constructor first runs a
 * database update assistant; if that returns false it marks the control for closing and builds no
 * UI, and OnLoad and the public Show methods then only return or raise CloseClick. OnLoad creates
 * one data server and shares it with an ElsterController and both page controls. View models are
 * built asynchronously, and each continuation returns to the UI thread to fill the page named in
 * the task result. Rights, active companies and control-id requests go to the host through the COM
 * events.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Valvavel.Components.ElsterControl20;
using Tallatix.Common.UI.ViewHeader;
using Tallatix.UI;
using VALVAVEL.Core.Diagnostics.LoggingV4;
using Lannetra.Components.Elster.DataServer;
using System.ComponentModel;
using Lannetra.Components.ElsterUtilities;
using System.Xml;
using Lannetra.Components.Elster.DbDeclarations;
using System.Drawing;
using Lannetra.Components.Elster.DbUpdate.Assistant;
using Lannetra.Components.Elster.DbUtilities;
using System.Threading.Tasks;
using Lannetra.Components.Elster.TransmissionInterfaces;
using ApplicationId = Lannetra.Components.Elster.TransmissionInterfaces.ApplicationId;


namespace Tallatix.Components.ElsterControl
{
    /// <summary>
    /// Fixed class GUID and ProgId, no generated class interface, IElsterTabContainer as default
    /// interface, and IElsterControlEvents as event source so a COM host can sink the public
    /// events.
    /// </summary>
    [ComVisible(true)]
    [Guid("717A091C-AA43-4ea9-B29B-4BB6DB6E738F")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IElsterControlEvents))]
    [ProgId("Tallatix.Components.ElsterControl")]
    [ComDefaultInterface(typeof(IElsterTabContainer))]
    public class ElsterTabContainer : UserControl, IElsterTabContainer
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Created in OnLoad and disposed and nulled in OnHandleDestroyed, so it is null before
        /// load, after teardown, and whenever the constructor returned early.
        /// </summary>
        private IDataServer _dataServer;
        /// <summary>
        /// Guards the Paint handler so help and news are requested on the first paint only.
        /// </summary>
        private bool _painted;
        private ElsterController _controller;
        /// <summary>
        /// Busy state flipped by ToggleLoadingState; true while both pages are disabled and the
        /// wait cursor shows.
        /// </summary>
        private bool _isLoading;
        /// <summary>
        /// Set when the database update returned false; InitializeComponent then never ran and all
        /// designer fields stay null, so methods that read this flag must return before touching
        /// them.
        /// </summary>
        private bool _isToClose;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl elsterTabControl;
        private System.Windows.Forms.TabPage tabPageAusgangskorb;
        private System.Windows.Forms.TabPage tabPageHistory;
        private AusgangskorbControl ausgangskorbControl;
        private HistoryControl historyControl;
        private Tallatix.Common.UI.ViewHeader.ViewHeaderControl40 viewHeaderControl1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;

        /// <summary>
        /// Each raiser below checks for a subscriber first, so with no host handler these calls do
        /// nothing.
        /// </summary>
        public event OnCloseClickHandler CloseClick;
        public event OnPrintHandler PrintEngine;
        public event OnElsterRightsHandler ElsterRights;
        public event OnSetActiveControlIdHandler SetActiveControlId;
        public event OnActiveCompanyHandler ActiveCompanies;

        #region lifeCycle
        public ElsterTabContainer()
        {
            // Runs before any UI is built, so a false result leaves an empty control.
            if (!PerformElsterDbUpdate())
            {
                _isToClose = true;
                // stop constructing if Update is in progress or if Update was cancelled by User.
                return;
            }
            
            InitializeComponent();
            InitializeTabControls();

            // Hartcodierter Rahmen um Schaltflächen nach Umstellung auf 120 DPI
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            // Only the left and right panel margins come from the shared UI measures; top and
            // bottom keep the designer values.
            ManagedUISettings lxUISettings = new Tallatix.UI.ManagedUISettings();
            this.panel1.Margin = new Padding(lxUISettings.GetMeasure(LxMeasure.Measure__X04__Small), panel1.Margin.Top, lxUISettings.GetMeasure(LxMeasure.Measure__X03__Small), panel1.Margin.Bottom);
            this.viewHeaderControl1.SetLook2009();

            // Der Tabinhalt soll zuerst seinen Inhalt holen
            Paint += (e, m) =>
            {
                // Asks whichever page is selected at first paint, then sets the flag so later
                // repaints skip this.
                if (!_painted)
                {
                    if (elsterTabControl.SelectedTab == tabPageHistory)
                    {
                        historyControl.ShowHelpAndNews();
                    }
                    else
                    {
                        ausgangskorbControl.ShowHelpAndNews();
                    }
                    _painted = true;
                }
            };
        }

        protected override void OnLoad(EventArgs eventArgs)
        {
            // Returns before base.OnLoad, so on an aborted construction the Load event is not
            // raised either.
            if (_isToClose)
            {
                return;
            }
            Log.Debug("OnLoad");
            base.OnLoad(eventArgs); // raises the load event
            InfoIdMeasurementRecorder.Instance.StartLoadingTimeInitElsterDb();
            _dataServer = GetDataServer();
            InfoIdMeasurementRecorder.Instance.StopLoadingTimeInitElsterDb();
            // First half of a pair: pages are disabled here and re-enabled by the second toggle in
            // OnLoadAfterDataLoading.
            ToggleLoadingState();
            _dataServer.CleanOldTaxCases("");
            // The controller and both page controls share this one data server instance.
            _controller = new ElsterController(_dataServer);
            historyControl.Initialize(this, _controller, _dataServer);
            ausgangskorbControl.Initialize(this, _controller, _dataServer);
            // The bool picks outbox or history view models and comes back as Result.Item1; the
            // continuation is scheduled on the UI context, and SafelyCallUiThread marshals again
            // if it still runs elsewhere.
            _controller.CreateViewModelsAsync(elsterTabControl.SelectedTab == tabPageAusgangskorb).ContinueWith(
                t =>
                {
                    SafelyCallUiThread(() => OnLoadAfterDataLoading(t));
                }, TaskScheduler.FromCurrentSynchronizationContext()
            );
        }

        private void OnLoadAfterDataLoading(Task<Tuple<bool, ElsterDataSet>> task)
        {
            // Result is read only when there is no exception, because reading Result on a faulted
            // task would throw.
            if (task.Exception == null)
            {
                var isForOutbox = task.Result.Item1;
                var dataSet = task.Result.Item2;
                UpdatePageControl(isForOutbox, dataSet);
                InfoIdMeasurementRecorder.Instance.EvaluateTaxCaseCounts(_dataServer, default(ApplicationId));
            }
            else
            {
                Log.Error(task.Exception, "Tallatix.Components.ElsterControl.ElsterTabContainer::OnLoadAfterDataLoading");
            }

            // A pending notification is shown on this window and forces the outbox; otherwise the
            // error hint appears only if the outbox is already selected.
            if (EcObject.LstbStateChecker.CheckTaxCases() || EcObject.LstbStateChecker.NeedToShowNotification)
            {
                EcObject.LstbStateChecker.ShowNotification(this.Handle, false);
                elsterTabControl.SelectTab(tabPageAusgangskorb);
            }
            else if (EcObject.LstbStateChecker.NeedToShowMessage && elsterTabControl.SelectedTab == tabPageAusgangskorb)
            {
                ausgangskorbControl.ShowLstbErrorStateHinweis();
            }
            ShowEngel();
            // Runs on success and failure alike, so the control always leaves the busy state.
            ToggleLoadingState();
        }


        /// <summary>
        /// The whole control is disposed when its handle is destroyed, unless the handle is only
        /// being recreated.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs eventArgs)
        {
            Log.Info("OnHandleDestroyed");
            base.OnHandleDestroyed(eventArgs); // raises the HandleDestroyed event
            // A handle that is only being recreated keeps the data server and the control alive.
            if (RecreatingHandle)
            {
                return;
            }

            // _dataServer to remove Reference from remote Instance
            if (_dataServer != null)
            {
                _dataServer.Dispose();
                _dataServer = null;
            }
            // Disposing is already set when the handle is destroyed by Dispose itself (Mono destroys it again from there).
            if (!Disposing)
            {
                // base.Dispose() ends up in the Dispose(bool) override below, which releases the
                // designer components.
                base.Dispose();
            }
            InfoIdMeasurementRecorder.Instance.Save(default(ApplicationId));
        }

        /// <summary>
        /// The local is nulled once ownership passes to dataServer, so the finally disposes the
        /// server only when Initialize or CleanupElstamRecords threw; the exception still
        /// propagates to OnLoad.
        /// </summary>
        private static IDataServer GetDataServer()
        {
            IDataServer dataServer = null;
            MagpieDataServer magpieDataServer = null;
            try
            {
                magpieDataServer = new MagpieDataServer();
                magpieDataServer.Initialize();
                magpieDataServer.CleanupElstamRecords();
                dataServer = magpieDataServer;
                magpieDataServer = null;
            }
            finally
            {
                if (magpieDataServer != null)
                {
                    magpieDataServer.Dispose();
                }
            }

            return dataServer;
        }
        #endregion

        #region properties
        /// <summary>
        /// Reachable only after InitializeComponent ran; ShowHistory and ShowOutbox check
        /// _isToClose before using it.
        /// </summary>
        public ElsterControl EcObject { get { return this.historyControl.ecObject; } }
        #endregion

        #region private methods

        private void InitializeTabControls()
        {
            // The outbox is the start page, which is why OnLoad's first load asks for outbox
            // models.
            this.elsterTabControl.SelectedTab = this.tabPageAusgangskorb;
        }

        #endregion
        #region private methods - EventHandler

        private void elsterTabControltab_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // The outcome decides both the control id reported to the host and which view models
            // the controller builds.
            bool forOutbox = elsterTabControl.SelectedTab == tabPageAusgangskorb;
            if (forOutbox)
            {
                if (SetActiveControlId != null)
                    SetActiveControlId(131175);
            }
            else
            {
                if (SetActiveControlId != null)
                    SetActiveControlId(131176);
            }

            // With forOutbox true the history models are checked, otherwise the outbox models;
            // while they still load, the tab change is cancelled and no second load starts.
            bool stillLoading = forOutbox ? _controller.ViewModelsForHistoryStillLoading : _controller.ViewModelsForOutboxStillLoading;
            if (stillLoading)
            {
                e.Cancel = true;
                return;
            }

            // Paired with the toggle in OnTabSelectingAfterDataLoading, which runs whether or not
            // the load failed.
            ToggleLoadingState();
            _controller.CreateViewModelsAsync(forOutbox).ContinueWith(
                t =>
                {
                    SafelyCallUiThread(() => OnTabSelectingAfterDataLoading(t));
                }, TaskScheduler.FromCurrentSynchronizationContext()
            );
        }

        private void OnTabSelectingAfterDataLoading(Task<Tuple<bool, ElsterDataSet>> task)
        {
            if (task.Exception == null)
            {
                var isForOutbox = task.Result.Item1;
                var dataSet = task.Result.Item2;
                UpdatePageControl(isForOutbox, dataSet);
            }
            else
            {
                Log.Error(task.Exception, "Tallatix.Components.ElsterControl.ElsterTabContainer::OnTabSelectingAfterDataLoading");
            }
            ToggleLoadingState();
        }

        private void UpdatePageControl(bool forOutbox, ElsterDataSet dataSet)
        {
            // Processes pending window messages before the page receives the new data set.
            Application.DoEvents();
            if (forOutbox)
            {
                ausgangskorbControl.UpdateData(dataSet);
                // After the outbox data is refreshed, the delete button is enabled again.
                ausgangskorbControl.EnableButtonDelete();
            }
            else
            {
                historyControl.UpdateData(dataSet);
            }
        }

        private void ShowEngel()
        {
            // Callable from any thread; off the UI thread it posts itself with BeginInvoke and
            // returns at once.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(ShowEngel));
            }
            else
            {
                historyControl.ShowEngel();
                ausgangskorbControl.ShowEngel();
            }
        }

        private void viewHeaderControl1_Clicked(Object sender, ViewHeaderEventArgs e)
        {
            long counter;
            _dataServer.GetTaxDataCount(out counter);
            // With more than 3800 tax data rows, for example 3801, the history year filter is
            // reset before closing; at exactly 3800 it is not.
            if (counter > 3800L)
            {
                historyControl.ResetYearFilter();
            }
            CloseControl();
        }

        public void CloseControl()
        {
            if (this.CloseClick != null)
            {
                this.CloseClick();
            }
        }

        #endregion
        #region elster und nova right handling

        public bool GetElsterRights(string rightsRequest)
        {
            // The request is normalised first; with no subscriber the answer stays false.
            ReassignNewTaxTypesForRightRequest(ref rightsRequest);
            var bRes = false;
            if (this.ElsterRights != null)
            {
                this.ElsterRights(rightsRequest, ref bRes);
            }
            return bRes;
        }

        private string GetActiveCompanies()
        {
            // Returns the host's answer, or an empty string when nobody subscribed or the handler
            // threw, which is logged as a warning.
            var sRet = string.Empty;
            if (this.ActiveCompanies != null)
            {
                try
                {
                    this.ActiveCompanies(ref sRet, 1, Helper.GetTallatixProProgPath());
                }
                catch (Exception ex)
                {
                    Log.Warn(ex, string.Format("Exception in ElsterTabContainer::ActiveCompanies: {0}", ex.Message));
                    return string.Empty;
                }
            }
            return sRet;
        }

        /// <summary>
        /// Maps tax types that share their rights with a base tax type onto that base type
        /// before the rights request is passed on.
        /// </summary>
        /// <param name="rightsRequest"></param>
        private static void ReassignNewTaxTypesForRightRequest(ref string rightsRequest)
        {
            // Any XML or parse failure is logged and leaves rightsRequest unchanged; a missing
            // node, empty text or non-numeric text also returns it unchanged.
            try
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(rightsRequest);
                var rightsRequestNode = xmlDoc.SelectSingleNode("RightsRequest");
                if (rightsRequestNode == null)
                    return;

                var taxTypeNode = rightsRequestNode.SelectSingleNode("TaxType");
                if (taxTypeNode == null)
                    return;
                var sTaxType = taxTypeNode.InnerText;
                if (string.IsNullOrEmpty(sTaxType))
                    return;
                int nTaxType;
                if (!int.TryParse(sTaxType, out nTaxType))
                    return;

                // Enum.ToObject accepts numbers the enum does not define; such values match no
                // case and are written back as they are.
                var taxType = (ElsterDbDeclarations.TaxType)Enum.ToObject(typeof(ElsterDbDeclarations.TaxType), nTaxType);
                switch (taxType)
                {
                    case ElsterDbDeclarations.TaxType.TAXTYPE__VORANMELDUNG__SONDERABSCHLUSS:
                    case ElsterDbDeclarations.TaxType.TAXTYPE__VORANMELDUNG__DAUERFRISTVERLAENGERUNG:
                    case ElsterDbDeclarations.TaxType.TAXTYPE__VORANMELDUNG__SONDERABSCHLUSSS:
                    case ElsterDbDeclarations.TaxType.TAXTYPE__VORAUSZAHLUNG_ANMELDUNG:
                    {
                        taxType = ElsterDbDeclarations.TaxType.TAXTYPE__VORANMELDUNG__NORMAL;
                        break;
                    }
                    case ElsterDbDeclarations.TaxType.TAXTYPE__ZUSAMMENFASSENDE_MELDUNG__NORMAL:
                    case ElsterDbDeclarations.TaxType.TAXTYPE__ZUSAMMENFASSENDE_MELDUNG__KORREKTUR:
                    case ElsterDbDeclarations.TaxType.TAXTYPE__ZUSAMMENFASSENDE_MELDUNG__KORREKTUR_FUER_VORHERGEHENDE_JAHRE:
                    case ElsterDbDeclarations.TaxType.TAXTYPE__ZUSAMMENFASSENDE_MELDUNG__VERGUETUNG_VON_VORSTEUERBETRAEGEN:
                    {
                        taxType = ElsterDbDeclarations.TaxType.TAXTYPE__ZUSAMMENFASSENDE_MELDUNG__SONDERFAELLE;
                        break;
                    }
                }

                // Written back even when unchanged, so once parsing succeeds the caller receives
                // the re-serialised document.
                sTaxType = ((int)taxType).ToString();
                taxTypeNode.InnerText = sTaxType;

                // Example: a TaxType holding the VORAUSZAHLUNG_ANMELDUNG number leaves with the
                // VORANMELDUNG__NORMAL number; only that element changes.
                rightsRequest = xmlDoc.InnerXml;
            }
            catch (Exception ex)
            {
                Log.Warn(ex, "Exception in ElsterTabContainer::ReassignNewTaxTypesForRightRequest");
            }
        }
        #endregion
        #region elsterControl methods

        public void ShowHistory()
        {
            // After an aborted construction the host is only asked to close.
            if (_isToClose)
            {
                CloseControl();
                return;
            }

            if (EcObject.LstbStateChecker.CheckTaxCases() || EcObject.LstbStateChecker.NeedToShowNotification)
            {
                EcObject.LstbStateChecker.ShowNotification(this.Handle, false);
            }
            // Selecting a different tab raises Selecting, which starts the reload for that page.
            this.elsterTabControl.SelectTab(this.tabPageHistory);
        }

        public void ShowOutbox()
        {
            if (_isToClose)
            {
                CloseControl();
                return;
            }

            // Same three-way choice as after loading, except that with nothing to report the
            // outbox is selected anyway.
            if (EcObject.LstbStateChecker.CheckTaxCases() || EcObject.LstbStateChecker.NeedToShowNotification)
            {
                EcObject.LstbStateChecker.ShowNotification(this.Handle, false);
                elsterTabControl.SelectTab(tabPageAusgangskorb);
            }
            else if (EcObject.LstbStateChecker.NeedToShowMessage && elsterTabControl.SelectedTab == tabPageAusgangskorb)
            {
                ausgangskorbControl.ShowLstbErrorStateHinweis();
            }
            else
            {
                elsterTabControl.SelectTab(tabPageAusgangskorb);
            }

            // The delete button is enabled whenever the outbox ends up selected, whichever branch
            // ran.
            if (elsterTabControl.SelectedTab == tabPageAusgangskorb)
            {
                ausgangskorbControl.EnableButtonDelete();
            }
        }

        #endregion

        #region Helper
        private void SafelyCallUiThread(Action action)
        {
            // Re-enters itself through BeginInvoke instead of calling action directly, so the
            // InvokeRequired check repeats on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => SafelyCallUiThread(action)));
            }
            else
            {
                action();
            }
        }

        private bool PerformElsterDbUpdate()
        {
            // Unlocks the update dialog, then runs the assistant on the ELSTER database path with
            // the main process window as owner.
            Options.IsUpdateDialogLocked = false;
            var assistant = new ElsterDbUpdateAssistant
            {
                DataPath = ElsterDatabasePath.ValidElsterDatabasePath()
            };

            return assistant.StartElsterDbUpdate(new WindowHandles().GetMainProcessWindowHandle());
        }

        /// <summary>
        /// A toggle, not a setter: calls must come in pairs, because an unpaired call leaves the
        /// pages disabled or enabled during a load.
        /// </summary>
        private void ToggleLoadingState()
        {
            if (_isLoading)
            {
                historyControl.Enabled = true;
                ausgangskorbControl.Enabled = true;
                this.UseWaitCursor = false;
                // Switches on the wait cursor for the whole application, not only for this
                // control.
                Application.UseWaitCursor = false;
                _isLoading = false;
            }
            else
            {
                historyControl.Enabled = false;
                ausgangskorbControl.Enabled = false;
                this.UseWaitCursor = true;
                Application.UseWaitCursor = true;
                _isLoading = true;
            }
            // Pumps messages so the new enabled state and cursor appear before the long work
            // starts.
            Application.DoEvents();
        }

        private enum ElsterInterfacesProgramId
        {
            LogeStd,
            LogePro,
            BuhaStd,
            BuhaPro,
            Bueroeasy,
            Quickbooks,
            Finanzmanager,
            NotDefined
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // components is only disposed on an explicit dispose; base.Dispose(disposing) then
            // disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    
    /// <summary>
    /// Designer layout: a header row and a grey panel in a table, the panel holding the tab control
    /// with the outbox page and the history page; it also wires the Selecting and header Clicked
    /// handlers.
    /// </summary>
    private void InitializeComponent() {
            this.elsterTabControl = new System.Windows.Forms.TabControl();
            this.tabPageAusgangskorb = new System.Windows.Forms.TabPage();
            this.tabPageHistory = new System.Windows.Forms.TabPage();
            this.viewHeaderControl1 = new Tallatix.Common.UI.ViewHeader.ViewHeaderControl40();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ausgangskorbControl = new Tallatix.Components.ElsterControl.AusgangskorbControl();
            this.historyControl = new Tallatix.Components.ElsterControl.HistoryControl();
            this.elsterTabControl.SuspendLayout();
            this.tabPageAusgangskorb.SuspendLayout();
            this.tabPageHistory.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // elsterTabControl
            // 
            this.elsterTabControl.Controls.Add(this.tabPageAusgangskorb);
            this.elsterTabControl.Controls.Add(this.tabPageHistory);
            this.elsterTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elsterTabControl.Location = new System.Drawing.Point(0, 0);
            this.elsterTabControl.Margin = new System.Windows.Forms.Padding(0);
            this.elsterTabControl.Name = "elsterTabControl";
            this.elsterTabControl.SelectedIndex = 0;
            this.elsterTabControl.Size = new System.Drawing.Size(720, 539);
            this.elsterTabControl.TabIndex = 0;
            this.elsterTabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.elsterTabControltab_Selecting);
            // 
            // tabPageAusgangskorb
            // 
            this.tabPageAusgangskorb.Controls.Add(this.ausgangskorbControl);
            this.tabPageAusgangskorb.Location = new System.Drawing.Point(4, 25);
            this.tabPageAusgangskorb.Name = "tabPageAusgangskorb";
            this.tabPageAusgangskorb.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAusgangskorb.Size = new System.Drawing.Size(712, 510);
            this.tabPageAusgangskorb.TabIndex = 0;
            this.tabPageAusgangskorb.Text = "Ausgangskorb";
            this.tabPageAusgangskorb.UseVisualStyleBackColor = true;
            // 
            // tabPageHistory
            // 
            this.tabPageHistory.Controls.Add(this.historyControl);
            this.tabPageHistory.Location = new System.Drawing.Point(4, 25);
            this.tabPageHistory.Name = "tabPageHistory";
            this.tabPageHistory.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageHistory.Size = new System.Drawing.Size(724, 510);
            this.tabPageHistory.TabIndex = 1;
            this.tabPageHistory.Text = "Historie";
            this.tabPageHistory.UseVisualStyleBackColor = true;
            // 
            // viewHeaderControl1
            // 
            ManagedUISettings lxUISettings = new Tallatix.UI.ManagedUISettings();
            this.viewHeaderControl1.BackColor = lxUISettings.GetColor(LxColor.Back__Transparent_Button);
            this.viewHeaderControl1.CustomText = "Custom";
            this.viewHeaderControl1.DetailText = "detail";
            this.viewHeaderControl1.DialogColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.viewHeaderControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewHeaderControl1.EllipsisPosition = Tallatix.Common.UI.ViewHeader.EllipsisPositions.RightEllipsis;
            this.viewHeaderControl1.ForeColorDropDown = System.Drawing.Color.FromArgb(((int)(((byte)(139)))), ((int)(((byte)(162)))), ((int)(((byte)(189)))));
            this.viewHeaderControl1.Location = new System.Drawing.Point(0, 0);
            this.viewHeaderControl1.MainText = "ELSTER Zentrale";
            this.viewHeaderControl1.Margin = new System.Windows.Forms.Padding(0);
            this.viewHeaderControl1.MonthText = "Month";
            this.viewHeaderControl1.Name = "viewHeaderControl1";
            this.viewHeaderControl1.SelectedCustom = -1;
            this.viewHeaderControl1.SelectedMonth = -1;
            this.viewHeaderControl1.SelectedTimeMode = -1;
            this.viewHeaderControl1.SelectedYear = -1;
            this.viewHeaderControl1.Size = new System.Drawing.Size(780, 51);
            this.viewHeaderControl1.TabIndex = 1;
            this.viewHeaderControl1.TimeModeText = "TimeMode";
            this.viewHeaderControl1.UseCloseButton = true;
            this.viewHeaderControl1.UseCustomButton = false;
            this.viewHeaderControl1.UseDetailText = false;
            this.viewHeaderControl1.UseMonthButton = false;
            this.viewHeaderControl1.UseTimeModeButton = false;
            this.viewHeaderControl1.UseYearButton = false;
            this.viewHeaderControl1.YearText = "Year";
            this.viewHeaderControl1.Clicked += new System.EventHandler<Tallatix.Common.UI.ViewHeader.ViewHeaderEventArgs>(this.viewHeaderControl1_Clicked);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.viewHeaderControl1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8.360656F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 91.63934F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(780, 610);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.panel1.Controls.Add(this.elsterTabControl);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(40, 51);
            this.panel1.Margin = new System.Windows.Forms.Padding(40, 0, 20, 20);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(720, 539);
            this.panel1.TabIndex = 2;
            // 
            // ausgangskorbControl
            // 
            this.ausgangskorbControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ausgangskorbControl.Location = new System.Drawing.Point(3, 3);
            this.ausgangskorbControl.Margin = new System.Windows.Forms.Padding(5);
            this.ausgangskorbControl.Name = "ausgangskorbControl";
            this.ausgangskorbControl.Size = new System.Drawing.Size(706, 504);
            this.ausgangskorbControl.TabIndex = 0;
            // 
            // historyControl
            // 
            this.historyControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.historyControl.Location = new System.Drawing.Point(3, 3);
            this.historyControl.Margin = new System.Windows.Forms.Padding(4);
            this.historyControl.Name = "historyControl";
            this.historyControl.Size = new System.Drawing.Size(718, 504);
            this.historyControl.TabIndex = 0;
            // 
            // ElsterTabContainer
            // 
            this.BackColor = lxUISettings.GetColor(LxColor.Back__Transparent_Button);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ElsterTabContainer";
            this.Size = new System.Drawing.Size(780, 610);
            this.elsterTabControl.ResumeLayout(false);
            this.tabPageAusgangskorb.ResumeLayout(false);
            this.tabPageHistory.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
