/*
 * Hosts a TransmissionControl in a window with a count label and a close button, and draws a grey
 * border around the control. Callers bracket a running transmission with TransmissionIsStarting
 * and TransmissionIsFinished, which disable the button and block closing the window in between.
 */
namespace Lannetra.Components.Elster.Transmission.Dialog.View
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    public class TransmissionDialog : Form
    {
        private System.ComponentModel.IContainer components;
        private TransmissionControl transmissionControl;
        private Label separator;
        private Button btnClose;
        private Label lblNumTransmissions;

        public TransmissionDialog()
        {
            this.InitializeComponent();
        }

        public void SetNumberOfTransmissions(int numberOfTransmissions)
        {
            // Exactly one selects the singular noun; every other count, zero included, uses the
            // plural.
            this.lblNumTransmissions.Text = string.Format(CultureInfo.InvariantCulture, "Sie haben {0} {1} zum Versenden ausgewählt:", numberOfTransmissions, numberOfTransmissions == 1 ? "Vorgang" : "Vorgänge");
        }

        /// <summary>
        /// Hides Form.Close, so it applies only through a TransmissionDialog reference; it sets the
        /// result to Cancel, whereas the close button yields OK.
        /// </summary>
        public new void Close()
        {
            this.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        public void TransmissionIsStarting()
        {
            this.UseWaitCursor = true;
            this.btnClose.Enabled = false;
            // Each call adds another cancelling handler and TransmissionIsFinished removes only
            // one, so the calls must be paired or closing stays blocked.
            this.Closing += DeactivateClosing;
        }

        public void TransmissionIsFinished()
        {
            this.UseWaitCursor = false;
            this.btnClose.Enabled = true;
            this.Closing -= DeactivateClosing;
        }

        public TransmissionControl TransmissionControl
        {
            get { return this.transmissionControl; }
        }

        private static void DeactivateClosing(object sender, System.ComponentModel.CancelEventArgs cancelEventArgs)
        {
            cancelEventArgs.Cancel = true;
        }

        private void TransmissionControlOnResize(object sender, EventArgs eventArgs)
        {
            // Repaints the form so the border drawn in OnPaint follows the control's new size.
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            var controlLocation = this.transmissionControl.Location;
            var borderRectangle = this.transmissionControl.ClientRectangle;
            // The client rectangle starts at 0,0, so offsetting it by the location minus one and
            // growing it by two puts the border one pixel outside the control: at 17,35 with size
            // 753 by 453 it becomes 16,34 with size 755 by 455.
            borderRectangle.X += controlLocation.X - 1;
            borderRectangle.Y += controlLocation.Y - 1;
            borderRectangle.Width += 2;
            borderRectangle.Height += 2;
            var color = Color.FromArgb(194, 194, 194);
            ControlPaint.DrawBorder(
                e.Graphics, borderRectangle,
                color, 1, ButtonBorderStyle.Solid,
                color, 1, ButtonBorderStyle.Solid,
                color, 1, ButtonBorderStyle.Solid,
                color, 1, ButtonBorderStyle.Solid
            );
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.separator = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblNumTransmissions = new System.Windows.Forms.Label();
            this.transmissionControl = new TransmissionControl();
            this.SuspendLayout();

            this.separator.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.separator.BorderStyle = BorderStyle.Fixed3D;
            this.separator.Location = new System.Drawing.Point(0, 506);
            this.separator.Name = "separator";
            this.separator.Size = new System.Drawing.Size(785, 2);
            this.separator.TabIndex = 1;

            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClose.DialogResult = DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(697, 526);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Schließen";
            this.btnClose.UseVisualStyleBackColor = true;

            this.lblNumTransmissions.AutoSize = true;
            this.lblNumTransmissions.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F,
                System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblNumTransmissions.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))),
                ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblNumTransmissions.Location = new System.Drawing.Point(13, 13);
            this.lblNumTransmissions.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblNumTransmissions.Name = "lblNumTransmissions";
            this.lblNumTransmissions.Size = new System.Drawing.Size(76, 13);
            this.lblNumTransmissions.TabIndex = 3;
            this.lblNumTransmissions.Text = "Sie haben.......";

            this.transmissionControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.transmissionControl.Location = new System.Drawing.Point(17, 35);
            this.transmissionControl.Margin = new System.Windows.Forms.Padding(4);
            this.transmissionControl.Name = "transmissionControl";
            this.transmissionControl.Size = new System.Drawing.Size(753, 453);
            this.transmissionControl.TabIndex = 0;
            this.transmissionControl.Resize += this.TransmissionControlOnResize;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.lblNumTransmissions);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.separator);
            this.Controls.Add(this.transmissionControl);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(800, 600);
            this.Name = "TransmissionDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ELSTER Übertragungsdialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
