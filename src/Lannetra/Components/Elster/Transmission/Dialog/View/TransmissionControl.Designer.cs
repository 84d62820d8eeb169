using System.ComponentModel;
using System.Windows.Forms;

namespace Lannetra.Components.Elster.Transmission.Dialog.View
{
    partial class TransmissionControl
    {
        private IContainer components = null;
        private WebBrowserControl _webBrowserControl;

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
            this._webBrowserControl = new WebBrowserControl();
            this.SuspendLayout();
            // 
            // _webBrowserControl
            // 
            this._webBrowserControl.Dock = DockStyle.Fill;
            this._webBrowserControl.Location = new System.Drawing.Point(0, 0);
            this._webBrowserControl.Margin = new Padding(2, 2, 2, 2);
            this._webBrowserControl.Name = "webBrowserControl";
            this._webBrowserControl.Size = new System.Drawing.Size(640, 480);
            this._webBrowserControl.TabIndex = 0;
            // 
            // TransmissionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._webBrowserControl);
            this.Name = "TransmissionControl";
            this.Size = new System.Drawing.Size(640, 480);
            this.ResumeLayout(false);
        }
    }
}
