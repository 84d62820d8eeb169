/*
 * A fixed wait dialog whose progress bar advances by one per step. The caller first sets the
 * maximum with SetBarMaximum, then calls PerformBarStep once per processed file, which shows that
 * file's name and advances the bar.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace Lannetra.Components.ElsterControlLibrary
{
  public class ProgressForm : Form
  {
    private IContainer components;
    private Label _label1;
    private ProgressBar _progressBar;
    private Label lblDokument;

    public ProgressForm()
    {
      InitializeComponent();
      _progressBar.Minimum = 0;
      _progressBar.Step = 1;
      CenterToScreen();
    }

    public void SetBarMaximum(int maximum)
    {
      _progressBar.Maximum = maximum;
    }

    public void PerformBarStep(string file)
    {
      try
      {
        // Path.GetFileName can throw ArgumentException for paths with invalid characters, so the
        // catch shows the unmodified string instead.
        lblDokument.Text = Path.GetFileName(file);
      }
      catch (ArgumentException)
      {
        lblDokument.Text = file;
      }
      _progressBar.PerformStep();
    }

    private void ProgressForm_Load(object sender, EventArgs e)
    {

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
      _label1 = new Label();
      _progressBar = new ProgressBar();
      lblDokument = new Label();
      SuspendLayout();
      // 
      // _label1
      // 
      _label1.AutoSize = true;
      _label1.Cursor = Cursors.WaitCursor;
      _label1.Location = new System.Drawing.Point(13, 13);
      _label1.Name = "_label1";
      _label1.Size = new System.Drawing.Size(340, 13);
      _label1.TabIndex = 0;
      _label1.Text = "Die Dokumente werden verarbeitet. Dies kann einige Minuten dauern. ";
      _label1.UseWaitCursor = true;
      // 
      // _progressBar
      // 
      _progressBar.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                  | AnchorStyles.Right)));
      _progressBar.Cursor = Cursors.WaitCursor;
      _progressBar.Location = new System.Drawing.Point(16, 43);
      _progressBar.Name = "_progressBar";
      _progressBar.RightToLeft = RightToLeft.Yes;
      _progressBar.Size = new System.Drawing.Size(381, 23);
      _progressBar.TabIndex = 1;
      _progressBar.UseWaitCursor = true;
      // 
      // lblDokument
      // 
      lblDokument.AutoEllipsis = true;
      lblDokument.Location = new System.Drawing.Point(16, 85);
      lblDokument.Name = "lblDokument";
      lblDokument.Size = new System.Drawing.Size(381, 19);
      lblDokument.TabIndex = 2;
      lblDokument.UseWaitCursor = true;
      // 
      // ProgressForm
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new System.Drawing.Size(409, 117);
      ControlBox = false;
      Controls.Add(lblDokument);
      Controls.Add(_progressBar);
      Controls.Add(_label1);
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "ProgressForm";
      ShowIcon = false;
      ShowInTaskbar = false;
      Text = "Bitte warten...";
      UseWaitCursor = true;
      Load += new System.EventHandler(ProgressForm_Load);
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
