/*
 * Tests the data supplier record that DataSupplier keeps under HKCU\Software\Tallatix\<program
 * id>, its semicolon text and XML forms, and its validation. Each test instance takes a new
 * program id from a GUID, and Dispose deletes that key tree (without throwing if it is absent), so
 * tests share no registry state. Valid gives a record that passes; the validation tests change
 * single fields of it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Lannetra.Components.ElsterDataSupplier;
using Lannetra.Components.ElsterUtilities;
using Xunit;

namespace ElsterTests
{
	/// <summary>
	/// The data supplier record of a program in the registry (HKCU, a program id of its own per test).
	/// </summary>
	public class DataSupplierTests : IDisposable
	{
		private readonly string _programId = "ElsterTest" + Guid.NewGuid().ToString("N");

		public void Dispose()
		{
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\Tallatix\" + _programId, false);
		}

		private static DataSupplier Valid()
		{
			return new DataSupplier { Name = "Muster GmbH", Strasse = "Hauptstr. 1", Plz = "12345", Ort = "Berlin", Telefon = "030 1234", Email = "info@mueller-bau.de" };
		}

		[Fact]
		public void SetThenGetReturnsTheRecordAndItRoundTripsThroughXmlAndCsv()
		{
			DataSupplier.SetDataSupplier(Valid(), _programId);

			DataSupplier stored = DataSupplier.GetDataSupplier(_programId);
			// The text form lists Name, Strasse, Plz, Ort, Telefon and Email in this order, joined
			// by semicolons. InitXml and InitString read the same fields back.
			Assert.Equal("Muster GmbH;Hauptstr. 1;12345;Berlin;030 1234;info@mueller-bau.de", stored.ToString());

			var fromXml = new DataSupplier();
			fromXml.InitXml(stored.ToXml());
			Assert.Contains("<PLZ>12345</PLZ>", stored.ToXml());
			Assert.Equal(stored.ToString(), fromXml.ToString());

			var fromCsv = new DataSupplier();
			fromCsv.InitString(stored.ToString());
			Assert.Equal("Berlin", fromCsv.Ort);
		}

		[Fact]
		public void GetCreatesTheMissingKeysAndSetMarksTheProgramAsDataSender()
		{
			// Reading an unknown program creates its keys, such as Elster/Email, and returns empty
			// fields. The program only counts as data supplier once a record has been set.
			DataSupplier empty = DataSupplier.GetDataSupplier(_programId);

			Assert.Equal(string.Empty, empty.Name);
			// RegKeyExists takes the path with slashes and the HKCU abbreviation.
			Assert.True(RegUtil.RegKeyExists($@"HKCU/Software/Tallatix/{_programId}/Elster/Email"));
			Assert.False(DataSupplier.IsCurrentDataSupplier(_programId));

			DataSupplier.SetDataSupplier(Valid(), _programId);
			Assert.True(DataSupplier.IsCurrentDataSupplier(_programId));
		}

		/// <summary>
		/// The cases are a four-digit postcode, an e-mail without "@", and a missing e-mail.
		/// ToString and ToXml validate first, so they throw as well.
		/// </summary>
		[Theory]
		[InlineData("1234", "info@muster.de", "Postleitzahl")]
		[InlineData("12345", "info-muster.de", "E-Mail")]
		[InlineData("12345", null, "E-Mail ist erforderlich")]
		public void AnInvalidRecordIsReportedAndNeitherTurnedIntoTextNorXml(string plz, string email, string message)
		{
			DataSupplier supplier = Valid();
			supplier.Plz = plz;
			supplier.Email = email;

			Assert.Contains(message, Assert.Throws<ValidationException>(() => DataSupplier.Validate(supplier)).Message);
			Assert.Throws<ValidationException>(() => supplier.ToString());
			Assert.Throws<ValidationException>(() => supplier.ToXml());
		}
	}
}
