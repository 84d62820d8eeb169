/*
 * Hosts the content control in a resizable window that remembers its size, position and maximized
 * state between runs through the application settings. The caller must pass the business view to
 * Init before the form is shown, because the control receives it only in its Load handler. The
 * constructor restores the stored bounds. Closing the form cleans up the control, empties the
 * print folder under the registry data directory and saves the bounds again. Help opens either
 * from the control's help button or from the form's own help request.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lannetra.Components.ElsterBsObjectLibrary;
using Lannetra.Components.ElsterControlLibrary;
using Lannetra.Components.ElsterUiLibrary.Properties;
using Lannetra.Components.ElsterUtilities;
using LxHhlp10;

namespace Lannetra.Components.ElsterUiLibrary
{
    public partial class ContentForm : Form
    {
        /// <summary>
        /// Set by Init and handed to the control only when the control's Load event fires; until
        /// then it stays null.
        /// </summary>
        private ElsterBSView _bsView;

        public ContentForm()
        {
            InitializeComponent();

            this.WindowState = FormWindowState.Normal;
            this.StartPosition = FormStartPosition.WindowsDefaultBounds;
            this.elsterCtrl.OnHelpButtonClicked += this.elsterCtrl_OnHelpButtonClicked;

            // The stored bounds are used only if they are set and overlap the working area of a
            // connected screen, so a window saved on a monitor that is now gone does not open
            // off-screen.
            if (ElsterUiLibrary.Properties.Settings.Default.WindowPosition != Rectangle.Empty
                && ContentForm.IsVisibleOnAnyScreen(ElsterUiLibrary.Properties.Settings.Default.WindowPosition))
            {
                this.StartPosition = FormStartPosition.Manual;
                this.DesktopBounds = ElsterUiLibrary.Properties.Settings.Default.WindowPosition;
                // The state is applied after the bounds, so a window restored as maximized returns
                // to the stored normal bounds when the user restores it.
                this.WindowState = ElsterUiLibrary.Properties.Settings.Default.WindowState;
            }
            else
            {
                this.StartPosition = FormStartPosition.WindowsDefaultLocation;
                // Falls back to the system's default location but keeps the stored size if one is set.
                if (!ElsterUiLibrary.Properties.Settings.Default.WindowPosition.Size.IsEmpty)
                {
                    this.Size = ElsterUiLibrary.Properties.Settings.Default.WindowPosition.Size;
                }
            }
        }

        private void elsterCtrl_OnHelpButtonClicked(object sender, EventArgs e)
        {
            this.CallHelp();
        }

        private static bool IsVisibleOnAnyScreen(Rectangle rect)
        {
            // Example: a rectangle at x = 3000 on a single screen 1920 pixels wide meets no
            // working area, so the method returns false.
            return Screen.AllScreens.Any(screen => screen.WorkingArea.IntersectsWith(rect));
        }


        private void ElsterCtrlLoad(object sender, EventArgs e)
        {
            this.elsterCtrl.Init(this._bsView);
            this.elsterCtrl.HideListView();

        }

        public void Init(ElsterBSView businessView)
        {
            this._bsView = businessView;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ContentFormFormClosed(object sender, FormClosedEventArgs e)
        {
            this.elsterCtrl.Cleanup();

            // Each delete that fails is ignored, so one locked file stops neither the removal of
            // the remaining files nor the saving of the window settings below.
            string dataPath =
                RegUtil.GetRegString(
                    "HKEY_LOCAL_MACHINE\\SOFTWARE\\Tallatix\\Elektronische Steueranmeldung\\Verzeichnisse\\Daten");
            dataPath = Path.Combine(dataPath, "ElsterPrint");
            if (Directory.Exists(dataPath))
            {
                foreach (string file in Directory.GetFiles(dataPath))
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch
                    {
                    }
                }
            }

            // Any state other than Maximized, including Minimized, is stored as Normal, so the
            // window never reopens minimized.
            switch (this.WindowState)
            {
                case FormWindowState.Maximized:
                    ElsterUiLibrary.Properties.Settings.Default.WindowState = FormWindowState.Maximized;
                    break;
                default:
                    ElsterUiLibrary.Properties.Settings.Default.WindowState = FormWindowState.Normal;
                    break;
            }
            // The window is switched back to Normal before DesktopBounds is read, so a maximized
            // window stores its normal bounds instead of the whole screen; hiding it first keeps
            // that switch from being drawn.
            Visible = false;
            this.WindowState = FormWindowState.Normal;
            ElsterUiLibrary.Properties.Settings.Default.WindowPosition = this.DesktopBounds;
            ElsterUiLibrary.Properties.Settings.Default.Save();
        }

        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            this.CallHelp();
            // Marking the event as handled keeps the help request from being passed on to parent
            // controls.
            if (hevent != null)
            {
                hevent.Handled = true;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void CallHelp()
        {
            // Only the help object's creation and call are guarded, so a failure there becomes a
            // warning box and does not propagate to the caller.
            string helpFilePath =
                RegUtil.GetRegString(
                    "HKEY_LOCAL_MACHINE\\SOFTWARE\\Tallatix\\Elektronische Steueranmeldung\\Verzeichnisse\\Hilfe");
            helpFilePath = Path.Combine(helpFilePath, "LxElsterZentrale.chm");
            try
            {
                var help = new LXHelpClass();
                help.CallHelp(Handle.ToInt32(), helpFilePath, 15, 131177);
            }
            catch (Exception helpEx)
            {
                MessageBox.Show(@"Hilfe kann nicht angezeigt werden: " + helpEx.Message, @"Tallatix ELSTER Vorschau",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
