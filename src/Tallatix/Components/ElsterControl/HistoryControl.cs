/*
 * Base user control for the tax list views: it hosts the list control from its designer part,
 * passes data and services to it, and connects the control to the COM context help manager.
 * Initialize must run before any method that uses DataServer or Tabcontainer. The static HtmlPath,
 * which the outbox subclass relies on, is set only after a help method has registered a control.
 * Registration happens lazily on the first help call per instance, and each help call creates its
 * own COM manager and releases it before returning.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Valvavel.Components.ElsterControl20;
using Lannetra.Components.ElsterUtilities;
using ILXContextHelpManager = LxContextHelpManagerLib.ILXContextHelpManager;
using Lannetra.Components.Elster.DataServer;

namespace Tallatix.Components.ElsterControl
{
    public partial class HistoryControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Pfad zur Hilfesteuerdatei der ContextHelpManagerLib für die Integration von HTML-Hilfen.
        /// </summary>
        protected static string HtmlPath;

        // Der TabContainer.
        protected ElsterTabContainer Tabcontainer;

        protected IDataServer DataServer;

        /// <summary>
        /// Stores the data server first, then initializes the list control and stores the tab
        /// container.
        /// </summary>
        public void Initialize(ElsterTabContainer tabContainer, ElsterController controller, IDataServer dataServer)
        {
            DataServer = dataServer;
            _elsterListControl.Initialize(tabContainer, controller, dataServer);
            Tabcontainer = tabContainer;
        }

        /// <summary>
        /// Identifier under which the control is registered and looked up in the help system;
        /// subclasses override it.
        /// </summary>
        protected virtual string ContextHelpRegistrationString
        {
            get { return "Tallatix.Components.ElsterControl.HistoryControl"; }
        }

        public void UpdateData(ElsterDataSet dataSet)
        {
            _elsterListControl.UpdateDataSet(dataSet);
        }

        public HistoryControl()
        {
            InitializeComponent();
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            _elsterListControl.UserSettingsKey = "History";
        }

        /// <summary>
        /// Set after the first registration attempt, so later help calls skip registration.
        /// </summary>
        bool _registered;

        /// <summary>
        /// Zeigt die Engelhilfe an
        /// </summary>
        public void ShowEngel()
        {
            if (!_registered)
            {
                RegisterControl(this, ContextHelpRegistrationString);
                _registered = true;
            }

            ShowEngel(this, ContextHelpRegistrationString);
        }

        /// <summary>
        /// Zeigt das Hilfe- und Newsfenster an
        /// </summary>
        public void ShowHelpAndNews()
        {
            if (!_registered)
            {
                RegisterControl(this, ContextHelpRegistrationString);
                _registered = true;
            }

            ShowHelpAndNews(this, ContextHelpRegistrationString);
        }

        public void ResetYearFilter()
        {
            _elsterListControl.ResetYearComboBox();
        }

        /// <summary>
        /// Registers the window handle under dialogId and stores the manager's HTML help path in
        /// the static HtmlPath, which all instances share; a null control or zero handle leaves
        /// both unchanged.
        /// </summary>
        private static void RegisterControl(IWin32Window control, string dialogId)
        {
            if (control == null)
            {
                return;
            }

            ILXContextHelpManager lxContextHelpManager = null;

            try
            {
                lxContextHelpManager = new LxContextHelpManagerLib.LXContextHelpManagerClass();

                var handle = control.Handle.ToInt32();

                if (handle == 0)
                {
                    return;
                }

                //Interne Kennung (Pfad) der Html-Hilfe ermitteln
                HtmlPath = lxContextHelpManager.HtmlPath;
                //RegisterDialog
                lxContextHelpManager.RegisterDialog(handle, dialogId);
            }
            finally
            {
                // Releases the COM object on every exit path, including the early returns above.
                if (lxContextHelpManager != null)
                {
                    if (Marshal.IsComObject(lxContextHelpManager)) Marshal.ReleaseComObject(lxContextHelpManager);
                }
            }
        }

        /// <summary>
        /// Shows the help window only when the help item for dialogId reports an active Engel; with
        /// no item nothing is shown.
        /// </summary>
        private static void ShowEngel(IWin32Window control, string dialogId)
        {
            if (control == null)
            {
                return;
            }

            ILXContextHelpManager lxContextHelpManager = null;
            try
            {
                lxContextHelpManager = new LxContextHelpManagerLib.LXContextHelpManagerClass();

                var handle = control.Handle.ToInt32();

                if (handle == 0)
                {
                    return;
                }

                var info = ContextHelpItemHelper.Create(lxContextHelpManager, dialogId);
                if (info == null)
                {
                    return;
                }
                //Prüfung, ob Engel aktiv ist
                if (info.IsActiveEngel)
                {
                    //Engelanzeige
                    lxContextHelpManager.ShowHelpAndNews(handle, dialogId);
                }
            }
            finally
            {
                if (lxContextHelpManager != null)
                {
                    if (Marshal.IsComObject(lxContextHelpManager)) Marshal.ReleaseComObject(lxContextHelpManager);
                }
            }
        }

        /// <summary>
        /// Shows the help window first. Then, if the item is a help item and the manager reports
        /// blocking help active, it closes this control through the tab container, which requires
        /// Initialize to have run.
        /// </summary>
        private void ShowHelpAndNews(IWin32Window control, string dialogId)
        {
            if (control == null)
            {
                return;
            }

            ILXContextHelpManager lxContextHelpManager = null;

            try
            {
                lxContextHelpManager = new LxContextHelpManagerLib.LXContextHelpManagerClass();

                var handle = control.Handle.ToInt32();

                if (handle == 0)
                {
                    return;
                }

                lxContextHelpManager.ShowHelpAndNews(handle, dialogId);

                var info = ContextHelpItemHelper.Create(lxContextHelpManager, dialogId);
                if (info == null)
                {
                    return;
                }
                //Prüfung, ob Hilfsnews aktiv ist
                if (info.IsHelpItem && Convert.ToBoolean(lxContextHelpManager.IsBlockingHelpAndNewsActive(handle, dialogId)))
                {
                    Tabcontainer.CloseControl();
                }
            }
            finally
            {
                if (lxContextHelpManager != null)
                {
                    if (Marshal.IsComObject(lxContextHelpManager)) Marshal.ReleaseComObject(lxContextHelpManager);
                }
            }
        }
    }
}
