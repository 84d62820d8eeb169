/*
 * Maps host commands to ERiC calls. Each method carries a Command attribute with its name and
 * usage text, takes the remaining arguments and returns 0 on success or 1 on failure. An unknown
 * check type throws instead. Validate and Preview use an ElsterAccessCreator that is disposed
 * after each call, and both print through PrintResult. TaxOffices uses the same creator, and
 * TaxOffice and FedStates use the static TaxNr lookups. Check, FormatTaxNr, EricVersion and Send
 * each create a new ElsterComFactory; Send first fills gaps in the caller's metadata from the host
 * settings.
 */
using System;
using System.IO;
using Lannetra.Components.Elster.DbUtilities;
using Lannetra.Components.ElsterAccess;
using Lannetra.Components.ElsterAccess.ElsterBearbeiteVorgang;
using Lannetra.Components.ElsterInterfaces.V2;
using Lannetra.Components.ElsterSchema;

namespace ElsterHost
{
	/// <summary>
	/// ERiC (012 over the bindings of 015) as the host calls it.
	/// </summary>
	internal static class EricCommands
	{
		[Command("validate", "validate FILE   check a tax case (ELSTER XML) with ERiC: code, text and the rule errors")]
		private static int Validate(string[] args)
		{
			// The creator is disposed when the block ends, after the result has been printed and
			// the return value chosen.
			using (var creator = new ElsterAccessCreator())
			{
				// The whole file is read into one string and passed as the case XML, so a missing
				// file throws before any ERiC call.
				IProcessResult result = creator.CreateElsterExecuteOperation().ElsterValidate(File.ReadAllText(args[0]));
				PrintResult(result);
				// Only ERiC code 0 gives 0; any other code, negative or positive, gives 1.
				return result.ErrorCode == 0 ? 0 : 1;
			}
		}

		[Command("preview", "preview FILE OUT.pdf   write the PDF preview of a tax case")]
		private static int Preview(string[] args)
		{
			using (var creator = new ElsterAccessCreator())
			{
				// The output path is made absolute first, so a relative name such as out.pdf
				// resolves against the host's current directory. The same absolute path is printed
				// on success.
				IProcessResult result = creator.CreateElsterExecuteOperation().ElsterPreview(File.ReadAllText(args[0]), Path.GetFullPath(args[1]));
				PrintResult(result);
				if (result.ErrorCode == 0)
					Console.WriteLine("PDF: " + Path.GetFullPath(args[1]));
				return result.ErrorCode == 0 ? 0 : 1;
			}
		}

		[Command("taxoffices", "taxoffices LAND   the tax offices of a federal state (Finanzamt-Landnummer, e.g. 28)")]
		private static int TaxOffices(string[] args)
		{
			using (var creator = new ElsterAccessCreator())
			{
				// A null result means ERiC does not know the state number; this is reported and
				// gives 1.
				IElsterTaxOffices offices = creator.CreateEricHoleFinanzaemter(args[0]);
				if (offices == null)
				{
					Console.WriteLine("ERiC kennt die Landnummer " + args[0] + " nicht.");
					return 1;
				}
				// Each office is printed as its federal tax office number, then its name.
				foreach (ITaxOffice office in offices.TaxOfficeArray())
					Console.WriteLine(office.FedTaxOfficeNrField + "  " + office.NameField);
				return 0;
			}
		}

		[Command("taxoffice", "taxoffice BUFANR | taxoffice BUNDESLAND STEUERNR   a tax office's data (TaxNr.GetFinanzamtDaten)")]
		private static int TaxOffice(string[] args)
		{
			string bufaNr = args[0];
			// With two arguments, the first is parsed as a federal state number and turned into a
			// tax district, and the tax number in the second becomes the BuFa number. With one
			// argument, args[0] is used directly as the BuFa number.
			if (args.Length > 1)
			{
				int finanzBezirk = TaxNr.GetBundesFinanzBezirk(int.Parse(args[0]));
				bufaNr = TaxNr.GetBundesFinanzamtNr(finanzBezirk, args[1]);
				Console.WriteLine("Finanzbezirk " + finanzBezirk + ", BuFa-Nr. " + bufaNr);
			}
			// Null means no office has that number; otherwise every field is printed as it is, and
			// null fields concatenate as empty text.
			ITaxOfficeData data = TaxNr.GetFinanzamtDaten(bufaNr);
			if (data == null)
			{
				Console.WriteLine("Kein Finanzamt mit der BuFa-Nr. " + bufaNr + ".");
				return 1;
			}
			Console.WriteLine(data.FedTaxOfficeNr + " " + data.TaxOfficeName);
			Console.WriteLine("Anschrift:  " + data.Street + " " + data.HouseNr + ", " + data.ZipCode + " " + data.Town);
			Console.WriteLine("Postfach:   " + data.LockboxNr + ", " + data.ZipCodeLockbox);
			Console.WriteLine("Telefon:    " + data.Phone + "   Fax: " + data.Fax);
			Console.WriteLine("Internet:   " + data.Url);
			Console.WriteLine("Bank 1:     " + data.BankName1 + "  IBAN " + data.Iban1 + "  BIC " + data.Bic1);
			Console.WriteLine("Bank:       " + data.BankNameLocal + "  IBAN " + data.IbanLocal + "  BIC " + data.BicLocal);
			Console.WriteLine("Geöffnet:   " + data.OpeningTime);
			Console.WriteLine("Bemerkung:  " + data.Remark);
			return 0;
		}

