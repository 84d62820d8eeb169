/*
 * Shows a fixed-size modal dialog that asks for the password of a certificate and offers to save
 * it. The public properties are bound to the controls, so the caller sets them to prefill the
 * dialog and reads them back afterwards. The caller may also set two callbacks. On OK the dialog
 * first checks that the certificate exists and then checks the entered password, closing with
 * Cancel or OK or staying open with a red hint. A bitmap from the assembly's resources is painted
 * onto the form.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Lannetra.Components.Elster.TransmissionInterfaces.Exceptions;
using Lannetra.Components.ElsterUiLibrary.Properties;

namespace Lannetra.Components.ElsterUiLibrary
{
    /// <summary>
    /// Userinterface for Certificate selection in the Elster-NFD specifications.
    /// </summary>
    public partial class PinDialog : Form
    {
        /// <summary>
        /// Either callback may be left null, and its check is then skipped; with both null, OK
        /// always closes the dialog with DialogResult.OK.
        /// </summary>
        public Func<string, bool> IsPinValid;
        public Func<bool> CertificateExists;

        private Bitmap _myBitmap;
        /// <summary>
        /// OnPaint runs on every repaint, so this flag keeps a failing bitmap load from opening a
        /// new message box each time.
        /// </summary>
        private bool _exceptionDisplayed;

        public string Pin { get; set; }
        public string CertificateName { get; set; }
        public string CertificateType { get; set; }
        public bool SavePin { get; set; }

        public PinDialog()
        {
            this.InitializeComponent();
            InitializeDataBindings();
            this.Load += this.PinFormLoad;
            this.btnOk.Click += this.ButtonOkClick;
        }

        private void InitializeDataBindings()
        {
            // Binding to the form's own properties makes the checkbox, password box and labels
            // show the values set before ShowDialog, and edits in the checkbox and text box flow
            // back into SavePin and Pin.
            this.chkBx.DataBindings.Add("Checked", this, "SavePin");
            this.txtCertificate.DataBindings.Add("Text", this, "CertificateName");
            this.txtPin.DataBindings.Add("Text", this, "Pin");
            this.lblCertificateType.DataBindings.Add("Text", this, "CertificateType");
        }

        private void PinFormLoad(object sender, EventArgs e)
        {
            // The handler is attached only in Load, after the bindings have pushed the initial
            // SavePin value, so a preset true does not raise the warning.
            chkBx.CheckStateChanged += this.ChkBxCheckedChanged;
            this.CenterToParent();
        }


        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Expression is always true")]
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            try
            {
                // The bitmap is read from the embedded resource on the first paint only and reused
                // afterwards; Dispose releases it.
                if (_myBitmap == null)
                {
                    Assembly myAssembly = this.GetType().Assembly;
                    Stream pngStream = myAssembly.GetManifestResourceStream(
                        "Lannetra.Components.ElsterUiLibrary.Resources.login.bmp");
                    if (pngStream != null)
                    {
                        _myBitmap = new Bitmap(pngStream);
                        pngStream.Close();
                        if (_myBitmap != null)
                        {
                            // On Windows 7 or later, every pixel of the given color is made
                            // transparent.
                            if (IsWin7OrHigher)
                            {
                                Color noColor = ColorTranslator.FromHtml("#F0F0F0");
                                _myBitmap.MakeTransparent(noColor);
                            }
                        }
                    }
                }
                if (_myBitmap != null)
                {
                    // The bitmap is drawn at its native size at the fixed client position (50,
                    // 70).
                    e.Graphics.DrawImage(_myBitmap, 50, 70, _myBitmap.Width, _myBitmap.Height);
                }
            }
            catch (Exception ex)
            {
                if (!_exceptionDisplayed)
                {
                    MessageBox.Show(ex.Message, this.Text);
                    _exceptionDisplayed = true;
                }
            }
        }

        private static bool IsWin7OrHigher
        {
            get
            {
                // Version comparison example: version 6.0 gives false, while 6.1 or any higher
                // version gives true.
                var minimumOSVersion = new Version(6, 1); // win7 is 6.1 and above
                return Environment.OSVersion.Platform == PlatformID.Win32NT &&
                       Environment.OSVersion.Version >= minimumOSVersion;
            }
        }

        private void ButtonOkClick(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // The certificate is checked before the password; when it is missing, setting
                // DialogResult to Cancel closes the modal dialog.
                if (this.CertificateExists != null && !this.CertificateExists())
                {
                    // Zertifikat ungültig, kann nicht fortgesetzt werden!
                    ElsterTaskDialogs.ShowElsterTaskDialogDeprecated(null,
                        Resources.ElsterConfiguration,
                        Resources.NoCertificateAccessMainInstruction,
                        Resources.NoCertificateAccess1,
                        Resources.NoCertificateAccess2,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                    this.DialogResult = DialogResult.Cancel;
                }
                else if (this.IsPinValid != null && !this.IsPinValid(this.Pin))
                {
                    // Zertifikat Zugriff erfolgreich, aber PIN ungültig
                    lblInvalidPin.Visible = true;
                    // The dialog stays open, and the password is selected so that retyping
                    // replaces it.
                    this.txtPin.SelectAll();
                    this.txtPin.Focus();
                }
                else
                {
                    // Zertifikat und PIN Zugriff erfolgreich
                    lblInvalidPin.Visible = false;
                    // Setting DialogResult closes the modal dialog; the caller then reads Pin and
                    // SavePin.
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch(CertificateNotValidException)
            {
                // A CertificateNotValidException from either callback reuses the red hint label
                // with its own text and leaves the dialog open.
                ShowMessageInGivenControl(lblInvalidPin, "Das Zertifikat ist ungültig!");
                this.txtPin.SelectAll();
                this.txtPin.Focus();
            }

            Cursor.Current = Cursors.Default;
        }

        private static void ShowMessageInGivenControl(Control control, string message)
        {
            control.Text = message;
            control.Visible = true;
        }

        private void ChkBxCheckedChanged(object sender, EventArgs e)
        {
            // The warning appears only when the box is switched on, not when it is cleared.
            if (this.chkBx.Checked)
            {
                MessageBox.Show(Resources.Sicherheitsrisisko,
                                Resources.ElsterConfiguration,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
