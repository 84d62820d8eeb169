/*
 * A COM-exposed text box that suggests search terms in a popup as the user types and passes the
 * final text to a context help manager. A qualifying key press starts a 100 ms timer. Its tick
 * cancels the previous BackgroundWorker and starts a new one with the trimmed text. The worker
 * fetches the manager's suggest URL, parses the XML response and returns prefix-matching terms
 * with hit counts. Back on the UI thread, the result is dropped if the text has changed since;
 * otherwise it fills, sizes and shows the popup below the box. Until a manager is set through
 * SetContextHelpManager, nothing is fetched or searched.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using Tallatix.Common.Exceptions.Presentation;
using Tallatix.Common.HighDPI;
using Tallatix.Components.LxWebAccess;
using LxContextHelpManagerLib;

namespace Tallatix.Common.UI.PortalWindow
{
    /// <summary>
    /// ClassInterfaceType.None exposes only the implemented ISuggestBox40 to COM, and the ProgId
    /// lets COM clients create the box by name.
    /// </summary>
    [ComVisible(true)]
    [Guid("965F1E7E-9C81-4CDC-84DF-9D1804183543")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("Tallatix.Common.UI.PortalWindow.SuggestBox40")]
    public class SuggestBox40 : TextBox, ISuggestBox40
    {
        #region enums + fields
        /// <summary>
        /// Delay in milliseconds between a triggering key press and the start of a lookup; it is
        /// used as the timer interval.
        /// </summary>
        private const int _ThreadStartDelayMS = 100;

        /// <summary>
        /// Current lookup worker. Each timer tick replaces it, so only the newest lookup is
        /// referenced.
        /// </summary>
        private BackgroundWorker _workerThread;
        private SuggestPopup _dropDownList;
        /// <summary>
        /// Kept as object because it arrives through COM. It is read only through
        /// ContextHelpManager, which yields null when the object does not implement
        /// ILXContextHelpManager.
        /// </summary>
        private object _contextHelpManager;
        private Timer _runWorkerThreadTimer;
        /// <summary>
        /// Cached on the UI thread in OnHandleCreated, so that GetItems can pass a window handle to
        /// the web session without reading Handle from the worker thread.
        /// </summary>
        private IntPtr _handle;

        private ILXContextHelpManager ContextHelpManager => _contextHelpManager as ILXContextHelpManager;

        private readonly XmlReaderSettings _XmlReaderSettings = new XmlReaderSettings();
        /// <summary>
        /// Culture for the case-insensitive comparisons in GetItems and BuildAndShowDropDownList.
        /// </summary>
        private readonly System.Globalization.CultureInfo _cultureInfo = new System.Globalization.CultureInfo("de-DE");
        #endregion

        public SuggestBox40()
        {
            _dropDownList = new SuggestPopup(this);
            _XmlReaderSettings.IgnoreWhitespace = true;
            _XmlReaderSettings.IgnoreProcessingInstructions = true;

            _runWorkerThreadTimer = new Timer();
            _runWorkerThreadTimer.Interval = _ThreadStartDelayMS;
            _runWorkerThreadTimer.Tick += RunWorkerThreadTimer_Tick;

            // Picks a fixed font height per vertical DPI band: 96 to 119 gives 13, 120 to 143
            // gives 15, and 144 to 239 gives 16. For example, 120 DPI yields 15, while a DPI below
            // 96 or from 240 up keeps the default FontHeight.
            int dpi = HighDPIHelper.GetInstance().GetDPIY();
            int fontHeight = FontHeight;
            if (dpi >= 96 && dpi < 120)
            {
                fontHeight = 13;
            }
            else if (dpi >= 120 && dpi < 144)
            {
                fontHeight = 15;
            }
            else if (dpi >= 144 && dpi < 240)
            {
                fontHeight = 16;
            }
            BorderStyle = BorderStyle.FixedSingle;
            FontHeight = fontHeight;

            // The popup is placed at screen coordinates only when it is shown. Any change of
            // position, size, style or visibility, and disposal, therefore cancels the running
            // lookup and hides it.
            Move += SuggestBox_DropDownHiding;
            LocationChanged += SuggestBox_DropDownHiding;
            Resize += SuggestBox_DropDownHiding;
            SizeChanged += SuggestBox_DropDownHiding;
            StyleChanged += SuggestBox_DropDownHiding;
            VisibleChanged += SuggestBox_DropDownHiding;
            Disposed += SuggestBox_DropDownHiding;
            _dropDownList.VisibleChanged += _dropDownList_VisibleChanged;
        }

        #region Events
        /// <summary>
        /// While the popup is visible the box holds mouse capture, so clicks land here and are
        /// forwarded to the popup with coordinates relative to this box.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (Capture && _dropDownList.Visible)
                _dropDownList.List_MouseDown(this, e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (Capture && _dropDownList.Visible)
            {
                _dropDownList.List_MouseMove(this, e);
            }
        }

        /// <summary>
        /// Takes capture back whenever it is lost while the popup is open, which keeps the
        /// forwarding in OnMouseDown and OnMouseMove working.
        /// </summary>
        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            base.OnMouseCaptureChanged(e);
            if (_dropDownList.Visible)
                Capture = true;
        }

        /// <summary>
        /// Grabs capture as soon as the popup becomes visible, so the first click already reaches
        /// OnMouseDown.
        /// </summary>
        private void _dropDownList_VisibleChanged(object sender, EventArgs e)
        {
            if (_dropDownList.Visible)
                Capture = true;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            _handle = Handle;
        }

        /// <summary>
        /// Stopping the timer first makes each Start produce one tick. The previous worker is asked
        /// to cancel before its replacement is created, and the trimmed text is read here on the UI
        /// thread and passed as the worker argument.
        /// </summary>
        private void RunWorkerThreadTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                _runWorkerThreadTimer.Stop();

                if (_workerThread != null)
                {
                    _workerThread.CancelAsync();
                    _workerThread.Dispose();
                }

                _workerThread = new BackgroundWorker();
                _workerThread.WorkerSupportsCancellation = true;
                _workerThread.DoWork += GetItems;
                _workerThread.RunWorkerCompleted += WorkerThread_RunWorkerCompleted;
                _workerThread.RunWorkerAsync(Text.Trim());
            }
            catch (Exception exc)
            {
            }
        }

        private void SuggestBox_DropDownHiding(object sender, EventArgs e)
        {
            CancelBackgroundThread();
            _dropDownList.Hide();
        }

        /// <summary>
        /// Requests cancellation only while a worker is running. GetItems checks
        /// CancellationPending before fetching and at each XML node, so the request takes effect at
        /// the next check.
        /// </summary>
        private void CancelBackgroundThread()
        {
            if (_workerThread != null && _workerThread.IsBusy)
            {
                _workerThread.CancelAsync();
                _workerThread.Dispose();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            switch (e.KeyCode)
            {
                case Keys.Escape: // hide popup
                    if (_dropDownList.Visible)
                    {
                        e.SuppressKeyPress = true;
                        _dropDownList.Hide();
                    }
                    break;

                case Keys.Enter: // apply current item and start the search
                    // Enter is consumed even when no popup is open, so the text box never
                    // processes it itself.
                    e.SuppressKeyPress = true;
                    if(_dropDownList.Visible)
                    {
                        _dropDownList.UseCurrentItem();
                    }
                    if (!string.IsNullOrEmpty(Text) && ContextHelpManager != null)
                    { // throw the search directly at the context help manager
                        ContextHelpManager.SearchForHelp(Text);
                    }
                    break;

                case Keys.Up:
                    if (_dropDownList.Visible)
                    {
                        e.SuppressKeyPress = true;
                        _dropDownList.SelectItemAbove();
                        _dropDownList.UseCurrentItem(false);
                    }
                    break;

                case Keys.Down:
                    if (_dropDownList.Visible)
                    {
                        e.SuppressKeyPress = true;
                        _dropDownList.SelectItemBelow();
                        _dropDownList.UseCurrentItem(false);
                    }
                    break;

                case Keys.Back:  // del/back-key -> new timer start (little delay between delete and refill)
                case Keys.Delete:
                    // Deleting down to one character or fewer, ignoring leading spaces, hides the
                    // popup instead of searching. For example, "ab" starts the timer and "a" hides
                    // the popup.
                    if (Text.TrimStart().Length > 1)
                        _runWorkerThreadTimer.Start();
                    else _dropDownList.Hide();
                    break;

                default:
                    // The key code is cast to a character, so Keys.A (65) becomes 'A' and starts
                    // the timer, while Space (32) does not.
                    char c = (char) e.KeyCode;
                    if (char.IsSymbol(c) || char.IsLetterOrDigit(c))
                    {
                        _runWorkerThreadTimer.Start();
                    }
                    break;
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            if (!_dropDownList.Visible) return;
            // Hides only when the box, the popup and its list have all lost focus, so clicking
            // into the list keeps it open; a disposing box always hides it.
            if ((!Focused && !_dropDownList.Focused && !_dropDownList.list.Focused) || Disposing)
            {
                _dropDownList.Hide();
            }
        }

        /// <summary>
        /// Hides the popup when the mouse leaves the area of the box plus the popup's height below
        /// it. For a box at screen point (100, 200) sized 150 by 20 and a popup 90 high, the test
        /// rectangle is (100, 200, 150, 110).
        /// </summary>
        public void CheckPopupVisibility()
        {
            if (!_dropDownList.Visible) return;
            Point location = this.PointToScreen(new Point(0, 0));
            Rectangle myRectangle = new Rectangle(location.X, location.Y, this.Size.Width, this.Size.Height + this._dropDownList.Size.Height);
            if (!myRectangle.Contains(Control.MousePosition))
            {
                this._dropDownList.Hide();
            }
        }

        #endregion

        #region interface
        /// <summary>
        /// A null manager disposes the control rather than clearing the field.
        /// </summary>
        public void SetContextHelpManager(object manager)
        {
            try
            {
                if(manager != null)
                {
                    _contextHelpManager = manager;
                }
                else
                {
                    Dispose();
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// Cancels a running lookup, applies the highlighted suggestion if the popup is open, then
        /// searches with Text. Unlike the Enter key, this also searches when Text is empty.
        /// </summary>
        public void StartSearch()
        {
            CancelBackgroundThread();
            if(_dropDownList.Visible)
            {
                _dropDownList.UseCurrentItem();
            }
            try
            {
                if (ContextHelpManager != null)
                {
                    ContextHelpManager.SearchForHelp(Text);
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
        #endregion

        #region GetItems Background Thread
        private delegate void BuildAndShowDropDownListDelegate(RunWorkerCompletedEventArgs e);

        /// <summary>
        /// BackgroundWorker raises this through the synchronization context of the starting thread
        /// when one exists. Invoke covers calls that arrive on another thread, so
        /// BuildAndShowDropDownList always works on the UI thread.
        /// </summary>
        private void WorkerThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (Disposing)
                return;

            if (InvokeRequired)
            {
                Invoke(new BuildAndShowDropDownListDelegate(BuildAndShowDropDownList), new[] {e});
            }
            else
            {
                BuildAndShowDropDownList(e);
            }
        }

        private void BuildAndShowDropDownList(RunWorkerCompletedEventArgs e)
        {
            if (Disposing)
                return;
            
            // check for exception
            if (e.Error != null)
            {
               ShowException(e.Error);
               return;
            }

            // check if operation was canceled or no result/error was sent
            if (e.Cancelled || e.Result == null)
               return;

            // check if the search phrase is still the same as in the suggest box
            SuggestItemsEventArgs args = (SuggestItemsEventArgs)e.Result;
            // Results are dropped when the text changed while the lookup ran. The comparison
            // ignores case, so a lookup for "abc" still applies when the box reads "ABC", but not
            // when it reads "abcd".
            if (0 == string.Compare(Text.Trim(), args.SearchTerm, true, _cultureInfo))
            {
                _dropDownList.list.Items.Clear();
                _dropDownList.list.Items.AddRange(args.SuggestItems.ToArray());
                // No suggestion is highlighted until the user presses Up or Down.
                _dropDownList.list.SelectedIndex = -1;
            }
            else
            {
                return;
            }

            // check if there are items and they should be displayed
            if (_dropDownList.list.Items.Count == 0)
            {
                // An empty result, including a non-OK HTTP response, hides the popup.
                _dropDownList.Hide();
                return;
            }

            // calculate hits max width
            Graphics g = Graphics.FromHwnd(_dropDownList.Handle);
            // Measures "(hits)" for each item in this box's font and raises the list's
            // HitsMaxWidth to the widest. The loop only ever increases the value, so it also keeps
            // widths from earlier lookups.
            float width = 0;
            StringBuilder bracketHits = new StringBuilder();
            foreach (SuggestItemPair pair in _dropDownList.list.Items)
            {
                bracketHits.Length = 0;
                bracketHits.AppendFormat("({0})", pair.Hits);
                width = g.MeasureString(bracketHits.ToString(), this.Font).Width;
                if (width > _dropDownList.list.HitsMaxWidth)
                    _dropDownList.list.HitsMaxWidth = width;
            }
            // One row per item plus 10 pixels: 5 items of height 16 give 90. The width follows the
            // box.
            _dropDownList.Height = _dropDownList.list.Items.Count * _dropDownList.list.ItemHeight + 10;
            _dropDownList.Width = Width;
            
            if (!_dropDownList.Visible)
            {
                // determine and set location of dropdown list
                Point loc;
                // Placed just below the box and 2 pixels to the left. The location is set only
                // when the popup was hidden.
                loc = this.PointToScreen(new Point(0, 0));
                loc.X += -2;
                loc.Y += Height;
                _dropDownList.Location = loc;                
                _dropDownList.Show();

                // Returns focus to the box and puts the caret after the last character, so typing
                // continues once the popup appears.
                Focus();
                Select(Text.Length, 0);
            }                
        }


        /// <summary>
        /// Runs on the worker thread. A missing manager, an empty URL template or any exception
        /// leaves e.Result null, which BuildAndShowDropDownList treats as no result.
        /// </summary>
        private void GetItems(object sender, DoWorkEventArgs e)
        {
            if (Disposing)
                return;

            string searchTerm = e.Argument.ToString();

            List<SuggestItemPair> items = new List<SuggestItemPair>(10);
            BackgroundWorker bw = sender as BackgroundWorker;
            if (bw.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            try
            {
                if (ContextHelpManager == null)
                    return;
                string urlTemplate = ContextHelpManager.GetUrl(21); // URLID_SUGGEST

                if (string.IsNullOrEmpty(urlTemplate))
                {
                    return;
                }

                // The placeholder #searchterm# is replaced by the escaped term, so "a b" becomes
                // "a%20b".
                string url = urlTemplate.Replace("#searchterm#", Uri.EscapeDataString(searchTerm));

                var handle = _handle;

                if (bw.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                // The nested using blocks release the result, request, session and access object
                // in reverse order, including on the early cancellation return.
                using (var lxWebAccess = new LxWebAccess())
                {
                    using (ILxWebSession lxWebSession = lxWebAccess.CreateSession(handle, CreateSessionFlags.LXWEB_CS_DEFAULT))
                    {
                        using (ILxWebRequest request = lxWebSession.CreateWebRequest(url, "GET"))
                        {
                            using (ILxWebResult result = request.Execute())
                            {
                                // Only a 200 OK response is parsed; any other status yields an
                                // empty item list rather than an error.
                                if (result.ResultCode == HttpStatusCode.OK)
                                {
                                    using (var xmlDataStream = result.DataStream)
                                    {
                                        using (XmlReader reader = XmlReader.Create(xmlDataStream, _XmlReaderSettings))
                                        {
                                            while (reader.Read())
                                            {
                                                // Checked at every node, so a newer lookup can stop
                                                // a long parse.
                                                if (bw.CancellationPending)
                                                {
                                                    e.Cancel = true;
                                                    return;
                                                }
                                                reader.MoveToElement();
                                                // A suggest element is kept only if its hits
                                                // attribute parses as an integer.
                                                if (reader.NodeType == XmlNodeType.Element && reader.Name == "suggest")
                                                {
                                                    // check if hits is valid
                                                    string hitsString = reader.GetAttribute("hits");
                                                    int hits;
                                                    if (int.TryParse(hitsString, out hits))
                                                    {
                                                        // Keeps a term only if it starts with the search
                                                        // term, ignoring case. Only the first
                                                        // searchTerm.Length characters are compared, so
                                                        // "abcdef" matches "abc" while "xabc" does not.
                                                        string term = reader.GetAttribute("term");
                                                        // check if the term matches the given search term
                                                        if (0 == string.Compare(term, 0, searchTerm, 0, searchTerm.Length, true, _cultureInfo))
                                                        {
                                                            items.Add(new SuggestItemPair(term, hits));
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Pairs the items with the term they were fetched for, so the UI thread can
                // compare that term with the current text.
                e.Result = new SuggestItemsEventArgs(searchTerm, items);
            }
            catch (Exception exc)
            {
            }
        }
        #endregion

        /// <summary>
        /// Without a manager, every error goes to the customer dialog. With a manager, only a
        /// nonzero IsDebug shows the developer dialog; otherwise nothing is shown.
        /// </summary>
        public void ShowException(Exception ex)
        {
            if (ContextHelpManager == null)
            {
                ExceptionDialogs.ShowExceptionToCustomer(ex);
            }
            else if (ContextHelpManager.IsDebug() != 0)
            {
                ExceptionDialogs.ShowExceptionToDeveloper(ex);
            }
        }
    }
}
