/*
 * Shows a modal dialog with text sent by the tax administration in a read-only rich text box, with
 * a fixed notice about external links underneath. The only way to open it is the static Show,
 * which creates a new instance, sets the content and blocks until the user closes it. Links
 * clicked in either text box are opened with Process.Start, and a failure there is only logged as
 * a warning. OnPaint draws a one-pixel grey frame around the content panel and rewrites the bottom
 * notice text.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using VALVAVEL.Core.Diagnostics.LoggingV4;

namespace Lannetra.Components.Elster.Transmission.Dialog.View
{
    public class ElsterInfoDialog : Form
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        private IContainer components;
        private Label lblHead;
        private RichTextBox lblBottom;
        private Button btnClose;
        private Panel border;
        private RichTextBox textBoxContent;

        /// <summary>
        /// Private so that instances come only from Show; the link handlers are attached after
        /// InitializeComponent has created the text boxes.
        /// </summary>
        private ElsterInfoDialog()
        {
            InitializeComponent();
            textBoxContent.LinkClicked += (sender, e) =>
                                          {
                                              try
                                              {
                                                  Process.Start(e.LinkText);
                                              }
                                              catch (Exception ex)
                                              {
                                                  Log.Warn(ex, "Fehler in ElsterInfoDialog::ElsterInfoDialog");
                                              }
                                          };
            lblBottom.LinkClicked += (sender, e) =>
                                     {
                                         try
                                         {
                                             Process.Start(e.LinkText);
                                         }
                                         catch (Exception ex)
                                         {
                                             Log.Warn(ex, "Fehler in ElsterInfoDialog::ElsterInfoDialog");
                                         }
                                     };
        }

        /// <summary>
        /// ShowDialog blocks the caller until the dialog closes; the close button's DialogResult.OK
        /// ends it.
        /// </summary>
        public static void Show(string content)
        {
            new ElsterInfoDialog
            {
                textBoxContent =
                {
                    Text = content
                },
                StartPosition = FormStartPosition.CenterParent
            }.ShowDialog();
        }

        /// <summary>
        /// The frame sits one pixel outside the panel: the panel's client rectangle is moved to the
        /// panel's location less one and grown by two. With the layout values, location (15,35) and
        /// size 597x305 give a rectangle at (14,34) sized 599x307.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Point location = border.Location;
            Rectangle borderRectangle = border.ClientRectangle;
            borderRectangle.X += location.X - 1;
            borderRectangle.Y += location.Y - 1;
            borderRectangle.Width += 2;
            borderRectangle.Height += 2;
            Color borderColor = Color.FromArgb(194, 194, 194);

            ControlPaint.DrawBorder(e.Graphics,
                                    borderRectangle,
                                    borderColor,
                                    1,
                                    ButtonBorderStyle.Solid,
                                    borderColor,
                                    1,
                                    ButtonBorderStyle.Solid,
                                    borderColor,
                                    1,
                                    ButtonBorderStyle.Solid,
                                    borderColor,
                                    1,
                                    ButtonBorderStyle.Solid);

            // Reassigned on every paint, replacing the text loaded from resources in
            // InitializeComponent.
            var infoText =
                $"Die von der Finanzverwaltung übermittelten Informationen enthalten Hyperlinks zu anderen Websites, die nicht von der Lannetra Gruppe betrieben werden." +
                $"Wir überwachen diese Websites nicht und sind weder für deren Inhalt noch deren Umgang mit persönlichen Daten verantwortlich." +
                $"\n\n" +
                $"Informationen zur Zertifikatserneuerung/ -verlängerung:\nhttps://support.example/faq/faq-beitrag/000002203/";
            lblBottom.Text = infoText;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ElsterInfoDialog));
            this.lblHead = new Label();
            this.lblBottom = new RichTextBox();
            this.btnClose = new Button();
            this.border = new Panel();
            this.textBoxContent = new RichTextBox();
            this.border.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblHead
            // 
            this.lblHead.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.lblHead.AutoSize = true;
            this.lblHead.Font = new Font("Segoe UI", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblHead.ForeColor = Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblHead.Location = new Point(12, 9);
            this.lblHead.Name = "lblHead";
            this.lblHead.Size = new Size(320, 13);
            this.lblHead.TabIndex = 0;
            this.lblHead.Text = "Die Finanzverwaltung sendet Ihnen folgende Informationen:";
            // 
            // lblBottom
            // 
            this.lblBottom.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.lblBottom.Cursor = Cursors.IBeam;
            this.lblBottom.Font = new Font("Segoe UI", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblBottom.ForeColor = Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblBottom.Location = new Point(7, 360);
            this.lblBottom.Name = "lblBottom";
            this.lblBottom.ReadOnly = true;
            this.lblBottom.Size = new Size(600, 89);
            this.lblBottom.TabIndex = 3;
            this.lblBottom.Text = resources.GetString("lblBottom.Text");
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnClose.DialogResult = DialogResult.OK;
            this.btnClose.Location = new Point(537, 452);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "&Schließen";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // border
            // 
            this.border.BackColor = Color.White;
            this.border.Controls.Add(this.textBoxContent);
            this.border.Location = new Point(15, 35);
            this.border.Name = "border";
            this.border.Padding = new Padding(5);
            this.border.Size = new Size(597, 305);
            this.border.TabIndex = 5;
            // 
            // textBoxContent
            // 
            this.textBoxContent.BackColor = Color.White;
            this.textBoxContent.BorderStyle = BorderStyle.None;
            this.textBoxContent.Dock = DockStyle.Fill;
            this.textBoxContent.Font = new Font("Segoe UI", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.textBoxContent.ForeColor = Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.textBoxContent.Location = new Point(5, 5);
            this.textBoxContent.Margin = new Padding(20);
            this.textBoxContent.Name = "textBoxContent";
            this.textBoxContent.ReadOnly = true;
            this.textBoxContent.Size = new Size(587, 295);
            this.textBoxContent.TabIndex = 2;
            this.textBoxContent.Text = "";
            // 
            // ElsterInfoDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(624, 487);
            this.Controls.Add(this.border);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblBottom);
            this.Controls.Add(this.lblHead);
            this.Font = new Font("Segoe UI", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.MinimumSize = new Size(640, 480);
            this.Name = "ElsterInfoDialog";
            this.ShowIcon = false;
            this.Text = "ELSTER Übertragungsdialog";
            this.border.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
