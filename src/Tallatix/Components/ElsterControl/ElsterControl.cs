/*
 * Shows tax-data transmission cases from an ElsterDataSet in a grid. The constructor flag selects
 * one of two modes: a standalone view with four filter combo boxes, or an outbox view with a
 * SendSelect checkbox column and hiding of partially accepted cases. The owner must call
 * Initialize(tabContainer, controller, dataServer) before UpdateDataSet binds data; the controller
 * does the data work, and this control handles display, checking, filtering and the per-row
 * actions. Clicks in the Actions, Info and Delete columns lead either to a rights-checked print
 * preview (PDF, two-part preview or XML print) or to a confirm-then-delete/hide step. Column
 * layout, sort order and filter choices are stored per user under a registry layout key named by
 * UserSettingsKey, and OnLoad restores them.
 */
namespace Tallatix.Components.ElsterControl
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Windows.Forms;
    using System.Xml;

    using VALVAVEL.Core.Diagnostics.LoggingV4;

    using Valvavel.Components.ElsterControl20;

    using Lannetra.Components.DataProtectionTaskDialogs;
    using Lannetra.Components.GenerableTaskDialog;
    using Lannetra.Components.GlobalHelper;
    using Lannetra.Components.Elster.DbDeclarations;
    using Lannetra.Components.Elster.DataProvider;
    using Lannetra.Components.Elster.DataServer;
    using Lannetra.Components.Elster.LstbStateChecker;
    using Lannetra.Components.Elster.Transmission.Dialog;
    using Lannetra.Components.ElsterDataServerUtilities;
    using Lannetra.Components.ElsterUiLibrary;
    using Lannetra.Components.ElsterUtilities;
    using ElsterDbDeclarations = Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations;
    using static Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations;

    using Janus.Windows.GridEX;

    using Microsoft.VisualC.MFC;
    using Microsoft.Win32;
    using Lannetra.Components.ElsterBsObjectLibrary;
    using Lannetra.Components.ElsterBsObjectLibrary.PdfGenerator;

    /// <summary>
    /// ElsterControl
    /// </summary>
    public class ElsterControl : UserControl, ICommandTarget, IView
    {
        #region Constants

        /// <summary>
        /// Display texts for the Status column's value list; the constructor and
        /// DisplayStatePartiallyAcceptedCorrectly bind each one to a numeric status ID and a
        /// traffic-light icon.
        /// </summary>
        private const string StateReady = "Zum Versenden bereit";
        private const string StateDelayed = "Wartet auf Protokollbereitstellung";
        private const string StateAccepted = "Erfolgreich verarbeitet";
        private const string StateRejected = "Fehler";
        private const string StateProtocol = "Zur Protokollabholung bereit";
        private const string StateElstamWaiting = "Änderungsliste noch nicht abgeholt";
        private const string StateElstamAccepted = "Erfolgreich abgerufen";
        private const string StateDefault = "unbestimmt";
        /// <summary>
        /// Action texts shown in the Actions column; GetActionTypeEnum turns a row's ActionType
        /// text back into a PrintActionType, so these must match the texts stored in the rows.
        /// </summary>
        private const string ActionPreview = "Vorschau";
        private const string ActionProtocol = "Anzeigen";
        private const string ActionDetails = "Details";
        /// <summary>
        /// Readable tax-type names; DeleteOrHideTaxCaseInOutbox uses them in its missing-rights
        /// message, and ShowTwoPrintObjectsBasedViewForLsta uses the LStA one as a preview title.
        /// </summary>
        public const string TaxtextUstVa = "Umsatzsteuervoranmeldung";
        public const string TaxtextLstA = "Lohnsteueranmeldung";
        public const string TaxtextLstB = "Lohnsteuerbescheinigung";
        public const string TaxtextUstDv = "Dauerfristverlängerung";
        public const string TaxtextEste = "Einkommensteuererklärung";
        public const string TaxtextZm = "Zusammenfassende Meldung";
        public const string TaxtextEbilanz = "Elektronische Bilanz";
        public const string TaxtextEueR = "Einnahmen-Überschussrechnung";
        public const string TaxtextElstamAn = "ELStAM Arbeitnehmer-Anmeldung";
        public const string TaxtextElstamAb = "ELStAM Arbeitnehmer-Abmeldung";
        public const string TaxtextElstamUm = "ELStAM Datenübermittler-Wechsel";
        public const string TaxtextElstamAenListAbh = "ELStAM Änderungslisten-Abholung";
        public const string TaxtextUste = "Umsatzsteuererklärung";
        public const string TaxtextDefault = "Steuerdaten-Zusammenstellung";
        public const string ColTextCompanyComprehensive = "firmenübergreifend";

        /// <summary>
        /// XML declaration passed as placeholder {0} of ElsterRightsRequestXml, so every rights
        /// request starts with it.
        /// </summary>
        private const string ElsterXmlHeader = @"<?xml version=""1.0"" encoding=""UTF-8""?>";
        /// <summary>
        /// Rights request sent to the tab container: {1} company id, {2} company name, {3} numeric
        /// tax type, {4} tax case GUID. GetElsterRights escapes the name; GetPrintPreview escapes
        /// both the id and the name.
        /// </summary>
        private const string ElsterRightsRequestXml = "{0}<RightsRequest><CompanyId>{1}</CompanyId><CompanyName>{2}</CompanyName><TaxType>{3}</TaxType><ElsterGuid>{4}</ElsterGuid></RightsRequest>";
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        #endregion

        #region Private Members

        /// <summary>
        /// Fixed at construction. When true it hides the filter panel, shows the SendSelect column,
        /// hides flagged partially accepted rows and shows status 6 as rejected rather than
        /// accepted.
        /// </summary>
        private readonly bool _isIntegratedInOutbox;
        /// <summary>
        /// Created on first use by the LstbStateChecker property.
        /// </summary>
        private LstbStateChecker _lstbStateChecker;
        private ElsterController _controller;
        /// <summary>
        /// Set by Initialize and null until then; every field lookup, status change and print-data
        /// fetch goes through it.
        /// </summary>
        private IDataServer _dataServer;
        private ElsterTabContainer _tabContainer;
        /// <summary>
        /// Grid row last accepted by gridEX1_CurrentCellChanging and the source of CurrentRow for
        /// button clicks and the manual-status menu items. UpdateDataSet clears it, because rows of
        /// the old data source no longer apply.
        /// </summary>
        private GridEXRow _currentGridRow;
        /// <summary>
        /// Column whose header is currently bold, so HighlightColumn can un-bold it when another
        /// column is chosen.
        /// </summary>
        private GridEXColumn _lastCol;
        /// <summary>
        /// True only while OnLoad restores filters, so that comboBox1_SelectedValueChanged filters
        /// the grid but does not write the restored values back to the registry.
        /// </summary>
        private bool _isLoading;
        /// <summary>
        /// Records whether the last bulk action was check-all or uncheck-all; a click on the
        /// SendSelect header flips between the two.
        /// </summary>
        private bool _checked;
        /// <summary>
        /// Support mode, read once in the constructor. Together with outbox mode it replaces the
        /// link click with the manual accept/reject menu.
        /// </summary>
        private bool _isSupport;
        /// <summary>
        /// Cache for PositionsLoadedFromReg: null until first read, then fixed for the control's
        /// lifetime.
        /// </summary>
        private bool? _positionsLoadedFromReg;
        /// <summary>
        /// Command source handed over by IView.Initialize.
        /// </summary>
        private ICommandSource m_CmdSrc;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the user settings key.
        /// </summary>
        public string UserSettingsKey { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Refreshes the taxcase with the given Ids
        /// </summary>
        /// <param name="itemIds">The ids of the taxcase to be refreshed</param>
        public void RefreshItems(IEnumerable<Guid> itemIds)
        {
            // Assumes the grid is bound to an ElsterDataSet (set by UpdateDataSet). The controller
            // refreshes the given rows in place, and the checkbox pass then unticks any row whose
            // refreshed status is now rejected.
            var dataSet = (ElsterDataSet)elsterGrid.DataSource;
            _controller.RefreshAfterTransmission(dataSet, itemIds);
            UpdateSelectedRows();
        }

        /// <summary>
        /// Builds the designer controls, switches to DPI scaling and sets up the Status value list.
        /// Status ID 6 is left out here; OnLoad adds it once the outbox mode is known. Finally the
        /// first column that is already sorted in the designer layout gets a bold header.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is the Flux-InitError-Code. This would need to be reengineered completely.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is the Flux-InitError-Code. This would need to be reengineered completely.")]
        public ElsterControl(bool isIntegratedInOutbox)
        {
            // TLS Test
            Network.SetSecurityProtocol(false);
            // Both calls run with false before any control is created, so the security protocol
            // settings are in place before the control can trigger any transmission.
            Security.CheckTls12SystemSettings(false);

            InitializeComponent();
            #region HiDpi

            // Set after InitializeComponent, so these values override whatever the designer set;
            // the control then scales relative to 96 DPI.
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            #endregion
            _isIntegratedInOutbox = isIntegratedInOutbox;
            // Support mode is on only when the registry value equals exactly 1; any other value
            // leaves it off.
            var isSupport = RegUtil.GetRegLong("HKEY_CURRENT_USER\\Software\\Tallatix\\Elektronische Steueranmeldung\\Optionen\\StatiChange");
            _isSupport = isSupport == 1;
            // The Status column shows a value list that maps each numeric StatusID to a text and
            // an icon, instead of the raw number.
            GridEXColumn statusCol = elsterGrid.RootTable.Columns["Status"];
            statusCol.HasValueList = true;
            GridEXValueListItemCollection itemCollection = statusCol.ValueList;
            // IDs 0 to 5 use fixed numeric keys; they must stay in step with the StatusIDs values
            // the rows carry.
            itemCollection.Add(0, StateDefault, Properties.Resources.lfo_ampel_rot);
            itemCollection.Add(1, StateReady, Properties.Resources.lfo_ampel_gelb);
            itemCollection.Add(2, StateDelayed, Properties.Resources.lfo_ampel_grau);
            itemCollection.Add(3, StateAccepted, Properties.Resources.lfo_ampel_gruen);
            itemCollection.Add(4, StateRejected, Properties.Resources.lfo_ampel_rot);
            itemCollection.Add(5, StateProtocol, Properties.Resources.lfo_ampel_gelb);
            // The two ELStAM change-list states use keys one and two above the largest StatusIDs
            // member, so they cannot clash with a defined status. For example, if the largest
            // member were 8, the keys would be 9 and 10.
            itemCollection.Add((StatusIDs)((int)Enum.GetValues(typeof(StatusIDs)).Cast<StatusIDs>().Max() + 1), StateElstamWaiting, Properties.Resources.lfo_ampel_grau);
            itemCollection.Add((StatusIDs)((int)Enum.GetValues(typeof(StatusIDs)).Cast<StatusIDs>().Max() + 2), StateElstamAccepted, Properties.Resources.lfo_ampel_gruen);
            // IDs 7 and 8 reuse the accepted and rejected texts; in this control's code they are
            // the manual-status values ManuallyAccepted and ManuallyRejected.
            itemCollection.Add(7, StateAccepted, Properties.Resources.lfo_ampel_gruen);
            itemCollection.Add(8, StateRejected, Properties.Resources.lfo_ampel_rot);

            // Only the first sorted column is bolded; the break stops the loop because
            // HighlightColumn keeps just one bold header anyway.
            foreach (GridEXColumn column in elsterGrid.RootTable.Columns)
            {
                if (column.IsSorted)
                {
                    // set bold
                    HighlightColumn(column);
                    break;
                }
            }
        }

        /// <summary>
        /// Must run before UpdateDataSet, RefreshItems, the click handlers and LstbStateChecker,
        /// because all of them use these three references without null checks.
        /// </summary>
        public void Initialize(ElsterTabContainer tabContainer, ElsterController controller, IDataServer dataServer)
        {
            this._dataServer = dataServer;
            _controller = controller;
            _tabContainer = tabContainer;
        }
        /// <summary>
        /// Gets the period for the given tax type, code and year
        /// </summary>
        /// <param name="strTaxType"></param>
        /// <param name="strCode"></param>
        /// <param name="strJahr"></param>
        /// <returns></returns>
        internal static CPeriod GetZeitraum(string strTaxType, string strCode, string strJahr)
        {
            // Parses the tax-type string into a TaxType and passes it to ElsterControlItem, which
            // works out the period from the code and year.
            var taxType = DataTools.GetTaxTypeFromTaxTypeString(strTaxType);
            return ElsterControlItem.GetZeitraum(taxType, strCode, strJahr);
        }
        /// <summary>
        /// Refills the choices of each filter from the controller for the current mode.
        /// UpdateDataSet calls it only in standalone mode, where the filter panel is visible.
        /// </summary>
        private void UpdateFilterLabels()
        {
            filterTaxType.AddLabels(_controller.GetTaxTypeValues(_isIntegratedInOutbox));
            filterYear.AddLabels(_controller.GetYearValues(_isIntegratedInOutbox));
            filterUser.AddLabels(_controller.GetUserValues(_isIntegratedInOutbox));
            filterCompany.AddLabels(_controller.GetCompanyValues(_isIntegratedInOutbox));
        }

        /// <summary>
        /// Puts the year filter back on its default choice, which triggers the same filter update
        /// as a user selection.
        /// </summary>
        public void ResetYearComboBox()
        {
            filterYear.SelectDefault();
        }

        /// <summary>
        /// base.OnLoad raises Load first, so ElsterControl_Load has already made the registry keys
        /// and set ColumnAutoResize before the saved positions, sort order and filters are restored
        /// below.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            panelFilter.Visible = !_isIntegratedInOutbox;
            if (_isIntegratedInOutbox)
            {
                ShowInfoColumn(false);
            }
            // Must run before data is shown so that status 6 gets the text and icon for the
            // current mode.
            DisplayStatePartiallyAcceptedCorrectly();
            elsterGrid.SortKeysChanged += elsterGrid_SortKeysChanged;
            elsterGrid.RootTable.Columns["SendSelect"].Visible = _isIntegratedInOutbox;
            // From here until the end of OnLoad, filter changes update the grid but are not saved,
            // because the values are being read from the registry.
            _isLoading = true;
            filterTaxType.Init();
            filterYear.Init();
            filterUser.Init();
            filterCompany.Init();
            // Applies each column's saved position and width, if any; columns with no stored entry
            // keep their designer layout.
            foreach (GridEXColumn column in elsterGrid.CurrentTable.Columns)
            {
                LoadPosition(column.Key);
            }
            LoadSortKey();
            // Only FilterOneControl children have stored values; the reset button in the same
            // panel is skipped.
            foreach (Control control in panelFilter.Controls)
            {
                FilterOneControl foc = control as FilterOneControl;
                if (foc != null)
                {
                    RestoreFilter(foc);
                }
            }
            _isLoading = false;
        }

        /// <summary>
        /// Hides or shows the partial accepted state depending on context.
        /// This cannot be done in designer because of language reasons.
        /// </summary>
        private void DisplayStatePartiallyAcceptedCorrectly()
        {
            // Removes any entry for key 6 before adding one, so running this twice leaves one
            // entry and not a duplicate. In the outbox, status 6 is shown as rejected (red); in
            // standalone mode it is shown as accepted (green).
            var elstamChangelistStateCollection = elsterGrid.RootTable.Columns["Status"].ValueList;
            var stateSix = elstamChangelistStateCollection.FirstOrDefault(item => Convert.ToInt32(item.Value) == 6);
            if (stateSix != null)
            {
                elstamChangelistStateCollection.Remove(stateSix);
            }
            if (_isIntegratedInOutbox)
            {
                elstamChangelistStateCollection.Add(6, StateRejected, Properties.Resources.lfo_ampel_rot);
            }
            else
            {
                elstamChangelistStateCollection.Add(6, StateAccepted, Properties.Resources.lfo_ampel_gruen);
            }
        }

        /// <summary>
        /// Restores the stored sort order. If the Sortorder subkey is missing, the designer's sort
        /// stays in place; otherwise the current sort keys are cleared first.
        /// </summary>
        private void LoadSortKey()
        {
            var sortKey = Registry.CurrentUser.OpenSubKey($"Software\\Tallatix\\Elektronische Steueranmeldung\\Layout\\{UserSettingsKey}\\Sortorder", RegistryKeyPermissionCheck.ReadWriteSubTree);
            if (sortKey == null) { return; }

            elsterGrid.CurrentTable.SortKeys.Clear();
            // Each value name is a column key and its data is the name of a SortOrder member.
            // Empty or non-string values are skipped, and Enum.Parse throws for a name that is not
            // a member. The last column read ends up with the bold header.
            foreach (string valueName in sortKey.GetValueNames())
            {
                string order = sortKey.GetValue(valueName) as string;
                if (string.IsNullOrEmpty(order)) { continue; }

                var gridColumn = elsterGrid.RootTable.Columns[valueName];
                elsterGrid.CurrentTable.SortKeys.Add(new GridEXSortKey(gridColumn, (Janus.Windows.GridEX.SortOrder)Enum.Parse(typeof(Janus.Windows.GridEX.SortOrder), order)));
                HighlightColumn(gridColumn);
            }
        }

        /// <summary>
        /// Writes the grid's sort keys to the Sortorder subkey, creating the subkey if needed. Each
        /// pass deletes every stored value before writing its own key, so only the last sort key
        /// stays stored. For example, sorting by Company then Year leaves only Year. With no sort
        /// keys, nothing is written and the old entry stays.
        /// </summary>
        void elsterGrid_SortKeysChanged(object sender, EventArgs e)
        {
            var registryTopLevel = Registry.CurrentUser;

            foreach (GridEXSortKey key in elsterGrid.CurrentTable.SortKeys)
            {
                var subKey = Registry.CurrentUser.OpenSubKey($"Software\\Tallatix\\Elektronische Steueranmeldung\\Layout\\{UserSettingsKey}\\Sortorder", RegistryKeyPermissionCheck.ReadWriteSubTree) ??
                             registryTopLevel.CreateSubKey($"Software\\Tallatix\\Elektronische Steueranmeldung\\Layout\\{UserSettingsKey}\\Sortorder");

                if (subKey == null) { continue; }

                // delete existing stuff
                foreach (string valueName in subKey.GetValueNames())
                {
                    subKey.DeleteValue(valueName);
                }

                subKey.SetValue(key.Column.Key, key.SortOrder.ToString());
                subKey.Close();
            }
        }

        /// <summary>
        /// Ticks every row whose status IsCheckable allows and unticks the rest; grid rows without
        /// a bound data row are left as they are. _checked is set first so that the next SendSelect
        /// header click unchecks.
        /// </summary>
        protected void SetAllRowsChecked()
        {
            _checked = true;
            foreach (var gridRow in elsterGrid.GetRows())
            {
                ElsterDataSet.ElsterDatenRow elsterRow = GetDataRow(gridRow);
                if (elsterRow != null)
                {
                    // only select checkable rows
                    gridRow.IsChecked = IsCheckable(elsterRow) && _checked;
                }
            }
        }

        /// <summary>
        /// Unticks every bound row: with _checked false, the assignment gives false whatever the
        /// row's status.
        /// </summary>
        protected void SetAllRowsUnchecked()
        {
            _checked = false;
            foreach (var gridRow in elsterGrid.GetRows())
            {
                ElsterDataSet.ElsterDatenRow elsterRow = GetDataRow(gridRow);
                if (elsterRow != null)
                {
                    // only select checkable rows
                    gridRow.IsChecked = IsCheckable(elsterRow) && _checked;
                }
            }
        }

        /// <summary>
        /// Rebinds the grid and brings the view back into a consistent state. The order matters:
        /// filters are applied or rows hidden before the empty-label check, the default layout is
        /// applied only when no saved positions exist, and the closing step ticks all checkable
        /// rows, so a fresh data set starts fully selected.
        /// </summary>
        public void UpdateDataSet(ElsterDataSet dataSet)
        {
            _currentGridRow = null;

            InfoIdMeasurementRecorder.Instance.StartLoadingTimeUiStopwatch();
            // Handles pending window messages before the new data source is bound; this happens
            // after the UI loading stopwatch has started, so it counts toward the measured time.
            Application.DoEvents();

            elsterGrid.DataSource = dataSet;
            if (!_isIntegratedInOutbox)
            {
                UpdateFilterLabels();
                UpdateSelectedItems();
            }
            else
            {
                // In the outbox there are no filters; instead, flagged partially accepted rows are
                // hidden, and the controller is told how many so it can report them.
                _controller.SetNrOfHiddenPartiallyAcceptedLstbs(UpdateHidingState(dataSet));
            }

            // The no-cases label appears only in the outbox and only when the table has no rows;
            // in standalone mode an empty grid shows no label.
            if (dataSet.ElsterDaten.Count == 0 && _isIntegratedInOutbox)
            {
                lblNoOpenSendCases.Visible = true;
                lblNoOpenSendCases.BringToFront();
            }
            else
            {
                lblNoOpenSendCases.Visible = false;
            }

            elsterGrid.MoveFirst();
            // The first read caches whether any column had a saved position. When none did, the
            // fixed default column order and auto sizing are applied.
            if (!PositionsLoadedFromReg)
            {
                ResizeDataTable();
            }

            InfoIdMeasurementRecorder.Instance.StopLoadingTimeUiStopwatch(_isIntegratedInOutbox);

            SetAllRowsChecked();
        }

        /// <summary>
        /// Goes through the grid rows and, for each one whose status is PartiallyAccepted and whose
        /// hidden flag is set on the data server, asks the controller to hide it. Returns the
        /// number hidden, for example 2 if two such rows are flagged. Rows without a bound data
        /// row, and rows with any other status, are skipped.
        /// </summary>
        private int UpdateHidingState(ElsterDataSet dataSet)
        {
            var rowsToHide = 0;
            foreach (var gridRow in elsterGrid.GetRows())
            {
                var dataRow = GetDataRow(gridRow);
                if (dataRow == null)
                {
                    continue;
                }

                if (dataRow.StatusID != (int) StatusIDs.PartiallyAccepted)
                {
                    continue;
                }

                var hidden = DataServerProvider.GetHiddenFlag(_dataServer, dataRow.Guid);
                if (!hidden)
                {
                    continue;
                }

                _controller.HideTaxCaseInOutbox(dataSet, dataRow);
                rowsToHide++;
            }

            return rowsToHide;
        }

        /// <summary>
        /// Returns a list of GUIDs to selected taxcases
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Guid> GetSelectedGuids()
        {
            // Deferred query: the grid's checked rows are read again each time the result is
            // enumerated, not when this method is called.
            return elsterGrid.GetRows()
                .Where(row => row.IsChecked)
                .Select(row => GetDataRow(row))
                .Select(elsterRow => elsterRow.Guid);
        }

        public IEnumerable<ElsterControlItem> SelectedItems
        {
            // Asks the controller to turn the checked GUIDs into items for the current mode; the
            // selection is read fresh on every get.
            get { return _controller.GetItems(GetSelectedGuids(), _isIntegratedInOutbox); }
        }

        public IEnumerable<ElsterDataSet.ElsterDatenRow> GetStatusGuids(ElsterDbDeclarations.StatusIDs status)
        {
            // Despite the name, this returns the data rows (not GUIDs) whose StatusID equals the
            // given status. The query is deferred and read again on each enumeration.
            return elsterGrid.GetRows()
                .Select(row => GetDataRow(row))
                .Where(elsterRow => elsterRow.StatusID == (int)status);
        }

        /// <summary>
        /// unchecks the rejected ELSTER Datatransfers
        /// </summary>
        private void UpdateSelectedRows()
        {
            // Only rows that are already checked are looked at; rows that are unchecked stay
            // unchecked whatever their status.
            foreach (var gridRow in elsterGrid.GetRows())
            {
                if (!gridRow.IsChecked)
                {
                    continue;
                }

                var elsterRow = GetDataRow(gridRow);
                // Do not select ELSTER Datatransfer which is already rejected
                if (elsterRow.StatusID == (int)StatusIDs.Rejected ||
                    elsterRow.StatusID == (int)StatusIDs.ManuallyRejected)
                {
                    // uncheck it
                    gridRow.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Maps a row's ActionType text to a print action. "Anzeigen" and "Protokoll" both give
        /// Protocol, "Vorschau" gives Preview and "Details" gives Details; any other text,
        /// including null, gives Default.
        /// </summary>
        public PrintActionType GetActionTypeEnum(string actionType)
        {
            switch (actionType)
            {
                case ActionPreview:
                    return PrintActionType.Preview;
                case ActionProtocol:
                case "Protokoll":
                    return PrintActionType.Protocol;
                case ActionDetails:
                    return PrintActionType.Details;

                default:
                    return PrintActionType.Default;
            }
        }

        /// <summary>
        /// Only changes visibility; the Info cell text is still filled in for each row by
        /// gridEX1_FormattingRow.
        /// </summary>
        public void ShowInfoColumn(bool show)
        {
            elsterGrid.RootTable.Columns["Info"].Visible = show;
        }

        /// <summary>
        /// Deletes the row's tax case, or hides it when hide is true, as long as the user holds
        /// ELSTER rights or always is true. Without a tab container, rights cannot be checked, so
        /// the method stops and shows a message only when verbose. When rights are missing, no data
        /// changes and verbose callers see which tax type and company could not be deleted.
        /// </summary>
        internal void DeleteOrHideTaxCaseInOutbox(ElsterDataSet.ElsterDatenRow row, bool always = false, bool hide = false, bool verbose = true)
        {
            if (_tabContainer == null)
            {
                if (verbose)
                {
                    MessageBox.Show("Die Löschfunktion konnte nicht ausgeführt werden.");
                }
                return;
            }
            // Reads the item to get its Id and, further down, its Type and Company;
            // GetElsterRights reads the same item again.
            var item = _controller.GetItem(row.Guid, _isIntegratedInOutbox);
            bool elsterRights = GetElsterRights(item.Id);

            var dataSet = (ElsterDataSet)elsterGrid.DataSource;

            if (elsterRights || always)
            {
                if (hide)
                {
                    // The status is read before hiding, so the count of hidden partially accepted
                    // cases is raised only when the case was partially accepted at the moment it
                    // was hidden.
                    var rowStatus = row.StatusID;
                    _controller.HideTaxCaseInOutbox(dataSet, row);
                    if (rowStatus == (int) StatusIDs.PartiallyAccepted)
                    {
                        _controller.IncreaseNrOfHiddenPartiallyAcceptedLstbs();
                    }
                }
                else
                {
                    _controller.DeleteTaxCaseInOutbox(dataSet, row);
                }
            }
            else
            {
                string taxTypeText;
                // Chooses the readable name for the message; any tax type without its own case
                // falls back to the generic compilation text.
                switch (item.Type)
                {
                    case ElsterDbDeclarations.TaxType.UstVa:
                        taxTypeText = TaxtextUstVa;
                        break;
                    case ElsterDbDeclarations.TaxType.LstA:
                        taxTypeText = TaxtextLstA;
                        break;
                    case ElsterDbDeclarations.TaxType.LstB:
                        taxTypeText = TaxtextLstB;
                        break;
                    case ElsterDbDeclarations.TaxType.UstDv:
                        taxTypeText = TaxtextUstDv;
                        break;
                    case ElsterDbDeclarations.TaxType.EstE:
                        taxTypeText = TaxtextEste;
                        break;
                    case ElsterDbDeclarations.TaxType.Zm:
                        taxTypeText = TaxtextZm;
                        break;
                    case ElsterDbDeclarations.TaxType.Ebilanz:
                        taxTypeText = TaxtextEbilanz;
                        break;
                    case ElsterDbDeclarations.TaxType.EueR:
                        taxTypeText = TaxtextEueR;
                        break;
                    case ElsterDbDeclarations.TaxType.ElstamAn:
                        taxTypeText = TaxtextElstamAn;
                        break;
                    case ElsterDbDeclarations.TaxType.ElstamAb:
                        taxTypeText = TaxtextElstamAb;
                        break;
                    case ElsterDbDeclarations.TaxType.ElstamUm:
                        taxTypeText = TaxtextElstamUm;
                        break;
                    case ElsterDbDeclarations.TaxType.ElstamAenListAbh:
                        taxTypeText = TaxtextElstamAenListAbh;
                        break;
                    case ElsterDbDeclarations.TaxType.UstE:
                        taxTypeText = TaxtextUste;
                        break;
                    default:
                        taxTypeText = TaxtextDefault;
                        break;
                }
                if (verbose)
                {
                    MessageBox.Show(
                        "Die " + taxTypeText + " der Firma " + item.Company + " kann nicht gelöscht werden, weil Sie nicht über die nötige Berechtigung verfügen.");
                }
            }
        }

        /// <summary>
        /// Builds the rights request for the case (company id, escaped company name, the tax type's
        /// numeric enum value as text, and the case GUID) and lets the tab container decide.
        /// Without a tab container the answer is always false.
        /// </summary>
        internal bool GetElsterRights(Guid taxCaseId)
        {
            var item = _controller.GetItem(taxCaseId, _isIntegratedInOutbox);
            var elsterComId = item.CompanyId;
            var tallatixComId = item.Company;
            string taxType = ((int)item.Type).ToString();

            string requestString_RdR = string.Format(ElsterRightsRequestXml, ElsterXmlHeader, elsterComId, System.Security.SecurityElement.Escape(tallatixComId), taxType, taxCaseId);

            // check for global right
            return _tabContainer == null ? false : _tabContainer.GetElsterRights(requestString_RdR);
        }

        /// <summary>
        /// Only record rows are handled. Copying ActionType and InfoType into the Actions and Info
        /// cells makes each row's button show its own text, which GetActionTypeEnum later maps
        /// back.
        /// </summary>
        private void gridEX1_FormattingRow(object sender, RowLoadEventArgs e)
        {
            if (e.Row.RowType == Janus.Windows.GridEX.RowType.Record)
            {
                var elsterRow = GetDataRow(e.Row);
                e.Row.Cells["Actions"].Text = elsterRow.ActionType;
                e.Row.Cells["Info"].Text = elsterRow.InfoType;
            }
        }

        /// <summary>
        /// A row can be ticked for sending unless its status is Rejected, ManuallyRejected,
        /// Default, PartiallyAccepted or Delayed. Every other status, including IDs not listed
        /// here, counts as checkable, and a null row never does.
        /// </summary>
        private static bool IsCheckable(ElsterDataSet.ElsterDatenRow elsterRow)
        {
            if (elsterRow == null)
            {
                return false;
            }
            var status = (StatusIDs)elsterRow.StatusID;
            return !(status == StatusIDs.Rejected
                     || status == StatusIDs.ManuallyRejected
                     || status == StatusIDs.Default
                     || status == StatusIDs.PartiallyAccepted
                     || status == StatusIDs.Delayed
                );
        }

        /// <summary>
        /// Gets the <see cref="ElsterDataSet.ElsterDatenRow"/> of the passed <paramref name="row"/>.
        /// </summary>
        /// <param name="row">The grid row.</param>
        private static ElsterDataSet.ElsterDatenRow GetDataRow(GridEXRow row)
        {
            // Returns the typed data row behind a grid row. The result is null when there is no
            // grid row, when the row is not bound to a DataRowView, or when the underlying row is
            // not an ElsterDatenRow.
            if (row != null && row.DataRow is DataRowView)
            {
                return ((DataRowView)(row.DataRow)).Row as ElsterDataSet.ElsterDatenRow;
            }
            return null;
        }

        /// <summary>
        /// Stops the user from moving into the SendSelect cell of a row that cannot be checked, so
        /// such rows cannot be ticked by hand. Otherwise the row becomes the current row; a
        /// cancelled move leaves the previous current row in place.
        /// </summary>
        private void gridEX1_CurrentCellChanging(object sender, CurrentCellChangingEventArgs e)
        {
            var newRow = e.Row;
            if (newRow == null)
            {
                return;
            }

            var elsterRow = GetDataRow(newRow);
            var column = e.Column; 
            bool gotSelectColumn = false;
            if (column != null)
            {
                gotSelectColumn = column.Key == "SendSelect";
            }

            if (!IsCheckable(elsterRow) && gotSelectColumn)
            {
                e.Cancel = true;
            }
            else
            {
                // update current grid row
                _currentGridRow = newRow;
            }
        }

        /// <summary>
        /// The data row of the last row accepted by gridEX1_CurrentCellChanging, or null before any
        /// row is accepted or after UpdateDataSet.
        /// </summary>
        private ElsterDataSet.ElsterDatenRow CurrentRow
        {
            get { return GetDataRow(_currentGridRow); }
        }

        /// <summary>
        /// Runs on button clicks and forwarded link clicks. It acts on CurrentRow, not on a row
        /// taken from the event. Actions and Info open a print view; Delete confirms, then deletes
        /// or hides the case.
        /// </summary>
        private void gridEX1_ColumnButtonClick(object sender, ColumnActionEventArgs e)
        {
            var elsterRow = CurrentRow;
            if (elsterRow == null)
            {
                return;
            }

            var column = e.Column;
            if (column != null)
            {
                // this event should not happen with an empty info field
                if (column.Key == "Info" && elsterRow.InfoType == string.Empty)
                {
                    return;
                }

                string title;
                int taxYear, taxTimeCode;
                string captionText;
                string guidList;
                switch (column.Key)
                {
                    case "Actions":
                    case "Info":
                        // Wraps the single case GUID in the list format that GetPrintPreview
                        // parses. A year or code that does not parse stays 0.
                        guidList = "<GuidList><GUID>" + elsterRow.Guid + "</GUID></GuidList>";
                        int.TryParse(elsterRow.Year, out taxYear);
                        int.TryParse(elsterRow.Code, out taxTimeCode);
                        // Any failure while building the preview is logged and reported as a view
                        // that is not available, so a print error never leaves this handler.
                        try
                        {
                            GetPrintPreview(guidList, "", DataTools.GetTaxTypeFromTaxTypeString(elsterRow.TaxType), taxYear,
                                            taxTimeCode, GetActionTypeEnum(elsterRow.ActionType), column.Key);
                        }
                        catch (Exception ex)
                        {
                            Log.Warn(ex, "Exception thrown in ElsterControl::gridEX1_ColumnButtonClick while calling ElsterControl::GetPrintPreview");
                            MessageBox.Show("Diese Ansicht ist nicht hinterlegt.");
                        }
                        break;

                    case "Delete":
                        // Ready cases may be deleted, except for LStB protocol fetches. Default,
                        // rejected, partially accepted and manually rejected cases count as faulty
                        // and may be deleted. Every other status is refused.
                        switch ((StatusIDs)elsterRow.StatusID)
                        {
                            case StatusIDs.Ready:
                                if (elsterRow.TaxTypeText == "Protokollabholung LStB")
                                {
                                    MessageBox.Show("Es können nur versandbereite oder fehlerhafte ELSTER-Datenübertragungen gelöscht werden.", "Aktion nicht möglich");
                                    return;
                                }
                                title = "Versandbereite ELSTER-Datenübertragung löschen";
                                captionText = string.Format("Wollen Sie die {0} des Mandanten '{1}' für den Zeitraum {2} wirklich löschen?", elsterRow.TaxTypeText, elsterRow.Company, elsterRow.Period);
                                break;

                            case StatusIDs.Default:
                            case StatusIDs.Rejected:
                            case StatusIDs.PartiallyAccepted:
                            case StatusIDs.ManuallyRejected:

                                title = "Fehlerhafte ELSTER-Datenübertragung löschen";
                                // When the company field holds the undetermined-state text, a
                                // generic question without company and period is shown.
                                captionText = elsterRow.Company != StateDefault ? String.Format("Wollen Sie die fehlerhafte {0} des Mandanten '{1}' für den Zeitraum {2} wirklich löschen?", elsterRow.TaxTypeText, elsterRow.Company, elsterRow.Period) : "Wollen Sie den fehlerhaften Datensatz wirklich löschen?";
                                break;

                            default:
                                MessageBox.Show("Es können nur versandbereite oder fehlerhafte ELSTER-Datenübertragungen gelöscht werden.", "Aktion nicht möglich");
                                return;
                        }
                        DialogResult result = MessageBox.Show(captionText, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                        if (result == DialogResult.Yes)
                        {
                            // Partially accepted cases are hidden instead of deleted. The rights
                            // check is not bypassed, and messages are shown.
                            bool hide = elsterRow.StatusID == (int) StatusIDs.PartiallyAccepted;
                            DeleteOrHideTaxCaseInOutbox(elsterRow, false, hide, true);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Gets the case's tax data, checks the year lock and the user's rights, and then picks a
        /// view. Declarations with Actions and Protocol/Preview use the PDF print; LStA or E-Bilanz
        /// with Info use the two-part preview. Anything not shown that way falls back to the XML
        /// print. A user without rights sees the no-rights dialog. Exceptions inside the try are
        /// logged and shown with a repair hint.
        /// </summary>
        public void GetPrintPreview(string guidList, string formular, ElsterDbDeclarations.TaxType taxType, int taxYear, int taxTimeCode, ElsterDbDeclarations.PrintActionType actionType, string key)
        {
            string data, field;
            // Data is fetched with the whole GUID list before the list is checked for a GUID
            // element.
            _dataServer.GetData(ElsterDbDeclarations.DataProviderActionType.ActionGetDataFromTaxData, guidList, out field,
                "", out data);
            var xmldoc = new XmlDocument();
            // Runs outside the try below, so malformed list XML reaches the caller;
            // gridEX1_ColumnButtonClick catches it.
            xmldoc.LoadXml(guidList);
            var node = xmldoc.SelectSingleNode("//GUID");
            if (node == null)
            {
                return;
            }
            try
            {
                var printManager = new PrintManager(_tabContainer);
                string comId, comName;
                // The company id and name come from the fetched tax data, not from the grid row,
                // and go into the rights request below.
                printManager.GetCompanyIdName(data, taxType, out comId, out comName);
                var taxTypeAsStr = ((int)taxType).ToString();
                var xmldoc2 = new XmlDocument();
                bool shown = false;
                // Empty or malformed tax data throws here and ends up in the catch below.
                xmldoc2.LoadXml(data);
                var taxCaseGuid = node.InnerText;
                var requestString_RdR = string.Format(ElsterRightsRequestXml, ElsterXmlHeader, System.Security.SecurityElement.Escape(comId), System.Security.SecurityElement.Escape(comName), taxTypeAsStr, taxCaseGuid);

                // Only the inner XML of RealData is handed to the PDF and two-part views; without
                // that node they get null, and the two-part views then return false.
                var realDataNode = xmldoc2.SelectSingleNode("//RealData");
                string taxDataText = null;
                if (realDataNode != null)
                    taxDataText = realDataNode.InnerXml;
                // Only payroll-related tax types are checked for a year locked in the payroll
                // application. The check needs the data server to be a MagpieDataServer; with any
                // other server it is skipped.
                if ((taxType == ElsterDbDeclarations.TaxType.LstA ||
                    taxType == ElsterDbDeclarations.TaxType.LstB ||
                    taxType == ElsterDbDeclarations.TaxType.ElstamAn ||
                    taxType == ElsterDbDeclarations.TaxType.ElstamAb ||
                    taxType == ElsterDbDeclarations.TaxType.ElstamUm ||
                    taxType == ElsterDbDeclarations.TaxType.ElstamAenListAbh
                    ))
                {
                    var magpieDataServer = _dataServer as MagpieDataServer;
                    if (magpieDataServer != null && magpieDataServer.IsYearLocked(Guid.Parse(taxCaseGuid)))
                    {
                        try
                        {
                            DataProtectionTaskDialogs.GenericDataProtectionMessageBox(
                            null,
                            "Datenschutz",
                            string.Format(CultureInfo.InvariantCulture, "Der Zugriff auf diese Daten wurde in Lohn + Gehalt gesperrt. Sofern diese Daten hier angezeigt werden sollen, müssen die Vorgänge des Jahres {0} zunächst in Lohn + Gehalt entsperrt werden.", taxYear),
                            DataprotectionIcons.Archive,
                            TaskDialogCommonButtons.Ok);
                        }
                        catch (MissingMethodException)
                        {
                            // the newer GenericDataProtectionMessageBox might not be available,
                            // the exception is swallowed on purpose
                        }
                        // Once the lock message is shown, or its dialog is unavailable, nothing is
                        // displayed for a locked year.
                        return;
                    }
                }
                // Change-list fetches are shown even without rights; every other tax type needs
                // the tab container to approve the request.
                if (_tabContainer.GetElsterRights(requestString_RdR) || taxType == ElsterDbDeclarations.TaxType.ElstamAenListAbh)
                {
                    if (actionType == ElsterDbDeclarations.PrintActionType.Protocol || actionType == ElsterDbDeclarations.PrintActionType.Preview)
                    {
                        if (key == "Actions")
                        {
                            if (taxType == ElsterDbDeclarations.TaxType.UstVa ||
                                taxType == ElsterDbDeclarations.TaxType.LstA ||
                                taxType == ElsterDbDeclarations.TaxType.UstDv ||
                                taxType == ElsterDbDeclarations.TaxType.Zm ||
                                taxType == ElsterDbDeclarations.TaxType.UstE ||
                                taxType == ElsterDbDeclarations.TaxType.EueR ||
                                taxType == ElsterDbDeclarations.TaxType.Ebilanz
                                )
                            {
                                // Returns whether a PDF was shown; false leaves shown unset, so
                                // the XML print below is used.
                                shown = ElsterPdfPrinter.ShowPdfBasedPrint(_dataServer, node.InnerText, taxDataText,
                                    taxType, Handle);
                            }
                        }
                        else if (key == "Info")
                        {
                            if (taxType == ElsterDbDeclarations.TaxType.LstA)
                            {
                                // Both two-part views return false when fields are missing or the
                                // PDF export fails, which again leads to the XML print.
                                shown = ShowTwoPrintObjectsBasedViewForLsta(node.InnerText, taxDataText, taxType, actionType);
                            }
                            else if (taxType == ElsterDbDeclarations.TaxType.Ebilanz)
                            {
                                shown = ShowTwoPrintObjectsBasedViewForEbilanz(node.InnerText, taxDataText, taxType, actionType);
                            }
                        }
                    }
                    if (!shown)
                    {
                        ShowXmlBasedPrint(node.InnerText, guidList, data, formular, taxType, actionType, taxYear, taxTimeCode, key);
                    }
                }
                else
                {
                    new SendungenNoRightTaskDialog().Show();
                }
            }
            catch (Exception ex)
            {
                Log.Warn(ex, "Exception thrown in ElsterControl::GetPrintPreview");
                MessageBox.Show($"Ausnahmefehler beim Erzeugen der Druckvorschau.\nEine ELSTER Reparaturinstallation könnte das Problem beheben.\n{ex.Message}");
            }
        }

        /// <summary>
        /// Shows the stored protocol PDF next to a freshly exported supplementary PDF. It returns
        /// false, so the caller falls back to the XML print, when the tax data, stored protocol
        /// PDF, company or year is empty, or when the export fails.
        /// </summary>
        private bool ShowTwoPrintObjectsBasedViewForEbilanz(string guidTxt, string taxData,
                ElsterDbDeclarations.TaxType taxType, ElsterDbDeclarations.PrintActionType actionType)
        {
            String pdfInfoProtocol;
            _dataServer.GetField(guidTxt, "PdfInfoProtocol", out pdfInfoProtocol);
            String company;
            _dataServer.GetField(guidTxt, "Firma1", out company);
            String year;
            _dataServer.GetField(guidTxt, "Year", out year);
            if (String.IsNullOrEmpty(taxData) || String.IsNullOrEmpty(pdfInfoProtocol) || String.IsNullOrEmpty(company) || String.IsNullOrEmpty(year))
            {
                return false;
            }
            // The supplementary PDF goes to a temporary file from PdfGenerator and is passed to
            // the preview by path.
            string pdfPath = PdfGenerator.GetTempPdfFilename();
            var printManager = new PrintManager(_tabContainer);
            if (!printManager.ExportPdf(guidTxt, pdfPath, taxType, actionType, _dataServer))
                return false;

            // Both entries share a save folder built from the company name and year. For a company
            // "C" and year "Y", the folder is C combined with "E-Bilanz Y", and the files are
            // named "E-Bilanz Y" and "E-Bilanz Y-Zusatzinformation".
            var previewObjects = new Collection<PreviewObject>
            {
                new PreviewObject
                {
                    Data = taxData,
                    Pdf = pdfInfoProtocol,
                    Taxtype = ElsterDbDeclarations.TaxType.Ebilanz.ToString(),
                    ViewType = TaxViewType.Default,
                    DisplayName = "E-Bilanz",
                    SavePath = string.Format(@Path.Combine("{0}", "E-Bilanz {1}"), company.PathCompatible(), year),
                    SaveName = string.Format("E-Bilanz {0}", year)
                },
                new PreviewObject
                {
                    Data = taxData,
                    Pdf = pdfPath,
                    Taxtype = ElsterDbDeclarations.TaxType.Ebilanz.ToString(),
                    ViewType = TaxViewType.Default,
                    DisplayName = "Zusatzinformation",
                    SavePath = string.Format(@Path.Combine("{0}", "E-Bilanz {1}"), company.PathCompatible(), year),
                    SaveName = string.Format("E-Bilanz {0}-Zusatzinformation", year)
                }
            };

            var contentdialog = new ContentDialog { AppId = "", DataPath = "" };
            // Opened with this control's window handle; the method reports true once the preview
            // has been started.
            contentdialog.ShowModalPreview(Handle, previewObjects);
            return true;
        }

        /// <summary>
        /// Same two-part preview as the E-Bilanz version, but it needs only the tax data and the
        /// stored protocol PDF, and it sets no save folder or file names.
        /// </summary>
        private bool ShowTwoPrintObjectsBasedViewForLsta(string guidTxt, string taxData,
                ElsterDbDeclarations.TaxType taxType, ElsterDbDeclarations.PrintActionType actionType)
        {
            String pdfInfoProtocol;
            _dataServer.GetField(guidTxt, "PdfInfoProtocol", out pdfInfoProtocol);
            if (String.IsNullOrEmpty(taxData) || String.IsNullOrEmpty(pdfInfoProtocol))
            {
                return false;
            }
            string pdfPath = PdfGenerator.GetTempPdfFilename();
            var printManager = new PrintManager(_tabContainer);
            if (!printManager.ExportPdf(guidTxt, pdfPath, taxType, actionType, _dataServer))
                return false;

            var previewObjects = new Collection<PreviewObject>
            {
                new PreviewObject
                {
                    Data = taxData,
                    Pdf = pdfInfoProtocol,
                    Taxtype = ElsterDbDeclarations.TaxType.LstA.ToString(),
                    ViewType = TaxViewType.Default,
                    DisplayName = TaxtextLstA
                },
                new PreviewObject
                {
                    Data = taxData,
                    Pdf = pdfPath,
                    Taxtype = ElsterDbDeclarations.TaxType.LstA.ToString(),
                    ViewType = TaxViewType.Default,
                    DisplayName = "Zusatzinformation"
                }
            };

            var contentdialog = new ContentDialog { AppId = "", DataPath = "" };
            contentdialog.ShowModalPreview(Handle, previewObjects);
            return true;
        }

        /// <summary>
        /// Prints from the raw tax-data XML; an empty XML string stops with a not-found message.
        /// ELStAM types use the print manager only for Details and the legacy preview control for
        /// all other actions. All other types always go through the print manager, with a delivery
        /// date and a protocol. Exceptions inside the try are logged and shown as a view that is
        /// not available.
        /// </summary>
        protected void ShowXmlBasedPrint(string guidTxt, string guidList, string xmlData, string formular,
            ElsterDbDeclarations.TaxType taxType, ElsterDbDeclarations.PrintActionType actionType, int taxYear, int taxTimeCode, string key)
        {
            if (String.IsNullOrEmpty(xmlData))
            {
                MessageBox.Show("Die Druckdaten zu diesem Steuerdatenfall konnten nicht gefunden werden.");
                return;
            }
            var printManager = new PrintManager(_tabContainer);
            // The protocol is read and the GUID parsed outside the try, so a failure here reaches
            // GetPrintPreview's handler.
            string protocol = DataServerProvider.GetProtocol(_dataServer, Guid.Parse(guidTxt));
            try
            {
                if (taxType == ElsterDbDeclarations.TaxType.ElstamAn ||
                    taxType == ElsterDbDeclarations.TaxType.ElstamAb ||
                    taxType == ElsterDbDeclarations.TaxType.ElstamUm ||
                    taxType == ElsterDbDeclarations.TaxType.ElstamAenListAbh)
                {
                    if (actionType == ElsterDbDeclarations.PrintActionType.Details)
                    {
                        // The delivery date is taken from DateDelivered, or from DateSupplied when
                        // DateDelivered is blank.
                        string deliveredDate;
                        _dataServer.GetField(guidTxt, "DateDelivered", out deliveredDate);
                        if (string.IsNullOrWhiteSpace(deliveredDate))
                        {
                            _dataServer.GetField(guidTxt, "DateSupplied", out deliveredDate);
                        }
                        printManager.ExecPrintFunction(xmlData, protocol, formular,
                            taxType, taxYear, taxTimeCode, actionType, deliveredDate, _dataServer);
                    }
                    else
                    {
                        var elsterPrintControl = new CPrintPreview();
                        elsterPrintControl.SetContext(this);
                        // Uses the parent's window handle, so the control must be placed in a
                        // parent when this branch runs.
                        elsterPrintControl.PrintPreviewEx(guidList, Parent.Handle, (int)actionType, key, _dataServer);
                    }
                }
                else
                {
                    string deliveredDate;
                    _dataServer.GetField(guidTxt, "DateDelivered", out deliveredDate);
                    if (string.IsNullOrWhiteSpace(deliveredDate))
                    {
                        _dataServer.GetField(guidTxt, "DateSupplied", out deliveredDate);
                    }
                    // Details prints need a protocol; when none is stored, the Result field of the
                    // case is used in its place.
                    if (string.IsNullOrEmpty(protocol) && actionType == ElsterDbDeclarations.PrintActionType.Details)
                    {
                        _dataServer.GetField(guidTxt, "Result", out protocol);
                    }
                    printManager.ExecPrintFunction(xmlData, protocol, formular, taxType, taxYear, taxTimeCode,
                                                        actionType, deliveredDate, _dataServer);
                }
            }
            catch (Exception ex)
            {
                Log.Warn(ex, "Exception thrown in ElsterControl::ShowXmlBasedPrint");
                MessageBox.Show("Diese Ansicht ist nicht hinterlegt.");
            }
        }

        /// <summary>
        /// Adds an equality condition on the named column for the filter's selected value. "*"
        /// means all and adds nothing. And is used only when conditions already exist, so the first
        /// condition is added on its own. For example, company "A" with year "*" gives one
        /// condition on Company only.
        /// </summary>
        public void AddCondition(GridEXFilterCondition condition, string columnName, FilterOneControl control)
        {
            if ((string) control.SelectedValue != "*")
            {
                var newCondition = new GridEXFilterCondition(elsterGrid.RootTable.Columns[columnName],
                                                    ConditionOperator.Equal, control.SelectedValue);
                // only use logical And operation when there are already conditions
                if (condition.Conditions.Count > 0)
                {
                    condition.AddCondition(LogicalOperator.And, newCondition);
                }
                else
                {
                    condition.AddCondition(newCondition);
                }
            }
        }

        /// <summary>
        /// builds the condition for the filtering of the grid
        /// </summary>
        /// <returns></returns>
        public GridEXFilterCondition CreateCondition()
        {
            // Combines the four filters in the order Company, tax type, Year, User. When all of
            // them are "*", the condition is empty and every row shows.
            var condition = new GridEXFilterCondition();
            AddCondition(condition, "Company", filterCompany);
            AddCondition(condition, "TaxTypeText", filterTaxType);
            AddCondition(condition, "Year", filterYear);
            AddCondition(condition, "User", filterUser);
            
            return condition;
        }

        /// <summary>
        /// updates only the entries which are visible
        /// </summary>
        public void UpdateSelectedItems()
        {
            // Applies the filter condition again on the grid's root table; rows that fail it are
            // filtered out of view.
            elsterGrid.RootTable.ApplyFilter(CreateCondition());
        }

        /// <summary>
        /// Shared by all four filter controls. Each change filters the grid again, and outside of
        /// loading it also saves the new selection under the filter control's name.
        /// </summary>
        void comboBox1_SelectedValueChanged(object sender, EventArgs e)
        {
            UpdateSelectedItems();
            if(!_isLoading)
            {
                var box = sender as Janus.Windows.EditControls.UIComboBox;
                if(box != null && box.Parent != null)
                {
                    var op = box.Parent as FilterOneControl;
                    if(op != null)
                    {
                        SaveFilter(op.Name, ((FilterOneControl)box.Parent).SelectedValue.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Sets every filter back to its default choice; this runs through the same value-change
        /// path as a user selection.
        /// </summary>
        private void ResetCondition()
        {
            filterUser.SelectDefault();
            filterYear.SelectDefault();
            filterCompany.SelectDefault();
            filterTaxType.SelectDefault();
        }

        private void buttonResetCondition_Click(object sender, EventArgs e)
        {
            ResetCondition();
        }

        /// <summary>
        /// In support mode inside the outbox, a link click opens a new menu at the mouse position
        /// for manual accept/reject of the current row. The menu also stays on as the grid's
        /// context menu. Every other link click is handled like a column button click.
        /// </summary>
        private void elsterGrid_LinkClicked(object sender, ColumnActionEventArgs e)
        {
            // Manual status setting can only be used by the support, and only in the outbox
            if (_isSupport && _isIntegratedInOutbox)
            {
                var menuItemsStatus = new ContextMenu();
                var menuItemReject = new MenuItem();
                var menuItemAccept = new MenuItem();
                menuItemAccept.Text = "Manuelles Akzeptieren";
                menuItemReject.Text = "Manuelles Ablehnen";
                menuItemsStatus.MenuItems.Add(menuItemAccept);
                menuItemsStatus.MenuItems.Add(menuItemReject);
                menuItemAccept.Click += new System.EventHandler(menuItemAccept_Click);
                menuItemReject.Click += menuItemReject_Click;
                elsterGrid.ContextMenu = menuItemsStatus;
                menuItemsStatus.Show(this, MousePosition);
            }
            else
            {
                // For all other users, this shows the print preview or delete dialog
                gridEX1_ColumnButtonClick(sender, e);
            }
            
        }

        /// <summary>
        /// Manual accept works only for an LStB protocol fetch that is waiting for its protocol.
        /// After confirmation, the data server stores ManuallyAccepted with the case's
        /// DateDelivered value, and the grid row gets the same status inside BeginEdit/EndEdit so
        /// the grid shows the change. Any other row only gets a warning.
        /// </summary>
        private void menuItemAccept_Click(object sender, EventArgs e)
        {
            var elsterRow = CurrentRow;
            if (elsterRow == null)
            {
                return;
            }

            if (elsterRow.StatusID == (int)StatusIDs.Protocol && elsterRow.TaxTypeText == "Protokollabholung LStB")
            {
                const string text = "Hiermit setzen Sie den Status der LStB Protokollabholung manuell auf \"Akzeptiert.\" \nBitte nur nach Rücksprache mit dem Finanzamt manuell eingreifen!";
                const string title = "Status der LStB Protollabholung manuell auf \"Akzeptiert\" setzen";
                DialogResult result = MessageBox.Show(text, title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == DialogResult.Yes)
                {
                    elsterRow.BeginEdit();
                    Guid rowGuid = elsterRow.Guid;
                    string date;
                    _dataServer.GetField(rowGuid.ToString(), "DateDelivered", out date);
                    ElsterDbDeclarations.ErrorCode code = default(ElsterDbDeclarations.ErrorCode);
                    string displayText = null;
                    _dataServer.SetStatus(rowGuid.ToString(), StatusIDs.ManuallyAccepted, date, out code, out displayText);
                    elsterRow.StatusID = (int)StatusIDs.ManuallyAccepted;
                    elsterRow.EndEdit();
                }
            }
            else
            {
                const string text = "Diese Funktion ist nur für die LStB Protokollabholung mit dem Status \"zur Protokollabholung bereit\" verfügbar!";
                const string title = "Manuelle Statusänderung";
                MessageBox.Show(text, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Same as menuItemAccept_Click, but it stores ManuallyRejected, with the same LStB
        /// protocol condition, confirmation and row update.
        /// </summary>
        private void menuItemReject_Click(object sender, EventArgs e)
        {
            var elsterRow = CurrentRow;
            if (elsterRow == null)
            {
                return;
            }

            if (elsterRow.StatusID == (int)StatusIDs.Protocol && elsterRow.TaxTypeText == "Protokollabholung LStB")
            {
                string text = "Hiermit setzen Sie den Status der LStB Protokollabholung manuell auf \"Abgewiesen\". \nBitte nur nach Rücksprache mit dem Finanzamt manuell eingreifen!";
                const string title = "Status der LStB Protollabholung manuell auf \"Abgewiesen\" setzen";
                DialogResult result = MessageBox.Show(text, title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == DialogResult.Yes)
                {
                    elsterRow.BeginEdit();
                    Guid rowGuid = elsterRow.Guid;
                    string date;
                    _dataServer.GetField(rowGuid.ToString(), "DateDelivered", out date);
                    ElsterDbDeclarations.ErrorCode code = default(ElsterDbDeclarations.ErrorCode);
                    string displayText = null;
                    _dataServer.SetStatus(rowGuid.ToString(), StatusIDs.ManuallyRejected, date, out code, out displayText);
                    elsterRow.StatusID = (int)StatusIDs.ManuallyRejected;
                    elsterRow.EndEdit();
                }
            }
            else
            {
                string text = "Diese Funktion ist nur für die LStB Protokollabholung mit dem Status \"zur Protokollabholung bereit\" verfügbar!";
                const string title = "Manuelle Statusänderung";
                MessageBox.Show(text, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void buttonStandardTabelle_Click(object sender, EventArgs e)
        {
            ResizeDataTable();
        }

        /// <summary>
        /// Restores the default layout. Auto resize is turned on, the known columns get fixed
        /// positions 0 to 10, other columns keep their position, and every column is auto-sized.
        /// Then all values under the user's layout key are deleted, so no saved column layout
        /// remains. The Filter and Sortorder subkeys are kept, because only values are deleted, not
        /// subkeys.
        /// </summary>
        private void ResizeDataTable()
        {
            elsterGrid.ColumnAutoResize = true;

            foreach (GridEXColumn column in elsterGrid.CurrentTable.Columns)
            {
                if (column.Key == "SendSelect")
                {
                    column.Position = 0;
                }
                else if(column.Key == "Status")
                {
                    column.Position = 1;
                }
                else if (column.Key == "Company")
                {
                    column.Position = 2;
                }
                else if (column.Key == "TaxTypeText")
                {
                    column.Position = 3;
                }
                else if (column.Key == "Period")
                {
                    column.Position = 4;
                }
                else if (column.Key == "User")
                {
                    column.Position = 5;
                }
                else if (column.Key == "DeliverDate")
                {
                    column.Position = 6;
                }
                else if (column.Key == "Actions")
                {
                    column.Position = 7;
                }
                else if (column.Key == "Info")
                {
                    column.Position = 8;
                }
                else if (column.Key == "Delete")
                {
                    column.Position = 9;
                }
                else if (column.Key == "Year")
                {
                    column.Position = 10;
                }
                column.AutoSize();
            }

            // löschen damit nachher standard Tabelle angezeigt wird
            var key = Registry.CurrentUser.OpenSubKey(String.Format("Software\\Tallatix\\Elektronische Steueranmeldung\\Layout\\{0}", UserSettingsKey), RegistryKeyPermissionCheck.ReadWriteSubTree);
            if (key != null)
            {
                foreach (string subKeys in key.GetValueNames())
                {
                    key.DeleteValue(subKeys);
                }
            }
        }

        private void elsterGrid_ColumnMoved(object sender, ColumnActionEventArgs e)
        {
            // Stored as "position,width", for example "3,120", under a value named by the column
            // key; LoadPosition reads the same format.
            string sEntry = String.Format("{0},{1}", e.Column.Position, e.Column.Width);
            RegUtil.SetRegString(String.Format("HKCU\\Software\\Tallatix\\Elektronische Steueranmeldung\\Layout\\{0}\\{1}",UserSettingsKey, e.Column.Key), sEntry);
        }

        /// <summary>
        /// The first manual resize while auto resize is on turns auto resize off and saves every
        /// column's position and width, using the proposed width for the column being resized, so
        /// the auto-sized widths become the saved layout. Later resizes save only the column being
        /// resized.
        /// </summary>
        private void elsterGrid_SizingColumn(object sender, SizingColumnEventArgs e)
        {
            if (elsterGrid.ColumnAutoResize)
            {
                elsterGrid.ColumnAutoResize = false;
                foreach (GridEXColumn column in elsterGrid.CurrentTable.Columns)
                {
                    if (column.Key == e.Column.Key)
                    {
                        string sEntry = String.Format("{0},{1}", e.Column.Position, e.ProposedWidth);
                        RegUtil.SetRegString(String.Format("HKCU\\Software\\Tallatix\\Elektronische Steueranmeldung\\Layout\\{0}\\{1}", UserSettingsKey, e.Column.Key), sEntry);
                    }
                    else
                    {
                        string sEntry = String.Format("{0},{1}", column.Position, column.Width);
                        RegUtil.SetRegString(String.Format("HKCU\\Software\\Tallatix\\Elektronische Steueranmeldung\\Layout\\{0}\\{1}", UserSettingsKey, column.Key), sEntry);
                    }
                }
            }
            else
            {
                string sEntry = String.Format("{0},{1}", e.Column.Position, e.ProposedWidth);
                RegUtil.SetRegString(String.Format("HKCU\\Software\\Tallatix\\Elektronische Steueranmeldung\\Layout\\{0}\\{1}", UserSettingsKey, e.Column.Key), sEntry);
            }
        }

        private void SaveFilter(string name, string value)
        {
            // Stored under the Filter subkey, using the filter control's Name as the value name;
            // RestoreFilter reads the same path.
            RegUtil.SetRegString(String.Format("HKCU\\Software\\Tallatix\\Elektronische Steueranmeldung\\Layout\\{0}\\Filter\\{1}", UserSettingsKey, name), value);
        }

        /// <summary>
        /// A missing or empty stored value selects the filter's default; any other stored value is
        /// set directly as the selection.
        /// </summary>
        private void RestoreFilter(FilterOneControl foc)
        {
            if (foc == null)
            {
                return;
            }
            string filterValue = RegUtil.GetRegString(String.Format("HKCU\\Software\\Tallatix\\Elektronische Steueranmeldung\\Layout\\{0}\\Filter\\{1}", UserSettingsKey, foc.Name));
            if (String.IsNullOrEmpty(filterValue))
            {
                foc.SelectDefault();
            }
            else
            {
                foc.SelectedValue = filterValue;
            }
        }

        /// <summary>
        /// Flag beeing true when outbox contains taxcases with partially accepted lohnsteuer bescheinigung
        /// </summary>
        public bool RejectedItemsExist
        {
            // True when the controller reports at least one rejected item visible.
            get
            {
                return _controller.NumberOfRejectedItemsVisible > 0;
            }

        }

        /// <summary>
        /// Runs inside base.OnLoad. In standalone mode it hides the Delete column. It makes sure
        /// the Layout key, the user's layout key and its Filter subkey exist. Auto resize is turned
        /// on only when the user's layout key has no values, that is, when no column layout is
        /// saved; both branches apply this same rule.
        /// </summary>
        private void ElsterControl_Load(object sender, EventArgs e)
        {
            var key = Registry.CurrentUser;
            if (!_isIntegratedInOutbox)
            {
                elsterGrid.CurrentTable.Columns["Delete"].Visible = false;
            }
            using (RegistryKey subKey = key.OpenSubKey("Software\\Tallatix\\Elektronische Steueranmeldung\\Layout", true))
            {
                if (subKey == null)
                {
                    elsterGrid.ColumnAutoResize = true;
                    RegistryKey createKey = key.CreateSubKey("Software\\Tallatix\\Elektronische Steueranmeldung\\Layout");
                    if (createKey == null)
                    {
                        // If the Layout key cannot be created, the method stops here and auto
                        // resize stays on.
                        return;
                    }
                    RegistryKey test = key.CreateSubKey(String.Format("Software\\Tallatix\\Elektronische Steueranmeldung\\Layout\\{0}", UserSettingsKey));
                    if (test != null)
                    {
                        elsterGrid.ColumnAutoResize = test.ValueCount == 0;
                        RegistryKey subKey1 = key.CreateSubKey(String.Format("Software\\Tallatix\\Elektronische Steueranmeldung\\Layout\\{0}\\Filter", UserSettingsKey));
                        subKey1?.Close();
                        test.Close();
                    }
                    createKey.Close();
                }
                else
                {
                    elsterGrid.ColumnAutoResize = false;
                    RegistryKey test = key.CreateSubKey(String.Format("Software\\Tallatix\\Elektronische Steueranmeldung\\Layout\\{0}", UserSettingsKey));
                    if (test != null)
                    {
                        elsterGrid.ColumnAutoResize = test.ValueCount == 0;
                        RegistryKey subKey1 = key.CreateSubKey(String.Format("Software\\Tallatix\\Elektronische Steueranmeldung\\Layout\\{0}\\Filter", UserSettingsKey));
                        subKey1?.Close();
                        test.Close();
                    }
                    subKey.Close();
                }
            }
        }

        /// <summary>
        /// On first read, LoadPosition runs on the columns until one has a saved entry; Any stops
        /// there, so later columns are not applied here. For example, with columns A (none), B
        /// (saved), C (saved), only B is applied and the result is true. The value is then cached.
        /// </summary>
        private bool PositionsLoadedFromReg
        {
            get
            {
                if (!_positionsLoadedFromReg.HasValue)
                {
                    _positionsLoadedFromReg = elsterGrid.CurrentTable.Columns.Cast<GridEXColumn>().Any(
                        col => LoadPosition(col.Key));
                }
                return _positionsLoadedFromReg.Value;
            }
        }

        /// <summary>
        /// Reads "position,width" for the column and applies it. A missing width gives 0, for
        /// example "2" sets position 2 and width 0, and non-numeric parts make int.Parse throw.
        /// Returns true whenever a value is stored, even if the grid has no such column.
        /// </summary>
        private bool LoadPosition(string szColumnKey)
        {
            string sValues = RegUtil.GetRegString(@"HKCU\Software\Tallatix\Elektronische Steueranmeldung\Layout\" + UserSettingsKey + @"\" + szColumnKey);

            if (!String.IsNullOrWhiteSpace(sValues))
            {
                var sNewValues = sValues.Split(new[] { ',' });
                int newPosition = 0;
                int newWidth = 0;
                if (sNewValues.Length > 0)
                {
                    newPosition = int.Parse(sNewValues[0]);
                }
                if (sNewValues.Length > 1)
                {
                    newWidth = int.Parse(sNewValues[1]);
                }
                var column = elsterGrid.CurrentTable.Columns[szColumnKey];
                if (column != null)
                {
                    column.Position = newPosition;
                    column.Width = newWidth;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// A click on the SendSelect header switches between checking all checkable rows and
        /// unchecking all rows; a click on any other header makes that column's header bold.
        /// </summary>
        private void elsterGrid_ColumnHeaderClick(object sender, ColumnActionEventArgs e)
        {
            if (e.Column.Key == "SendSelect")
            {
                if (_checked)
                {
                    SetAllRowsUnchecked();
                }
                else
                {
                    SetAllRowsChecked();
                }
            }
            else
            {
                HighlightColumn(e.Column);
            }
        }

        /// <summary>
        /// Keeps at most one bold header: the previous one is un-bolded before the new one is
        /// bolded, and null is ignored.
        /// </summary>
        private void HighlightColumn(GridEXColumn currentcol)
        {
            if (currentcol != null)
            {
                if (_lastCol != null)
                {
                    // Bold off für alte Spalte
                    _lastCol.HeaderStyle.FontBold = TriState.False;

                }
                // Bold auf für neue Spalte
                currentcol.HeaderStyle.FontBold = TriState.True;
                // Setze derzeitige Spalte für zukünftige Aktionen
                _lastCol = currentcol;
            }
        }

        /// <summary>
        /// Created on first use and set up with the data server, so Initialize must already have
        /// run.
        /// </summary>
        internal LstbStateChecker LstbStateChecker
        {
            get
            {
                if (_lstbStateChecker == null)
                {
                    _lstbStateChecker = new LstbStateChecker();
                    _lstbStateChecker.Init(_dataServer);
                }

                return _lstbStateChecker;
            }
        }

        #region IView
        /// <summary>
        /// Stores the command source and registers a command handler and an update handler for one
        /// command id.
        /// </summary>
        public void Initialize(ICommandSource cmdSrc)
        {
            m_CmdSrc = cmdSrc;

            // For the benefit of the usage sample, add handlers "manually"
            m_CmdSrc.AddCommandHandler(57600, new CommandHandler(OnFileNew));
            m_CmdSrc.AddCommandUIHandler(57600, new CommandUIHandler(OnUpdateFileNew));
        }
        #endregion Intialize

        #region ICommandTarget
        private void OnFileNew(uint cmd)
        {
            // Shows a fixed message box for the registered command.
            MessageBox.Show("Got FILE_NEW");
        }

        private void OnUpdateFileNew(uint cmd, ICommandUI cmdUI)
        {
            // The registered command is always enabled.
            cmdUI.Enabled = true;
        }
        #endregion ICommandTarget

        #region IView

        /// <summary>
        /// The IView notifications are accepted and do nothing.
        /// </summary>
        void IView.OnInitialUpdate()
        {
        }

        void IView.OnUpdate()
        {
        }

        void IView.OnActivateView(bool activate)
        {
        }
        #endregion IView

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer-created controls; elsterGrid and the four filter controls are the ones the code
        /// above works with.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Janus.Windows.GridEX.GridEX elsterGrid;
        private System.Windows.Forms.ImageList imageListElster;
        private FilterOneControl filterTaxType;
        private System.Windows.Forms.Panel panelFilter;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private FilterOneControl filterCompany;
        private FilterOneControl filterUser;
        private FilterOneControl filterYear;
        private System.Windows.Forms.Button buttonResetCondition;
        private System.Windows.Forms.Label lblNoOpenSendCases;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonStandardTabelle;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes only the designer's component container, which owns the image list, before
            // the base control cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup. The grid's column layout is loaded from resources, and its events are
        /// wired to the formatting, column move, button click, sizing, header click, cell change
        /// and link click handlers above. All four filters share comboBox1_SelectedValueChanged,
        /// and Load is wired to ElsterControl_Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElsterControl));
            Janus.Windows.GridEX.GridEXLayout elsterGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            Janus.Windows.Common.Layouts.JanusLayoutReference elsterGrid_DesignTimeLayout_Reference_0 = new Janus.Windows.Common.Layouts.JanusLayoutReference("GridEXLayoutData.RootTable.Columns.Column0.HeaderImage");
            Janus.Windows.Common.Layouts.JanusLayoutReference elsterGrid_DesignTimeLayout_Reference_1 = new Janus.Windows.Common.Layouts.JanusLayoutReference("GridEXLayoutData.RootTable.Columns.Column0.Image");
            Janus.Windows.Common.Layouts.JanusLayoutReference elsterGrid_DesignTimeLayout_Reference_2 = new Janus.Windows.Common.Layouts.JanusLayoutReference("GridEXLayoutData.RootTable.Columns.Column9.ButtonImage");
            this.imageListElster = new System.Windows.Forms.ImageList(this.components);
            this.elsterGrid = new Janus.Windows.GridEX.GridEX();
            this.lblNoOpenSendCases = new System.Windows.Forms.Label();
            this.panelFilter = new System.Windows.Forms.Panel();
            this.buttonResetCondition = new System.Windows.Forms.Button();
            this.filterUser = new FilterOneControl();
            this.filterYear = new FilterOneControl();
            this.filterCompany = new FilterOneControl();
            this.filterTaxType = new FilterOneControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonStandardTabelle = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.elsterGrid)).BeginInit();
            this.panelFilter.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageListElster
            // 
            this.imageListElster.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListElster.ImageStream")));
            this.imageListElster.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListElster.Images.SetKeyName(0, "WawiMaterial.png");
            // 
            // elsterGrid
            // 
            this.elsterGrid.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.False;
            this.tableLayoutPanel1.SetColumnSpan(this.elsterGrid, 2);
            this.elsterGrid.DataMember = "ElsterDaten";
            elsterGrid_DesignTimeLayout_Reference_0.Instance = resources.GetObject("elsterGrid_DesignTimeLayout_Reference_0.Instance");
            elsterGrid_DesignTimeLayout_Reference_1.Instance = resources.GetObject("elsterGrid_DesignTimeLayout_Reference_1.Instance");
            elsterGrid_DesignTimeLayout_Reference_2.Instance = resources.GetObject("elsterGrid_DesignTimeLayout_Reference_2.Instance");
            elsterGrid_DesignTimeLayout.LayoutReferences.AddRange(new Janus.Windows.Common.Layouts.JanusLayoutReference[] {
            elsterGrid_DesignTimeLayout_Reference_0,
            elsterGrid_DesignTimeLayout_Reference_1,
            elsterGrid_DesignTimeLayout_Reference_2});
            elsterGrid_DesignTimeLayout.LayoutString = resources.GetString("elsterGrid_DesignTimeLayout.LayoutString");
            this.elsterGrid.DesignTimeLayout = elsterGrid_DesignTimeLayout;
            this.elsterGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elsterGrid.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.elsterGrid.GroupByBoxVisible = false;
            this.elsterGrid.ImageList = this.imageListElster;
            this.elsterGrid.Location = new System.Drawing.Point(3, 62);
            this.elsterGrid.Name = "elsterGrid";
            this.elsterGrid.Size = new System.Drawing.Size(860, 445);
            this.elsterGrid.TabIndex = 1;
            this.elsterGrid.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.gridEX1_FormattingRow);
            this.elsterGrid.ColumnMoved += new Janus.Windows.GridEX.ColumnActionEventHandler(this.elsterGrid_ColumnMoved);
            this.elsterGrid.ColumnButtonClick += new Janus.Windows.GridEX.ColumnActionEventHandler(this.gridEX1_ColumnButtonClick);
            this.elsterGrid.SizingColumn += new Janus.Windows.GridEX.SizingColumnEventHandler(this.elsterGrid_SizingColumn);
            this.elsterGrid.ColumnHeaderClick += new Janus.Windows.GridEX.ColumnActionEventHandler(this.elsterGrid_ColumnHeaderClick);
            this.elsterGrid.CurrentCellChanging += new Janus.Windows.GridEX.CurrentCellChangingEventHandler(this.gridEX1_CurrentCellChanging);
            this.elsterGrid.LinkClicked += new Janus.Windows.GridEX.ColumnActionEventHandler(this.elsterGrid_LinkClicked);
            // 
            // lblNoOpenSendCases
            // 
            this.lblNoOpenSendCases.AutoSize = true;
            this.lblNoOpenSendCases.Location = new System.Drawing.Point(20, 40);
            this.lblNoOpenSendCases.Name = "lblNoOpenSendCases";
            this.lblNoOpenSendCases.Size = new System.Drawing.Size(217, 13);
            this.lblNoOpenSendCases.TabIndex = 7;
            this.lblNoOpenSendCases.Text = "Es sind keine offenen Vorgänge vorhanden.";
            this.lblNoOpenSendCases.Visible = false;
            // 
            // panelFilter
            // 
            this.panelFilter.Controls.Add(this.buttonResetCondition);
            this.panelFilter.Controls.Add(this.filterUser);
            this.panelFilter.Controls.Add(this.filterYear);
            this.panelFilter.Controls.Add(this.filterCompany);
            this.panelFilter.Controls.Add(this.filterTaxType);
            this.panelFilter.Location = new System.Drawing.Point(3, 3);
            this.panelFilter.Name = "panelFilter";
            this.panelFilter.Size = new System.Drawing.Size(686, 53);
            this.panelFilter.TabIndex = 6;
            // 
            // buttonResetCondition
            // 
            this.buttonResetCondition.Location = new System.Drawing.Point(551, 23);
            this.buttonResetCondition.Name = "buttonResetCondition";
            this.buttonResetCondition.Size = new System.Drawing.Size(122, 23);
            this.buttonResetCondition.TabIndex = 9;
            this.buttonResetCondition.Text = "Filter &zurücksetzen";
            this.buttonResetCondition.UseVisualStyleBackColor = true;
            this.buttonResetCondition.Click += new System.EventHandler(this.buttonResetCondition_Click);
            // 
            // filterUser
            // 
            this.filterUser.LabelText = "Benutzer";
            this.filterUser.Location = new System.Drawing.Point(427, 2);
            this.filterUser.Margin = new System.Windows.Forms.Padding(4);
            this.filterUser.Name = "filterUser";
            this.filterUser.SelectedValue = null;
            this.filterUser.Size = new System.Drawing.Size(109, 46);
            this.filterUser.TabIndex = 8;
            this.filterUser.SelectedValueChanged += new System.EventHandler(this.comboBox1_SelectedValueChanged);
            // 
            // filterYear
            // 
            this.filterYear.LabelText = "Jahr";
            this.filterYear.Location = new System.Drawing.Point(308, 3);
            this.filterYear.Margin = new System.Windows.Forms.Padding(4);
            this.filterYear.Name = "filterYear";
            this.filterYear.SelectedValue = null;
            this.filterYear.Size = new System.Drawing.Size(109, 45);
            this.filterYear.TabIndex = 7;
            this.filterYear.SelectedValueChanged += new System.EventHandler(this.comboBox1_SelectedValueChanged);
            // 
            // filterCompany
            // 
            this.filterCompany.LabelText = "Firma";
            this.filterCompany.Location = new System.Drawing.Point(7, 3);
            this.filterCompany.Margin = new System.Windows.Forms.Padding(4);
            this.filterCompany.Name = "filterCompany";
            this.filterCompany.SelectedValue = null;
            this.filterCompany.Size = new System.Drawing.Size(109, 45);
            this.filterCompany.TabIndex = 6;
            this.filterCompany.SelectedValueChanged += new System.EventHandler(this.comboBox1_SelectedValueChanged);
            // 
            // filterTaxType
            // 
            this.filterTaxType.LabelText = "Steuerart";
            this.filterTaxType.Location = new System.Drawing.Point(126, 3);
            this.filterTaxType.Margin = new System.Windows.Forms.Padding(4);
            this.filterTaxType.Name = "filterTaxType";
            this.filterTaxType.SelectedValue = null;
            this.filterTaxType.Size = new System.Drawing.Size(172, 45);
            this.filterTaxType.TabIndex = 5;
            this.filterTaxType.SelectedValueChanged += new System.EventHandler(this.comboBox1_SelectedValueChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 80F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.Controls.Add(this.elsterGrid, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panelFilter, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(866, 530);
            this.tableLayoutPanel1.TabIndex = 7;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.AutoSize = true;
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.buttonStandardTabelle);
            this.panel1.Location = new System.Drawing.Point(719, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(144, 49);
            this.panel1.TabIndex = 12;
            // 
            // buttonStandardTabelle
            // 
            this.buttonStandardTabelle.Location = new System.Drawing.Point(3, 23);
            this.buttonStandardTabelle.Name = "buttonStandardTabelle";
            this.buttonStandardTabelle.Size = new System.Drawing.Size(138, 23);
            this.buttonStandardTabelle.TabIndex = 11;
            this.buttonStandardTabelle.Text = "Standardansicht Tabelle";
            this.buttonStandardTabelle.UseVisualStyleBackColor = true;
            this.buttonStandardTabelle.Click += new System.EventHandler(this.buttonStandardTabelle_Click);
            // 
            // ElsterControl
            // 
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ElsterControl";
            this.Size = new System.Drawing.Size(866, 530);
            this.Load += new System.EventHandler(this.ElsterControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.elsterGrid)).EndInit();
            this.panelFilter.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
