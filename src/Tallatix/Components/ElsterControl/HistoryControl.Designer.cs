using System.Windows.Forms;
using Tallatix.Components.ElsterControl;
using Valvavel.Components.ElsterControl20;

namespace Tallatix.Components.ElsterControl
{
    partial class HistoryControl
    {
        public ElsterControl ecObject
        {
            get { return _elsterListControl; }
        }
    
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._elsterListControl = new Tallatix.Components.ElsterControl.ElsterControl(this is AusgangskorbControl);
            this.SuspendLayout();
            // 
            // _elsterListControl
            // 
            this._elsterListControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._elsterListControl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this._elsterListControl.Location = new System.Drawing.Point(0, 0);
            this._elsterListControl.Name = "_elsterListControl";
            this._elsterListControl.Size = new System.Drawing.Size(661, 398);
            this._elsterListControl.TabIndex = 5;
            // 
            // HistoryControl
            // 
            this.Controls.Add(this._elsterListControl);
            this.Name = "HistoryControl";
            this.Size = new System.Drawing.Size(661, 398);
            this.ResumeLayout(false);

        }

        #endregion

        protected ElsterControl _elsterListControl;
    }
}