		[Command("fedstates", "fedstates   the federal-state numbers of the tax offices per tax district (TaxNr)")]
		private static int FedStates(string[] args)
		{
			// The array index is the tax district: entry i is printed with the state number and
			// country key that TaxNr derives from i.
			ITaxOfficeFedStateNumber[] states = TaxNr.GetTaxOfficeFedStateNumbers.FedStateArray();
			for (int finanzBezirk = 0; finanzBezirk < states.Length; finanzBezirk++)
			{
				Console.WriteLine("Finanzbezirk {0,2}  Bundesland {1,2}  Landnummer {2}  {3}", finanzBezirk, TaxNr.GetBuLaNrFromBuFinBez(finanzBezirk),
					TaxNr.GetCountryKey(finanzBezirk), states[finanzBezirk].Name);
			}
			return 0;
		}

		[Command("check", "check iban|bic|taxid|taxnr|bufa VALUE   ERiC's check of the value (ElsterComFactory, as an external application asks)")]
		private static int Check(string[] args)
		{
			var factory = new ElsterComFactory();
			bool valid;
			// The type is matched case-insensitively, so IBAN and iban both work. Every branch
			// assigns valid through its out parameter, and an unknown type throws before anything
			// is printed.
			switch (args[0].ToLowerInvariant())
			{
				case "iban": factory.IsIbanValid(args[1], out valid); break;
				case "bic": factory.IsBicValid(args[1], out valid); break;
				case "taxid": factory.IsTaxIdValid(args[1], out valid); break;
				case "taxnr": factory.IsFederalTaxNumberValid(args[1], out valid); break;
				case "bufa": factory.IsFederalTaxOfficeNumberValid(args[1], out valid); break;
				default: throw new ArgumentException("check iban|bic|taxid|taxnr|bufa VALUE");
			}
			Console.WriteLine(args[1] + (valid ? " ist gültig." : " ist ungültig."));
			return valid ? 0 : 1;
		}

		[Command("format-taxnr", "format-taxnr STEUERNR13   the 13-digit tax number in the format of its federal state")]
		private static int FormatTaxNr(string[] args)
		{
			// An empty formatted string means the number was not accepted; it selects the message
			// and the return value 1.
			new ElsterComFactory().GetTaxNumberInNotificationOfTheFederalState(args[0], out string formatted);
			Console.WriteLine(formatted.Length > 0 ? formatted : "Keine gültige 13-stellige Steuernummer.");
			return formatted.Length > 0 ? 0 : 1;
		}

		[Command("eric-version", "eric-version   the ERiC version, long version and file version")]
		private static int EricVersion(string[] args)
		{
			var factory = new ElsterComFactory();
			// The three version strings are fetched separately from the same factory and printed
			// on one line.
			factory.GetEricVersion(out string version);
			factory.GetEricLongVersion(out string longVersion);
			factory.GetEricFileVersion(out string fileVersion);
			Console.WriteLine("ERiC " + version + " (" + longVersion + "), Datei " + fileVersion);
			return 0;
		}

		[Command("send", "send METADATA.xml TAXDATA.xml TAXTYPE PERIOD   ElsterComFactory.Send as an external application calls it (TAXTYPE 1 = UStVA, PERIOD 0 or 2012..2015)")]
		private static int Send(string[] args)
		{
			// The external application's metadata (ElsDat); without a data folder and app id, the host's own.
			var metadata = new ElsterMetadata();
			// SetData takes the whole file content; afterwards only the data path and app id are
			// filled in, and only when they are empty.
			metadata.SetData(File.ReadAllText(args[0]));
			if (string.IsNullOrEmpty(metadata.ProductInfoDataPath))
				metadata.ProductInfoDataPath = Installation.FolderSetting("DataPath");
			if (string.IsNullOrEmpty(metadata.ProductInfoAppId))
				metadata.ProductInfoAppId = Installation.Setting("AppId");

			// TAXTYPE and PERIOD are parsed as integers, so a non-numeric value throws before
			// anything is sent.
			new ElsterComFactory().Send(metadata, File.ReadAllText(args[1]), int.Parse(args[2]), int.Parse(args[3]), IntPtr.Zero,
				out string guid, out int errCode, out string errText);
			// Success needs both a zero code and a nonempty GUID; code 0 with an empty GUID still
			// counts as rejected.
			if (errCode != 0 || string.IsNullOrEmpty(guid))
			{
				Console.WriteLine("Abgelehnt (" + errCode + "): " + errText);
				return 1;
			}
			Console.WriteLine("Gespeichert: " + guid + " (db-get " + guid + " zeigt den Fall)");
			return 0;
		}

		private static void PrintResult(IProcessResult result)
		{
			Console.WriteLine("Code:  " + result.ErrorCode);
			Console.WriteLine("Text:  " + result.ErrorText);
			// Rule errors are only listed when ServerResult is an EricBearbeiteVorgang. Otherwise,
			// or when Items is null, the empty array skips the loop and only code and text appear.
			var vorgang = result.ServerResult as EricBearbeiteVorgang;
			foreach (object item in vorgang?.Items ?? new object[0])
			{
				// Only FehlerRegelpruefungTyp items are printed; items of any other type are
				// skipped.
				var fehler = item as FehlerRegelpruefungTyp;
				if (fehler != null)
					Console.WriteLine("Regel: " + fehler.FachlicheFehlerId + " " + fehler.Feldidentifikator + ": " + fehler.Text);
			}
		}
	}
}
