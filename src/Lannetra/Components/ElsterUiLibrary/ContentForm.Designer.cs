namespace Lannetra.Components.ElsterUiLibrary
{
    partial class ContentForm
    {
        private System.ComponentModel.IContainer components = null;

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
            this.elsterCtrl = new Lannetra.Components.ElsterControlLibrary.ElsterContentControl();
            this.SuspendLayout();
            // 
            // elsterCtrl
            // 
            this.elsterCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elsterCtrl.Location = new System.Drawing.Point(0, 0);
            this.elsterCtrl.Name = "elsterCtrl";
            this.elsterCtrl.Size = new System.Drawing.Size(935, 525);
            this.elsterCtrl.TabIndex = 0;
            this.elsterCtrl.Load += new System.EventHandler(this.ElsterCtrlLoad);
            // 
            // ContentForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(935, 525);
            this.Controls.Add(this.elsterCtrl);
            this.MinimizeBox = false;
            this.Name = "ContentForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Tallatix ELSTER Steuerdatenübertragung";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ContentFormFormClosed);
            this.ResumeLayout(false);
        }

        private Lannetra.Components.ElsterControlLibrary.ElsterContentControl elsterCtrl;
    }
}
