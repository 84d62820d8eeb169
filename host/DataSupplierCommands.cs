/*
 * Reads, stores, exports and imports the data supplier record of a program id through
 * DataSupplier, printing its fields to the console. The program id defaults to the installation's
 * own. A ValidationException is caught and printed as "Ungültig" with exit code 1 instead of
 * ending the command. supplier-set validates before it stores, then prints the record read back
 * from the store.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using Lannetra.Components.ElsterDataSupplier;

namespace ElsterHost
{
	/// <summary>
	/// The data supplier record of a program, kept in the registry.
	/// </summary>
	internal static class DataSupplierCommands
	{
		[Command("supplier-get", "supplier-get [PROGRAMID]   read the data supplier record (missing keys are created)")]
		private static int Get(string[] args)
		{
			string programId = args.Length > 0 ? args[0] : Installation.ProgramId;
			DataSupplier supplier = DataSupplier.GetDataSupplier(programId);
			Print(supplier);
			Console.WriteLine("IsCurrentDataSupplier: " + DataSupplier.IsCurrentDataSupplier(programId));
			return 0;
		}

		[Command("supplier-set", "supplier-set PROGRAMID NAME STRASSE PLZ ORT TELEFON EMAIL   validate, store and read back")]
		private static int Set(string[] args)
		{
			// Fewer than seven arguments throw with the usage text; any extra arguments are
			// ignored.
			if (args.Length < 7)
				throw new ArgumentException("supplier-set PROGRAMID NAME STRASSE PLZ ORT TELEFON EMAIL");

			var supplier = new DataSupplier { Name = args[1], Strasse = args[2], Plz = args[3], Ort = args[4], Telefon = args[5], Email = args[6] };
			try
			{
				DataSupplier.Validate(supplier);
			}
			catch (ValidationException ex)
			{
				Console.WriteLine("Ungültig: " + ex.Message);
				return 1;
			}

			DataSupplier.SetDataSupplier(supplier, args[0]);
			Print(DataSupplier.GetDataSupplier(args[0]));
			return 0;
		}

		[Command("supplier-export", "supplier-export [PROGRAMID]   the stored record as XML and as CSV")]
		private static int Export(string[] args)
		{
			DataSupplier supplier = DataSupplier.GetDataSupplier(args.Length > 0 ? args[0] : Installation.ProgramId);
			Console.WriteLine(supplier.ToXml());
			Console.WriteLine(supplier.ToString());
			return 0;
		}

		[Command("supplier-import", "supplier-import FILE   read a record from an XML or CSV file and validate it")]
		private static int Import(string[] args)
		{
			string text = File.ReadAllText(args[0]);
			var supplier = new DataSupplier();
			// Leading whitespace is skipped; text starting with '<' is read as XML, anything else
			// is trimmed and read in the string form.
			if (text.TrimStart().StartsWith("<", StringComparison.Ordinal))
				supplier.InitXml(text);
			else
				supplier.InitString(text.Trim());
			// Printed before validation, so an invalid record is still shown in full.
			Print(supplier);
			try
			{
				supplier.Validate();
			}
			catch (ValidationException ex)
			{
				Console.WriteLine("Ungültig: " + ex.Message);
				return 1;
			}
			return 0;
		}

		private static void Print(DataSupplier supplier)
		{
			Console.WriteLine("Name:    " + supplier.Name);
			Console.WriteLine("Strasse: " + supplier.Strasse);
			Console.WriteLine("PLZ:     " + supplier.Plz);
			Console.WriteLine("Ort:     " + supplier.Ort);
			Console.WriteLine("Telefon: " + supplier.Telefon);
			Console.WriteLine("E-Mail:  " + supplier.Email);
		}
	}
}
