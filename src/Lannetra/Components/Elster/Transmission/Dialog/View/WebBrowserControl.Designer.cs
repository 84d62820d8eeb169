using System.ComponentModel;
using System.Windows.Forms;

namespace Lannetra.Components.Elster.Transmission.Dialog.View
{
    partial class WebBrowserControl
    {
        private IContainer components = null;
        private System.Windows.Forms.WebBrowser _webBrowser;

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
            this._webBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // _webBrowser
            // 
            this._webBrowser.AllowWebBrowserDrop = false;
            this._webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this._webBrowser.IsWebBrowserContextMenuEnabled = false;
            this._webBrowser.Location = new System.Drawing.Point(0, 0);
            this._webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this._webBrowser.Name = "webBrowser";
            this._webBrowser.Size = new System.Drawing.Size(886, 476);
            this._webBrowser.TabIndex = 0;

            // 
            // WebBrowserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._webBrowser);
            this.Name = "WebBrowserControl";
            this.Size = new System.Drawing.Size(886, 476);
            this.ResumeLayout(false);
        }
    }
}
