/*
 * Welcome page of the ELSTER database update wizard: it adds two read-only, borderless text boxes
 * that take no tab stop below the inherited title and subtitle labels, and on load disables the
 * Back and Cancel buttons so the user can only move forward from here.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tallatix.WizardFramework;

namespace Lannetra.Components.Elster.DbUpdate.Assistant
{
	public class ElsterDbUpdateAssistantPageWelcome : ElsterDbUpdateAssistantPageBase
	{
		private IContainer components;

		private TextBox textBox1;

		private TextBox textBox2;

		public ElsterDbUpdateAssistantPageWelcome()
		{
			InitializeComponent();
		}

		public void Initialize()
		{
		}

		protected override void OnLoad(EventArgs e)
		{
			SetButtonEnabledFlag(Buttons.BtnBack, false, true);
			SetButtonEnabledFlag(Buttons.BtnCancel, false, true);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ElsterDbUpdateAssistantPageWelcome));
			textBox1 = new System.Windows.Forms.TextBox();
			textBox2 = new System.Windows.Forms.TextBox();
			SuspendLayout();
			labelTitle.Location = new System.Drawing.Point(10, 5);
			labelTitle.Margin = new System.Windows.Forms.Padding(0);
			labelTitle.Size = new System.Drawing.Size(48, 23);
			labelTitle.Text = "Start";
			labelSubtitle.Location = new System.Drawing.Point(10, 29);
			labelSubtitle.Margin = new System.Windows.Forms.Padding(0);
			labelSubtitle.Text = "Willkommen im Assistenten zum Update der ELSTER Datenbank";
			textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			textBox1.Location = new System.Drawing.Point(37, 172);
			textBox1.Multiline = true;
			textBox1.Name = "textBox1";
			textBox1.ReadOnly = true;
			textBox1.ShortcutsEnabled = false;
			textBox1.Size = new System.Drawing.Size(487, 83);
			textBox1.TabIndex = 6;
			textBox1.TabStop = false;
			textBox1.Text = resources.GetString("textBox1.Text");
			textBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			textBox2.Location = new System.Drawing.Point(37, 271);
			textBox2.Multiline = true;
			textBox2.Name = "textBox2";
			textBox2.ReadOnly = true;
			textBox2.ShortcutsEnabled = false;
			textBox2.Size = new System.Drawing.Size(531, 55);
			textBox2.TabIndex = 7;
			textBox2.TabStop = false;
			textBox2.Text = "Während des Update Vorgangs steht Ihnen das Programm nicht zur Verfügung. Schließen Sie das Programm bitte NICHT!";
			AutoScaleDimensions = new System.Drawing.SizeF(120f, 120f);
			Controls.Add(textBox2);
			Controls.Add(textBox1);
			Name = "ElsterDbUpdateAssistantPageWelcome";
			Size = new System.Drawing.Size(658, 488);
			Controls.SetChildIndex(labelTitle, 0);
			Controls.SetChildIndex(labelSubtitle, 0);
			Controls.SetChildIndex(textBox1, 0);
			Controls.SetChildIndex(textBox2, 0);
			ResumeLayout(performLayout: false);
			PerformLayout();
		}
	}
}
