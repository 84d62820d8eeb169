using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Lannetra.Components.Elster.DbUtilities
{
    partial class ProgressForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private Label _label1;
        private ProgressBar _progressBar;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _label1 = new Label();
            _progressBar = new ProgressBar();
            SuspendLayout();
            // 
            // _label1
            // 
            _label1.AutoSize = true;
            _label1.Cursor = Cursors.WaitCursor;
            _label1.Location = new Point(13, 13);
            _label1.Name = "_label1";
            _label1.Size = new Size(338, 13);
            _label1.TabIndex = 0;
            _label1.UseWaitCursor = true;
            // 
            // _progressBar
            // 
            _progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _progressBar.Cursor = Cursors.WaitCursor;
            _progressBar.Location = new Point(16, 43);
            _progressBar.Name = "_progressBar";
            _progressBar.RightToLeft = RightToLeft.Yes;
            _progressBar.Size = new Size(360, 23);
            _progressBar.TabIndex = 1;
            _progressBar.UseWaitCursor = true;
            // 
            // ProgressForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(388, 83);
            ControlBox = false;
            Controls.Add(_progressBar);
            Controls.Add(_label1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ProgressForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "Tallatix ELSTER Datenaktualisierung";
            UseWaitCursor = true;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
