/*
 * Shows the tax views of an ElsterBSView in a checkable list. The selected view is previewed in
 * one of three stacked hosts: a web browser, a rich text box or a PDF viewer. The checked views
 * can be printed or saved as PDF files. Init fills the list, and selecting an item calls
 * DisplaySelectedItem. That method uses the Prepare*Document methods to write the content as a
 * file in the ElsterPrint data folder, and it reuses any file already there. NT views are turned
 * into PDF output by the lazily created DruckNt object, which is fed by CreateElsterPrint and
 * needs the DataServer of the view stored by Init. Printing switches the Windows default printer
 * for the length of the job, and Cleanup stops the background worker and puts the original default
 * printer back.
 */
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.ElsterBsObjectLibrary;
using Lannetra.Components.ElsterBsObjectLibrary.PdfGenerator;
using TalbeVel;
using Lannetra.Components.ElsterControlLibrary.Properties;
using VALVAVEL.Core.Diagnostics.LoggingV4;
using Tallatix.DevXPress.CustomControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace Lannetra.Components.ElsterControlLibrary
{
    /// <summary>
    /// Hosts the document list on the left of splitContainerMain and the preview hosts on the
    /// right. It works only after Init has stored a view with at least one tax view.
    /// </summary>
    public class ElsterContentControl : UserControl
    {
        #region Delegates

        /// <summary>
        /// Signature of OnHelpButtonClicked, which the help button raises with this control as
        /// sender.
        /// </summary>
        public delegate void HelpClickedEventHandler(object sender, EventArgs e);

        #endregion

        /// <summary>
        /// The view passed to the last Init call that had at least one tax view. FilterNow,
        /// CreateElsterPrint and InitializeContentPanels read it directly, so they depend on Init
        /// having stored it.
        /// </summary>
        private ElsterBSView _bsView = null;
        /// <summary>
        /// Background worker that Init and FilterNow run on the thread pool. FilterNow asks it to
        /// stop before it rebuilds the list, and Cleanup stops it, disposes it and clears it.
        /// </summary>
        private PrepareWorker _prepareThread = null;

        /// <summary>
        /// Set after the first AssureExistingStylesheets attempt, whether that attempt succeeded or
        /// not. Later calls then return true without trying to copy again.
        /// </summary>
        private bool _assureDone;
        /// <summary>
        /// Node names FillTextBox walks through: the first Result anywhere in the document, then
        /// StatusTextLog/Entry/Message/Line below it.
        /// </summary>
        private const string ElsnodeResult = "Result";
        private const string ElsdatResultStatustextLog = "StatusTextLog";
        private const string ElsdatResultEntry = "Entry";
        private const string ElsdatResultStatustextMessage = "Message";
        private const string ElsdatResultStatustextLine = "Line";
        /// <summary>
        /// Written to the text box when the XML has no Result node at all.
        /// </summary>
        private const string MissingResults = "Es konnten keine Informationen ausgelesen werden.";

        /// <summary>
        /// DisplaySelectedItem uses this stylesheet name to decide whether protocol XML can be
        /// rendered in the browser. Both files are copied into the ElsterPrint folder next to the
        /// written XML.
        /// </summary>
        private const string LstbProtXsl = "lstbprot.xsl";
        private const string LstbProtCss = "lstbprot.css";

        /// <summary>
        /// Print type codes passed to DruckNt.Print. PrintTypePdf is used wherever a target file
        /// was set with SetPrintFile, and PrintTypeDirect is used by PrintSelection.
        /// </summary>
        private const uint PrintTypePdf = 6;
        private const uint PrintTypeDirect = 1;

        /// <summary>
        /// Lets the PrintDialog property apply its option settings to printDialog1 only on first
        /// access.
        /// </summary>
        private bool _printDialogInitialized = false;
        /// <summary>
        /// Only read through DruckNt, so a single instance is created on demand and shared by every
        /// NT preview, save and print.
        /// </summary>
        private ValvavelDNTInterface _druckNt;
        /// <summary>
        /// The printer name read in the constructor. BtnPrintClick and Cleanup put it back as the
        /// Windows default printer.
        /// </summary>
        private readonly string _defaultPrinter;

        /// <summary>
        /// Win32 call that changes the current user's default printer for all programs. It is not
        /// limited to this control.
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool SetDefaultPrinter(string name);

        /// <summary>
        /// Asks COM to unload component DLLs that are no longer in use. Cleanup calls it last.
        /// </summary>
        [DllImport("ole32.dll")]
        private static extern void CoFreeUnusedLibraries();

        /// <summary>
        /// Raised only by HelpButton1Click. When no handler is attached, clicking help does
        /// nothing.
        /// </summary>
        public event HelpClickedEventHandler OnHelpButtonClicked;

        private ValvavelDNTInterface DruckNt
        {
            // Creates the print object on first use and keeps it for the lifetime of the control.
            get { return _druckNt ?? (_druckNt = new ValvavelDNTInterface()); }
        }

        private string SelectedPrinter
        {
            // Goes through the PrintDialog property, so the first read also applies the dialog
            // options. Before any dialog is shown, PrinterSettings names the system default
            // printer.
            get { return PrintDialog.PrinterSettings.PrinterName; }
        }

        /// <summary>
        /// Filter text that FilterNow last applied. A repeated filter with the same non-blank text
        /// does not rebuild the list.
        /// </summary>
        private string LastSelection { get; set; }

        public Collection<ElsterTaxView> GetListe
        {
            // Null until Init has stored a view.
            get { return _bsView == null ? null : _bsView.ListTaxViews; }
        }

        /// <summary>
        /// Ctrl+P is handled here, before the focused child control sees it, so the shortcut prints
        /// from anywhere inside the control, on the chosen printer as the print button does.
        /// Returning true stops further key processing.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Matches only the exact Ctrl+P combination, so Ctrl+Shift+P falls through to the base
            // handling.
            if (keyData == (Keys.Control | Keys.P))
            {
                BtnPrintClick(this, EventArgs.Empty);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Each of the three public Prepare*Document methods holds this lock for its whole body, so
        /// two calls never write into the ElsterPrint folder at the same time. Several log calls
        /// are also wrapped in it.
        /// </summary>
        private readonly object _locker = new object();
        /// <summary>
        /// Initializes a new instance of the <see cref="ElsterContentControl"/> class.
        /// </summary>
        public ElsterContentControl()
        {
            InitializeComponent();
            // Must be captured before any print can change the system default, because it is the
            // value restored afterwards.
            _defaultPrinter = SelectedPrinter;
            txtPrinter.Text = _defaultPrinter;
            // The browser only shows generated documents, so drag and drop, script error popups
            // and the context menu are switched off.
            webBrowserCtrl.AllowWebBrowserDrop = false;
            webBrowserCtrl.ScriptErrorsSuppressed = true;
            webBrowserCtrl.IsWebBrowserContextMenuEnabled = false;
            // Hides the status panel whenever the caption becomes empty.
            labelStatus.TextChanged += LabelStatusOnTextChanged;
            // The splitter is adjusted on Load rather than here, after the control has a parent
            // and a DPI to measure.
            Load += ElsterContentControlLoad;
        }

        /// <summary>
        /// Zeigt den selektierten Datensatz an.
        /// </summary>
        private void ListView1SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also runs when Init, FilterNow or the previous and next buttons select an item in
            // code.
            DisplaySelectedItem();
        }

        private void DisplaySelectedItem()
        {
            try
            {
                // MultiSelect is off, so this is the normal case. SelectedIndexChanged also fires
                // while the old item is deselected, with a count of zero, and that call is
                // ignored.
                if (listViewPreviews != null && listViewPreviews.SelectedItems.Count == 1)
                {
                    ListViewItem selectedItem = listViewPreviews.SelectedItems[0];
                    if (selectedItem != null && selectedItem.Tag != null)
                    {
                        ElsterTaxView currentTaxView = selectedItem.Tag as ElsterTaxView;
                        if (currentTaxView != null)
                        {
                            switch (currentTaxView.ViewType)
                            {
                                // Error views show FehlerXml as raw document text. The browser is
                                // shown even when FehlerXml is empty, and it then keeps its
                                // previous content.
                                case TaxViewType.Error:
                                    if (!string.IsNullOrEmpty(currentTaxView.FehlerXml))
                                    {
                                        webBrowserCtrl.DocumentText = currentTaxView.FehlerXml;
                                    }

                                    ShowContainerMainBrowserControl();
                                    break;

                                case TaxViewType.Pdf:
                                    // Returns an empty string on failure. The viewer is then asked
                                    // to show that empty path.
                                    string pdfFile = PreparePdfDocument(currentTaxView);
                                    pdfViewerControl.ShowPdf(pdfFile);
                                    ShowContainerMainPdfControl();
                                    break;

                                case TaxViewType.Protocols:
                                    // Only protocol XML that references lstbprot.xsl is written to
                                    // the ElsterPrint folder and opened by file Uri, where the
                                    // copied stylesheet lies beside it. An empty path from a
                                    // failed write makes the Uri constructor throw, and the catch
                                    // below reports it.
                                    if (!string.IsNullOrEmpty(currentTaxView.ProtocolXml) && currentTaxView.ProtocolXml.Contains(LstbProtXsl))
                                    {
                                        webBrowserCtrl.Url = new Uri(PrepareTextDocument(currentTaxView));
                                        ShowContainerMainBrowserControl();
                                    }
                                    else
                                    {
                                        // Fehler!
                                        string xml = currentTaxView.Content as string;
                                        FillTextBox(xml);
                                        ShowContainerMainTextBoxControl();
                                    }
                                    break;

                                case TaxViewType.Nt:
                                    // A non-blank FehlerXml wins over rendering. Otherwise the NT
                                    // content is rendered to a PDF first, and that step can take
                                    // time on the UI thread.
                                    if (!string.IsNullOrWhiteSpace(currentTaxView.FehlerXml))
                                    {
                                        webBrowserCtrl.DocumentText = currentTaxView.FehlerXml;
                                        ShowContainerMainBrowserControl();
                                    }
                                    else
                                    {
                                        string ntFile = PrepareNtDocument(currentTaxView);
                                        pdfViewerControl.ShowPdf(ntFile);
                                        ShowContainerMainPdfControl();
                                    }
                                    break;

                                default:
                                    // Any view type not handled above ends up in the catch below
                                    // as a message box.
                                    throw new ArgumentOutOfRangeException();
                            }


                            // The preview hosts can take focus while loading, so focus is given
                            // back to the list to keep keyboard navigation there.
                            listViewPreviews.Focus();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown, but the selection stays as it is and the host keeps
                // whatever it showed before.
                lock (_locker)
                {
                    Log.Warn(ex, "ElsterContentControl::DisplaySelectedItem");
                }
                MessageBox.Show(ex.Message,
                    Resources.ElsterContentControl_DisplaySelectedItem_Fehler_in_ElsterContentControl__DisplaySelectedItem);
            }
        }

        /// <summary>
        /// Bereitet ein PDF-Dokument vor.
        /// </summary>
        /// <param name="taxView">Die View Daten die vorbereitet werden.</param>
        /// <returns>Der Pfad der zum PdfDokument.</returns>
        public String PreparePdfDocument(ElsterTaxView taxView)
        {
            // Returns the path of a PDF that can be shown. With no view it returns the folder
            // itself. For view Id 42 the file is ElsterPrint\42.pdf, and a file that already
            // exists is returned unchanged, so content is written only the first time. Byte
            // content is written to that file. String content is treated as the path of an
            // existing PDF and returned in place of the Id path, and any other content yields
            // null. Failures are logged and give an empty string.
            lock (_locker)
            {
                try
                {
                    var vpath = GetElsterPrintPath();
                    if (!Directory.Exists(vpath))
                    {
                        Directory.CreateDirectory(vpath);
                    }

                    if (taxView == null) return vpath;

                    // The same Id.pdf name is used by PrepareNtDocument and PrintSelection, so the
                    // three share this cached file.
                    vpath = Path.Combine(vpath, string.Format(CultureInfo.CurrentCulture, "{0}.pdf", taxView.Id));

                    if (File.Exists(vpath))
                    {
                        return vpath;
                    }

                    Byte[] pdfContent = taxView.Content as Byte[];

                    if (pdfContent != null)
                    {
                        File.WriteAllBytes(vpath, pdfContent);
                    }
                    else //es wurde ein Dateipfad übergeben
                    {
                        vpath = taxView.Content as String;
                    }
                    return vpath;
                }
                catch (Exception ex)
                {
                    Log.Warn(ex, "ElsterContentControl::PreparePdfDocument");
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Bereitet ein Text-Dokument vor.
        /// </summary>
        /// <param name="taxView">Die View Daten die vorbereitet werden.</param>
        /// <returns>Der Pfad der zum TextDokument.</returns>
        public String PrepareTextDocument(ElsterTaxView taxView)
        {
            // Writes ProtocolXml to ElsterPrint\Id.xml and returns that path. The stylesheets are
            // checked before the first write so the browser can find them next to the file. An
            // existing file is reused as it is, a null view returns the folder, and failures are
            // logged at Debug level and return an empty string.
            lock (_locker)
            {
                try
                {
                    var vpath = GetElsterPrintPath();
                    if (!Directory.Exists(vpath))
                    {
                        Directory.CreateDirectory(vpath);
                    }

                    if (taxView == null) return vpath;
                    AssureExistingStylesheets();

                    vpath = Path.Combine(vpath, string.Format(CultureInfo.CurrentCulture, "{0}.xml", taxView.Id));

                    if (File.Exists(vpath))
                    {
                        return vpath;
                    }

                    File.WriteAllText(vpath, taxView.ProtocolXml);
                    return vpath;
                }
                catch (Exception ex)
                {
                    Log.Debug(ex, "ElsterContentControl::PrepareTextDocument");
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Bereitet ein NT-Dokument vor.
        /// </summary>
        /// <param name="taxView">Die View Daten die vorbereitet werden.</param>
        /// <returns>Der Pfad der zum NT-Dokument.</returns>
        public String PrepareNtDocument(ElsterTaxView taxView)
        {
            // Renders an NT view into ElsterPrint\Id.pdf through DruckNt and returns that path. An
            // existing file is returned without rendering. String content is used as print data as
            // it is, byte content is decoded as UTF-8, and other content leaves the print data
            // null. Errors are logged, shown in a message box and give an empty string.
            lock (_locker)
            {
                try
                {
                    var vpath = GetElsterPrintPath();
                    if (!Directory.Exists(vpath))
                    {
                        Directory.CreateDirectory(vpath);
                    }

                    if (taxView == null) return vpath;

                    vpath = Path.Combine(vpath, taxView.Id.ToString() + ".pdf");

                    if (File.Exists(vpath))
                    {
                        return vpath;
                    }

                    string printData = null;
                    string dataXml = taxView.Content as String;
                    if (dataXml != null)
                    {
                        printData = dataXml;
                    }
                    else
                    {
                        var utf8 = new UTF8Encoding();
                        Byte[] byteData = taxView.Content as Byte[];
                        if (byteData != null)
                        {
                            printData = utf8.GetString(byteData);
                        }
                    }

                    // Erzeuge NT-PDF
                    IElsterPrint20 printInterface = CreateElsterPrint(taxView, printData);

                    // The output file can only be set when DruckNt implements IValvavelPrint3. In
                    // this method, the progress dialog settings are applied only inside that case.
                    IValvavelPrint3 valvavelPrint3 = DruckNt as IValvavelPrint3;
                    if (valvavelPrint3 != null)
                    {
                        valvavelPrint3.SetPrintFile(vpath);
                        var valvavelPrint4 = DruckNt as IValvavelPrint4;
                        if (valvavelPrint4 != null)
                        {
                            // ProgressDialog ausschalten!
                            valvavelPrint4.EnableProgressDialog(false);

                            // EnableChangeNotification is called late-bound, and a failure there
                            // is only logged, so rendering still goes ahead.
                            dynamic progress = valvavelPrint4;
                            try
                            {
                                progress.EnableChangeNotification(false);
                            }
                            catch (Exception ex)
                            {
                                Log.Warn(ex, "ElsterContentControl::PreapreNtDocument");
                            }
                        }
                    }

                    // The path is returned as soon as Print returns. Nothing here checks the file
                    // on disk.
                    DruckNt.Print(taxView.PrintForm, PrintTypePdf, printInterface);
                    return vpath;
                }
                catch (Exception ex)
                {
                    Log.Warn(ex, "ElsterContentControl::PreapreNtDocument");
                    MessageBox.Show(ex.Message,
                        Resources.ElsterContentControl_PrepareNtDocument_Fehler_in_ElsterContentControl__PrepareNtDocument);
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// Initialisiert die ListView mit den Vorschau-Dokumenten.
        /// </summary>
        /// <param name="view">Die BS-View mit den DocumentNames.</param>
        public void Init(ElsterBSView view)
        {
            // Clear drops items and columns alike. The single column is then rebuilt 3 pixels
            // narrower than the list.
            listViewPreviews.Clear();

            listViewPreviews.Columns.Clear();
            listViewPreviews.Columns.Add("Dokumente", listViewPreviews.Width - 3);

            // A null or empty view leaves the list empty but keeps any _bsView stored earlier.
            if (view == null) return;
            if (view.ListTaxViews == null || view.ListTaxViews.Count == 0) return;

            _bsView = view;
            // Setting the caption also shows or hides the status panel through
            // LabelStatusOnTextChanged.
            labelStatus.Text = _bsView.Caption;

            foreach (ElsterTaxView taxView in view.ListTaxViews)
            {
                // The Tag carries the tax view that DisplaySelectedItem, PrintSelection and
                // SaveSelection read back.
                var currentItem = new ListViewItem(taxView.DisplayName)
                {
                    Tag = taxView,
                    ToolTipText =
                        "Setzten Sie das Häkchen in der Checkbox, um diesen Eintrag zum Drucken zu markieren"
                };

                if (taxView.ViewType == TaxViewType.Protocols)
                    currentItem.ForeColor = Color.Red;

                listViewPreviews.Items.Add(currentItem);
                // Every item starts checked, which matches the header checkbox that is created
                // already checked.
                currentItem.Checked = true;
            }
            // Selecting the top item raises SelectedIndexChanged, so the first document is
            // previewed right away.
            listViewPreviews.TopItem.Selected = true;

            // The background worker is started only when the view has no NT documents. An existing
            // worker object is reused.
            if (_bsView.ListTaxViews.All(x => x.ViewType != TaxViewType.Nt))
            {
                // Das PrepareWork muss nicht abgestoppt werden, da die Anzeige noch nicht aktiv ist.
                if (_prepareThread == null)
                {
                    _prepareThread = new PrepareWorker(this);
                }

                ThreadPool.QueueUserWorkItem(e =>
                    {
                        _prepareThread.DoWork();
                    });
            }
            // Must run after _bsView is set, because it reads the view count from it.
            InitializeContentPanels();
        }

        public void HideListView()
        {
            // Collapses the list panel only when the stored view has exactly one document. It does
            // nothing before Init.
            if (_bsView != null && _bsView.ListTaxViews != null)
            {
                if (_bsView.ListTaxViews.Count == 1)
                    splitContainerMain.Panel1Collapsed = true;
            }
        }

        private void ToolStripTextBox1KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the search box applies the filter, the same as the filter button.
            if (e.KeyCode == Keys.Return)
            {
                FilterNow();
            }
        }

        private void FilterNow()
        {
            // Re-applying the same non-blank text only refreshes the show-all button. Blank text
            // always rebuilds the list.
            if (!string.IsNullOrWhiteSpace(LastSelection) &&
                 LastSelection == toolStripTextBox1.Text)
            {
                toolStripButton2.Enabled = toolStripTextBox1.TextLength > 0;
                return;
            }

            if (_prepareThread != null)
            {
                // The worker is stopped before the items it may be working through are removed.
                _prepareThread.RequestStop();
            }

            listViewPreviews.Items.Clear();
            LastSelection = toolStripTextBox1.Text;

            // Case-insensitive substring match on DisplayName in the current culture. For example
            // "anm" matches "Lohnsteuer Anmeldung", and an empty filter matches every view.
            var filteredList =
                _bsView.ListTaxViews.Where(
                    xy => xy.DisplayName.ToLower(CultureInfo.CurrentCulture).Contains(
                                     toolStripTextBox1.Text.ToLower(CultureInfo.CurrentCulture)));
            foreach (ElsterTaxView taxView in filteredList)
            {
                // Items rebuilt here get no tooltip, unlike those made by Init.
                var currentItem = new ListViewItem(taxView.DisplayName) { Tag = taxView };
                if (taxView.ViewType == TaxViewType.Protocols)
                    currentItem.ForeColor = Color.Red;

                listViewPreviews.Items.Add(currentItem);
                currentItem.Checked = true;
            }

            // TopItem is null when nothing matched. Then nothing is selected and no worker starts.
            if (listViewPreviews.TopItem != null)
            {
                listViewPreviews.TopItem.Selected = true;

                if (!_bsView.ListTaxViews.Any(x => x.ViewType== TaxViewType.Nt))
                {
                    // A fresh worker replaces the one stopped above.
                    _prepareThread = new PrepareWorker(this);
                    ThreadPool.QueueUserWorkItem(e =>
                    {
                        _prepareThread.DoWork();
                    });
                }
            }
            
            // The show-all button is enabled only while filter text is present.
            toolStripButton2.Enabled = toolStripTextBox1.TextLength > 0;
        }

        private void ToolStripButton3Click(object sender, EventArgs e)
        {
            FilterNow();
        }

        private void ToolStripButton2Click(object sender, EventArgs e)
        {
            // Clearing the text and filtering again shows all views, because an empty filter
            // matches everything.
            toolStripTextBox1.Text = String.Empty;
            FilterNow();
        }

        private void ToolStripButton1Click(object sender, EventArgs e)
        {
            PrintSelection();
        }

        /// <summary>
        /// Prints every checked item on the printer chosen in the print dialog. A progress form
        /// owned by this control advances one step before each item. Protocol views are skipped,
        /// and Error views match no case, so nothing is printed for them.
        /// </summary>
        private void PrintSelection()
        {
            if (listViewPreviews.CheckedItems.Count == 0)
            {
                MessageBox.Show(Resources.SelectDocuments, Resources.Hint, MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }

            var utf8 = new UTF8Encoding();
            using (ProgressForm progressForm = new ProgressForm())
            {
                var nativeWindow = NativeWindow.FromHandle(Handle);
                progressForm.SetBarMaximum(listViewPreviews.CheckedItems.Count);
                progressForm.Show(nativeWindow);
                foreach (ListViewItem item in listViewPreviews.CheckedItems)
                {
                    var ti = item.Tag as ElsterTaxView;
                    progressForm.PerformBarStep(item.Text);
                    if (ti != null)
                    {
                        switch (ti.ViewType)
                        {
                            case TaxViewType.Protocols:
                                continue;

                            // A string Content naming an existing file is printed directly.
                            // Otherwise the bytes are written once to the shared
                            // ElsterPrint\Id.pdf cache, and that path is printed even if no bytes
                            // were available.
                            case TaxViewType.Pdf:
                                List<String> pdfs = new List<String>();
                                string vpath = GetElsterPrintPath();
                                if (!Directory.Exists(vpath))
                                {
                                    Directory.CreateDirectory(vpath);
                                }

                                vpath = Path.Combine(vpath, ti.Id + ".pdf");

                                var fileName = ti.Content as string;
                                if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
                                {
                                    // Datei liegt bereits!
                                    pdfs.Add(fileName);
                                }
                                else
                                {
                                    if (!File.Exists(vpath))
                                    {
                                        var content = ti.Content as Byte[];

                                        if (content != null)
                                        {
                                            File.WriteAllBytes(vpath, content);
                                        }
                                    }
                                    pdfs.Add(vpath);
                                }

                                try
                                {
                                    using (var pdfViewer = new DevExpress.XtraPdfViewer.PdfViewer())
                                    {
                                        foreach (var pdf in pdfs)
                                        {
                                            // Each copy is a separate load and print, so three
                                            // copies in the dialog make three print jobs of the
                                            // same file.
                                            for (int i = 0; i < PrintDialog.PrinterSettings.Copies; i++)
                                            {
                                                pdfViewer.LoadDocument(pdf);

                                                var settings =
                                                    new DevExpress.Pdf.PdfPrinterSettings(PrintDialog.PrinterSettings);
                                                pdfViewer.Print(settings);                                                
                                            }
                                        }                                        
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failure on one PDF shows a message and the loop goes on
                                    // with the next checked item.
                                    lock (_locker)
                                    {
                                        Log.Warn(ex, "ElsterContentControl::PrintSelection");
                                    }

                                    MessageBox.Show(ex.Message + ". Möglicherweise ist Ihr Drucker nicht korrekt eingerichtet.",
                                        "Fehler beim Druck");
                                }
                                break;

                            case TaxViewType.Nt:
                                // Print data is decoded the same way as in PrepareNtDocument: a
                                // string as it is, bytes as UTF-8.
                                string printData = null;
                                var dataXml = ti.Content as String;
                                if (dataXml != null)
                                {
                                    printData = dataXml;
                                }
                                else
                                {
                                    var byteData = ti.Content as Byte[];
                                    if (byteData != null)
                                    {
                                        printData = utf8.GetString(byteData);
                                    }
                                }

                                IElsterPrint20 printInterface = CreateElsterPrint(ti, printData);
                                var iValvavelPrint4 = DruckNt as IValvavelPrint4;
                                if (iValvavelPrint4 != null)
                                {
                                    iValvavelPrint4.EnableProgressDialog(false);
                                    // The copy count goes to DruckNt as a single setting, unlike
                                    // the PDF branch, which repeats the print. Here
                                    // EnableChangeNotification is called directly, without the
                                    // late-bound try used elsewhere.
                                    iValvavelPrint4.SetCopies((uint)PrintDialog.PrinterSettings.Copies);
                                    iValvavelPrint4.EnableChangeNotification(false);
                                }

                                // No output file is set here. PrintTypeDirect is passed in place
                                // of PrintTypePdf.
                                DruckNt.Print(ti.PrintForm, PrintTypeDirect, printInterface);
                                break;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Saves each checked PDF or NT view below a folder the user picks, and that folder is
        /// remembered in the registry for the next time. A single conflict form serves all items,
        /// so a choice made for all conflicts carries over to later files. A Cancel result ends the
        /// whole save, and files already written stay. Any exception is logged and shown in full.
        /// </summary>
        private void SaveSelection()
        {
            if (listViewPreviews.CheckedItems.Count == 0)
            {
                MessageBox.Show(Resources.SelectDocuments, Resources.Hint, MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }

            try
            {
                // The last chosen folder is remembered per user in the registry. The default is
                // Documents\Tallatix\Elster.
                var dir = Lannetra.Components.ElsterUtilities.RegUtil.GetRegString(
                    @"HKEY_CURRENT_USER\SOFTWARE\Tallatix\Elektronische Steueranmeldung\LastDirectory");
                String pdfDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                pdfDir = Path.Combine(pdfDir, @"Tallatix\Elster");
                if (!Directory.Exists(pdfDir))
                {
                    Directory.CreateDirectory(pdfDir);
                }

                folderBrowserDialog1.SelectedPath = string.IsNullOrWhiteSpace(dir) ? pdfDir : dir;

                // Cancelling the folder dialog saves nothing and leaves the remembered folder
                // unchanged.
                if (folderBrowserDialog1.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                pdfDir = folderBrowserDialog1.SelectedPath;
                Lannetra.Components.ElsterUtilities.RegUtil.SetRegString(
                    @"HKEY_CURRENT_USER\SOFTWARE\Tallatix\Elektronische Steueranmeldung\LastDirectory", pdfDir);

                using (var conflictForm = new StoreConflictForm())
                {
                    using (ProgressForm progressForm = new ProgressForm())
                    {
                        var nativeWindow = NativeWindow.FromHandle(Handle);
                        progressForm.SetBarMaximum(listViewPreviews.CheckedItems.Count);
                        progressForm.Show(nativeWindow);
                        foreach (ListViewItem item in listViewPreviews.CheckedItems)
                        {
                            progressForm.PerformBarStep(item.Text);
                            ElsterTaxView ti = item.Tag as ElsterTaxView;
                            if (ti != null)
                            {
                                // Protocol and Error views keep Skip and are not written.
                                var storeResult = StoreResult.Skip;
                                switch (ti.ViewType)
                                {
                                    case TaxViewType.Pdf:
                                        storeResult = SavePdfDocument(ti, pdfDir, conflictForm);
                                        break;

                                    case TaxViewType.Nt:
                                        storeResult = SaveNtDocument(ti, pdfDir, conflictForm);
                                        break;

                                    case TaxViewType.Protocols:
                                        break;

                                    case TaxViewType.Error:
                                        break;
                                }
                                switch (storeResult)
                                {
                                    case StoreResult.Skip:
                                    case StoreResult.Override:
                                    case StoreResult.Stay:
                                    case StoreResult.Both:
                                        break;
                                    case StoreResult.Cancel:
                                        // Returning here also disposes the progress and conflict
                                        // forms through their using blocks.
                                        return;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                lock (_locker)
                {
                    Log.Warn(ex, "ElsterContentControl::SaveSelection");
                }

                MessageBox.Show(ex.ToString(),
                    Resources.ElsterContentControl_SaveSelection_Vorschau_Fehler_beim_Speichern);
            }
        }
        /// <summary>
        /// Stamps the current time on a file written because of a conflict choice.
        /// </summary>
        private static void RefreshAttribute(String file)
        {
            File.SetLastWriteTime(file, DateTime.Now);
        }

        /// <summary>
        /// Writes a PDF view to directory\CompanyName\SubdirectoryName\SaveName.pdf, creating the
        /// folders as needed. For example, D:\Out with company A, subdirectory B and save name C
        /// gives D:\Out\A\B\C.pdf. A null view returns Cancel, which stops the whole save.
        /// </summary>
        private StoreResult SavePdfDocument(ElsterTaxView vw, String directory, StoreConflictForm form)
        {
            if (vw == null) return StoreResult.Cancel;

            string subDirectory = Path.Combine(directory, vw.CompanyName);
            subDirectory = Path.Combine(subDirectory, vw.SubdirectoryName);

            if (!Directory.Exists(subDirectory))
            {
                Directory.CreateDirectory(subDirectory);
            }

            string filePath = Path.Combine(subDirectory, vw.SaveName + ".pdf");

            // On a clash the conflict form is shown, unless the user has already chosen to use one
            // answer for all conflicts. In that case the earlier StoreResult is reused without
            // asking.
            if (File.Exists(filePath))
            {
                form.FileName = filePath;
                if (!form.UseForAllConflicts)
                {
                    form.ShowDialog(this);
                }

                StoreResult fResult = form.StoreResult;
                switch (fResult)
                {
                    // These three answers leave the existing file untouched.
                    case StoreResult.Cancel:
                    case StoreResult.Skip:
                    case StoreResult.Stay:
                        return fResult;

                    case StoreResult.Override:
                        // Byte content is written over the file. String content is taken as a
                        // source path and copied with overwrite.
                        Byte[] vwBytes1 = vw.Content as Byte[];
                        if (vwBytes1 != null)
                        {
                            File.WriteAllBytes(filePath, vwBytes1);
                        }
                        else
                        {
                            string value1 = vw.Content as string;
                            if (value1 != null)
                            {
                                File.Copy(value1, filePath, true);
                            }
                        }
                        RefreshAttribute(filePath);
                        break;

                    case StoreResult.Both:
                        // Both keeps the existing file and writes the new one under the name
                        // entered in the form, in the same subdirectory.
                        string bothFilePath = Path.Combine(subDirectory, form.NewFileName);

                        Byte[] vwBytes2 = vw.Content as Byte[];
                        if (vwBytes2 != null)
                        {
                            File.WriteAllBytes(bothFilePath, vwBytes2);
                        }
                        else
                        {
                            string value2 = vw.Content as string;
                            if (value2 != null)
                            {
                                File.Copy(value2, bothFilePath, true);
                            }
                        }
                        RefreshAttribute(bothFilePath);
                        break;
                }

                return fResult;
            }

            // Without a clash the content is written straight away. Override is returned even when
            // Content was neither bytes nor a string and nothing was written.
            Byte[] vwBytes = vw.Content as Byte[];
            if (vwBytes != null)
            {
                File.WriteAllBytes(filePath, vwBytes);
            }
            else
            {
                string value = vw.Content as string;
                if (value != null)
                {
                    File.Copy(value, filePath, true);
                }
            }
            return StoreResult.Override;
        }

        /// <summary>
        /// Uses the same target path rules as SavePdfDocument, but renders the NT print data
        /// through DruckNt into the target file instead of copying bytes. With no print data,
        /// nothing is rendered, but the result is still returned.
        /// </summary>
        private StoreResult SaveNtDocument(ElsterTaxView vw, String directory, StoreConflictForm form)
        {
            if (vw == null) return StoreResult.Cancel;

            string subDirectory = Path.Combine(directory, vw.CompanyName);
            subDirectory = Path.Combine(subDirectory, vw.SubdirectoryName);

            if (!Directory.Exists(subDirectory))
            {
                Directory.CreateDirectory(subDirectory);
            }

            var filePath = Path.Combine(subDirectory, vw.SaveName + ".pdf");

            string printData = null;

            if (File.Exists(filePath))
            {
                form.FileName = filePath;
                if (!form.UseForAllConflicts)
                {
                    form.ShowDialog(this);
                }

                StoreResult fResult = form.StoreResult;
                switch (fResult)
                {
                    case StoreResult.Cancel:
                    case StoreResult.Skip:
                    case StoreResult.Stay:
                        return fResult;

                    case StoreResult.Override:
                        var dataXml1 = vw.Content as string;
                        if (dataXml1 != null)
                        {
                            printData = dataXml1;
                        }
                        else
                        {
                            var utf8 = new UTF8Encoding();
                            Byte[] byteData = vw.Content as Byte[];
                            if (byteData != null)
                            {
                                printData = utf8.GetString(byteData);
                            }
                        }

                        // Override renders over the existing file path.
                        if (printData != null)
                        {
                            // Erzeuge NT-PDF
                            IElsterPrint20 printInterface = CreateElsterPrint(vw, printData);
                            var iValvavelPrint3_1 = DruckNt as IValvavelPrint3;
                            // Unlike PrepareNtDocument, the output file and the progress settings
                            // are checked on their own, so a DruckNt with only IValvavelPrint4
                            // still gets the progress dialog switched off.
                            if (iValvavelPrint3_1 != null)
                            {
                                iValvavelPrint3_1.SetPrintFile(filePath);
                            }
                            var iValvavelPrint4_1 = DruckNt as IValvavelPrint4;
                            if (iValvavelPrint4_1 != null)
                            {
                                // ProgressDialog ausschalten!
                                iValvavelPrint4_1.EnableProgressDialog(false);

                                dynamic progress = iValvavelPrint4_1;
                                try
                                {
                                    progress.EnableChangeNotification(false);
                                }
                                catch (Exception ex)
                                {
                                    lock (_locker)
                                    {
                                        Log.Warn(ex, "ElsterContentControl::SaveNtDocument");
                                    }
                                }
                            }


                            DruckNt.Print(vw.PrintForm, PrintTypePdf, printInterface);

                            // WM_PAINT ausführen
                            Application.DoEvents();
                        }

                        break;

                    case StoreResult.Both:
                        // Both renders into the alternative name from the form, next to the
                        // existing file.
                        var newFilePath = Path.Combine(subDirectory, form.NewFileName);

                        var dataXml2 = vw.Content as string;
                        if (dataXml2 != null)
                        {
                            printData = dataXml2;
                        }
                        else
                        {
                            var utf8 = new UTF8Encoding();
                            Byte[] byteData = vw.Content as Byte[];
                            if (byteData != null)
                            {
                                printData = utf8.GetString(byteData);
                            }
                        }

                        if (printData != null)
                        {
                            // Erzeuge NT-PDF
                            IElsterPrint20 printInterface = CreateElsterPrint(vw, printData);
                            var iValvavelPrint3_2 = DruckNt as IValvavelPrint3;
                            if (iValvavelPrint3_2 != null)
                            {
                                iValvavelPrint3_2.SetPrintFile(newFilePath);
                            }
                            var iValvavelPrint4 = DruckNt as IValvavelPrint4;
                            if (iValvavelPrint4 != null)
                            {
                                // ProgressDialog ausschalten!
                                iValvavelPrint4.EnableProgressDialog(false);

                                dynamic progress = iValvavelPrint4;
                                try
                                {
                                    progress.EnableChangeNotification(false);
                                }
                                catch (Exception ex)
                                {
                                    lock (_locker)
                                    {
                                        Log.Warn(ex, "ElsterContentControl::SaveNtDocument");
                                    }
                                }
                            }


                            DruckNt.Print(vw.PrintForm, PrintTypePdf, printInterface);

                            // WM_PAINT ausführen
                            Application.DoEvents();
                        }

                        break;
                }

                return fResult;
            }
            else
            {

                // No clash: renders straight to the target path and reports Override.
                var dataXml = vw.Content as string;
                if (dataXml != null)
                {
                    printData = dataXml;
                }
                else
                {
                    var utf8 = new UTF8Encoding();
                    Byte[] byteData = vw.Content as Byte[];
                    if (byteData != null)
                    {
                        printData = utf8.GetString(byteData);
                    }
                }

                if (printData != null)
                {
                    // Erzeuge NT-PDF
                    IElsterPrint20 printInterface = CreateElsterPrint(vw, printData);
                    var iValvavelPrint3 = DruckNt as IValvavelPrint3;
                    if (iValvavelPrint3 != null)
                    {
                        iValvavelPrint3.SetPrintFile(filePath);
                    }
                    var iValvavelPrint4 = DruckNt as IValvavelPrint4;
                    if (iValvavelPrint4 != null)
                    {
                        // ProgressDialog ausschalten!
                        iValvavelPrint4.EnableProgressDialog(false);

                        dynamic progress = iValvavelPrint4;
                        try
                        {
                            progress.EnableChangeNotification(false);
                        }
                        catch (Exception ex)
                        {
                            lock (_locker)
                            {
                                Log.Warn(ex, "ElsterContentControl::SaveNtDocument");
                            }
                        }
                    }

                    DruckNt.Print(vw.PrintForm, PrintTypePdf, printInterface);
                }
                return StoreResult.Override;
            }
        }

        /// <summary>
        /// Builds the print job for one view. SendingId is wrapped as the single GUID of a list, so
        /// an id X becomes &lt;GuidList&gt;&lt;GUID&gt;X&lt;/GUID&gt;&lt;/GuidList&gt;. The job is
        /// bound to the DataServer of the view stored by Init. A null xmlData is passed on as it
        /// is, and protocol XML is added only when it is present.
        /// </summary>
        private IElsterPrint20 CreateElsterPrint(ElsterTaxView taxView, string xmlData)
        {
            // Hole den Druckauftrag
            var guid = string.Format(CultureInfo.CurrentCulture, "<GuidList><GUID>{0}</GUID></GuidList>", taxView.SendingId);
            var elsterPrint = new ElsterPrint(guid, _bsView.DataServer);

            elsterPrint.SetActionType((int)taxView.ActionType);
            elsterPrint.SetPrintData(xmlData);

            if (!string.IsNullOrEmpty(taxView.ProtocolXml))
            {
                elsterPrint.SetProtocolXml(taxView.ProtocolXml);
            }

            return elsterPrint;
        }

        private void Label1Click(object sender, EventArgs e)
        {
            try
            {
                // Hands the link text to the shell, which opens it with the default handler. A
                // failure is logged and shown.
                System.Diagnostics.Process.Start(linkLabel1.Text);
            }
            catch (Exception ex)
            {
                lock (_locker)
                {
                    Log.Warn(ex, "Fehler in ElsterContentControl::Label1Click");
                }
                MessageBox.Show(ex.Message, Resources.ElsterContentControl_Label1Click_Fehler_in_ElsterContentControl__Label1Click);
            }
        }

        private void ToolStripButton6Click(object sender, EventArgs e)
        {
            // Moves the selection up one item and wraps around. With 5 items and index 0 selected,
            // the index becomes -1 and is reset to 4. With no selection, the last item is picked.
            if (listViewPreviews.Items.Count <= 0) return;

            if (listViewPreviews.SelectedIndices.Count > 0)
            {
                int curIdx = listViewPreviews.SelectedIndices[0] - 1;
                if (curIdx < 0)
                {
                    curIdx = listViewPreviews.Items.Count - 1;
                }
                listViewPreviews.Items[curIdx].Selected = true;
            }
            else
            {
                listViewPreviews.Items[listViewPreviews.Items.Count - 1].Selected = true;
            }

            listViewPreviews.Focus();
        }

        private void ToolStripButton5Click(object sender, EventArgs e)
        {
            // Moves the selection down one item and wraps around. With 5 items and index 4
            // selected, the index becomes 5, which is reset to 0. With no selection, the first
            // item is picked.
            if (listViewPreviews.Items.Count <= 0) return;

            if (listViewPreviews.SelectedIndices.Count > 0)
            {
                int curIdx = listViewPreviews.SelectedIndices[0] + 1;
                if (curIdx >= listViewPreviews.Items.Count)
                {
                    curIdx = 0;
                }
                listViewPreviews.Items[curIdx].Selected = true;
            }
            else
            {
                listViewPreviews.Items[0].Selected = true;
            }

            listViewPreviews.Focus();
        }

        /// <summary>
        /// The header of column 0 is owner-drawn with a real CheckBox child that checks or unchecks
        /// all items. Other columns are drawn by the system.
        /// </summary>
        private void ListView1DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // The header's select-all checkbox is added once; later paints leave it as it is.
            if (e.ColumnIndex == 0 && listViewPreviews.Controls.OfType<CheckBox>().Any())
            {
                return;
            }
            if (e.ColumnIndex == 0)
            {
                // Starts checked to match Init, which checks every item.
                var checkbox = new CheckBox { Checked = true };
                checkbox.Click += CheckBoxClicked;
                toolTip1.SetToolTip(checkbox, "Alle Dokumente zum Drucken/Speichern wählen/abwählen");

                Text = "";
                Visible = true;
                listViewPreviews.SuspendLayout();

                checkbox.Text = e.Header.Text;
                checkbox.UseVisualStyleBackColor = true;
                var size = new Size(e.Bounds.Width - 1, e.Bounds.Height - 2);

                // Aus irgendeinem Grund ist die preferredSize Höhe zu groß und überdeckt dann den Listview Eintrag.
                var preferredSize = new Size(checkbox.GetPreferredSize(size).Width + 1, e.Bounds.Height - 2);

                // Aus irgendeinem Grund ist die Bounds Y Position 2 Pixel zu hoch
                checkbox.SetBounds(e.Bounds.X, e.Bounds.Y - 2,
                            checkbox.GetPreferredSize(new Size(e.Bounds.Width, e.Bounds.Height)).Width,
                            checkbox.GetPreferredSize(new Size(e.Bounds.Width, e.Bounds.Height-2)).Width);
                // The final size uses the preferred width plus one pixel and the header height
                // minus two, so the box does not cover the first list row.
                checkbox.Size = preferredSize;
                // Placed 4 pixels in from the left edge of the list view, at the top of the
                // header.
                checkbox.Location = new Point(4, 0);

                // The header background is painted and the box takes the same color, so it blends
                // into the header. A one-pixel black line then marks the bottom edge.
                using (var br = new SolidBrush(e.BackColor))
                {
                    e.Graphics.FillRectangle(br, 0, 0, e.Bounds.Width, e.Bounds.Height);
                }
                checkbox.BackColor = e.BackColor;

                checkbox.Show();
                checkbox.BringToFront();
                using (var pen = new Pen(Color.Black, 1))
                {
                    e.Graphics.DrawLine(pen, 0, e.Bounds.Height - 1, e.Bounds.Width, e.Bounds.Height - 1);
                }

                // Adding the box to the list's controls is what the check at the top of this
                // method detects.
                listViewPreviews.Controls.Add(checkbox);

                listViewPreviews.ResumeLayout(true);
            }
            else
            {
                e.DrawDefault = true;
            }
        }

        private void ListView1DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // OwnerDraw is on for the whole list, so rows and subitems are handed back to the
            // default drawing.
            e.DrawDefault = true;
        }

        private void ListView1DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            e.DrawDefault = true;
        }

        private void CheckBoxClicked(object sender, EventArgs e)
        {
            var checkbox = sender as CheckBox;

            if (checkbox == null) return;

            // Only the items in the list right now are changed, so after filtering, hidden views
            // keep their checked state.
            foreach (ListViewItem item in listViewPreviews.Items)
            {
                item.Checked = checkbox.Checked;
            }
        }


        private void ListView1SizeChanged(object sender, EventArgs e)
        {
            if (listViewPreviews.Columns.Count > 0)
            {
                // Keeps the single column as wide as the list whenever it is resized.
                listViewPreviews.Columns[0].Width = listViewPreviews.Width;
            }
        }

        private void ElsterContentControlLoad(object sender, EventArgs e)
        {
            //Um Thisable im XP-Designer die Splittercontainer sinnvoll vorzubelegen, muessen wir den Splitter nachtraeglich verschieben
            AdjustSplitter();
        }

        private void AdjustSplitter()
        {
            var g = CreateGraphics();
            float dpiX = g.DpiX;
            // Moves the splitter by 1.875 times the horizontal DPI minus 180 pixels. That is 0 at
            // 96 DPI, 45 at 120 DPI and 90 at 144 DPI, and the cast cuts off any fraction.
            double intW = (1.25 * dpiX) + (0.625 * dpiX) - 180;

            this.splitContainerMain.SplitterDistance += (int)intW;
        }

        private void BtnPrintClick(object sender, EventArgs e)
        {
            // The chosen printer is made the Windows default only for the length of
            // PrintSelection, then the default captured at construction is put back. Ctrl+P also
            // goes through this method.
            SetDefaultPrinter(SelectedPrinter);
            PrintSelection();
            SetDefaultPrinter(_defaultPrinter);
        }

        private void BtnCloseClick(object sender, EventArgs e)
        {
            // Closes the hosting form. On its own, without a form, the button does nothing.
            if (ParentForm != null)
            {
                ParentForm.Close();
            }
        }

        private void BtnSaveClick(object sender, EventArgs e)
        {
            SaveSelection();
        }

        private void HelpButton1Click(object sender, EventArgs e)
        {
            if (OnHelpButtonClicked != null)
            {
                OnHelpButtonClicked(this, new EventArgs());
            }
        }

        private void ListView1KeyDown(object sender, KeyEventArgs e)
        {
            //e.Handled darf nur bei bekannten Eingabe gesetzt werden.
            //In der Version XP (D3279 SP5) wurden zusätzlich zu den STRG-Kombinationen wieder Aktionen
            //in TableLayoutPanels mit z.B. setzen des Häkchens ausgelöst. Wird hier z.B. Barcodedruck mit STRG+0
            //aufgerufen. Ohne auf der Comboliste zu stehen. Dann setzt sie im TableLayout wieder die Checkbox
            if (e.KeyCode == Keys.PageDown ||
                            e.KeyCode == Keys.PageUp ||
                            e.KeyCode == Keys.Down ||
                            e.KeyCode == Keys.Home ||
                            e.KeyCode == Keys.End ||
                            e.KeyCode == Keys.Up ||
                            e.KeyCode == Keys.Left ||
                            e.KeyCode == Keys.Right)
            {
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        private void BtnPrintDialogClick(object sender, EventArgs e)
        {
            // The dialog result is not checked. The printer box is refreshed from PrinterSettings
            // either way.
            PrintDialog.ShowDialog();

            txtPrinter.Text = SelectedPrinter;
        }

        private PrintDialog PrintDialog
        {
            get
            {
                // On first access the page range, selection, print-to-file and help options are
                // switched off. UseEXDialog is also turned off, overriding the designer setting.
                if (_printDialogInitialized)
                {
                    return printDialog1;
                }

                printDialog1.AllowCurrentPage = false;
                printDialog1.AllowPrintToFile = false;
                printDialog1.AllowSelection = false;
                printDialog1.AllowSomePages = false;
                printDialog1.UseEXDialog = false;
                printDialog1.ShowHelp = false;
                _printDialogInitialized = true;
                return printDialog1;
            }
        }

        /// <summary>
        /// Prüft, ob die zur Darstellung der Protokolle benöigten XmlStyleSheets vorhanden sind
        /// </summary>
        /// <returns></returns>
        protected bool AssureExistingStylesheets()
        {
            if (_assureDone)
            {
                return true;
            }

            // The CSS is copied only if the XSL is in place. The result of the first attempt is
            // kept for good, even if it failed.
            var result = CopyFileFromElsterProgPathToElsterDataPath(LstbProtXsl);
            if (result)
            {
                result = CopyFileFromElsterProgPathToElsterDataPath(LstbProtCss);
            }
            _assureDone = true;
            return result;
        }

        /// <summary>
        /// Prüft, ob die angegebene Datei unter %ElsterData%/ElsterPrint verfügbar ist und kopiert diese, falls nicht verfügbar, aus dem Programmverzeichnis.
        /// </summary>
        /// <param name="fileName">Der Dateiname der zu prüfenden Datei</param>
        /// <returns>true, wenn die Datei gefunden wird oder erfolgreich kopiert werden konnte, false wenn nicht oder die Kopie fehlgeschlagen ist.</returns>
        protected bool CopyFileFromElsterProgPathToElsterDataPath(string fileName)
        {
            var result = true;

            string targetFile = Path.Combine(GetElsterPrintPath(), fileName);
            // A target that already exists counts as success and is never overwritten.
            if (File.Exists(targetFile))
                return true;

            var sourceFile = Path.Combine(ElsterUtilities.Helper.GetElsterProgPath(), fileName);
            if (File.Exists(sourceFile))
            {
                try
                {
                    // Copies without overwrite. A failure is logged, explained in a message box
                    // and reported as false.
                    File.Copy(sourceFile, targetFile);
                }
                catch (Exception ex)
                {
                    lock (_locker)
                    {
                        Log.Warn(ex, "ElsterContentControl::CopyFileFromElsterProgPathToElsterDataPath");
                    }

                    result = false;
                    MessageBox.Show(
                        "Das Protokoll kann nicht angezeigt werden, weil das hierfür erforderliche Stylesheet " + fileName + " nicht gefunden werden kann.",
                        Resources.ElsterContentControl_CopyFileFromElsterProgPathToElsterDataPath_Fehler_in_ElsterContentControl__CopyFileFromElsterProgPathToElsterDataPath);
                }
            }
            else
            {
                // A missing source file returns false without any message.
                result = false;
            }
            return result;
        }


        /// <summary>
        /// Schreibe XML in die TextBox
        /// </summary>
        /// <param name="xml"></param>
        private void FillTextBox(string xml)
        {
            try
            {
                // The box is cleared first, so each call shows only the current document.
                textBoxContent.Text = String.Empty;
                var docXml = new XmlDocument();
                docXml.LoadXml(xml);
                XmlNode root = docXml.SelectSingleNode(String.Format("//{0}", ElsnodeResult));
                if (root != null)
                {
                    XmlNode statusTextLog = root.SelectSingleNode(ElsdatResultStatustextLog);
                    // A Result without a status log or without entries leaves the box empty.
                    if (statusTextLog == null)
                        return;

                    XmlNodeList entries = statusTextLog.SelectNodes(ElsdatResultEntry);
                    if (entries == null)
                        return;

                    if (entries.Count <= 0)
                        return;

                    foreach (XmlNode entry in entries)
                    {
                        XmlNode message = entry.SelectSingleNode(ElsdatResultStatustextMessage);
                        if (message != null)
                        {
                            XmlNodeList lines = message.SelectNodes(ElsdatResultStatustextLine);
                            if (lines != null)
                            {
                                foreach (XmlNode line in lines)
                                {
                                    var s = line.InnerText;
                                    // Lines that contain "Ursache: " are shown in red, and all
                                    // other lines in black.
                                    if (s.Contains("Ursache: "))
                                    {
                                        AddTextBoxRow(s, Color.Red);
                                    }
                                    else
                                    {
                                        AddTextBoxRow(s);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    AddTextBoxRow(MissingResults);
                }
            }
            catch (Exception ex)
            {
                lock (_locker)
                {
                    Log.Warn(ex, "ElsterContentControl::FillTextBox");
                }
                // If the XML cannot be parsed or walked, the raw text is shown as it is.
                AddTextBoxRow(xml);
            }
        }

        private void AddTextBoxRow(String content, Color textColor)
        {
            // The color is set before appending, so only the text appended next is drawn in it.
            textBoxContent.SelectionColor = textColor;
            textBoxContent.AppendText(content);
            textBoxContent.AppendText("\r\n");
        }

        private void AddTextBoxRow(String content)
        {
            AddTextBoxRow(content, Color.Black);
        }

        private void SplitContainer1SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Repaints both panels and their children after the splitter has moved.
            splitContainerMain.Invalidate(true);
        }

        /// <summary>
        /// Must be called by the owner before the control goes away. Dispose only disposes the
        /// worker, while this method also stops it, restores the default printer and lets COM
        /// unload unused libraries.
        /// </summary>
        public void Cleanup()
        {
            if (_prepareThread != null)
            {
                _prepareThread.RequestStop();
                _prepareThread.Dispose();
                _prepareThread = null;
            }

            SetDefaultPrinter(_defaultPrinter);
            CoFreeUnusedLibraries();
        }

        private void InitializeContentPanels()
        {
            // With a single document, the content panel loses its padding and border to fill the
            // whole area.
            if (_bsView.ListTaxViews.Count != 1) return;

            splitContainerMain.Panel2.Padding = new Padding(0);
            contentControl.BorderStyle = BorderStyle.None;
        }

        private void LabelStatusOnTextChanged(object sender, EventArgs eventArgs)
        {
            // An empty caption hides the status strip below the preview.
            panelStatus.Visible = !string.IsNullOrEmpty(((Label)sender).Text);
        }

        private void ShowContainerMainBrowserControl()
        {
            // Exactly one of the three stacked preview hosts is visible at a time. Each Show
            // method sets all three.
            webBrowserCtrl.Visible = true;
            textBoxContent.Visible = false;
            pdfViewerControl.Visible = false;
        }

        private void ShowContainerMainTextBoxControl()
        {
            textBoxContent.Visible = true;
            webBrowserCtrl.Visible = false;
            pdfViewerControl.Visible = false;
        }

        private void ShowContainerMainPdfControl()
        {
            pdfViewerControl.Visible = true;
            webBrowserCtrl.Visible = false;
            textBoxContent.Visible = false;
        }

        private static string GetElsterPrintPath()
        {
            // The folder for every prepared preview file, PDF print copy and copied stylesheet. It
            // is built from the data path each time.
            return Path.Combine(ElsterUtilities.Helper.GetElsterDatenPath(), "ElsterPrint");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer components and the worker. It neither restores the printer nor
            // stops the worker first, since that is the job of Cleanup.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            if (disposing && _prepareThread != null)
            {
                _prepareThread.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Herstellergenerierter Code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Shared logger for all instances. Most calls to it hold _locker.
        /// </summary>
        private static readonly VALVAVEL.Core.Diagnostics.LoggingV4.Logger Log = LogManager.GetCurrentClassLogger();

        private SplitContainer splitContainerMain;
        private UserControl contentControl;
        private ToolStrip toolStripSearch;
        private ToolStripSeparator toolStripSeparator1;
        private LinkLabel linkLabel1;
        private Label label1;
        private RichTextBox richTextBox3;
        private RichTextBox richTextBox2;
        private RichTextBox richTextBox1;
        private Label label3;
        private ToolStripButton toolStripButton1;
        private ToolStripLabel toolStripLabel1;
        private ToolStripTextBox toolStripTextBox1;
        private ToolStripButton toolStripButton3;
        private ToolStripButton toolStripButton2;
        /// <summary>
        /// Item Tags hold the ElsterTaxView objects. Its header checkbox and item drawing are
        /// handled by the owner-draw handlers above.
        /// </summary>
        private ListView listViewPreviews;
        private ToolStripButton toolStripButton6;
        private ToolStripButton toolStripButton5;
        private Panel panelListViewPdfsButtons;
        private GroupBox groupBox1;
        private Button btnSave;
        private ToolTip toolTip1;
        private Button btnPrint;
        private Button btnClose;
        private FolderBrowserDialog folderBrowserDialog1;
        private HelpButton helpButton1;
        private PrintDialog printDialog1;
        private Button btnPrintDialog;
        private TextBox txtPrinter;
        private Panel panelPrinting;
        /// <summary>
        /// The three preview hosts fill the same area of contentControl. The Show methods switch
        /// which of them is visible.
        /// </summary>
        private RichTextBox textBoxContent;
        private WebBrowser2 webBrowserCtrl;
        private Lannetra.Components.SimplePdfViewer181.PdfViewerControl pdfViewerControl;
        private Panel panelStatus;
        private Label labelStatus;
        private Panel panelPreviewsHelp;
        private Label labelPreviewsHelp;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElsterContentControl));
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.listViewPreviews = new System.Windows.Forms.ListView();
            this.panelPreviewsHelp = new System.Windows.Forms.Panel();
            this.labelPreviewsHelp = new System.Windows.Forms.Label();
            this.toolStripSearch = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton6 = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.panelPrinting = new System.Windows.Forms.Panel();
            this.txtPrinter = new System.Windows.Forms.TextBox();
            this.btnPrintDialog = new System.Windows.Forms.Button();
            this.panelListViewPdfsButtons = new System.Windows.Forms.Panel();
            this.helpButton1 = new Tallatix.DevXPress.CustomControls.HelpButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.contentControl = new System.Windows.Forms.UserControl();
            this.pdfViewerControl = new Lannetra.Components.SimplePdfViewer181.PdfViewerControl();
            this.webBrowserCtrl = new WebBrowser2();
            this.textBoxContent = new System.Windows.Forms.RichTextBox();
            this.panelStatus = new System.Windows.Forms.Panel();
            this.labelStatus = new System.Windows.Forms.Label();
            this.richTextBox3 = new System.Windows.Forms.RichTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.richTextBox2 = new System.Windows.Forms.RichTextBox();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.panelPreviewsHelp.SuspendLayout();
            this.toolStripSearch.SuspendLayout();
            this.panelPrinting.SuspendLayout();
            this.panelListViewPdfsButtons.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.contentControl.SuspendLayout();
            this.panelStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerMain.Location = new System.Drawing.Point(0, 0);
            this.splitContainerMain.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.listViewPreviews);
            this.splitContainerMain.Panel1.Controls.Add(this.panelPreviewsHelp);
            this.splitContainerMain.Panel1.Controls.Add(this.toolStripSearch);
            this.splitContainerMain.Panel1.Controls.Add(this.panelPrinting);
            this.splitContainerMain.Panel1.Controls.Add(this.panelListViewPdfsButtons);
            this.splitContainerMain.Panel1MinSize = 330;
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.contentControl);
            this.splitContainerMain.Panel2.Controls.Add(this.panelStatus);
            this.splitContainerMain.Panel2.Padding = new System.Windows.Forms.Padding(2);
            this.splitContainerMain.Size = new System.Drawing.Size(1109, 686);
            this.splitContainerMain.SplitterDistance = 330;
            this.splitContainerMain.SplitterWidth = 1;
            this.splitContainerMain.TabIndex = 0;
            this.splitContainerMain.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.SplitContainer1SplitterMoved);
            // 
            // listViewPreviews
            // 
            this.listViewPreviews.CheckBoxes = true;
            this.listViewPreviews.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewPreviews.FullRowSelect = true;
            this.listViewPreviews.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewPreviews.HideSelection = false;
            this.listViewPreviews.Location = new System.Drawing.Point(0, 118);
            this.listViewPreviews.MultiSelect = false;
            this.listViewPreviews.Name = "listViewPreviews";
            this.listViewPreviews.OwnerDraw = true;
            this.listViewPreviews.ShowItemToolTips = true;
            this.listViewPreviews.Size = new System.Drawing.Size(330, 515);
            this.listViewPreviews.TabIndex = 3;
            this.listViewPreviews.UseCompatibleStateImageBehavior = false;
            this.listViewPreviews.View = System.Windows.Forms.View.Details;
            this.listViewPreviews.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.ListView1DrawColumnHeader);
            this.listViewPreviews.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.ListView1DrawItem);
            this.listViewPreviews.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.ListView1DrawSubItem);
            this.listViewPreviews.SelectedIndexChanged += new System.EventHandler(this.ListView1SelectedIndexChanged);
            this.listViewPreviews.SizeChanged += new System.EventHandler(this.ListView1SizeChanged);
            this.listViewPreviews.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ListView1KeyDown);
            // 
            // panelPreviewsHelp
            // 
            this.panelPreviewsHelp.Controls.Add(this.labelPreviewsHelp);
            this.panelPreviewsHelp.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPreviewsHelp.Location = new System.Drawing.Point(0, 61);
            this.panelPreviewsHelp.Margin = new System.Windows.Forms.Padding(2);
            this.panelPreviewsHelp.Name = "panelPreviewsHelp";
            this.panelPreviewsHelp.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.panelPreviewsHelp.Size = new System.Drawing.Size(330, 57);
            this.panelPreviewsHelp.TabIndex = 6;
            // 
            // labelPreviewsHelp
            // 
            this.labelPreviewsHelp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelPreviewsHelp.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelPreviewsHelp.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPreviewsHelp.Location = new System.Drawing.Point(0, 2);
            this.labelPreviewsHelp.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelPreviewsHelp.Name = "labelPreviewsHelp";
            this.labelPreviewsHelp.Size = new System.Drawing.Size(330, 52);
            this.labelPreviewsHelp.TabIndex = 1;
            this.labelPreviewsHelp.Text = "Für die Anzeige der Vorschau klicken Sie das gewünschte Dokument in der Liste an";
            this.labelPreviewsHelp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripSearch
            // 
            this.toolStripSearch.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripSeparator1,
            this.toolStripButton5,
            this.toolStripButton6,
            this.toolStripLabel1,
            this.toolStripTextBox1,
            this.toolStripButton3,
            this.toolStripButton2});
            this.toolStripSearch.Location = new System.Drawing.Point(0, 36);
            this.toolStripSearch.Name = "toolStripSearch";
            this.toolStripSearch.Size = new System.Drawing.Size(330, 25);
            this.toolStripSearch.TabIndex = 0;
            this.toolStripSearch.Text = "toolStripSearch";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "ausgewählte Dokumente drucken";
            this.toolStripButton1.Visible = false;
            this.toolStripButton1.Click += new System.EventHandler(this.ToolStripButton1Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator1.Visible = false;
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton5.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton5.Image")));
            this.toolStripButton5.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton5.Text = "Blättert in der Liste um ein Dokument nach unten";
            this.toolStripButton5.Visible = false;
            this.toolStripButton5.Click += new System.EventHandler(this.ToolStripButton5Click);
            // 
            // toolStripButton6
            // 
            this.toolStripButton6.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton6.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton6.Image")));
            this.toolStripButton6.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton6.Name = "toolStripButton6";
            this.toolStripButton6.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton6.Text = "Blättert in der Liste um ein Dokument nach oben";
            this.toolStripButton6.Visible = false;
            this.toolStripButton6.Click += new System.EventHandler(this.ToolStripButton6Click);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(42, 22);
            this.toolStripLabel1.Text = "Suche:";
            // 
            // toolStripTextBox1
            // 
            this.toolStripTextBox1.Name = "toolStripTextBox1";
            this.toolStripTextBox1.Size = new System.Drawing.Size(80, 25);
            this.toolStripTextBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ToolStripTextBox1KeyDown);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton3.Image")));
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton3.Text = "Filter anwenden";
            this.toolStripButton3.Click += new System.EventHandler(this.ToolStripButton3Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton2.Enabled = false;
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(81, 22);
            this.toolStripButton2.Text = "Alle anzeigen";
            this.toolStripButton2.Click += new System.EventHandler(this.ToolStripButton2Click);
            // 
            // panelPrinting
            // 
            this.panelPrinting.Controls.Add(this.txtPrinter);
            this.panelPrinting.Controls.Add(this.btnPrintDialog);
            this.panelPrinting.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPrinting.Location = new System.Drawing.Point(0, 0);
            this.panelPrinting.Name = "panelPrinting";
            this.panelPrinting.Padding = new System.Windows.Forms.Padding(5, 8, 5, 6);
            this.panelPrinting.Size = new System.Drawing.Size(330, 36);
            this.panelPrinting.TabIndex = 5;
            // 
            // txtPrinter
            // 
            this.txtPrinter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPrinter.Location = new System.Drawing.Point(5, 8);
            this.txtPrinter.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.txtPrinter.Name = "txtPrinter";
            this.txtPrinter.ReadOnly = true;
            this.txtPrinter.ShortcutsEnabled = false;
            this.txtPrinter.Size = new System.Drawing.Size(207, 20);
            this.txtPrinter.TabIndex = 3;
            this.txtPrinter.TabStop = false;
            this.toolTip1.SetToolTip(this.txtPrinter, "Der zur Zeit ausgewählte Drucker");
            // 
            // btnPrintDialog
            // 
            this.btnPrintDialog.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnPrintDialog.Location = new System.Drawing.Point(212, 8);
            this.btnPrintDialog.Name = "btnPrintDialog";
            this.btnPrintDialog.Size = new System.Drawing.Size(113, 22);
            this.btnPrintDialog.TabIndex = 4;
            this.btnPrintDialog.Text = "Drucker auswählen";
            this.btnPrintDialog.UseVisualStyleBackColor = true;
            this.btnPrintDialog.Click += new System.EventHandler(this.BtnPrintDialogClick);
            // 
            // panelListViewPdfsButtons
            // 
            this.panelListViewPdfsButtons.AutoSize = true;
            this.panelListViewPdfsButtons.Controls.Add(this.helpButton1);
            this.panelListViewPdfsButtons.Controls.Add(this.groupBox1);
            this.panelListViewPdfsButtons.Controls.Add(this.btnClose);
            this.panelListViewPdfsButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelListViewPdfsButtons.Location = new System.Drawing.Point(0, 633);
            this.panelListViewPdfsButtons.Name = "panelListViewPdfsButtons";
            this.panelListViewPdfsButtons.Size = new System.Drawing.Size(330, 53);
            this.panelListViewPdfsButtons.TabIndex = 0;
            // 
            // helpButton1
            // 
            this.helpButton1.Location = new System.Drawing.Point(5, 17);
            this.helpButton1.Margin = new System.Windows.Forms.Padding(0);
            this.helpButton1.Name = "helpButton1";
            this.helpButton1.Size = new System.Drawing.Size(30, 30);
            this.helpButton1.TabIndex = 0;
            this.helpButton1.UseVisualStyleBackColor = true;
            this.helpButton1.Click += new System.EventHandler(this.HelpButton1Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnSave);
            this.groupBox1.Controls.Add(this.btnPrint);
            this.groupBox1.Location = new System.Drawing.Point(38, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(159, 42);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Ausgewählte Dokumente";
            // 
            // btnSave
            // 
            this.btnSave.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnSave.Location = new System.Drawing.Point(81, 16);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "&Speichern";
            this.toolTip1.SetToolTip(this.btnSave, "ausgewählte Dokumente speichern");
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.BtnSaveClick);
            // 
            // btnPrint
            // 
            this.btnPrint.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnPrint.Location = new System.Drawing.Point(3, 16);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(75, 23);
            this.btnPrint.TabIndex = 0;
            this.btnPrint.Text = "&Drucken";
            this.toolTip1.SetToolTip(this.btnPrint, "ausgewählte Dokumente drucken");
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.BtnPrintClick);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(203, 24);
            this.btnClose.Margin = new System.Windows.Forms.Padding(3, 19, 3, 3);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Schließen";
            this.toolTip1.SetToolTip(this.btnClose, "Druckvorschau schließen");
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.BtnCloseClick);
            // 
            // contentControl
            // 
            this.contentControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.contentControl.Controls.Add(this.pdfViewerControl);
            this.contentControl.Controls.Add(this.webBrowserCtrl);
            this.contentControl.Controls.Add(this.textBoxContent);
            this.contentControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentControl.Location = new System.Drawing.Point(2, 2);
            this.contentControl.Margin = new System.Windows.Forms.Padding(2);
            this.contentControl.Name = "contentControl";
            this.contentControl.Size = new System.Drawing.Size(774, 652);
            this.contentControl.TabIndex = 0;
            // 
            // pdfViewerControl
            // 
            this.pdfViewerControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pdfViewerControl.Location = new System.Drawing.Point(0, 0);
            this.pdfViewerControl.Name = "pdfViewerControl";
            this.pdfViewerControl.Size = new System.Drawing.Size(772, 650);
            this.pdfViewerControl.TabIndex = 0;
            this.pdfViewerControl.ZoomMode = Lannetra.Components.SimplePdfViewer181.ZoomMode.PageWidth;
            // 
            // webBrowserCtrl
            // 
            this.webBrowserCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowserCtrl.Location = new System.Drawing.Point(0, 0);
            this.webBrowserCtrl.Name = "webBrowserCtrl";
            this.webBrowserCtrl.Size = new System.Drawing.Size(772, 650);
            this.webBrowserCtrl.TabIndex = 0;
            // 
            // textBoxContent
            // 
            this.textBoxContent.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxContent.Location = new System.Drawing.Point(0, 0);
            this.textBoxContent.Name = "textBoxContent";
            this.textBoxContent.Size = new System.Drawing.Size(772, 650);
            this.textBoxContent.TabIndex = 0;
            this.textBoxContent.Text = "";
            // 
            // panelStatus
            // 
            this.panelStatus.Controls.Add(this.labelStatus);
            this.panelStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelStatus.Location = new System.Drawing.Point(2, 654);
            this.panelStatus.Margin = new System.Windows.Forms.Padding(2);
            this.panelStatus.Name = "panelStatus";
            this.panelStatus.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.panelStatus.Size = new System.Drawing.Size(774, 30);
            this.panelStatus.TabIndex = 1;
            // 
            // labelStatus
            // 
            this.labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelStatus.Location = new System.Drawing.Point(0, 2);
            this.labelStatus.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(774, 28);
            this.labelStatus.TabIndex = 2;
            this.labelStatus.Text = "Sendevorgang vom 28.05.2013";
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // richTextBox3
            // 
            this.richTextBox3.BackColor = System.Drawing.SystemColors.Control;
            this.richTextBox3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox3.Location = new System.Drawing.Point(46, 317);
            this.richTextBox3.Name = "richTextBox3";
            this.richTextBox3.ReadOnly = true;
            this.richTextBox3.Size = new System.Drawing.Size(416, 39);
            this.richTextBox3.TabIndex = 14;
            this.richTextBox3.Text = "•Lösung B: Markieren Sie unten die Checkbox, um die Protokolle mit Ihrem  Standard" +
                " PDF-Reader Programm anzuzeigen.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(43, 263);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(376, 13);
            this.label1.TabIndex = 13;
            this.label1.Text = "•\tLösung A: Hinweise auf andere mögliche Ursachen finden Sie in diesem FAQ";
            // 
            // richTextBox2
            // 
            this.richTextBox2.BackColor = System.Drawing.SystemColors.Control;
            this.richTextBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox2.Location = new System.Drawing.Point(33, 197);
            this.richTextBox2.Name = "richTextBox2";
            this.richTextBox2.ReadOnly = true;
            this.richTextBox2.Size = new System.Drawing.Size(441, 72);
            this.richTextBox2.TabIndex = 12;
            this.richTextBox2.Text = resources.GetString("richTextBox2.Text");
            // 
            // richTextBox1
            // 
            this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox1.Location = new System.Drawing.Point(33, 29);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.Size = new System.Drawing.Size(432, 131);
            this.richTextBox1.TabIndex = 11;
            this.richTextBox1.Text = resources.GetString("richTextBox1.Text");
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(30, 12);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(42, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Fehler";
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(30, 163);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(161, 13);
            this.linkLabel1.TabIndex = 0;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "http://get.adobe.com/de/reader";
            this.linkLabel1.Click += new System.EventHandler(this.Label1Click);
            // 
            // printDialog1
            // 
            this.printDialog1.UseEXDialog = true;
            // 
            // ElsterContentControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerMain);
            this.Name = "ElsterContentControl";
            this.Size = new System.Drawing.Size(1109, 686);
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel1.PerformLayout();
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.panelPreviewsHelp.ResumeLayout(false);
            this.toolStripSearch.ResumeLayout(false);
            this.toolStripSearch.PerformLayout();
            this.panelPrinting.ResumeLayout(false);
            this.panelPrinting.PerformLayout();
            this.panelListViewPdfsButtons.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.contentControl.ResumeLayout(false);
            this.panelStatus.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
