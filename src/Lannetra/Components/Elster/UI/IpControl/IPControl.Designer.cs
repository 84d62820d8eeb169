namespace Lannetra.Components.Elster.UI.IpControl
{
    partial class IPControl
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txt1 = new Janus.Windows.GridEX.EditControls.NumericEditBox();
            this.txt2 = new Janus.Windows.GridEX.EditControls.NumericEditBox();
            this.txt3 = new Janus.Windows.GridEX.EditControls.NumericEditBox();
            this.txt4 = new Janus.Windows.GridEX.EditControls.NumericEditBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(30, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(16, 16);
            this.label1.TabIndex = 4;
            this.label1.Text = ".";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(69, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(16, 16);
            this.label2.TabIndex = 10;
            this.label2.Text = ".";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(109, 4);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(16, 16);
            this.label3.TabIndex = 12;
            this.label3.Text = ".";
            // 
            // txt1
            // 
            this.txt1.BorderStyle = Janus.Windows.GridEX.BorderStyle.None;
            this.txt1.DecimalDigits = 3;
            this.txt1.DisabledBackColor = System.Drawing.SystemColors.ControlLight;
            this.txt1.FormatMask = Janus.Windows.GridEX.NumericEditFormatMask.Default;
            this.txt1.HideSelection = false;
            this.txt1.Location = new System.Drawing.Point(3, 3);
            this.txt1.MaxLength = 3;
            this.txt1.Name = "txt1";
            this.txt1.NullBehavior = Janus.Windows.GridEX.NumericEditNullBehavior.ValueAndTextAreNull;
            this.txt1.Size = new System.Drawing.Size(25, 18);
            this.txt1.TabIndex = 14;            
            this.txt1.Value = null;
            this.txt1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt1_KeyDown);
            this.txt1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt1_KeyPress);
            this.txt1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txt1_KeyUp);
            this.txt1.Leave += new System.EventHandler(this.txt4_Leave);
            // 
            // txt2
            // 
            this.txt2.BorderStyle = Janus.Windows.GridEX.BorderStyle.None;
            this.txt2.DecimalDigits = 3;
            this.txt2.DisabledBackColor = System.Drawing.SystemColors.ControlLight;
            this.txt2.FormatMask = Janus.Windows.GridEX.NumericEditFormatMask.Default;
            this.txt2.HideSelection = false;
            this.txt2.Location = new System.Drawing.Point(42, 3);
            this.txt2.MaxLength = 3;
            this.txt2.Name = "txt2";
            this.txt2.NullBehavior = Janus.Windows.GridEX.NumericEditNullBehavior.ValueAndTextAreNull;
            this.txt2.Size = new System.Drawing.Size(25, 18);
            this.txt2.TabIndex = 15;
            this.txt2.Value = null;
            this.txt2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt1_KeyDown);
            this.txt2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt1_KeyPress);
            this.txt2.Leave += new System.EventHandler(this.txt4_Leave);
            // 
            // txt3
            // 
            this.txt3.BorderStyle = Janus.Windows.GridEX.BorderStyle.None;
            this.txt3.DecimalDigits = 3;
            this.txt3.DisabledBackColor = System.Drawing.SystemColors.ControlLight;
            this.txt3.FormatMask = Janus.Windows.GridEX.NumericEditFormatMask.Default;
            this.txt3.HideSelection = false;
            this.txt3.Location = new System.Drawing.Point(81, 3);
            this.txt3.MaxLength = 3;
            this.txt3.Name = "txt3";
            this.txt3.NullBehavior = Janus.Windows.GridEX.NumericEditNullBehavior.ValueAndTextAreNull;
            this.txt3.Size = new System.Drawing.Size(25, 18);
            this.txt3.TabIndex = 16;
            this.txt3.Value = null;
            this.txt3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt1_KeyDown);
            this.txt3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt1_KeyPress);
            this.txt3.Leave += new System.EventHandler(this.txt4_Leave);
            // 
            // txt4
            // 
            this.txt4.BorderStyle = Janus.Windows.GridEX.BorderStyle.None;
            this.txt4.DecimalDigits = 3;
            this.txt4.DisabledBackColor = System.Drawing.SystemColors.ControlLight;
            this.txt4.FormatMask = Janus.Windows.GridEX.NumericEditFormatMask.Default;
            this.txt4.HideSelection = false;
            this.txt4.Location = new System.Drawing.Point(121, 3);
            this.txt4.MaxLength = 3;
            this.txt4.Name = "txt4";
            this.txt4.NullBehavior = Janus.Windows.GridEX.NumericEditNullBehavior.ValueAndTextAreNull;
            this.txt4.Size = new System.Drawing.Size(23, 18);
            this.txt4.TabIndex = 17;
            this.txt4.Value = null;
            this.txt4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt1_KeyDown);
            this.txt4.Leave += new System.EventHandler(this.txt4_Leave);
            // 
            // IPControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.txt4);
            this.Controls.Add(this.txt3);
            this.Controls.Add(this.txt2);
            this.Controls.Add(this.txt1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "IPControl";
            this.Size = new System.Drawing.Size(148, 23);
            this.Load += new System.EventHandler(this.IPControl_Load);
            this.EnabledChanged += new System.EventHandler(this.IPControl_EnabledChanged);
            this.DoubleClick += new System.EventHandler(this.IPControl_DoubleClick);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private Janus.Windows.GridEX.EditControls.NumericEditBox txt1;
        private Janus.Windows.GridEX.EditControls.NumericEditBox txt2;
        private Janus.Windows.GridEX.EditControls.NumericEditBox txt3;
        private Janus.Windows.GridEX.EditControls.NumericEditBox txt4;
    }
}
