/*
 * Asks how to store a file whose name already exists in the target folder: replace it, or keep
 * both. Setting FileName shows the name and computes a free "name(n).ext" alternative in the same
 * folder, which NewFileName exposes. The radio buttons and OK set StoreResult, and Cancel sets
 * Cancel. The check box is bound to UseForAllConflicts so the caller can reuse the choice.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;

namespace Lannetra.Components.ElsterControlLibrary
{
  public class StoreConflictForm : Form
  {
    private string _fileName;
    private string _newFileName;

    #region VisualDesigner

    IContainer components;
    private Label label1;
    private Label label2;
    private TextBox txtFile1;
    private TextBox txtFile3;
    private Panel panel1;
    private Button btnCancel;
    private Button btnOk;
    private CheckBox chkConflict;
    private RadioButton radioButton1;
    private RadioButton radioButton3;
    private Label label3;
    private Label label4;

    #endregion

    /// <summary>
    /// This starts as Cancel, the enum's zero value, because radioButton1 is checked before its
    /// CheckedChanged handler is attached. Closing the window without using a button therefore
    /// leaves Cancel.
    /// </summary>
    public StoreResult StoreResult { get; set; }

    public bool UseForAllConflicts { get; set; }
    public string FileName
    {
      get { return _fileName; }
      set
      {
        _fileName = value;
        Bind();
      }
    }

    public string NewFileName
    {
      get { return _newFileName; }
    }

    public StoreConflictForm()
    {
      InitializeComponent();
      // The check box is bound to UseForAllConflicts, so the caller reads the user's choice from
      // that property after the dialog closes.
      chkConflict.DataBindings.Add("checked", this, "UseForAllConflicts");
    }

    private void Bind()
    {
      txtFile1.Text = Path.GetFileName(_fileName);

      string baseName = Path.GetFileNameWithoutExtension(FileName);
      string ext = Path.GetExtension(FileName);
      if (baseName != null)
      {
        string dirName = Path.GetDirectoryName(_fileName);
        if (dirName != null)
        {
          var existingFiles = Directory.EnumerateFiles(dirName, baseName + "*");
          // The count of files whose names start with the base name, plus one, is only a first
          // guess. For example, with "a.pdf" and "a(2).pdf" present the count is 2, so "a(3).pdf"
          // is tried first. The loop below then increments the number until no file has the name.
          // If the directory is null, _newFileName stays unset.
          int number = existingFiles.Count() + 1;
          _newFileName = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}({1}){2}", baseName, number, ext);
          while (File.Exists(Path.Combine(dirName, _newFileName)))
          {
            number++;
            _newFileName = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}({1}){2}", baseName, number, ext);
          }
        }

        txtFile3.Text = string.Format("Die zu speichernde Datei wird in \"{0}\" umbenannt.", _newFileName);
      }
    }

    private void BtnCancelClick(object sender, EventArgs e)
    {
      StoreResult = StoreResult.Cancel;
      Close();
    }

    private void BtnOkClick(object sender, EventArgs e)
    {
      if (radioButton1.Checked)
      {
        StoreResult = StoreResult.Override;
      }
      if (radioButton3.Checked)
      {
        StoreResult = StoreResult.Both;
      }

      Close();
    }

    private void radioButton1_CheckedChanged(object sender, EventArgs e)
    {
      if (radioButton1.Checked)
      {
        StoreResult = StoreResult.Override;
      }
    }

    private void radioButton3_CheckedChanged(object sender, EventArgs e)
    {
      if (radioButton3.Checked)
      {
        StoreResult = StoreResult.Both;
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Forms Designer generated code

    void InitializeComponent()
    {
      label1 = new Label();
      label2 = new Label();
      txtFile1 = new TextBox();
      txtFile3 = new TextBox();
      panel1 = new Panel();
      btnCancel = new Button();
      btnOk = new Button();
      chkConflict = new CheckBox();
      radioButton1 = new RadioButton();
      radioButton3 = new RadioButton();
      label3 = new Label();
      label4 = new Label();
      panel1.SuspendLayout();
      SuspendLayout();
      // 
      // label1
      // 
      label1.AutoSize = true;
      
      label1.Location = new System.Drawing.Point(11, 77);
      label1.Name = "label1";
      label1.Size = new System.Drawing.Size(70, 13);
      label1.TabIndex = 12;
      label1.Text = "Möchten Sie:";
      // 
      // label2
      // 
      label2.AutoSize = true;
      label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      label2.ForeColor = System.Drawing.SystemColors.WindowText;
      label2.Location = new System.Drawing.Point(50, 134);
      label2.Name = "label2";
      label2.Size = new System.Drawing.Size(288, 13);
      label2.TabIndex = 13;
      label2.Text = "Datei im Zielordner durch die zu speichernde Datei ersetzen";
      // 
      // txtFile1
      // 
      txtFile1.BackColor = System.Drawing.Color.WhiteSmoke;
      txtFile1.BorderStyle = BorderStyle.None;
      txtFile1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      txtFile1.Location = new System.Drawing.Point(189, 13);
      txtFile1.Margin = new Padding(0);
      txtFile1.Name = "txtFile1";
      txtFile1.Size = new System.Drawing.Size(357, 13);
      txtFile1.TabIndex = 14;
      txtFile1.TabStop = false;
      // 
      // txtFile3
      // 
      txtFile3.BackColor = System.Drawing.Color.WhiteSmoke;
      txtFile3.BorderStyle = BorderStyle.None;
      txtFile3.ForeColor = System.Drawing.SystemColors.WindowText;
      txtFile3.Location = new System.Drawing.Point(52, 193);
      txtFile3.Multiline = true;
      txtFile3.Name = "txtFile3";
      txtFile3.Size = new System.Drawing.Size(444, 31);
      txtFile3.TabIndex = 9;
      txtFile3.TabStop = false;
      // 
      // panel1
      // 
      panel1.BackColor = System.Drawing.SystemColors.ControlLight;
      panel1.Controls.Add(btnCancel);
      panel1.Controls.Add(btnOk);
      panel1.Controls.Add(chkConflict);
      panel1.Dock = DockStyle.Bottom;
      panel1.Location = new System.Drawing.Point(0, 237);
      panel1.Name = "panel1";
      panel1.Size = new System.Drawing.Size(551, 75);
      panel1.TabIndex = 10;
      // 
      // btnCancel
      // 
      btnCancel.Location = new System.Drawing.Point(448, 27);
      btnCancel.Name = "btnCancel";
      btnCancel.Size = new System.Drawing.Size(89, 23);
      btnCancel.TabIndex = 1;
      btnCancel.Text = "Abbrechen";
      btnCancel.UseVisualStyleBackColor = true;
      
      btnCancel.Click += new System.EventHandler(BtnCancelClick);
      // 
      // btnOk
      // 
      btnOk.Location = new System.Drawing.Point(349, 27);
      btnOk.Name = "btnOk";
      btnOk.Size = new System.Drawing.Size(89, 23);
      btnOk.TabIndex = 6;
      btnOk.Text = "OK";
      btnOk.UseVisualStyleBackColor = true;
      
      btnOk.Click += new System.EventHandler(BtnOkClick);
      // 
      // chkConflict
      // 
      chkConflict.AutoSize = true;
      chkConflict.Location = new System.Drawing.Point(20, 31);
      chkConflict.Name = "chkConflict";
      chkConflict.Size = new System.Drawing.Size(204, 17);
      chkConflict.TabIndex = 5;
      chkConflict.Text = "&Vorgang für alle Konflikte durchführen";
      chkConflict.UseVisualStyleBackColor = true;
      // 
      // radioButton1
      // 
      radioButton1.AutoSize = true;
      radioButton1.CausesValidation = false;
      radioButton1.Checked = true;
      radioButton1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      radioButton1.ForeColor = System.Drawing.SystemColors.WindowText;
      radioButton1.Location = new System.Drawing.Point(31, 103);
      radioButton1.Name = "radioButton1";
      radioButton1.Size = new System.Drawing.Size(196, 24);
      radioButton1.TabIndex = 2;
      radioButton1.TabStop = true;
      radioButton1.Text = "Speichern und ersetzen";
      radioButton1.UseVisualStyleBackColor = true;
      
      radioButton1.CheckedChanged += new System.EventHandler(radioButton1_CheckedChanged);
      // 
      // radioButton3
      // 
      radioButton3.AutoSize = true;
      radioButton3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      radioButton3.ForeColor = System.Drawing.SystemColors.WindowText;
      radioButton3.Location = new System.Drawing.Point(31, 164);
      radioButton3.Name = "radioButton3";
      radioButton3.Size = new System.Drawing.Size(308, 24);
      radioButton3.TabIndex = 4;
      radioButton3.Text = "Speichern, aber beide Dateien behalten";
      radioButton3.UseVisualStyleBackColor = true;
      
      radioButton3.CheckedChanged += new System.EventHandler(radioButton3_CheckedChanged);
      // 
      // label3
      // 
      label3.AutoSize = true;
      label3.Location = new System.Drawing.Point(11, 32);
      label3.Name = "label3";
      label3.Size = new System.Drawing.Size(118, 13);
      label3.TabIndex = 101;
      label3.Text = "im Speicherverzeichnis." ;
      // 
      // label4
      // 
      label4.AutoSize = true;
      label4.Location = new System.Drawing.Point(11, 13);
      label4.Name = "label4";
      label4.Size = new System.Drawing.Size(167, 13);
      label4.TabIndex = 102;
      label4.Text = "Es befindet sich bereits eine Datei";

      // 
      // StoreConflictForm
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      BackColor = System.Drawing.Color.WhiteSmoke;
      ClientSize = new System.Drawing.Size(551, 312);
      Controls.Add(label4);
      Controls.Add(label3);
      Controls.Add(panel1);
      Controls.Add(txtFile3);
      Controls.Add(radioButton3);
      Controls.Add(txtFile1);
      Controls.Add(label2);
      Controls.Add(label1);
      Controls.Add(radioButton1);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "StoreConflictForm";
      ShowIcon = false;
      ShowInTaskbar = false;
      SizeGripStyle = SizeGripStyle.Hide;
      Text = "Speichern";
      TopMost = true;
      panel1.ResumeLayout(false);
      panel1.PerformLayout();
      ResumeLayout(false);
      PerformLayout();

    }
    #endregion
  }
}
