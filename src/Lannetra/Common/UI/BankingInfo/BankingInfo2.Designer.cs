namespace Lannetra.Common.UI.BankingInfo
{
	partial class BankingInfo2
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

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this._labelIBAN = new System.Windows.Forms.Label();
			this._labelBIC = new System.Windows.Forms.Label();
			this._labelBank = new System.Windows.Forms.Label();
			this._textBoxBIC = new System.Windows.Forms.TextBox();
			this._maskedTextBoxIBAN = new System.Windows.Forms.MaskedTextBox();
			this._textBoxBankName = new System.Windows.Forms.TextBox();
			this._buttonBLZKonto = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _labelIBAN
			// 
			this._labelIBAN.AutoSize = true;
			this._labelIBAN.Location = new System.Drawing.Point(1, 6);
			this._labelIBAN.Name = "_labelIBAN";
			this._labelIBAN.Size = new System.Drawing.Size(32, 13);
			this._labelIBAN.TabIndex = 0;
			this._labelIBAN.Text = "IBAN";
			// 
			// _labelBIC
			// 
			this._labelBIC.AutoSize = true;
			this._labelBIC.Location = new System.Drawing.Point(1, 32);
			this._labelBIC.Name = "_labelBIC";
			this._labelBIC.Size = new System.Drawing.Size(24, 13);
			this._labelBIC.TabIndex = 0;
			this._labelBIC.Text = "BIC";
			// 
			// _labelBank
			// 
			this._labelBank.AutoSize = true;
			this._labelBank.Location = new System.Drawing.Point(1, 58);
			this._labelBank.Name = "_labelBank";
			this._labelBank.Size = new System.Drawing.Size(32, 13);
			this._labelBank.TabIndex = 0;
			this._labelBank.Text = "Bank";
			// 
			// _textBoxBIC
			// 
			this._textBoxBIC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._textBoxBIC.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this._textBoxBIC.Location = new System.Drawing.Point(46, 29);
			this._textBoxBIC.MaxLength = 11;
			this._textBoxBIC.Name = "_textBoxBIC";
			this._textBoxBIC.Size = new System.Drawing.Size(212, 20);
			this._textBoxBIC.TabIndex = 3;
			this._textBoxBIC.TextChanged += new System.EventHandler(this._textBoxBIC_TextChanged);
			// 
			// _maskedTextBoxIBAN
			// 
			this._maskedTextBoxIBAN.AllowPromptAsInput = false;
			this._maskedTextBoxIBAN.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._maskedTextBoxIBAN.Location = new System.Drawing.Point(46, 3);
			this._maskedTextBoxIBAN.Mask = ">CC|CC CCCC CCCC CCCC CCCC CCCC CCCC CCCC CC";
			this._maskedTextBoxIBAN.Name = "_maskedTextBoxIBAN";
			this._maskedTextBoxIBAN.PromptChar = ' ';
			this._maskedTextBoxIBAN.ResetOnPrompt = false;
			this._maskedTextBoxIBAN.ResetOnSpace = false;
			this._maskedTextBoxIBAN.Size = new System.Drawing.Size(212, 20);
			this._maskedTextBoxIBAN.TabIndex = 1;
			this._maskedTextBoxIBAN.TextMaskFormat = System.Windows.Forms.MaskFormat.ExcludePromptAndLiterals;
			this._maskedTextBoxIBAN.TextChanged += new System.EventHandler(this._maskedTextBoxIBAN_TextChanged);
			this._maskedTextBoxIBAN.Enter += new System.EventHandler(this._maskedTextBoxIBAN_Enter);
			// 
			// _textBoxBankName
			// 
			this._textBoxBankName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._textBoxBankName.Location = new System.Drawing.Point(46, 55);
			this._textBoxBankName.MaxLength = 60;
			this._textBoxBankName.Name = "_textBoxBankName";
			this._textBoxBankName.Size = new System.Drawing.Size(212, 20);
			this._textBoxBankName.TabIndex = 4;
			this._textBoxBankName.TextChanged += new System.EventHandler(this._textBoxBankName_TextChanged);
			// 
			// _buttonBLZKonto
			// 
			this._buttonBLZKonto.Location = new System.Drawing.Point(264, 1);
			this._buttonBLZKonto.Name = "_buttonBLZKonto";
			this._buttonBLZKonto.Size = new System.Drawing.Size(94, 23);
			this._buttonBLZKonto.TabIndex = 2;
			this._buttonBLZKonto.Text = "BLZ + Konto-Nr.";
			this._buttonBLZKonto.UseVisualStyleBackColor = true;
			this._buttonBLZKonto.Click += new System.EventHandler(this._buttonBLZKonto_Click);
			// 
			// BankingInfo2
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this._buttonBLZKonto);
			this.Controls.Add(this._textBoxBankName);
			this.Controls.Add(this._maskedTextBoxIBAN);
			this.Controls.Add(this._textBoxBIC);
			this.Controls.Add(this._labelBank);
			this.Controls.Add(this._labelBIC);
			this.Controls.Add(this._labelIBAN);
			this.Name = "BankingInfo2";
			this.Size = new System.Drawing.Size(361, 78);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		protected System.Windows.Forms.Label _labelIBAN;
		protected System.Windows.Forms.Label _labelBIC;
		protected System.Windows.Forms.Label _labelBank;
		protected System.Windows.Forms.TextBox _textBoxBIC;
		protected System.Windows.Forms.MaskedTextBox _maskedTextBoxIBAN;
		protected System.Windows.Forms.TextBox _textBoxBankName;
		protected System.Windows.Forms.Button _buttonBLZKonto;
	}
}
