/*
 * Lets the user enter a bank code and an account number, and shows the IBAN, BIC and bank name
 * that the converter derives from them. Each text change in either box runs the conversion again
 * and replaces the stored response, which the read-only properties return. OK is enabled only
 * while that response reports success.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Lannetra.Components.IbanBicConverter;

namespace Lannetra.Common.UI.BankingInfo
{
	/// <summary>
	/// Dialog "BLZ + Konto-Nr.": computes IBAN and BIC from a German bank code and account number while they are
	/// typed; OK only once both give an IBAN.
	/// </summary>
	public class CalculateIBAN : Form
	{
		private readonly IIbanBicConverter _converter;
		/// <summary>
		/// Starts with an empty response, so the result properties can be read before anything has
		/// been typed.
		/// </summary>
		private IbanBicConverterResponse _response = new IbanBicConverterResponse();

		private TextBox _textBoxBLZ;
		private TextBox _textBoxAccountNumber;
		private Label _labelIBANValue;
		private Label _labelBICValue;
		private Label _labelBankValue;
		private Label _labelHint;
		private Button _buttonOK;
		private Button _buttonCancel;

		public CalculateIBAN(IIbanBicConverter converter)
		{
			_converter = converter;
			InitializeComponent();
		}

		public string BankAccountNumber
		{
			get { return _textBoxAccountNumber.Text.Trim(); }
			set { _textBoxAccountNumber.Text = value; }
		}

		public int? BLZ
		{
			get
			{
				int blz;
				// NumberStyles.None accepts digits only, so a sign, spaces or an empty box give
				// null.
				return int.TryParse(_textBoxBLZ.Text, NumberStyles.None, CultureInfo.InvariantCulture, out blz) ? blz : (int?)null;
			}
			// Null and 0 both leave the box empty.
			set { _textBoxBLZ.Text = value.HasValue && value.Value != 0 ? value.Value.ToString(CultureInfo.InvariantCulture) : string.Empty; }
		}

		public string IBAN
		{
			get { return _response.Iban; }
		}

		public string BIC
		{
			get { return _response.Bic; }
		}

		public string BankName
		{
			get { return _response.BankName; }
		}

		private void Calculate(object sender, EventArgs e)
		{
			_response = _converter.RetrieveIbanAndBic(_textBoxBLZ.Text, _textBoxAccountNumber.Text, "");
			_labelIBANValue.Text = _response.Iban;
			_labelBICValue.Text = _response.Bic;
			_labelBankValue.Text = _response.BankName;
			// The hint stays hidden while either box is empty, so a half-filled form shows no
			// error.
			_labelHint.Visible = !_response.Success && _textBoxBLZ.Text.Length > 0 && _textBoxAccountNumber.Text.Length > 0;
			_buttonOK.Enabled = _response.Success;
		}

		private void InitializeComponent()
		{
			_textBoxBLZ = new TextBox { Location = new Point(110, 12), Size = new Size(120, 20), MaxLength = 8, Name = "_textBoxBLZ", TabIndex = 1 };
			_textBoxAccountNumber = new TextBox { Location = new Point(110, 38), Size = new Size(120, 20), MaxLength = 10, Name = "_textBoxAccountNumber", TabIndex = 3 };
			_labelIBANValue = new Label { Location = new Point(110, 70), Size = new Size(220, 16), Name = "_labelIBANValue" };
			_labelBICValue = new Label { Location = new Point(110, 90), Size = new Size(220, 16), Name = "_labelBICValue" };
			_labelBankValue = new Label { Location = new Point(110, 110), Size = new Size(220, 16), Name = "_labelBankValue" };
			_labelHint = new Label { Location = new Point(12, 134), Size = new Size(320, 16), ForeColor = Color.Red, Visible = false,
				Text = "Bankleitzahl oder Kontonummer ist ungültig." };
			_buttonOK = new Button { Text = "OK", Location = new Point(166, 160), Size = new Size(80, 23), DialogResult = DialogResult.OK,
				Enabled = false, Name = "_buttonOK", TabIndex = 4 };
			_buttonCancel = new Button { Text = "Abbrechen", Location = new Point(252, 160), Size = new Size(80, 23),
				DialogResult = DialogResult.Cancel, Name = "_buttonCancel", TabIndex = 5 };
			_textBoxBLZ.TextChanged += Calculate;
			_textBoxAccountNumber.TextChanged += Calculate;

			Controls.AddRange(new Control[]
			{
				new Label { Text = "&Bankleitzahl:", Location = new Point(12, 15), AutoSize = true, TabIndex = 0 }, _textBoxBLZ,
				new Label { Text = "&Kontonummer:", Location = new Point(12, 41), AutoSize = true, TabIndex = 2 }, _textBoxAccountNumber,
				new Label { Text = "IBAN:", Location = new Point(12, 70), AutoSize = true }, _labelIBANValue,
				new Label { Text = "BIC:", Location = new Point(12, 90), AutoSize = true }, _labelBICValue,
				new Label { Text = "Bank:", Location = new Point(12, 110), AutoSize = true }, _labelBankValue,
				_labelHint, _buttonOK, _buttonCancel
			});
			AcceptButton = _buttonOK;
			CancelButton = _buttonCancel;
			ClientSize = new Size(344, 195);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "IBAN aus BLZ und Kontonummer berechnen";
		}
	}
}
