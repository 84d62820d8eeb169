/*
 * A Windows Forms dialog that shows an HTML message in an embedded browser, with a fixed image, an
 * OK button and an optional checkbox. Callers set the title with SetHeader, the body with
 * SetMessage and optionally the checkbox with ApplyCheckBoxSettings, then show the form. OK closes
 * it, and CheckBoxState reports the checkbox afterwards. MyLstbWebBrowser adds a border style to
 * the browser window.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Lannetra.Components.Elster.LstbStateChecker
{
    public class LstbStateErrorMessageBox : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Button buttonOk;
        private CheckBox checkBox1;
        /// <summary>
        /// Browser subclass that adds a border style.
        /// </summary>
        private MyLstbWebBrowser myWebBrowser1;

        public LstbStateErrorMessageBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each call grows the client area by the checkbox height and places the checkbox two
        /// heights below the OK button's top. Example: OK at y 321 and height 17 puts it at y 355,
        /// and the client height goes from 372 to 389. The checkbox is not added in
        /// InitializeComponent, so it appears only after this call, and repeat calls keep growing
        /// the form.
        /// </summary>
        public void ApplyCheckBoxSettings(bool visible, string message)
        {
            SuspendLayout();
            ClientSize = new Size(ClientSize.Width, ClientSize.Height + checkBox1.Size.Height);
            checkBox1.Location = new Point(myWebBrowser1.Location.X, buttonOk.Location.Y + checkBox1.Size.Height * 2);
            checkBox1.Visible = visible;
            checkBox1.Text = message;
            Controls.Add(checkBox1);
            ResumeLayout();
        }

        public void SetMessage(string text)
        {
            SuspendLayout();

            try
            {
                var sb = new StringBuilder();

                // Body and table use font-size 0 and only td cells use 12px, so text outside the
                // cells takes no space. The image is inline as a data URI, and text is inserted as
                // raw HTML.
                sb.Append("<html><head><style>#body{margin:10px;padding:0px;font-size: 0px;font-family:Tahoma;} table{font-size:0px;} td{font-size:12px;}</style></head><body id=\"body\"><table><tr><td><img width=\"55px\" src=\"data:image/gif;base64,R0lGODlhJwAiAHcAACH/C05FVFNDQVBFMi4wAwEAAAAh+QQICgAAACwAAAAAJwAiAIcAAAKurqy1iQDl5OOdhj7RnAZFOQCwmWTg0wZ2WgDJybHSvAuxjDb///9VVErXwh2Xl5o6OCm4ixb89QJWV1u1sJC0tsMXGSLb2dftvADmpAD11xHEtx/Tz8xsZzpMQyTErDG4uKzFmCHr6efDw8RtbWXOlwbz5AbuyQHHxIz3zCS6q2VGRT3UqgPV1uP40inFyM7/8A7lqwC/pEmdnaFeXnTz8/NlXi3kuQP20wHsuCGtrr/S0tLuwwDGyNRFRktVQgDCwqwgJDXDxNTDohvtsQDcywfCq3dwbkU0NTvRnxmxr6CQcADr7PMDBA27pj68vMP/4xO1lk6xnnXBv5fexRZ/fUVTShXRrg3OpQT//gDY2eXa0r7/2QbDrETEiwZlZXtTTz3Aoyu/v7f0ygHY1NFfXVfs7OuioqTFxcu0tbvrqwK6tLDKnCTzuwDxwwG4sm25vMvzvikWGzPd3Nz/5Qa2qlPbmQPw7uvIycU+PTqziCOYlTP7ywDmxgrKy8t0cVHLxbvLoyQICRb/6hWurrTGy9plZWq2tqbLtBX66wrq5+aAZQZNTk+1q3Xj3912dVu1uMuZmpxcXWS8ljfGtj3W0s/n5uj/8Bm7u7vItoy9rU3Dt2bytAD5zCQ2OUTY19j51wjppwC7jx/+2SPYsAbWxhG7kQD30wv3wijHw53bogCys7VkWjjPrQXFtnn39/hdSgApKjj83Ay3usPMnQDStxG2kSMeHyS9uKDJths9OzHL0N1NPQDk2wbczg1AQEF1c0P+5BqeoaJKS1bCq2RaVUTRoQD/9RJnZ3G5q43/6xrJoh65pVDLzdjkyg3RwA67pUOvsLU3ODzHuB7Kw5yXmJvGtyD5wicAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAI/wAbCBxIsKDBgwgTKlzIsKHDhxAjShzIA9SZiRAHqIHyB6NDG9LGBFFDxyPDPzvgUMukBpbJhGcKBTDla1Okji8PkrBgR4sWaLnUXMxJkI4aREZ8ankyhARRgqyGbNIyYYKWBdWgDHja4A8UKkb4BAtm5RcIH1CenlHzp9KEEmDA1ODw7JUPHkRJuEiBYAKkZIcmXVMk5hIUGy8HQMnzgCqgSRQa6SLkp1gTnB7VNOF0ApkiJMR+ANMVJRQRLjCGTuSRRkGVGJgUefg0TU+iWahwzGjidKINoZtiLFum6IasJCxsdSFDJosmZyUl6lVVZZkwYRuuDMK1y1WfN2/c3P86kzbiWgxe6szKkQOFAQBOImRxk6FIJxNHeOGFmGnLChTM9UDGG70AcEEYLbhRxIJrSBDIYQ8ZFQIWZKDQQw9vkBELAEIYk2ARa4R4hxSG9NZQVM30YOGFGB4jwCm1yABiiKKs8YUytKimUBpxVNACGSxmkIEbtTDBiACdhLiGBkzewcAQ5SkEkhrRZHChkEK6kQAAc7SyCo1MaiDKF1PQEl1CmVjgSCkDgteDG268AYQTn5hRQJJKhqjBHiwpNEIhS3hBygsveOKJCoZ6wswHDhCgQypyRCopNkocoMZ+B2VCiyOCdNrGp6B+KsIoIoRqahuUsMFKEwix8kcHsHZGYIklGDyyyBm44oEHriMMMAAdZcwaawccIZQJDRAka40kzNJAwzBoRCstGsM4yyyzy0qCxlYI8eDtt+CGK+64mHJlLlEBAQA7\"/></td><td style=\"padding-left:10px\">");
                sb.Append(text);
                sb.Append("</td></tr></table></body></html>");

                // The browser receives the complete page built above, replacing any earlier
                // message.
                myWebBrowser1.DocumentText = sb.ToString();
            }
            catch (OutOfMemoryException)
            { }

            ResumeLayout();
        }

        public void SetHeader(string text)
        {
            Text = text;
        }

        public bool CheckBoxState
        {
            get
            {
                return checkBox1.Checked;
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // buttonOk also carries DialogResult.OK, which ends a modal ShowDialog; Close handles
            // the modeless Show case.
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOk = new System.Windows.Forms.Button();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.myWebBrowser1 = new Lannetra.Components.Elster.LstbStateChecker.MyLstbWebBrowser();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonOk.Location = new System.Drawing.Point(275, 321);
            this.buttonOk.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(71, 32);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // checkBox1
            // 
            this.checkBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(10, 308);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(239, 17);
            this.checkBox1.TabIndex = 2;
            this.checkBox1.Text = "Text Text Text Text Text Text Text Text Text";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.Visible = false;
            // 
            // myWebBrowser1
            // 
            this.myWebBrowser1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.myWebBrowser1.Location = new System.Drawing.Point(13, 14);
            this.myWebBrowser1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.myWebBrowser1.MinimumSize = new System.Drawing.Size(21, 20);
            this.myWebBrowser1.Name = "myWebBrowser1";
            this.myWebBrowser1.Size = new System.Drawing.Size(622, 295);
            this.myWebBrowser1.TabIndex = 3;
            // 
            // LstbStateErrorMessageBox
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(649, 372);
            this.Controls.Add(this.myWebBrowser1);
            this.Controls.Add(this.buttonOk);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MinimumSize = new System.Drawing.Size(665, 408);
            this.Name = "LstbStateErrorMessageBox";
            this.ShowIcon = false;
            this.ResumeLayout(false);
        }
    }

    class MyLstbWebBrowser : WebBrowser
    {
        /// <summary>
        /// Read when the window handle is created, so the style applies from creation on.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {

                // Get the parent's create parameters.
                CreateParams cp = base.CreateParams;
                // Add WS_BORDER style bit.
                cp.Style |= 0x00800000;
                return cp;
            }
        }
    }
}
