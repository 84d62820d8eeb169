namespace Lannetra.Components.ElsterUiLibrary
{
    partial class PinDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                if (_myBitmap != null)
                {
                    _myBitmap.Dispose();
                }
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblEnterPin = new System.Windows.Forms.Label();
            this.lblPin = new System.Windows.Forms.Label();
            this.txtPin = new System.Windows.Forms.TextBox();
            this.chkBx = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblCertificate = new System.Windows.Forms.Label();
            this.lblSeparator = new System.Windows.Forms.Label();
            this.txtCertificate = new System.Windows.Forms.Label();
            this.lblCertificateType = new System.Windows.Forms.Label();
            this.lblInvalidPin = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblEnterPin
            // 
            this.lblEnterPin.AutoSize = true;
            this.lblEnterPin.Location = new System.Drawing.Point(104, 106);
            this.lblEnterPin.Name = "lblEnterPin";
            this.lblEnterPin.Size = new System.Drawing.Size(346, 17);
            this.lblEnterPin.TabIndex = 0;
            this.lblEnterPin.Text = "Geben Sie bitte das Passwort für dieses Zertifikat ein:";
            // 
            // lblPin
            // 
            this.lblPin.AutoSize = true;
            this.lblPin.Location = new System.Drawing.Point(101, 139);
            this.lblPin.Name = "lblPin";
            this.lblPin.Size = new System.Drawing.Size(65, 17);
            this.lblPin.TabIndex = 1;
            this.lblPin.Text = "&Passwort";
            // 
            // txtPin
            // 
            this.txtPin.Location = new System.Drawing.Point(166, 136);
            this.txtPin.Name = "txtPin";
            this.txtPin.Size = new System.Drawing.Size(216, 22);
            this.txtPin.TabIndex = 2;
            this.txtPin.UseSystemPasswordChar = true;
            // 
            // chkBx
            // 
            this.chkBx.AutoSize = true;
            this.chkBx.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkBx.Location = new System.Drawing.Point(8, 181);
            this.chkBx.Name = "chkBx";
            this.chkBx.Size = new System.Drawing.Size(459, 21);
            this.chkBx.TabIndex = 3;
            this.chkBx.Text = "Passwort &speichern und automatisch für dieses Zertifikat verwenden";
            this.chkBx.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(353, 218);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(89, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblCertificate
            // 
            this.lblCertificate.AutoSize = true;
            this.lblCertificate.Location = new System.Drawing.Point(6, 37);
            this.lblCertificate.Name = "lblCertificate";
            this.lblCertificate.Size = new System.Drawing.Size(153, 17);
            this.lblCertificate.TabIndex = 7;
            this.lblCertificate.Text = "Verwendetes Zertifikat:";
            // 
            // lblSeparator
            // 
            this.lblSeparator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSeparator.Location = new System.Drawing.Point(12, 201);
            this.lblSeparator.Name = "lblSeparator";
            this.lblSeparator.Size = new System.Drawing.Size(420, 2);
            this.lblSeparator.TabIndex = 9;
            this.lblSeparator.Text = "label3";
            // 
            // txtCertificate
            // 
            this.txtCertificate.AutoEllipsis = true;
            this.txtCertificate.Location = new System.Drawing.Point(185, 37);
            this.txtCertificate.Name = "txtCertificate";
            this.txtCertificate.Size = new System.Drawing.Size(247, 30);
            this.txtCertificate.TabIndex = 8;
            // 
            // lblCertificateType
            // 
            this.lblCertificateType.AutoSize = true;
            this.lblCertificateType.Location = new System.Drawing.Point(12, 9);
            this.lblCertificateType.Name = "lblCertificateType";
            this.lblCertificateType.Size = new System.Drawing.Size(0, 17);
            this.lblCertificateType.TabIndex = 10;
            // 
            // lblInvalidPin
            // 
            this.lblInvalidPin.AutoSize = true;
            this.lblInvalidPin.ForeColor = System.Drawing.Color.Red;
            this.lblInvalidPin.Location = new System.Drawing.Point(91, 80);
            this.lblInvalidPin.Name = "lblInvalidPin";
            this.lblInvalidPin.Size = new System.Drawing.Size(359, 17);
            this.lblInvalidPin.TabIndex = 11;
            this.lblInvalidPin.Text = "Das Passwort ist ungültig! Wiederholen Sie die Eingabe!";
            this.lblInvalidPin.Visible = false;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(258, 218);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(89, 23);
            this.btnOk.TabIndex = 12;
            this.btnOk.Text = "&OK";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // PinDialog
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(456, 256);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblInvalidPin);
            this.Controls.Add(this.lblCertificateType);
            this.Controls.Add(this.lblSeparator);
            this.Controls.Add(this.txtCertificate);
            this.Controls.Add(this.lblCertificate);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.chkBx);
            this.Controls.Add(this.txtPin);
            this.Controls.Add(this.lblPin);
            this.Controls.Add(this.lblEnterPin);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PinDialog";
            this.ShowIcon = false;
            this.Text = "Passwort Eingabe";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblEnterPin;
        private System.Windows.Forms.Label lblPin;
        private System.Windows.Forms.TextBox txtPin;
        private System.Windows.Forms.CheckBox chkBx;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblCertificate;
        private System.Windows.Forms.Label lblSeparator;
        private System.Windows.Forms.Label txtCertificate;
        private System.Windows.Forms.Label lblCertificateType;
        private System.Windows.Forms.Label lblInvalidPin;
        private System.Windows.Forms.Button btnOk;
    }
}
