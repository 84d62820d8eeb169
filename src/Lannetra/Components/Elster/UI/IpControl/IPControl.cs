/*
 * Presents an IPv4 address as four numeric edit boxes separated by dot labels, kept in two-way
 * binding with the IpObject held in Data. Each box's Text is bound to one section with
 * OnPropertyChanged updates, so typing writes straight into the object, and every section change
 * is passed on as a PropertyChanged for Ip. Reading Ip joins the sections, and writing Ip splits
 * and checks the string through ConvertIp. Key handlers shared by the boxes add dot-to-next-box
 * movement, select-all, clearing and jumps to the first or last box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;
using System.Net;

namespace Lannetra.Components.Elster.UI.IpControl
{
    public partial class IPControl : UserControl, INotifyPropertyChanged
    {
        #region private Attributes

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        IpObject Data { get; set; }
        #endregion

        #region public Properties

        /// <summary>
        /// Gets or sets the ip.
        /// </summary>
        /// <value>
        /// The ip.
        /// </value>
        public string Ip
        {
            // When no section is set this returns "..." rather than an empty string, and ConvertIp
            // treats that text as empty, so a value read here can be written back.
            get
            {
                return Data.ToString();
            }
            set
            {
                // ConvertIp raises one Ip notification for each section it actually changes, and
                // this line adds one more, so listeners may get several events for a single
                // assignment.
                ConvertIp(value);
                FirePropertyChanged("Ip");
            }
        }
        #endregion

        public IPControl()
        {
            Data = new IpObject();

            InitializeComponent();

            // Data must exist before these bindings are added, and the bindings need the boxes
            // that InitializeComponent creates.
            txt1.DataBindings.Add("Text", Data, "Section1", false, DataSourceUpdateMode.OnPropertyChanged);
            txt2.DataBindings.Add("Text", Data, "Section2", false, DataSourceUpdateMode.OnPropertyChanged);
            txt3.DataBindings.Add("Text", Data, "Section3", false, DataSourceUpdateMode.OnPropertyChanged);
            txt4.DataBindings.Add("Text", Data, "Section4", false, DataSourceUpdateMode.OnPropertyChanged);

            Data.PropertyChanged += new PropertyChangedEventHandler(Data_PropertyChanged);
        }

        private void FirePropertyChanged(string szName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(szName));
        }

        /// <summary>
        /// Any section change, whether typed or set through ConvertIp, is reported to listeners as
        /// a change of the whole Ip.
        /// </summary>
        void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            FirePropertyChanged("Ip");
        }

        private string ConvertIp(string szIp)
        {
            string szResult = string.Empty;
            string[] szSplit = new string[1] { "." };

            try
            {
                if (!string.IsNullOrEmpty(szIp) && szIp != "...")
                {
                    string szTag = szIp.Replace(" ", "");

                    string[] szSections = szTag.Split(szSplit, StringSplitOptions.None);

                    if(szSections.Count() == 4)
                    {
                        if((szSections[0] != "" && szSections[0] != "") && int.Parse(szSections[0]) == 0)
                            szSections[0] = "";

                        if ((szSections[3] != "" && szSections[3] != "") && int.Parse(szSections[3]) == 0)
                            szSections[3] = "";

                        // Test Ip
                        IPAddress.Parse(szIp.Replace(" ", ""));

                        // Convert Ip
                        Data.Section1 = szSections[0];
                        Data.Section2 = szSections[1];
                        Data.Section3 = szSections[2];
                        Data.Section4 = szSections[3];
                        szResult = szTag;
                    }
                    else
                    {
                        Data.Section1 = string.Empty;
                        Data.Section2 = string.Empty;
                        Data.Section3 = string.Empty;
                        Data.Section4 = string.Empty;
                    }
                }
                else
                {
                    Data.Section1 = string.Empty;
                    Data.Section2 = string.Empty;
                    Data.Section3 = string.Empty;
                    Data.Section4 = string.Empty;
                }
            }
            catch(Exception)
            {
                // Any parse failure leaves all four boxes blank instead of keeping a partly
                // written address.
                Data.Section1 = string.Empty;
                Data.Section2 = string.Empty;
                Data.Section3 = string.Empty;
                Data.Section4 = string.Empty;
                szResult = string.Empty;
            }

            return szResult;
        }

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// Attached to the first three boxes. A typed dot is swallowed and focus moves forward to
        /// the next tab stop without wrapping, so an address can be typed in one go.
        /// </summary>
        private void txt1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                e.Handled = true;
                SelectNextControl((Control)sender, true, true, false, false);
            }
        }

        /// <summary>
        /// Attached only to the first box, where Delete empties the whole box instead of removing
        /// one character.
        /// </summary>
        private void txt1_KeyUp(object sender, KeyEventArgs e)
        {
            var nType = sender as NumericEditBox;

            if (e.KeyCode == Keys.Delete)
            {
                nType.Text = null;
            }
        }

        private void txt1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.A && e.Control)
            {
                txt1.SelectAll();
                txt2.SelectAll();
                txt3.SelectAll();
                txt4.SelectAll();

                e.Handled = true;
            }

            // Delete clears the whole address only when every box is fully selected, for example
            // after Ctrl+A or a double-click. An empty box also counts as fully selected.
            if(e.KeyCode == Keys.Delete && txt1.SelectedText == txt1.Text && txt2.SelectedText == txt2.Text && txt3.SelectedText == txt3.Text && txt4.SelectedText == txt4.Text)
            {
                Ip = string.Empty;
            }

            // With its key press suppressed, the numpad decimal key types nothing and does not
            // trigger the dot handling in txt1_KeyPress.
            if (e.KeyCode == Keys.Decimal)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }

            
            if (e.KeyCode == Keys.Home && e.Control)
            {                
                txt1.Focus();
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            
            if (e.KeyCode == Keys.End && e.Control)
            {                
                txt4.Focus();
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Shared by all four boxes, it removes the selection on leave so a select-all highlight
        /// does not stay in boxes that no longer have focus.
        /// </summary>
        private void txt4_Leave(object sender, EventArgs e)
        {
            var txtBox = (sender as NumericEditBox);

            txtBox.SelectionLength = 0;
        }

        private void IPControl_DoubleClick(object sender, EventArgs e)
        {
            txt1.SelectAll();
            txt2.SelectAll();
            txt3.SelectAll();
            txt4.SelectAll();
        }

        private void IPControl_EnabledChanged(object sender, EventArgs e)
        {
            BackColor = Enabled ? Color.White : SystemColors.ControlLight;
        }

        /// <summary>
        /// EnabledChanged is raised only on a change, so the starting colour is set here.
        /// ControlLight matches the boxes' DisabledBackColor.
        /// </summary>
        private void IPControl_Load(object sender, EventArgs e)
        {
            BackColor = Enabled ? Color.White : SystemColors.ControlLight;
        }
    }
}
