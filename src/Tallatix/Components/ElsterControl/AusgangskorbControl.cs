/*
 * Outbox tab of the tax transmission UI: the user can send selected outbox cases, open the
 * external configuration, and delete rejected sendings. Sending reads the central configuration
 * XML from the data server, filters the selection by rights, certificate and blocking checks, and
 * writes the allowed case GUIDs back as a SendCase element. It then starts the external sender
 * program after a version check. After each send the list is refreshed and a follow-up check
 * reports LStB cases whose protocols later showed errors. The list control, data server and tab
 * container come from the HistoryControl base, whose Initialize must have run first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Lannetra.Components.Elster.LstbStateChecker;
using Lannetra.Components.ElsterDataServerUtilities;
using Lannetra.Components.ElsterUiLibrary;
using Lannetra.Components.ElsterUtilities;
using Lannetra.Components.GenerableTaskDialog;
using Lannetra.Components.GlobalHelper;
using VALVAVEL.Core.Diagnostics.LoggingV4;
using Valvavel.Components.ElsterControl20;
using LxContextHelpManagerLib;

namespace Tallatix.Components.ElsterControl
{
    using Elster = Lannetra.Components.Elster;

    public class AusgangskorbControl : HistoryControl
    {
        /// <summary>
        /// Base name of the sender executable; ".exe" is appended and the file is looked up in the
        /// program path returned by Helper.GetElsterProgPath.
        /// </summary>
        private const string AppEls = "LxElster";
        private const string ElsterXmlHeader = @"<?xml version=""1.0"" encoding=""UTF-8""?>";
        /// <summary>
        /// Placeholders: {0} XML header, {1} company id, {2} XML-escaped company name, {3} tax type
        /// as its integer value, {4} case GUID; filled once per selected item before the rights
        /// query.
        /// </summary>
        private const string ElsterRightsRequestXml = @"{0}<RightsRequest><CompanyId>{1}</CompanyId><CompanyName>{2}</CompanyName><TaxType>{3}</TaxType><ElsterGuid>{4}</ElsterGuid></RightsRequest>";
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Hold the most recent IsOnline worker and its thread; each qualifying window message
        /// replaces both with new instances.
        /// </summary>
        private IsOnline _onlineThread;
        private Thread _workerThread;

        private IContainer components;
        private Button buttonSend;
        private Button buttonConfig;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private Button buttonDelete;

        /// <summary>
        /// Overrides the base id so context help and the help window are registered for the outbox
        /// rather than the history view.
        /// </summary>
        protected override string ContextHelpRegistrationString
        {
            get { return "Tallatix.Components.ElsterControl.AusgangskorbControl"; }
        }

        /// <summary>
        /// The HistoryControl constructor runs first: it creates the list control, passing true
        /// because this is an outbox, and sets its settings key to "History". This constructor then
        /// runs its own layout and overwrites the key, so the outbox keeps separate list settings.
        /// </summary>
        public AusgangskorbControl()
        {
            InitializeComponent();
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            _elsterListControl.UserSettingsKey = "AusgangsKorb";
        }

        /// <summary>
        /// The order matters: confirm note, read config, filter selection, write config back, then
        /// transmit, because the external sender reads the SendCase list from the stored
        /// configuration.
        /// </summary>
        private void buttonsend_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // Stops before any data access when the data protection note was not confirmed.
            if (!ElsterTaskDialogs.UserDidReadEricDataProtectionNote(this))
            {
                return;
            }
            // Paired with ReloadStatistics in the finally block, which runs on every path from
            // here on.
            InfoIdMeasurementRecorder.Instance.Save(Lannetra.Components.Elster.TransmissionInterfaces.ApplicationId.LxElster);
            try
            {
                string buffer;
                
                string resultDataSet;
                // Loads the stored configuration as an XML string into resultDataSet; an empty
                // string leaves the document empty, so the root lookup below finds nothing and the
                // invalid-area message is shown.
                DataServer.GetData(Elster.DbDeclarations.ElsterDbDeclarations.DataProviderActionType.ActionGetDataFromConfig, "", out buffer, string.Empty, out resultDataSet);
                var document = new XmlDocument();
                if (resultDataSet != "")
                {
                    document.LoadXml(resultDataSet);
                }
                var root = document.SelectSingleNode("ElsterDaten/Zentrale");
                if (root != null)
                {
                    var scaleOption = root.SelectSingleNode("Konfiguration").SelectSingleNode("ScaleOption");

                    if (scaleOption != null)
                    {
                        // Strips CONFIG and SINGLE tokens and collapses separators, e.g.
                        // "CONFIG;SINGLE;X" becomes ";;X" and then ";X", while "CONFIG;SINGLE"
                        // collapses to ";" and is cleared to an empty string. The edited value is
                        // stored only when the config is written back below.
                        var str = scaleOption.InnerText;
                        str = str.Replace("CONFIG", "");
                        str = str.Replace("SINGLE", "");
                        while (str.Contains(";;")) str = str.Replace(";;", ";");
                        if (str == ";") str = "";
                        scaleOption.InnerText = str;
                    }

                    var currentSentCaseNode = root.SelectSingleNode("SendCase");
                    var pathToApp = Path.Combine(Helper.GetElsterProgPath(), String.Concat(AppEls, ".exe"));
                    var selectedItems = _elsterListControl.SelectedItems;
                    // ToList runs the lazy iterator exactly once, so its rights dialogs appear
                    // once and the same GUIDs feed both the SendCase XML and the list refresh.
                    var allowedGuids = GetAllowedSendCaseGuids(selectedItems).ToList();
                    var allowedSendCases = ConstructSendCaseList(allowedGuids);

                    try
                    {
                        if (allowedSendCases != "")
                        {
                            // Replaces the document's contents with the new SendCase element; a
                            // parse failure is reported here without leaving the handler.
                            document.LoadXml(allowedSendCases);
                        }
                    }
                    catch (XmlException ex)
                    {
                        Log.Warn(ex, "Das Dokument enthält keine gültigen XML-Daten");
                        MessageBox.Show(@"Das Dokument enthält keine gültigen XML-Daten:" + Environment.NewLine + ex);
                    }

                    var newSentCaseNode = document.SelectSingleNode("SendCase");

                    if (newSentCaseNode != null)
                    {
                        root.ReplaceChild(newSentCaseNode, currentSentCaseNode);
                        // Only the Zentrale element is written back, wrapped by hand because
                        // root.InnerXml omits the element's own tags.
                        resultDataSet = @"<Zentrale>" + root.InnerXml + @"</Zentrale>";
                        Elster.DbDeclarations.ElsterDbDeclarations.ErrorCode errorCode = default(Elster.DbDeclarations.ElsterDbDeclarations.ErrorCode);
                        
                        string errorText = null;
                        DataServer.SetData(Elster.DbDeclarations.ElsterDbDeclarations.DataProviderActionType.ActionSetDataAddChgConfig, "", out buffer, "", resultDataSet, out errorCode, out errorText);

                        // With no allowed cases the string is exactly the empty element built by
                        // ConstructSendCaseList; the configuration is still saved but no
                        // transmission starts.
                        if (allowedSendCases != @"<SendCase></SendCase>")
                        {
                            // The cursor is reset before the actuality check because that check
                            // can show its own dialog.
                            Cursor.Current = Cursors.Default;
                            if (IsUpToDate(Handle))
                            {
                                // The external program is started only when the version check
                                // passes; otherwise the transmission is skipped.
                                Transmitter.Transmit(DataServer, pathToApp, string.Empty, ProProductDataPath, HtmlPath);
                            }
                        }

                        // Refreshes the allowed items, whose status may have changed through the
                        // send.
                        _elsterListControl.RefreshItems(allowedGuids);
                        EnableButtonDelete();
                        ShowLstbErrorStateHinweis();
                    }
                    else
                    {
                        MessageBox.Show(@"Die Liste der zu sendenden Steuerfälle kann nicht erstellt werden.");
                    }
                }
                else
                {
                    MessageBox.Show(@"Der Steuerungsbereich der Elsterdaten ist ungültig.");
                }
            }
            catch (XmlException ex)
            {
                Log.Warn(ex, "Das Dokument enthält keine gültigen XML-Daten");
                MessageBox.Show(@"Das Dokument enthält keine gültigen XML-Daten:" + Environment.NewLine + ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                InfoIdMeasurementRecorder.Instance.ReloadStatistics();
            }
        }

        /// <summary>
        /// Lazy iterator yielding the GUID of each selected item that may be sent; its dialogs
        /// appear while it is enumerated, not when it is called. An invalid certificate type shows
        /// one dialog and yields nothing. An item is yielded only when the rights query succeeds,
        /// IsBlockedByEngel returns false, and it is not an LStB for 2009 or later while no
        /// certificate is used. Otherwise the user is told why, and one item can trigger both
        /// messages.
        /// </summary>
        private IEnumerable<Guid> GetAllowedSendCaseGuids(IEnumerable<ElsterControlItem> selectedItems)
        {
            var configDataProvider = global::Lannetra.Components.Elster.DataProvider.ConfigDataProvider.Create(DataServer);
            if (!DataServerTools.CertificateTypeIsValid(configDataProvider))
            {
                ElsterTaskDialogs.ShowNoCertificateDialog();
                yield break;
            }
            // Read once before the loop; the value is cached per control instance.
            var isCertificateUsed = IsCertificateUsed();
            foreach (var selectedItem in selectedItems)
            {
                var itemGuid = selectedItem.Id;
                // The tax type enum is sent as its number, e.g. a member with value 3 becomes "3".
                var itemTaxType = Convert.ToInt32(selectedItem.Type).ToString();
                // The company name is XML-escaped because it goes into an element body; the id and
                // GUID are inserted as they are.
                var rightRequestString = string.Format(ElsterRightsRequestXml, ElsterXmlHeader, selectedItem.CompanyId, System.Security.SecurityElement.Escape(selectedItem.Company), itemTaxType, itemGuid);
                var hasRightsToSend = true;
                var hasElsterRights = Tabcontainer.GetElsterRights(rightRequestString);
                if (selectedItem.Type == Elster.DbDeclarations.ElsterDbDeclarations.TaxType.LstB && selectedItem.Year >= 2009 && !isCertificateUsed)
                {
                    hasRightsToSend = false;
                }
                // Evaluated for every item, including one already refused by the checks above.
                var isBlocked = selectedItem.IsBlockedByEngel(Handle, DataServer);

                if (hasElsterRights && hasRightsToSend && !isBlocked)
                {
                    yield return itemGuid;
                }
                else
                {
                    string declaration;

                    // Maps the tax type to the German name used in the refusal messages; unmapped
                    // types get a generic label.
                    switch (selectedItem.Type)
                    {
                        case Elster.DbDeclarations.ElsterDbDeclarations.TaxType.UstVa:
                            declaration = "Umsatzsteuervoranmeldung";
                            break;
                        case Elster.DbDeclarations.ElsterDbDeclarations.TaxType.LstA:
                            declaration = "Lohnsteueranmeldung";
                            break;
                        case Elster.DbDeclarations.ElsterDbDeclarations.TaxType.LstB:
                            declaration = "Lohnsteuerbescheinigung";
                            break;
                        case Elster.DbDeclarations.ElsterDbDeclarations.TaxType.UstDv:
                            declaration = "Dauerfristverlängerung";
                            break;
                        case Elster.DbDeclarations.ElsterDbDeclarations.TaxType.EstE:
                            declaration = "Einkommensteuererklärung";
                            break;
                        case Elster.DbDeclarations.ElsterDbDeclarations.TaxType.Zm:
                            declaration = "Zusammenfassende Meldung";
                            break;
                        case Elster.DbDeclarations.ElsterDbDeclarations.TaxType.Ebilanz:
                            declaration = "Elektronische Bilanz";
                            break;
                        case Elster.DbDeclarations.ElsterDbDeclarations.TaxType.EueR:
                            declaration = "Einnahmen-Überschussrechnung";
                            break;
                        case Elster.DbDeclarations.ElsterDbDeclarations.TaxType.ElstamAn:
                            declaration = "ELStAM Arbeitnehmer-Anmeldung";
                            break;
                        case Elster.DbDeclarations.ElsterDbDeclarations.TaxType.ElstamAb:
                            declaration = "ELStAM Arbeitnehmer-Abmeldung";
                            break;
                        case Elster.DbDeclarations.ElsterDbDeclarations.TaxType.ElstamUm:
                            declaration = "ELStAM Datenübermittler-Wechsel";
                            break;
                        case Elster.DbDeclarations.ElsterDbDeclarations.TaxType.ElstamAenListAbh:
                            declaration = "ELStAM Änderungslisten-Abholung";
                            break;
                        case Elster.DbDeclarations.ElsterDbDeclarations.TaxType.UstE:
                            declaration = "Umsatzsteuererklärung";
                            break;
                        default:
                            declaration = "Steuerdaten-Zusammenstellung";
                            break;
                    }

                    if (!hasElsterRights)
                    {
                        new VersandNoRightTaskDialog(declaration, selectedItem.Company).Show();
                    }
                    
                    if (!hasRightsToSend)
                    {
                        // Shown once per affected item; only that item is skipped, not the whole
                        // send.
                        MessageBox.Show("Die " + declaration + " der Firma \"" + selectedItem.Company + "\" kann nicht versendet werden, weil kein Zertifikat ausgewählt wurde. Sie wird daher beim Versand übersprungen.\n\nDie Verwendung von Zertifikaten ist für die " + declaration + " ab Bescheinigungszeitraum 2009 Pflicht. Wählen Sie im Konfigurationsmodus ein Zertifikat aus, und versenden Sie diese " + declaration + " dann erneut.");
                    }
                }
            }
        }

        /// <summary>
        /// Builds the SendCase XML by concatenation: two GUIDs give a SendCase element with two
        /// GUID children, and empty input gives "&lt;SendCase&gt;&lt;/SendCase&gt;", which the send
        /// handler tests for. GUID text holds only hex digits and hyphens, so no escaping is
        /// needed.
        /// </summary>
        private static string ConstructSendCaseList(IEnumerable<Guid> allowedGuids)
        {
            var result = "<SendCase>";
            foreach (var itemGuid in allowedGuids)
            {
                result += "<GUID>" + itemGuid + "</GUID>";
            }
            result += "</SendCase>";
            return result;
        }


        /// <summary>
        /// Uses a five-day window for the actuality check instead of the default one day, and does
        /// nothing if that check fails.
        /// </summary>
        private void buttonconfig_Click(object sender, EventArgs e)
        {
            if (!IsUpToDate(Handle, 5)) return;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                Helper.RunElsterConfig(string.Empty, string.Empty, HtmlPath);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        protected override void WndProc(ref Message m)
        {
            // For this one message number a new IsOnline worker is started on its own thread
            // before normal processing continues.
            if (m.Msg == 0x81)
            {
                _onlineThread = new IsOnline();
                _workerThread = new Thread(_onlineThread.DoWork);
                _workerThread.Start();
            }
            // Otherwise just let our base WndProc handle the message.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Shows the LStB error hint only when BuildMessage returns text; the box is modeless and
        /// owned by this control.
        /// </summary>
        internal void ShowLstbErrorStateHinweis()
        {
            var errorMessage = BuildMessage();

            if (string.IsNullOrEmpty(errorMessage))
            {
                return;
            }

            var checkStateErrorMessageBox = new LstbStateErrorMessageBox();
            checkStateErrorMessageBox.SetHeader("Fehler nach erneuter LStB Protokollabholung");
            checkStateErrorMessageBox.SetMessage(errorMessage);
            checkStateErrorMessageBox.ApplyCheckBoxSettings(
                visible: true,
                message: "Ich habe alle Hinweise gelesen und möchte diese Meldung nicht mehr anzeigt bekommen");
            // Ticking the checkbox and closing with OK deactivates the LStB state checker; any
            // other close leaves it active.
            checkStateErrorMessageBox.Closed += (e, m) =>
            {
                if (checkStateErrorMessageBox.CheckBoxState && checkStateErrorMessageBox.DialogResult == DialogResult.OK)
                {
                    ecObject.LstbStateChecker.DeactivateChecker();
                }
            };
            checkStateErrorMessageBox.Show(this);
        }

        /// <summary>
        /// Builds an HTML message with one list item per erroneous LStB case, giving its period
        /// from ElsterControl.GetZeitraum and its delivery time as day.month.year
        /// hours:minutes:seconds. Returns an empty string when no case is found.
        /// </summary>
        private string BuildMessage()
        {
            string checkErroneousCases = string.Join("",
              ecObject.LstbStateChecker.CheckErroneousCases()
                  .Select(entity => string.Format("<li>LStB {0} erstellt am {1}</li>",
                      ElsterControl.GetZeitraum(entity.TaxType,
                          entity.Code.ToString(CultureInfo.InvariantCulture),
                          entity.Year.ToString(CultureInfo.InvariantCulture)),
                      entity.DateDelivered.ToString("dd.MM.yyyy HH:mm:ss")))
              );
            if (string.IsNullOrEmpty(checkErroneousCases))
            {
                return string.Empty;
            }

            var errorMessage = string.Empty;

            try
            {
                var sb = new StringBuilder();
                sb.Append("<p>" +
                          "In den Protokollen von Lohnsteuerbescheinigungen (LStB), für die ursprünglich der Status \"Erfolgreich verarbeitet\" gemeldet wurde, werden Fehler für folgende Vorgänge angezeigt:" +
                          "</p>");
                sb.Append("<p><ul>");
                sb.Append(checkErroneousCases);
                sb.Append("</ul></p>");
                sb.Append("<p>" +
                          "Bitte korrigieren Sie die Fehler (s. Spalte Protokoll unter \"Details\") und senden Sie diese LStB dann nochmal." +
                          "</p>");
                sb.Append("<p>" +
                          "Bitte beachten Sie, dass Sie anschließend den betroffenen Mitarbeitern nach der erfolgreichen Übersendung die LStB erneut aushändigen müssen. " +
                          "Weitere Hinweise zur Vorgehensweise in diesen Fällen finden Sie <a target=\"_blank\" href=\"https://support.example/support/fromproduct?product=09002&amp;page=faq&amp;elementid=000000000081146\">hier</a>." +
                          "</p>");

                errorMessage = sb.ToString();
            }
            catch (OutOfMemoryException)
            {
                var oom = string.Format("OutOfMem: {0}", System.Reflection.MethodBase.GetCurrentMethod().Name.ToString());
                Log.Trace(oom.Substring(0, Math.Min(30, oom.Length)));
            }

            return errorMessage;
        }

        /// <summary>
        /// Returns true without checking when the host's major version is below 16 or when
        /// IsElsterVersionOneCountBiggerThanAppVersion holds. Otherwise the actuality check runs
        /// from the host's own directory and may ask to shut down the module named by
        /// ExeToShutdown; daysToCheck becomes the wrapper's check window.
        /// </summary>
        private static bool IsUpToDate(IntPtr parentWindow, int daysToCheck = 1)
        {
            if (!AppFulfillsRequirements)
                return true;

            if (IsElsterVersionOneCountBiggerThanAppVersion())
                return true;

            var startPath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            var wrapper = new ElsterActualityCheckWrapper(startPath) { DaysToCheck = daysToCheck };

            return wrapper.IsUpToDate(parentWindow, ExeToShutdown, ElsterActualityCheckWrapper.ElsterProgramId.Elster);
        }

        /// <summary>
        /// Compares a two-digit number from the start of the ElsterVersion string with the host
        /// version. For one specific host file name, the host's major file version minus that
        /// number must be 12, e.g. 29 and 17. Otherwise the last two characters of the host's
        /// directory are parsed, and the result is true only when the version number is exactly one
        /// larger, e.g. 17 against a directory ending in "16"; a non-numeric ending gives false.
        /// </summary>
        private static bool IsElsterVersionOneCountBiggerThanAppVersion()
        {
            var exe = Process.GetCurrentProcess().MainModule.FileName;
            var exePath = Path.GetDirectoryName(exe);

            int elsterProgramId = 0;

            if (!int.TryParse(ElsterVersion.GetElsterVersion().Substring(0, 2), out elsterProgramId))
                return false;

            if (Path.GetFileName(exe).Equals("QBW32.exe") &&
                Process.GetCurrentProcess().MainModule.FileVersionInfo.FileMajorPart - elsterProgramId == 12)
                return true;

            int appId = 0;

            if (!int.TryParse(exePath.Substring(exePath.Length - 2, 2), out appId))
                return false;

            if (elsterProgramId - appId == 1)
                return true;

            return false;
        }

        /// <summary>
        /// A host major file version of 16 or higher enables the actuality check in IsUpToDate.
        /// </summary>
        private static bool AppFulfillsRequirements => global::System.Diagnostics.Process.GetCurrentProcess().MainModule.FileVersionInfo.FileMajorPart >= AppMajorVersion2016;
        private static string ExeToShutdown => global::System.Diagnostics.Process.GetCurrentProcess().MainModule.ModuleName;
        private static int AppMajorVersion2016 => 16;
        private static string ProProductDataPath => global::Lannetra.Components.ElsterUtilities.Options.TallatixProProductsDataPath;

        /// <summary>
        /// After confirmation, deletes every item in the Rejected, ManuallyRejected and
        /// PartiallyAccepted states that the user has rights for. Items without rights are kept and
        /// reported by a single dialog at the end. The partially accepted pass differs only in
        /// passing true as the third flag.
        /// </summary>
        private void ButtonDeleteClick(object sender, EventArgs e)
        {
            if (MessageBox.Show("Wollen Sie jetzt alle fehlerhaften Sendungen endgültig löschen?", "Fehlerhafte ELSTER-Datenübertragung löschen",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            var userHasNoRightsForAllItems = false;
            var itemsRejected = _elsterListControl.GetStatusGuids(Elster.DbDeclarations.ElsterDbDeclarations.StatusIDs.Rejected);
            foreach (var item in itemsRejected)
            {
                if (_elsterListControl.GetElsterRights(item.Guid))
                {
                    _elsterListControl.DeleteOrHideTaxCaseInOutbox(item, false, false, false);
                }
                else
                {
                    userHasNoRightsForAllItems = true;
                }
            }

            itemsRejected = _elsterListControl.GetStatusGuids(Elster.DbDeclarations.ElsterDbDeclarations.StatusIDs.ManuallyRejected);
            foreach (var item in itemsRejected)
            {
                if (_elsterListControl.GetElsterRights(item.Guid))
                {
                    _elsterListControl.DeleteOrHideTaxCaseInOutbox(item, false, false, false);
                }
                else
                {
                    userHasNoRightsForAllItems = true;
                }
            }

            itemsRejected = _elsterListControl.GetStatusGuids(Elster.DbDeclarations.ElsterDbDeclarations.StatusIDs.PartiallyAccepted);
            foreach (var item in itemsRejected)
            {
                if (_elsterListControl.GetElsterRights(item.Guid))
                {
                    _elsterListControl.DeleteOrHideTaxCaseInOutbox(item, false, true, false);
                }
                else
                {
                    userHasNoRightsForAllItems = true;
                }
            }

            if (userHasNoRightsForAllItems)
            {
                new SendungDeleteNoRightTaskDialog().Show();
            }

            // Re-evaluated because the set of rejected items has changed.
            EnableButtonDelete();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// The button is enabled exactly when the list reports rejected items.
        /// </summary>
        public void EnableButtonDelete()
        {
            buttonDelete.Enabled = _elsterListControl.RejectedItemsExist;
        }

        /// <summary>
        /// Lazily cached certificate setting; nothing in this class clears it, so a later
        /// configuration change is not seen by this control instance.
        /// </summary>
        bool? _certificateUsed;

        private bool IsCertificateUsed()
        {
            if (_certificateUsed.HasValue)
                return _certificateUsed.Value;

            _certificateUsed = global::Lannetra.Components.Elster.DataProvider.ConfigDataProvider.Create(DataServer).IsCertificateUsed;

            return _certificateUsed.Value;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes this class's own designer container; the base class disposes its separate
            // one.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Moves the list control created by the base class into the first table row, which takes
        /// all remaining height, and puts the button panel in a 40-pixel second row. Adding the
        /// list to the table removes it from the base control's own collection.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonSend = new System.Windows.Forms.Button();
            this.buttonConfig = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _elsterListControl
            // 
            this._elsterListControl.Location = new System.Drawing.Point(2, 2);
            this._elsterListControl.Margin = new System.Windows.Forms.Padding(2);
            this._elsterListControl.Size = new System.Drawing.Size(606, 268);
            // 
            // buttonSend
            // 
            this.buttonSend.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSend.Location = new System.Drawing.Point(491, 5);
            this.buttonSend.Margin = new System.Windows.Forms.Padding(2);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(103, 23);
            this.buttonSend.TabIndex = 1;
            this.buttonSend.Text = "Versenden";
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += new System.EventHandler(this.buttonsend_Click);
            // 
            // buttonConfig
            // 
            this.buttonConfig.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonConfig.Location = new System.Drawing.Point(13, 5);
            this.buttonConfig.Margin = new System.Windows.Forms.Padding(2);
            this.buttonConfig.Name = "buttonConfig";
            this.buttonConfig.Size = new System.Drawing.Size(83, 23);
            this.buttonConfig.TabIndex = 6;
            this.buttonConfig.Text = "Konfigurieren";
            this.buttonConfig.UseVisualStyleBackColor = true;
            this.buttonConfig.Click += new System.EventHandler(this.buttonconfig_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this._elsterListControl, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(610, 312);
            this.tableLayoutPanel1.TabIndex = 7;
            this.tableLayoutPanel1.Controls.SetChildIndex(this.panel1, 0);
            this.tableLayoutPanel1.Controls.SetChildIndex(this._elsterListControl, 0);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.buttonDelete);
            this.panel1.Controls.Add(this.buttonSend);
            this.panel1.Controls.Add(this.buttonConfig);
            this.panel1.Location = new System.Drawing.Point(2, 274);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(606, 36);
            this.panel1.TabIndex = 0;
            // 
            // buttonDelete
            // 
            this.buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDelete.Location = new System.Drawing.Point(266, 5);
            this.buttonDelete.Margin = new System.Windows.Forms.Padding(2);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(221, 23);
            this.buttonDelete.TabIndex = 7;
            this.buttonDelete.Text = "Alle fehlerhaften Sendungen löschen";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.ButtonDeleteClick);
            // 
            // AusgangskorbControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "AusgangskorbControl";
            this.Size = new System.Drawing.Size(610, 312);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
