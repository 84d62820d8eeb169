/*
 * Tests the IP address control, the bank account control with its IBAN dialog, the PIN dialog, and
 * the service client with its cache file and transmission regulation. Each window test class
 * builds and shows a real form in its constructor and disposes it in Dispose, and the "Controls
 * windows" collection keeps xUnit from running these classes in parallel. Modal dialogs are driven
 * by WinForms timers, which tick on the UI thread inside the modal loop, find the open form, then
 * fill or close it. The service tests point a per-user registry setting at a local server on a
 * free port and restore or delete that setting afterwards.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Lannetra.Common.UI.BankingInfo;
using Lannetra.Components.Elster.TransmissionInterfaces.Exceptions;
using Lannetra.Components.Elster.UI.IpControl;
using Lannetra.Components.ElsterUiLibrary;
using Lannetra.Components.IbanBicConverter;
using Lannetra.Components.ElsterService;
using Lannetra.Components.ElsterUtilities;
using Stubs.ElsterService;
using Xunit;

namespace ElsterTests
{
	/// <summary>
	/// The IP control in a host window, typed into section by section.
	/// </summary>
	[Collection("Controls windows")]
	public class IpControlTests : IDisposable
	{
		private readonly Form _form = new Form();
		private readonly IPControl _control = new IPControl();

		/// <summary>
		/// Showing the form creates the window handles that Type needs for its messages, and lets
		/// Focus set the control's ActiveControl.
		/// </summary>
		public IpControlTests()
		{
			_form.Controls.Add(_control);
			_form.Show();
		}

		public void Dispose()
		{
			_form.Dispose();
		}

		/// <summary>
		/// Types the text key by key from the section on, each key as the character message the box with the focus
		/// receives.
		/// </summary>
		private void Type(int section, string text)
		{
			// Focusing the box named "txt" plus the section number makes it the ActiveControl.
			// WndProc is protected, so it is reached by reflection. The ActiveControl is read
			// again for every character, so a key lands in whichever box holds the focus after the
			// previous key.
			_control.Controls.Find("txt" + section, false).Single().Focus();
			MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
			foreach (char c in text)
				wndProc.Invoke(_control.ActiveControl, new object[] { Message.Create(_control.ActiveControl.Handle, 0x102 /* WM_CHAR */, (IntPtr)c, IntPtr.Zero) });
		}

		/// <summary>
		/// The expected address shows "255" staying in section 1 and "168" landing in section 2
		/// after the dot. In section 3, "30" is kept and the final "0" is refused because 300 would
		/// pass 255. In section 4 the "x" is dropped and the 7 is kept.
		/// </summary>
		[Fact]
		public void TypedSectionsGiveTheAddressWithDigitsOnlyTheDotMovesOnAndTheKeyThatPassesOver255IsRefused()
		{
			Type(1, "255.168");
			Type(3, "300");
			Type(4, "x7");
			Assert.Equal("255.168.30.7", _control.Ip);
		}

		/// <summary>
		/// The cases show that spaces around a part are trimmed, that a zero part is shown as an
		/// empty section (".1.2."), and that three parts, a part over 255 or letters clear all four
		/// sections ("...").
		/// </summary>
		[Theory]
		[InlineData("10.0.0.1", "10.0.0.1")]
		[InlineData(" 10. 1.2.3", "10.1.2.3")]
		[InlineData("0.1.2.0", ".1.2.")]
		[InlineData("1.2.3", "...")]
		[InlineData("1.2.3.999", "...")]
		[InlineData("a.b.c.d", "...")]
		public void AnAssignedAddressIsSplitIntoSectionsOrClearedWhenInvalid(string ip, string expected)
		{
			// A valid address is set first, so a "..." result proves the invalid assignment
			// cleared the sections rather than leaving them empty from before.
			_control.Ip = "9.9.9.9";
			_control.Ip = ip;
			Assert.Equal(expected, _control.Ip);
		}
	}

	/// <summary>
	/// The bank account control in a host window, the IBAN typed in or computed in "BLZ + Konto-Nr.".
	/// </summary>
	[Collection("Controls windows")]
	public class BankingInfoTests : IDisposable
	{
		private readonly Form _form = new Form();
		private readonly BankingInfo2 _banking = new BankingInfo2();

		public BankingInfoTests()
		{
			_form.Controls.Add(_banking);
			_form.Show();
		}

		public void Dispose()
		{
			_form.Dispose();
		}

		/// <summary>
		/// Only direct children are searched, and Single throws when the name is missing or
		/// doubled, so a renamed inner control fails the test at once.
		/// </summary>
		private static T Find<T>(Control owner, string name) where T : Control
		{
			return (T)owner.Controls.Find(name, false).Single();
		}

		[Fact]
		public void AGermanIbanIsValidatedAndFillsBicBankAndAccountAndAnInvalidOneIsReported()
		{
			// The IBAN's characters 5 to 12 give BLZ 37040044, and the last ten give account
			// 0532013000, read back without its leading zero. BIC and bank name come from the BLZ
			// data, and the BIC box is disabled once it has been filled.
			Find<MaskedTextBox>(_banking, "_maskedTextBoxIBAN").Text = "DE89370400440532013000";

			Assert.Equal("DE89370400440532013000", _banking.IBAN);
			Assert.Equal("COBADEFFXXX", _banking.BIC);
			Assert.Equal("Commerzbank", _banking.BankName);
			Assert.Equal(37040044, _banking.BLZ);
			Assert.Equal("532013000", _banking.BankAccountNumber);
			Assert.False(Find<TextBox>(_banking, "_textBoxBIC").Enabled);
			Assert.True(_banking.ValidateIBAN(false));

			// Changing only the check digits from 89 to 88 makes the IBAN fail validation and
			// resets the BLZ to 0.
			Find<MaskedTextBox>(_banking, "_maskedTextBoxIBAN").Text = "DE88370400440532013000";
			Assert.False(_banking.ValidateIBAN(false));
			Assert.Equal(0, _banking.BLZ);
		}

		[Fact]
		public void BlzAndAccountNumberComputeTheIbanInTheDialog()
		{
			// Clicking _buttonBLZKonto returns only after CalculateIBAN has closed, as the
			// assertions after the click rely on. The timer waits until the dialog is open and
			// stops itself so it fills the dialog once. It then enters the BLZ and account and
			// presses OK.
			var timer = new Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				CalculateIBAN dialog = Application.OpenForms.OfType<CalculateIBAN>().FirstOrDefault();
				if (dialog == null)
					return;
				timer.Stop();
				Find<TextBox>(dialog, "_textBoxBLZ").Text = "50010517";
				Find<TextBox>(dialog, "_textBoxAccountNumber").Text = "5405395";
				Find<Button>(dialog, "_buttonOK").PerformClick();
			};
			timer.Start();

			Find<Button>(_banking, "_buttonBLZKonto").PerformClick();

			// The account 5405395 is padded to ten digits (0005405395) behind BLZ 50010517 and
			// check digits 77.
			Assert.Equal("DE77500105170005405395", _banking.IBAN);
			Assert.Equal("INGDDEFFXXX", _banking.BIC);
			Assert.Equal("ING-DiBa", _banking.BankName);
			Assert.Equal(50010517, _banking.BLZ);
			Assert.Equal("5405395", _banking.BankAccountNumber);
		}

		[Fact]
		public void ABankWithoutBicInTheBlzDataLeavesTheBicOpenAndAForeignIbanClearsBoth()
		{
			// The BLZ data has a name but no BIC for BLZ 76069559. The BIC therefore stays empty
			// with its box open for input, while the found name is locked.
			_banking.IBAN = "DE15760695590000012345";
			Assert.Equal("", _banking.BIC);
			Assert.True(Find<TextBox>(_banking, "_textBoxBIC").Enabled);
			Assert.Equal("Raiffeisenbank Musterdorf", _banking.BankName);
			Assert.False(Find<TextBox>(_banking, "_textBoxBankName").Enabled);

			// A British IBAN carries no BLZ, so the bank name is cleared and opened for input and
			// the BLZ becomes 0. It still passes ValidateIBAN, so validation isn't limited to
			// German IBANs.
			_banking.IBAN = "GB82WEST12345698765432";
			Assert.Equal("", _banking.BankName);
			Assert.True(Find<TextBox>(_banking, "_textBoxBankName").Enabled);
			Assert.Equal(0, _banking.BLZ);
			Assert.True(_banking.ValidateIBAN(false));
		}

		/// <summary>
		/// The first IBAN has the German length of 22 characters but a BLZ, 12345678, that isn't in
		/// the BLZ data. The second has 23 characters, and the third only 12.
		/// </summary>
		[Theory]
		[InlineData("DE58123456780123456789", EnumIbanConverterStatus.IBAN_keine_Bank_gefunden)]
		[InlineData("DE543704004405320130001", EnumIbanConverterStatus.IBAN_ungültig)]
		[InlineData("DE8937040044", EnumIbanConverterStatus.IBAN_Format_falsch)]
		public void CheckIbanTellsTheFormatTheGermanLengthAndAnUnknownBankApart(string iban, EnumIbanConverterStatus expected)
		{
			Assert.Equal(expected, new IbanBicConverterClass().CheckIban(iban));
		}

		/// <summary>
		/// The cases are a BLZ unknown to the BLZ data, and an 11-digit account number, one more
		/// digit than a German IBAN holds.
		/// </summary>
		[Theory]
		[InlineData("12345678", "123")]
		[InlineData("50010517", "12345678901")]
		public void NoIbanIsComputedForAnUnknownBankOrAMisshapenNumber(string blz, string account)
		{
			Assert.False(new IbanBicConverterClass().RetrieveIbanAndBic(blz, account, "").Success);
		}
	}

	/// <summary>
	/// The PIN dialog with the host's checks; the dialog's own messages ("ELSTER Konfiguration") are
	/// answered by a timer as the user would.
	/// </summary>
	[Collection("Controls windows")]
	public class PinDialogTests : IDisposable
	{
		/// <summary>
		/// The host's check accepts only "4711"; tests replace IsPinValid or CertificateExists to
		/// steer the dialog.
		/// </summary>
		private readonly PinDialog _dialog = new PinDialog { CertificateName = "Muster GmbH", IsPinValid = pin => pin == "4711" };
		private readonly Timer _answer = new Timer { Interval = 100 };

		public PinDialogTests()
		{
			// Every 100 ms each modal form titled "ELSTER Konfiguration" is closed. The dialog
			// itself is shown modeless, so the test keeps control and reads DialogResult
			// afterwards.
			_answer.Tick += (s, e) =>
			{
				foreach (Form message in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Text == "ELSTER Konfiguration").ToList())
					message.Close();
			};
			_answer.Start();
			_dialog.Show();
		}

		public void Dispose()
		{
			_answer.Dispose();
			_dialog.Dispose();
		}

		private void EnterAndPressOk(string pin)
		{
			var box = (TextBox)_dialog.Controls.Find("txtPin", false).Single();
			box.Focus();
			box.Text = pin;
			var ok = (Button)_dialog.Controls.Find("btnOk", false).Single();
			ok.Focus();
			ok.PerformClick();
		}

		[Fact]
		public void TheDialogReturnsThePinAndTheSaveChoice()
		{
			var save = (CheckBox)_dialog.Controls.Find("chkBx", false).Single();
			save.Focus();
			save.CheckState = CheckState.Checked;
			EnterAndPressOk("4711");

			Assert.Equal(DialogResult.OK, _dialog.DialogResult);
			Assert.Equal("4711", _dialog.Pin);
			Assert.True(_dialog.SavePin);

			// the dialog's picture (a blank placeholder) at its place
			using (var shot = new Bitmap(_dialog.Width, _dialog.Height))
			{
				_dialog.DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
				Assert.Equal(Color.White.ToArgb(), shot.GetPixel(60, 80).ToArgb());
			}
		}

		[Fact]
		public void AWrongPinIsRefusedAndTheDialogStaysOpen()
		{
			// The result stays None, so the dialog isn't closed, and the invalid-PIN label is
			// shown.
			EnterAndPressOk("0000");

			Assert.Equal(DialogResult.None, _dialog.DialogResult);
			Assert.True(_dialog.Controls.Find("lblInvalidPin", false).Single().Visible);
		}

		[Fact]
		public void AMissingCertificateCancelsAndAnInvalidOneIsShownInTheDialog()
		{
			// The exception from the host check is caught by the dialog, which stays open and puts
			// the certificate message in the label.
			_dialog.IsPinValid = pin => { throw new CertificateNotValidException(); };
			EnterAndPressOk("4711");
			Assert.Equal(DialogResult.None, _dialog.DialogResult);
			Assert.Equal("Das Zertifikat ist ungültig!", _dialog.Controls.Find("lblInvalidPin", false).Single().Text);

			// With no certificate the dialog ends with Cancel rather than showing the
			// invalid-certificate message again.
			_dialog.CertificateExists = () => false;
			EnterAndPressOk("4711");
			Assert.Equal(DialogResult.Cancel, _dialog.DialogResult);
		}
	}

	/// <summary>
	/// The client of the maker's service against its loopback stand-in, the cache file and the regulation.
	/// The address setting is global, hence a collection of its own.
	/// </summary>
	[Collection("ElsterService")]
	public class ElsterServiceTests : IDisposable
	{
		/// <summary>
		/// RegUtil takes the full path with the hive name. Dispose opens the same key without the
		/// hive, through Registry.CurrentUser.
		/// </summary>
		private const string SettingKey = @"HKEY_CURRENT_USER\Software\Tallatix\Elektronische Steueranmeldung\Optionen\ElsterServiceUrl";
		/// <summary>
		/// The earlier setting is read when the field is initialised, before the constructor
		/// overwrites it.
		/// </summary>
		private readonly string _previous = RegUtil.GetRegString(SettingKey);
		private readonly ElsterServiceServer _server = new ElsterServiceServer(ElsterServiceServer.FreePort());
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "ElsterServiceTests" + Guid.NewGuid().ToString("N"));

		public ElsterServiceTests()
		{
			RegUtil.SetRegString(SettingKey, _server.UrlTemplate);
			Directory.CreateDirectory(_folder);
		}

		public void Dispose()
		{
			// An empty earlier value counts as none: the setting is then deleted rather than
			// written back, so the test leaves no value behind.
			if (_previous.Length > 0)
				RegUtil.SetRegString(SettingKey, _previous);
			else
				using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Tallatix\Elektronische Steueranmeldung\Optionen", true))
					key?.DeleteValue("ElsterServiceUrl", false);
			_server.Dispose();
			Directory.Delete(_folder, true);
		}

		[Fact]
		public void GetErrorInfoReadsTheExplanationOfAnIdFromTheService()
		{
			using (var client = new DataServiceClient())
			{
				ErrorInfo info = client.GetErrorInfo("610301200");
				Assert.Equal("610301200", info.Id);
				Assert.StartsWith("Das Zertifikat ist abgelaufen", info.Explanation);
				Assert.False(info.ShowEricError);

				// without Fehlertextanzeige the ERiC text is shown
				Assert.True(client.GetErrorInfo("610101210").ShowEricError);
			}
		}

		[Fact]
		public void AnUnknownIdIsAServiceException()
		{
			using (var client = new DataServiceClient())
			{
				// An id the server doesn't know gives an exception rather than an empty ErrorInfo.
				Assert.Throws<ServiceException>(() => client.GetErrorInfo("4711"));
			}
		}

		[Fact]
		public void TheCacheFileKeepsErrorInfosAndTheRegulation()
		{
			string file = Path.Combine(_folder, "elsterservice.xml");
			// A cache file that doesn't exist gives null rather than an exception.
			Assert.Null(Service.FromXml(file));

			var service = new Service { NewTransmissionRegulation = NewTransmissionRegulation.FromXml(Regulation) };
			service.ErrorInfoList.Add(new ErrorInfo { Id = "1", Explanation = "Ursache", ShowEricError = false });
			service.ToXml(file, true);

			Service read = Service.FromXml(file);
			Assert.Equal("Ursache", read.ErrorInfoList.Single().Explanation);
			Assert.False(read.ErrorInfoList.Single().ShowEricError);
			// The regulation survives the round trip. Its tax type list, typed "white" in the XML,
			// comes back as Include.
			Assert.Equal(RegulationOperator.Include, read.NewTransmissionRegulation.TaxTypeList.Operator);
		}

		/// <summary>
		/// "black" is read as Exclude and "white" as Include, and the ids keep their order, as the
		/// next test asserts.
		/// </summary>
		private const string Regulation = "<Nutze_Neue_Technologie><Materialnummer_Liste typ=\"black\"><Materialnummer id=\"42\"/></Materialnummer_Liste>"
			+ "<Steuerart_Liste typ=\"white\"><Steuerart id=\"UStVA\"/><Steuerart id=\"LStA\"/></Steuerart_Liste></Nutze_Neue_Technologie>";

		[Fact]
		public void TheRegulationIsReadFromItsFileAndAnEmptyOrForeignFileIsRefused()
		{
			string file = Path.Combine(_folder, "regulation.xml");
			File.WriteAllText(file, Regulation);
			NewTransmissionRegulation regulation = NewTransmissionRegulation.FromFile(file);
			Assert.Equal(RegulationOperator.Exclude, regulation.MaterialNumberList.Operator);
			Assert.Equal("42", regulation.MaterialNumberList.Items.Single().Value);
			Assert.Equal(new[] { "UStVA", "LStA" }, regulation.TaxTypeList.Items.Select(i => i.Value));

			// An empty file and a missing file both give null. XML with another root element
			// throws instead.
			File.WriteAllText(file, "");
			Assert.Null(NewTransmissionRegulation.FromFile(file));
			Assert.Null(NewTransmissionRegulation.FromFile(Path.Combine(_folder, "missing.xml")));
			Assert.Throws<InvalidOperationException>(() => NewTransmissionRegulation.FromXml("<elsterservice/>"));
		}
	}
}
