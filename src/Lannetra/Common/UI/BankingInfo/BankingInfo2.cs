/*
 * A WinForms user control for entering bank details: an IBAN in a masked box, a BIC and a bank
 * name in text boxes, and an account number and bank code held only as properties. Each IBAN edit
 * reports the IBAN, fills BIC and bank name from the bank-code lookup for German IBANs, and then
 * splits the IBAN through the converter into account number and bank code, reporting those too.
 * The button opens a CalculateIBAN dialog seeded with account number and bank code and writes its
 * results back. The layout properties move or widen the data controls and then fit the control's
 * width to its content. Every change is reported through OnPropertyChanged, which either writes an
 * OnValidation binding directly or raises PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lannetra.Components.IbanBicConverter;
using lxblz50;

namespace Lannetra.Common.UI.BankingInfo
{
	public partial class BankingInfo2 : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Both lookup objects are created only outside the designer and stay null at design time,
		/// so members that call them must not run there.
		/// </summary>
		readonly LxBLZ _LxBLZ;
		readonly IIbanBicConverter _IIbanBicConverter;

		/// <summary>
		/// Matches the 212-pixel width the designer gives the IBAN, BIC and bank name boxes; also
		/// used when DataControlsWidth is zero or negative.
		/// </summary>
		const int DataControlsWidthDefault = 212;
		int _dataControlsLeftMargin;
		string _bankAccountNumber = "";
		bool _showButtons = true;
		bool _showLabels = true;
		int _dataControlsWidth = DataControlsWidthDefault;
		
		/// <summary>
		/// InitializeComponent must run first, because the later property setters and layout
		/// methods use the child controls it creates.
		/// </summary>
		public BankingInfo2()
		{
			InitializeComponent();

            BankAccountNumber = "";
            BankAccountNumberMaxLength = 10;
            BLZ = 0;
            BLZMaxLength = 8;

			// Skipping the lookup objects here lets the control open in the designer without
			// creating them.
			if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
			{
				_LxBLZ = new LxBLZClass();
				_IIbanBicConverter = new IbanBicConverterClass();
			}
		}

		public string BankAccountNumber
		{
			get
			{
				// Every read strips leading zeros again and stores the result, so "0012345" comes
				// back as "12345".
				_bankAccountNumber = _bankAccountNumber.TrimStart('0');
				return _bankAccountNumber;
			}
			// A null value is stored as an empty string, so Length checks elsewhere never see
			// null.
			set { _bankAccountNumber = value?.TrimStart('0') ?? ""; }
		}

		public int BankAccountNumberMaxLength { get; set; }

		public int BLZ { get; set; }

		public int BLZMaxLength { get; set; }

        public string BankName
        {
            get { return _textBoxBankName.Text; }
            // Assigning only on a real change means the box's TextChanged, and so the BankName
            // notification, fires only when the text differs.
            set { if(value != _textBoxBankName.Text) { _textBoxBankName.Text = value; } }
        }

        public int BankNameMaxLength
        {
            get { return _textBoxBankName.MaxLength; }
            set { _textBoxBankName.MaxLength = value; }
        }

        public string IBAN
        {
            // Mono's MaskedTextBox hands its TextChanged handlers the text with the mask's literals and
            // prompts (both spaces here), whatever TextMaskFormat says; they are dropped again.
            get { return _maskedTextBoxIBAN.Text.Replace(" ", ""); }
            // Spaces are removed before assigning, and an equal value is skipped so the IBAN
            // handler and its lookups do not rerun.
            set { if(value != _maskedTextBoxIBAN.Text) { _maskedTextBoxIBAN.Text = value?.Replace(" ", ""); } }
        }

        public int IBANMaxLength
        {
            // Fixed at 34, the number of C positions in the mask; the setter ignores its value.
            get { return 34; }
            set {}
        }

        public string BIC
        {
            get { return _textBoxBIC.Text; }
            set { if(value != _textBoxBIC.Text) { _textBoxBIC.Text = value; } }
        }

        public int BICMaxLength
        {
            get { return _textBoxBIC.MaxLength; }
            set { _textBoxBIC.MaxLength = value; }
        }

        /// <summary>
        /// A change hides or shows the button and refits the control's width, since the content's
        /// right edge then ends at the IBAN box instead of the button.
        /// </summary>
        public bool ShowButtons
        {
            get { return _showButtons; }
            set 
            {
                if (value != _showButtons)
                {
                    _showButtons = value;
                    _buttonBLZKonto.Visible = _showButtons;
                    ResizeWidthByChildControls();
                }
            }
        }

        /// <summary>
        /// Hiding the labels lets the data controls move left to the margin, so location is updated
        /// before the width is refitted.
        /// </summary>
        public bool ShowLabels
        {
            get { return _showLabels; }
            set
            {
                if (value != _showLabels)
                {
                    _showLabels = value;
                    _labelIBAN.Visible = _showLabels;
                    _labelBIC.Visible = _showLabels;
                    _labelBank.Visible = _showLabels;

                    MoveLocationOfChildDataControls();
                    ResizeWidthByChildControls();
                }
            }
        }

        public int DataControlsLeftMargin
        {
            get { return _dataControlsLeftMargin; }
            set
            {
                if (value != _dataControlsLeftMargin)
                {
                    _dataControlsLeftMargin = value;

                    MoveLocationOfChildDataControls();
                    ResizeWidthByChildControls();
                }
            }
        }

        public int DataControlsWidth
        {
            get { return _dataControlsWidth; }
            set
            {
                if (value != _dataControlsWidth)
                {
                    _dataControlsWidth = value;

                    StretchWidthOfChildDataControls();
                    ResizeWidthByChildControls();
                }
            }
        }

        /// <summary>
        /// ShowButtons and ShowLabels relayout only if they actually change. BankAccountNumber and
        /// BLZ are cleared without notification, while BankName, IBAN and BIC go through their
        /// boxes, whose TextChanged handlers notify; clearing the IBAN also runs both lookups.
        /// </summary>
        public void Reset()
        {
            // Margin and width fields are reset without moving or resizing the child controls.
            ShowButtons = true;
            ShowLabels = true;
            _dataControlsLeftMargin = 0;
            _dataControlsWidth = DataControlsWidthDefault;
            BankAccountNumber = "";
            BLZ = 0;
            BankName = "";
            IBAN = "";
            BIC = "";
         }

        /// <summary>
        /// Data controls start at whichever is larger, the label width with margins or
        /// DataControlsLeftMargin. With the bank label 32 wide and margins of 3 on each side, a
        /// margin of 0 gives left 38 and a margin of 50 gives 50; with labels hidden and margin 0
        /// it gives 0.
        /// </summary>
        protected void MoveLocationOfChildDataControls()
        {
            int labelWidth = _showLabels ? _labelBank.Width + _labelBank.Margin.Right + _labelBank.Margin.Left : 0;
            int labelDistance = labelWidth;
            int dataControlLeft = _dataControlsLeftMargin < labelDistance ? labelDistance : _dataControlsLeftMargin;
            // Measured before moving, so the button keeps its gap to the IBAN box; with the
            // designer layout that is 264 - (46 + 212) = 6.
            int distanceButton2Data = _buttonBLZKonto.Left - _maskedTextBoxIBAN.Right;

            _maskedTextBoxIBAN.Location = new Point() { X = dataControlLeft, Y = _maskedTextBoxIBAN.Location.Y };
            _textBoxBIC.Location = new Point() { X = dataControlLeft, Y = _textBoxBIC.Location.Y };
            _textBoxBankName.Location = new Point() { X = dataControlLeft, Y = _textBoxBankName.Location.Y };
            _buttonBLZKonto.Location = new Point() { X = _maskedTextBoxIBAN.Right + distanceButton2Data, Y = _buttonBLZKonto.Location.Y };
        }

        protected void StretchWidthOfChildDataControls()
        {
            // Zero or negative widths fall back to 212 instead of collapsing the boxes.
            int width = _dataControlsWidth > 0 ? _dataControlsWidth : DataControlsWidthDefault;
            // Taken before resizing so the button moves with the IBAN box's new right edge and
            // keeps the same gap.
            int distanceButton2Data = _buttonBLZKonto.Left - _maskedTextBoxIBAN.Right;

            _maskedTextBoxIBAN.Width = width;
            _textBoxBIC.Width = width;
            _textBoxBankName.Width = width;
            _buttonBLZKonto.Location = new Point() { X = _maskedTextBoxIBAN.Right + distanceButton2Data, Y = _buttonBLZKonto.Location.Y };
        }

        /// <summary>
        /// The control's width becomes the rightmost child edge plus the largest right margin. With
        /// the designer layout the button ends at 264 + 94 = 358, plus a margin of 3 that gives the
        /// designer's 361.
        /// </summary>
        protected void ResizeWidthByChildControls()
        {
            int contentWidth = Math.Max(_showButtons ? _buttonBLZKonto.Right : _maskedTextBoxIBAN.Right,
                                 Math.Max(_textBoxBIC.Right,
                                          _textBoxBankName.Right));

            int contentMargin = Math.Max(_showButtons ? _buttonBLZKonto.Margin.Right : _maskedTextBoxIBAN.Margin.Right,
                                  Math.Max(_textBoxBIC.Margin.Right,
                                           _textBoxBankName.Margin.Right));

            int totalContentWidth = contentWidth + contentMargin;

            // Inside a parent the width is capped at the space left to the parent's right edge.
            Width = Parent == null ? totalContentWidth : Math.Min(Parent.Width - Location.X, totalContentWidth);
        }

        /// <summary>
        /// Reads the box's Text directly, not the IBAN property, and treats an empty box as valid.
        /// Without showHint every non-success status returns false and nothing is shown.
        /// </summary>
        public bool ValidateIBAN(bool showHint)
        {
            if (_maskedTextBoxIBAN.Text.Length > 0)
            {
                EnumIbanConverterStatus response = _IIbanBicConverter.CheckIban(_maskedTextBoxIBAN.Text);

                switch (response)
                {
                    // The enum's default value is accepted together with both successful statuses.
                    case default(EnumIbanConverterStatus):
                    case EnumIbanConverterStatus.erfolgreich_geprüft_mit_Bank:
                    case EnumIbanConverterStatus.erfolgreich_geprueft_ohne_Bank:
                        return true;

                    case EnumIbanConverterStatus.IBAN_keine_Bank_gefunden:
                        if (showHint)
                        {
                            return MessageBox.Show(
                                "Dieser IBAN konnte keine passende Bank zugeordnet werden. Wollen Sie die IBAN trotzdem speichern?",
                                "IBAN bestätigen!",
                                MessageBoxButtons.YesNo) == DialogResult.Yes;
                        }
                        return false;

                    // Invalid and any unlisted status share this path: German IBANs can only be
                    // rejected, while other countries can be kept if the user says Yes.
                    case EnumIbanConverterStatus.IBAN_ungültig:
                    default:
                        if (showHint)
                        {
                            if (_maskedTextBoxIBAN.Text.StartsWith("DE"))
                            {
                                MessageBox.Show("Prüfen Sie Ihre Eingabe und geben Sie eine gültige IBAN ein.",
                                    "Die eingegebene IBAN ist ungültig!", MessageBoxButtons.OK);
                            }
                            else
                            {
                                if (MessageBox.Show(
                                    "Die eingegebene IBAN ist ungültig! Wollen Sie die IBAN trotzdem speichern?",
                                    "IBAN bestätigen!",
                                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                                {
                                    return true;
                                }
                            }

                            // After a rejection with a hint, focus returns to the IBAN box for
                            // correction.
                            _maskedTextBoxIBAN.Focus();
                        }
                        return false;
                }
            }

            return true;
        }
        
        /// <summary>
        /// Needs more than four characters, so a country code and check digits alone never reach
        /// the converter.
        /// </summary>
        protected void RetrieveAccountNumberAndBankCode()
        {
            string iban = IBAN;
            if (iban.Length > 4)
            {
                IbanBicConverterResponse response = _IIbanBicConverter.RetrieveAccountNumberAndBankCode(iban);
                if (response.Success)
                {
                    bool change = true;
                    string accountNr = response.AccountNumber;
                    string bankCode = response.BankCode;

                    // When an account number and bank code are already set, the IBAN they produce
                    // is compared to the current one; if it matches, the existing pair is kept
                    // instead of the converter's split.
                    if(BLZ != 0 && BankAccountNumber.Length > 0) 
                    {
                        // check for known bankCode/accountNr changes
                        response = _IIbanBicConverter.RetrieveIbanAndBic(BLZ.ToString(), BankAccountNumber, "");
                        if (response.Success)
                        {
                            change = response.Iban != IBAN;
                        }
                    }

                    if(change) {
                        BankAccountNumber = accountNr;
                        OnPropertyChanged("BankAccountNumber");

                        int bankCodeInt = 0;
						// A bank code that does not parse as an int is stored as 0.
						BLZ = (int.TryParse(bankCode, out bankCodeInt) == true) ? bankCodeInt : 0; 
                        OnPropertyChanged("BLZ");
                    }
                    return;
                }  
            }

            // A short IBAN or a failed split clears both values, notifying only those that
            // actually change.
            if (BankAccountNumber.Length > 0)
            {
                BankAccountNumber = "";
                OnPropertyChanged("BankAccountNumber");
            }

            if (BLZ != 0) 
            {
                BLZ = 0;
                OnPropertyChanged("BLZ");
            }
        }

        /// <summary>
        /// For German IBANs the BIC and bank name come from the bank code and their boxes stay
        /// disabled when filled; any other IBAN leaves both boxes enabled and empty.
        /// </summary>
        protected void RetrieveNameAndBic()
        {
            string iban = IBAN;
            if (IsDE(iban))
            {
                //First, we disable both as we don't know if it will be empty
                _textBoxBIC.Enabled = false;
                _textBoxBankName.Enabled = false;

                // The eight characters after the country code and check digits are the bank code,
                // so "DE00123456780000000000" yields "12345678".
                if (iban.Length >= 12)
                {
                    int bankCode;
                    string bankCodeString = iban.Substring(4, 8);
                    if (Int32.TryParse(bankCodeString, out bankCode))
                    {
                        string bic = _LxBLZ.BICForBlz(bankCode);
                        if (!String.IsNullOrEmpty(bic))
                        {
                            // Assigning through the property raises the box's TextChanged and so
                            // the BIC notification.
                            BIC = bic;
                        }
                        else
                        {
                            //only if no data in BIC -> we enable it
                            _textBoxBIC.Enabled = true;
                        }

                        string name = _LxBLZ.NameForBlz(bankCode);
                        if (!String.IsNullOrEmpty(name))
                        {
                            BankName = name;
                        }
                        else
                        {
                            //only if no data in Name -> we enable it
                            _textBoxBankName.Enabled = true;
                        }

                        // Returning here keeps the filled boxes disabled; the lines below would
                        // re-enable them.
                        return;
                    }
                }

                // A short or non-numeric bank code clears both fields, then falls through to
                // re-enable them.
                BIC = String.Empty;
                BankName = String.Empty;
            }

            _textBoxBIC.Enabled = true;
            _textBoxBankName.Enabled = true;
            _textBoxBIC.Text = String.Empty;
            _textBoxBankName.Text = String.Empty;
        
        }

        private bool IsDE(string iban)
        {
            // The comparison is case-sensitive, so "de" is not treated as German.
            return
                !String.IsNullOrEmpty(iban) &&
                iban.Length >= 2 &&
                String.Compare(iban.Substring(0, 2), "DE", false, System.Globalization.CultureInfo.CurrentCulture) == 0;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raise a property changed notification.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // A binding in OnValidation mode gets the value written straight to its data source
            // instead of the event.
            Binding b = this.DataBindings[propertyName];
            if (b != null && b.DataSourceUpdateMode == DataSourceUpdateMode.OnValidation)
            {
                b.WriteValue();
            }
            else
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        #region event listener
        /// <summary>
        /// An IBAN of at least two characters that is not German only shows a warning; otherwise
        /// the current IBAN is split first so the dialog starts with its account number and bank
        /// code.
        /// </summary>
        private void _buttonBLZKonto_Click(object sender, EventArgs e)
        {
            string iban = IBAN;
            if (iban.Length > 1 && !IsDE(iban))
            {
                MessageBox.Show(Properties.Resources.WarningBLZ);
            }
            else
            {
                RetrieveAccountNumberAndBankCode();

                CalculateIBAN calc = new CalculateIBAN(_IIbanBicConverter)
                {
                    BankAccountNumber = BankAccountNumber,
                    BLZ = BLZ
                };

                if (calc.ShowDialog() == DialogResult.OK)
                {
                    // Setting the IBAN runs the text-changed lookups, so BIC and account number
                    // are then overwritten with the dialog's values.
                    IBAN = calc.IBAN;
                    BIC = calc.BIC;
                    BankAccountNumber = calc.BankAccountNumber;
                    OnPropertyChanged("BankAccountNumber");

                    string name = calc.BankName;
                    // Without a name from the dialog the bank-code lookup fills BIC and name; this
                    // also applies the German rules for enabling the boxes.
                    if (String.IsNullOrEmpty(name))
                    {
                        RetrieveNameAndBic();
                    }
                    else
                    {
                        _textBoxBankName.Text = name;
                    }

                    // A dialog without a bank code resets BLZ to 0.
                    if (calc.BLZ.HasValue)
                    {
                        BLZ = calc.BLZ.Value;
                    }
                    else
                    {
                        BLZ = 0;
                    }
                    OnPropertyChanged("BLZ");
                }
            }
        }

        /// <summary>
        /// Runs only for an empty box; the caret move is posted with BeginInvoke so it runs after
        /// the focus change has finished.
        /// </summary>
        private void _maskedTextBoxIBAN_Enter(object sender, EventArgs e)
        {
            if (_maskedTextBoxIBAN.Text.Length == 0)
            {
                this.BeginInvoke((MethodInvoker)delegate
                {
                    _maskedTextBoxIBAN.Select(0, 0);
                });
            }
        }

        /// <summary>
        /// The IBAN is reported first, then BIC and bank name are filled, then account number and
        /// bank code are split from it.
        /// </summary>
        private void _maskedTextBoxIBAN_TextChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("IBAN");
            RetrieveNameAndBic();
            RetrieveAccountNumberAndBankCode();
        }

        private void _textBoxBIC_TextChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("BIC");
        }

        private void _textBoxBankName_TextChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("BankName");
        }

        #endregion
    }
}
