/*
 * Wraps an ElsterControl list in a user control. Initialize gives it a shared controller and data
 * server, data sets are forwarded to the list, and the control registers itself with the context
 * help manager. The number of stored tax cases is read in Initialize and checked again when the
 * handle is destroyed.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Lannetra.Components.Elster.DataProvider;
using Lannetra.Components.Elster.DataServer;
using LxContextHelpManagerLib;

namespace Valvavel.Components.ElsterControl20
{
    public class HistoryControl : UserControl
    {
        protected IDataServer DataServer;
        protected ElsterControl _elsterListControl;
        /// <summary>
        /// Filled by Initialize from GetTaxDataCount; it stays 0 if Initialize never ran.
        /// </summary>
        private long nrOfTaxCaseRecords;
        private IContainer components;

        /// <summary>
        /// Static, so all instances share the value from the most recent registration with a
        /// non-zero handle.
        /// </summary>
        public static string HtmlPath { protected get; set; }
        
        public void Initialize(ElsterController controller, IDataServer dataServer, string dataPath, string appId)
        {
            DataServer = dataServer;
            DataServer.GetTaxDataCount(out nrOfTaxCaseRecords);
            _elsterListControl.DataPath = dataPath;
            _elsterListControl.AppId = appId;
            _elsterListControl.Initialize(controller, dataServer);
        }

        /// <summary>
        /// Virtual so that a derived control can register under its own dialog id.
        /// </summary>
        protected virtual string ContextHelpRegistrationString
        {
            get
            {
                return "Valvavel.Components.ElsterControl20.HistoryControl";
            }
        }

        public void UpdateDataSet(ElsterDataSet dataSet)
        {
            _elsterListControl.UpdateDataSet(dataSet);
        }

        public HistoryControl()
        {
            InitializeComponent();
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            _elsterListControl.UserSettingsKey = "History";
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            // The year combo box is reset only when more than 3800 tax cases were counted in
            // Initialize.
            if (nrOfTaxCaseRecords > 3800) _elsterListControl.ResetYearComboBox();
            base.OnHandleDestroyed(e);
        }

        public void RegisterControl()
        {
            RegisterControl(this, ContextHelpRegistrationString);
        }

        /// <summary>
        /// Reading Handle creates the window handle if it does not exist yet. HtmlPath is updated
        /// and the dialog registered only for a non-zero handle, and the finally block releases the
        /// COM object even if registration throws.
        /// </summary>
        private static void RegisterControl(IWin32Window control, string dialogId)
        {
            if (control == null)
            {
                return;
            }
            
            ILXContextHelpManager contextHelpManager = null;

            try
            {
                contextHelpManager = new LXContextHelpManagerClass();
                var handle = control.Handle.ToInt32();
                if (handle != 0)
                {
                    HtmlPath = contextHelpManager.HtmlPath;
                    contextHelpManager.RegisterDialog(handle, dialogId);
                }
            }
            finally
            {
                if (contextHelpManager != null)
                {
                    if (Marshal.IsComObject(contextHelpManager)) Marshal.ReleaseComObject(contextHelpManager);
                }
            }
        }

        public ElsterControl EcObject
        {
            get
            {
                return _elsterListControl;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ElsterControl receives true when this instance is an AusgangskorbControl, so the same
        /// base layout serves both kinds of list.
        /// </summary>
        private void InitializeComponent()
        {
            _elsterListControl = new ElsterControl(this is AusgangskorbControl);
            SuspendLayout();
            // 
            // _elsterListControl
            // 
            _elsterListControl.Dock = DockStyle.Fill;
            _elsterListControl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            _elsterListControl.Location = new System.Drawing.Point(0, 0);
            _elsterListControl.Name = "_elsterListControl";
            _elsterListControl.Size = new System.Drawing.Size(661, 398);
            _elsterListControl.TabIndex = 5;
            // 
            // HistoryControl
            // 
            Controls.Add(_elsterListControl);
            Name = "HistoryControl";
            Size = new System.Drawing.Size(661, 398);
            ResumeLayout(false);
        }
    }
}
