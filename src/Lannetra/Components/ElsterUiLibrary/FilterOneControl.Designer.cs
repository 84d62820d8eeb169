namespace Lannetra.Components.ElsterUiLibrary
{
    partial class FilterOneControl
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
            this.lbl = new System.Windows.Forms.Label();
            this.comboBox = new Janus.Windows.EditControls.UIComboBox();
            this.SuspendLayout();
            // 
            // lbl
            // 
            this.lbl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl.Location = new System.Drawing.Point(3, 0);
            this.lbl.Name = "label";
            this.lbl.Size = new System.Drawing.Size(130, 16);
            this.lbl.TabIndex = 1;
            // 
            // comboBox
            // 
            this.comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.comboBox.Location = new System.Drawing.Point(6, 22);
            this.comboBox.Name = "comboBox";
            this.comboBox.Size = new System.Drawing.Size(134, 20);
            this.comboBox.TabIndex = 4;
            // 
            // FilterOneControl
            // 
            this.Controls.Add(this.comboBox);
            this.Controls.Add(this.lbl);
            this.Name = "FilterOneControl";
            this.Size = new System.Drawing.Size(143, 45);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lbl;
        private Janus.Windows.EditControls.UIComboBox comboBox;
    }
}
