/*
 * Checks an IBAN in stages (format, check digits, country, German structure, bank lookup) and
 * returns the status of the first stage that fails. RetrieveAccountNumberAndBankCode splits only
 * the German IBANs that pass the structure check. RetrieveIbanAndBic computes the check digits
 * from a German bank code and account number. Both fill their response through Bank, which looks
 * up the BIC and bank name in the BLZ database.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using lxblz50;

namespace Lannetra.Components.IbanBicConverter
{
	/// <summary>
	/// IBAN check by ISO 13616 (check digits modulo 97); German IBANs are split into bank code and account
	/// number, and the bank is looked up in the BLZ database.
	/// </summary>
	public class IbanBicConverterClass : IIbanBicConverter
	{
		/// <summary>
		/// "DE", two check digits, an 8-digit bank code and a 10-digit account number.
		/// </summary>
		private const int GermanIbanLength = 22;
		private readonly LxBLZ _lxBlz = new LxBLZClass();

		public EnumIbanConverterStatus CheckIban(string iban)
		{
			iban = Normalize(iban);
			// Two letters, two digits, then 11 to 30 letters or digits, which gives 15 to 34
			// characters in all.
			if (!Regex.IsMatch(iban, "^[A-Z]{2}[0-9]{2}[A-Z0-9]{11,30}$"))
			{
				return EnumIbanConverterStatus.IBAN_Format_falsch;
			}
			// Moving the first four characters to the end gives a valid IBAN a remainder of 1:
			// DE89370400440532013000 becomes 370400440532013000DE89, and 370400440532013000131489
			// mod 97 = 1.
			if (Modulo97(iban.Substring(4) + iban.Substring(0, 4)) != 1)
			{
				return EnumIbanConverterStatus.IBAN_Prüfziffer_falsch;
			}
			if (!iban.StartsWith("DE", StringComparison.Ordinal))
			{
				return EnumIbanConverterStatus.erfolgreich_geprueft_ohne_Bank;
			}
			if (iban.Length != GermanIbanLength || !iban.Skip(4).All(char.IsDigit))
			{
				return EnumIbanConverterStatus.IBAN_ungültig;
			}
			// At most 8 digits (99999999), so the bank code fits an int; an empty name means the
			// bank code is unknown.
			return string.IsNullOrEmpty(_lxBlz.NameForBlz(int.Parse(iban.Substring(4, 8), CultureInfo.InvariantCulture)))
				? EnumIbanConverterStatus.IBAN_keine_Bank_gefunden
				: EnumIbanConverterStatus.erfolgreich_geprüft_mit_Bank;
		}

		public IbanBicConverterResponse RetrieveAccountNumberAndBankCode(string iban)
		{
			EnumIbanConverterStatus status = CheckIban(iban);
			// An unknown bank code still passes here, so its response has Success true.
			if (status != EnumIbanConverterStatus.erfolgreich_geprüft_mit_Bank && status != EnumIbanConverterStatus.IBAN_keine_Bank_gefunden)
			{
				return new IbanBicConverterResponse();
			}
			iban = Normalize(iban);
			return Bank(iban, iban.Substring(4, 8), iban.Substring(12));
		}

		public IbanBicConverterResponse RetrieveIbanAndBic(string bankCode, string accountNumber, string countryCode)
		{
			bankCode = bankCode?.Trim() ?? string.Empty;
			accountNumber = accountNumber?.Trim() ?? string.Empty;
			if ((!string.IsNullOrEmpty(countryCode) && countryCode != "DE")
				|| !Regex.IsMatch(bankCode, "^[0-9]{8}$") || !Regex.IsMatch(accountNumber, "^[0-9]{1,10}$")
				|| string.IsNullOrEmpty(_lxBlz.NameForBlz(int.Parse(bankCode, CultureInfo.InvariantCulture))))
			{
				return new IbanBicConverterResponse();
			}
			// The account number is padded to 10 digits: 532013000 becomes 0532013000.
			string bban = bankCode + accountNumber.PadLeft(10, '0');
			// "131400" is DE00 with D=13 and E=14. For 370400440532013000131400 the remainder is
			// 9, and 98 - 9 = 89 gives DE89.
			int checkDigits = 98 - Modulo97(bban + "131400");
			return Bank("DE" + checkDigits.ToString("00", CultureInfo.InvariantCulture) + bban, bankCode, accountNumber.PadLeft(10, '0'));
		}

		private IbanBicConverterResponse Bank(string iban, string bankCode, string accountNumber)
		{
			int blz = int.Parse(bankCode, CultureInfo.InvariantCulture);
			return new IbanBicConverterResponse
			{
				Success = true,
				Iban = iban,
				BankCode = bankCode,
				AccountNumber = accountNumber,
				Bic = _lxBlz.BICForBlz(blz),
				BankName = _lxBlz.NameForBlz(blz)
			};
		}

		private static string Normalize(string iban)
		{
			return (iban ?? string.Empty).Replace(" ", string.Empty).ToUpperInvariant();
		}

		/// <summary>
		/// The remainder modulo 97 of the number that the text stands for, letters counting A = 10 to Z = 35.
		/// </summary>
		private static int Modulo97(string text)
		{
			// Keeping only the remainder avoids overflow on numbers of up to 60 digits.
			int remainder = 0;
			foreach (char c in text)
			{
				int value = char.IsDigit(c) ? c - '0' : c - 'A' + 10;
				// A letter stands for two digits, so it shifts the remainder by 100: for D,
				// remainder*100+13.
				remainder = (remainder * (value < 10 ? 10 : 100) + value) % 97;
			}
			return remainder;
		}
	}
}
