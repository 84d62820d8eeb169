/*
 * Exercises the ELSTER access layer through xUnit facts: validation, PDF preview, tax office
 * lookup, utility checks, schema parsing, a metadata round trip and sending. Most facts create an
 * access creator, run one operation on it and dispose it in a using block, so no creator state
 * carries over between facts. UStVA is the shared payload. The edited cases derive from it by a
 * single string Replace, so each failure points at the one element that was changed. The send fact
 * sits in its own class in the DataServer collection because the send stores the case through a
 * data server whose folder and app id are static.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Lannetra.Components.Elster.DataProvider;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.Elster.DbUtilities;
using Lannetra.Components.ElsterAccess;
using Lannetra.Components.ElsterAccess.ElsterBearbeiteVorgang;
using Lannetra.Components.ElsterInterfaces.V2;
using Lannetra.Components.ElsterSchema;
using Lannetra.Components.ElsterUtilities;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;
using Xunit;

namespace ElsterTests
{
	/// <summary>
	/// ERiC through 012 and the bindings of 015, over the ericapi stand-in beside the tests.
	/// </summary>
	public class EricTests
	{
		/// <summary>
		/// Baseline advance return that the tests expect to pass validation unchanged. Failing
		/// inputs are derived by replacing one literal substring, so every Replace target used
		/// below must stay present here exactly as written. The NutzdatenTicket value 7 is what the
		/// rule-error fact reads back.
		/// </summary>
		internal const string UStVA = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<Elster xmlns=""http://www.elster.de/elsterxml/schema/v11""><TransferHeader version=""11""><Verfahren>ElsterAnmeldung</Verfahren>
<DatenArt>UStVA</DatenArt><Vorgang>send-Auth</Vorgang><Testmerker>700000004</Testmerker><HerstellerID>74931</HerstellerID>
<DatenLieferant>Müller GmbH</DatenLieferant></TransferHeader><DatenTeil><Nutzdatenblock><NutzdatenHeader version=""11"">
<NutzdatenTicket>7</NutzdatenTicket><Empfaenger id=""F"">9181</Empfaenger></NutzdatenHeader><Nutzdaten>
<Anmeldungssteuern xmlns=""http://finkonsens.de/elster/elsteranmeldung/ustva/v2024"" art=""UStVA"" version=""2024"">
<Steuerfall><Umsatzsteuervoranmeldung><Jahr>2024</Jahr><Zeitraum>01</Zeitraum><Steuernummer>9181081508159</Steuernummer>
<Kz09>74931</Kz09><Kz81>1000</Kz81><Kz86>200</Kz86><Kz66>50.00</Kz66><Kz83>154.00</Kz83></Umsatzsteuervoranmeldung>
</Steuerfall></Anmeldungssteuern></Nutzdaten></Nutzdatenblock></DatenTeil></Elster>";

		/// <summary>
		/// Creates and disposes a creator for each call, so every validation runs on a fresh
		/// execute operation. Callers read the returned result after the dispose.
		/// </summary>
		private static IProcessResult Validate(string xml)
		{
			using (var creator = new ElsterAccessCreator())
				return creator.CreateElsterExecuteOperation().ElsterValidate(xml);
		}

		[Fact]
		public void ValidateAcceptsACorrectUStVA()
		{
			IProcessResult result = Validate(UStVA);

			// A clean run is expected to give code 0 and no items. Items() may return null, and
			// the fallback array lets Assert.Empty accept both null and empty.
			Assert.Equal(0, result.ErrorCode);
			Assert.Empty(((IEricBearbeiteVorgang)result.ServerResult).Items() ?? new object[0]);
		}

		[Fact]
		public void ValidateReturnsTheRuleErrorsOfTheProcessingResult()
		{
			// Only the Kz83 value changes, so the document still passes the schema and the failure
			// is expected from the rule check instead.
			IProcessResult result = Validate(UStVA.Replace("<Kz83>154.00", "<Kz83>150.00"));

			Assert.Equal((int)EricFehlerCode.PruefFehler, result.ErrorCode);
			Assert.Contains("Plausibilitätsprüfung", result.ErrorText);
			// Single() fails the test if the rule check yields no rule error or more than one.
			// OfType ignores items of other types in the result.
			var fehler = ((EricBearbeiteVorgang)result.ServerResult).Items.OfType<FehlerRegelpruefungTyp>().Single();
			Assert.Equal("100083", fehler.FachlicheFehlerId);
			Assert.Equal("7", fehler.NutzdatenTicket);
			// Validation alone produces a processing result but no server answer.
			Assert.Null(result.ServerAnswer);
		}

		[Fact]
		public void ValidateStopsAtTheXmlCheckAndAtAFailedTransferHeader()
		{
			// Dropping a required element stops at the schema check: the code is the schema error,
			// the text names the element, and no processing result is produced.
			IProcessResult missing = Validate(UStVA.Replace("<Steuernummer>9181081508159</Steuernummer>", ""));
			Assert.Equal((int)EricFehlerCode.XmlSchemaFehler, missing.ErrorCode);
			Assert.Contains("'Steuernummer'", missing.ErrorText);
			Assert.Null(missing.ServerResult);

			// Kz09 carries the same value as the header's HerstellerID. Shortening it is expected
			// to fail as a transfer header error, not as a schema error.
			IProcessResult header = Validate(UStVA.Replace("<Kz09>74931</Kz09>", "<Kz09>749</Kz09>"));
			Assert.Equal((int)EricFehlerCode.TransferHeaderFehler, header.ErrorCode);
			Assert.Contains("TransferHeader", header.ErrorText);
		}

		[Fact]
		public void AnAnnualReturnGetsItsTradeMarkFieldBesideItsNestedFields()
		{
			// A second procedure and data kind whose body is a generic Formular with Feld entries
			// instead of Kz elements. Only a zero error code is asserted.
			IProcessResult result = Validate(@"<?xml version=""1.0"" encoding=""UTF-8""?>
<Elster xmlns=""http://www.elster.de/elsterxml/schema/v11""><TransferHeader version=""11""><Verfahren>ElsterErklaerung</Verfahren>
<DatenArt>EUER</DatenArt><Vorgang>send-Auth</Vorgang><Testmerker>700000004</Testmerker><HerstellerID>74931</HerstellerID>
<DatenLieferant>Müller GmbH</DatenLieferant></TransferHeader><DatenTeil><Nutzdatenblock><NutzdatenHeader version=""11"">
<NutzdatenTicket>8</NutzdatenTicket><Empfaenger id=""F"">9181</Empfaenger></NutzdatenHeader><Nutzdaten>
<Jahressteuererklaerung art=""EUER"" version=""2024""><Allgemein><Jahr>2024</Jahr><Steuernummer>9181081508159</Steuernummer></Allgemein>
<Formular name=""EUER""><Feld nr=""6000001"" index=""01"" lfdNr=""00001"" wert=""1000""/></Formular></Jahressteuererklaerung>
</Nutzdaten></Nutzdatenblock></DatenTeil></Elster>");

			Assert.Equal(0, result.ErrorCode);
		}

		[Fact]
		public void PreviewWritesAPdfOfTheCase()
		{
			// A unique temp name per run keeps repeated or parallel runs apart, and the finally
			// deletes the file even when an assertion fails.
			string pdf = Path.Combine(Path.GetTempPath(), "EricTests-" + Guid.NewGuid().ToString("N") + ".pdf");
			try
			{
				using (var creator = new ElsterAccessCreator())
					Assert.Equal(0, creator.CreateElsterExecuteOperation().ElsterPreview(UStVA.Replace("Müller GmbH", "Müller &amp; Sohn GmbH"), pdf).ErrorCode);

				// Code page 28591 is ISO-8859-1, which maps each byte to one character. The ü
				// written into the PDF therefore reads back as U+00FC and can be searched with
				// ordinary strings.
				string text = File.ReadAllText(pdf, System.Text.Encoding.GetEncoding(28591));
				Assert.StartsWith("%PDF-1.4", text);
				// PDF literal strings are enclosed in parentheses, so the tax number and the
				// unescaped company name are looked for in that form.
				Assert.Contains("(9181081508159)", text);
				Assert.Contains("(M\u00fcller & Sohn GmbH)", text);
			}
			finally
			{
				File.Delete(pdf);
			}
		}

		[Fact]
		public void TaxOfficesOfAStateTheirDataAndTheFederalStateNumbers()
		{
			using (var creator = new ElsterAccessCreator())
			{
				// A known state key returns its offices in the asserted order. An unknown key
				// returns null, not an empty list.
				IElsterTaxOffices offices = creator.CreateEricHoleFinanzaemter("92");
				Assert.Equal(new[] { "9201", "9204" }, offices.TaxOfficeArray().Select(o => o.FedTaxOfficeNrField));
				Assert.Null(creator.CreateEricHoleFinanzaemter("99"));
			}

			// Builds the federal tax office number from district 2 and a tax number grouped with
			// spaces, then looks up that office's address, bank and opening data.
			ITaxOfficeData data = TaxNr.GetFinanzamtDaten(TaxNr.GetBundesFinanzamtNr(TaxNr.GetBundesFinanzBezirk(2), "27 815 08150"));
			Assert.Equal("Finanzamt Berlin Mitte/Tiergarten", data.TaxOfficeName);
			Assert.Equal("Neue Jakobstraße", data.Street);
			Assert.Equal("6", data.HouseNr);
			Assert.Equal("Deutsche Bundesbank", data.BankName1);
			Assert.Equal("DE98101000000010112700", data.Iban1);
			Assert.Contains("Mo-Fr", data.OpeningTime);
			// If the grouped number already starts with four digits, those four are returned as
			// the office number. The same digits without spaces give 0000, so the grouping decides
			// how the number is split.
			Assert.Equal("1127", TaxNr.GetBundesFinanzamtNr(TaxNr.GetBundesFinanzBezirk(2), "1127 815 08150"));
			Assert.Equal("0000", TaxNr.GetBundesFinanzamtNr(TaxNr.GetBundesFinanzBezirk(2), "2781508150"));
			// Country keys are looked up by state number.
			Assert.Equal("91", TaxNr.GetCountryKey(1));
			Assert.Equal("41", TaxNr.GetCountryKey(18));
		}

		[Fact]
		public void ChecksFormattingAndVersion()
		{
			using (var creator = new ElsterAccessCreator())
			{
				IEricUtilities eric = creator.CreateEricUtilities();
				// Most pairs below take a valid value and the same value with its last digit
				// changed, so the check digit decides the result. The BIC pair shortens the code
				// instead.
				Assert.True(eric.IsIbanValid("DE98101000000010112700"));
				Assert.False(eric.IsIbanValid("DE98101000000010112701"));
				Assert.True(eric.IsBicValid("MARKDEF1101"));
				Assert.False(eric.IsBicValid("MARK1101"));
				Assert.True(eric.IsTaxIdValid("86095742719"));
				Assert.False(eric.IsTaxIdValid("86095742718"));
				Assert.True(eric.IsFederalTaxNumberValid("9181081508159"));
				Assert.False(eric.IsFederalTaxNumberValid("9181081508158"));
				Assert.True(eric.IsFederalTaxOfficeNumberValid("9181"));
				Assert.False(eric.IsFederalTaxOfficeNumberValid("9181081508159"));
				// A valid federal tax number is rendered in the state's notification form. An
				// invalid one gives an empty string, not an exception.
				Assert.Equal("181/815/08159", eric.GetTaxNumberInNotificationOfTheFederalState("9181081508159"));
				Assert.Equal("", eric.GetTaxNumberInNotificationOfTheFederalState("9181081508158"));
				// Both version strings are pinned to the library loaded beside the tests, so they
				// change whenever that library changes.
				Assert.Equal("41.6", eric.GetEricVersion());
				Assert.Equal("41.6.2.0", eric.GetEricFileVersion());
			}
		}

		[Fact]
		public void SendRefusesAnUnknownTaxTypeOrPeriodAndValidatesWithEric()
		{
			// Send checks its arguments before any work. Tax type 3 is rejected, and so is an
			// advance return whose period argument is a year number.
			var factory = new ElsterComFactory();
			string guid, text;
			int code;
			Assert.Throws<ArgumentOutOfRangeException>(() => factory.Send(new ElsterMetadata(), UStVA, 3, 0, IntPtr.Zero, out guid, out code, out text));
			Assert.Throws<ArgumentOutOfRangeException>(() => factory.Send(new ElsterMetadata(), UStVA, (int)TaxTypes.UstVa, 2024, IntPtr.Zero, out guid, out code, out text));

			var error = new ElsterError();
			// One error object serves both calls. After the second, failing call, its Errorcode
			// holds the rule-check code that is asserted below.
			Assert.True(ElsterSchemaWrapper.Validate(UStVA, TaxTypes.UstVa, AssessmentPeriod.None, error, out IElsterSchema schema));
			// Zeitraum 13 is expected to fail as a rule-check error, not as a schema error.
			Assert.False(ElsterSchemaWrapper.Validate(UStVA.Replace("<Zeitraum>01", "<Zeitraum>13"), TaxTypes.UstVa, AssessmentPeriod.None, error, out schema));
			Assert.Equal((int)EricFehlerCode.PruefFehler, error.Errorcode);
		}

		[Fact]
		public void TheSchemaOfATextKeepsItsUmlautsWhateverEncodingItDeclares()
		{
			// The text now declares ISO-8859-1 while the string still holds ü as a character. For
			// the name to survive, the parse has to go by the string and not by the declaration.
			var schema = (Lannetra.Components.ElsterXmlLibrary.Usta2015.Elster)ElsterSchemaWrapper.GetElsterSchema(
				UStVA.Replace("encoding=\"UTF-8\"", "encoding=\"ISO-8859-1\""), TaxTypes.UstVa, AssessmentPeriod.None);

			Assert.Contains("Müller GmbH", schema.Items[0].InnerText);
		}

		[Fact]
		public void TheMetadataReadsBackTheDatesItWritesUnderAGermanCulture()
		{
			// Sets the thread's current culture. The finally restores it so that later tests on
			// the same thread are not affected.
			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				var written = new ElsterMetadata { AssessmentPeriodBegin = new DateTime(2026, 1, 1), AssessmentPeriodEnd = new DateTime(2026, 12, 31), DatEndElsSend = new DateTime(2026, 2, 3) };
				var read = new ElsterMetadata();
				// ToXml followed by SetData must give back the same dates. The test fails if
				// either side uses a format that does not round-trip under de-DE.
				read.SetData(written.ToXml());

				Assert.Equal(new DateTime(2026, 1, 1), read.AssessmentPeriodBegin);
				Assert.Equal(new DateTime(2026, 12, 31), read.AssessmentPeriodEnd);
				Assert.Equal(new DateTime(2026, 2, 3), read.DatEndElsSend);
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}
	}

	/// <summary>
	/// ElsterComFactory.Send stores the case through the data server (021), whose data folder and app id are
	/// static: so in the data server's collection.
	/// </summary>
	[Collection("DataServer")]
	public class EricSendTests : IDisposable
	{
		/// <summary>
		/// xUnit creates a new instance for each fact, so each send fact gets its own empty folder,
		/// which Dispose deletes with its contents.
		/// </summary>
		private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "EricSendTest" + Guid.NewGuid().ToString("N"));

		public EricSendTests()
		{
			Directory.CreateDirectory(_dataPath);
		}

		public void Dispose()
		{
			Directory.Delete(_dataPath, true);
		}

		[Fact]
		public void SendStoresTheCaseInTheOutboxOfTheApplication()
		{
			// ProductInfoDataPath and ProductInfoAppId choose where Send stores the case. The fact
			// later opens a data server on the same folder and id to find it there.
			var metadata = new ElsterMetadata { Company1 = "Müller GmbH", FederalState = 1, ProductInfoDataPath = _dataPath, ProductInfoAppId = "LG", ProductInfoPgmId = "Fremd" };
			// AssessmentPeriod.None is accepted for an advance return, unlike the year value
			// rejected in the fact above.
			new ElsterComFactory().Send(metadata, EricTests.UStVA, (int)TaxTypes.UstVa, (int)AssessmentPeriod.None, IntPtr.Zero,
				out string guid, out int code, out string text);

			Assert.Equal(0, code);
			// A separately initialized server on the same folder and app id must find the case by
			// the guid that Send returned.
			using (IDataServer server = DataServerProvider.GetInitializedDataServer(_dataPath, "LG"))
			{
				server.GetStatus("<GuidList><GUID>" + guid + "</GUID></GuidList>", out ElsterDbDeclarations.StatusIDs status, out string statusText);
				Assert.Equal(ElsterDbDeclarations.StatusIDs.Ready, status);
				server.GetTaxType(guid, out ElsterDbDeclarations.TaxType taxType, out string taxTypeText);
				Assert.Equal(ElsterDbDeclarations.TaxType.UstVa, taxType);
				// The metadata's Company1 is stored under the field name Firma1.
				server.GetField(guid, "Firma1", out string company);
				Assert.Equal("Müller GmbH", company);
			}
		}
	}
}
