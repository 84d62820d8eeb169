/*
 * These xUnit tests run a MagpieDataServer against a temporary data folder. Each test gets a fresh
 * instance with its own folder and server. The tests feed generated ELSTER XML cases in through
 * SetData. They then check what the server reports back: error codes, GUID lists, fields, status,
 * counts, configuration and company rights. The helpers Open, TaxCase, Add and GuidXml hold the
 * setup and XML shapes that most tests share.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.Elster.DbUtilities;
using Lannetra.Components.ElsterUtilities;
using Xunit;
using static Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations;

namespace ElsterTests
{
	/// <summary>
	/// The Magpie data server (021) on a data folder of its own per test. The server keeps the data
	/// folder and app id in static fields, so these tests run one after the other.
	/// </summary>
	[Collection("DataServer")]
	public class DataServerTests : IDisposable
	{
		/// <summary>
		/// Used as FirmaGuid in every generated case, as a company GUID in the ElsterInfo files,
		/// and in GUID-filtered queries.
		/// </summary>
		private const string Company = "7d3f3a52-5b7c-4c3e-9a54-2d0d8b6c1e01";
		/// <summary>
		/// xUnit builds a new instance per test, so this Guid ("N" format, no hyphens) gives each
		/// test a folder of its own under the temp path.
		/// </summary>
		private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "ElsterDataServerTest" + Guid.NewGuid().ToString("N"));
		private readonly MagpieDataServer _server;

		public DataServerTests()
		{
			// The folder is created before the server is opened on it.
			Directory.CreateDirectory(_dataPath);
			_server = Open();
		}

		public void Dispose()
		{
			// The server is disposed before the recursive delete, so it no longer holds files in
			// the folder being removed.
			_server.Dispose();
			Directory.Delete(_dataPath, true);
		}

		private MagpieDataServer Open()
		{
			// The data path and app id are set before Initialize. The error outputs of SetParam
			// are not checked here.
			var server = new MagpieDataServer();
			server.SetParam(ParamIdentifier.DataPath, _dataPath, out ErrorCode errCode, out string errorText);
			server.SetParam(ParamIdentifier.AppID, "LG", out errCode, out errorText);
			server.Initialize();
			return server;
		}

		/// <summary>
		/// Builds one tax case. Kind picks the schema namespace part and the case element: "UStVA"
		/// maps to ustva/Umsatzsteuervoranmeldung, and anything else to lsta/Lohnsteueranmeldung.
		/// Month goes into Code unpadded and into Zeitraum with format 00, so 3 gives Code 3 and
		/// Zeitraum 03, while 3103 gives both 3103. storedKind replaces only KorbInfo/TaxType, so
		/// the content keeps the shape of kind. The correction and test flags are written as 1 or
		/// 0.
		/// </summary>
		private static string TaxCase(string kind, int month, bool correction = false, bool test = false, string storedKind = null)
		{
			string ns = kind == "UStVA" ? "ustva" : "lsta";
			string fall = kind == "UStVA" ? "Umsatzsteuervoranmeldung" : "Lohnsteueranmeldung";
			return "<ElsterDaten><Steuerdaten><Verwaltung creator=\"Test\">"
				+ $"<LX_Elsa><FirmaId>1</FirmaId><FirmaGuid>{Company}</FirmaGuid><Firma1>Muster GmbH</Firma1><SteuerNr>21/815/08150</SteuerNr><BundesLand>5</BundesLand></LX_Elsa>"
				+ $"<KorbInfo><Status>Ready</Status><DateSupplied>20240410120000</DateSupplied><Test>{(test ? 1 : 0)}</Test><Correction>{(correction ? 1 : 0)}</Correction>"
				+ $"<TaxType>{storedKind ?? kind}</TaxType><Year>2024</Year><Code>{month}</Code></KorbInfo></Verwaltung>"
				+ "<RealData><Elster xmlns=\"http://www.elster.de/elsterxml/schema/v11\"><DatenTeil><Nutzdatenblock><Nutzdaten>"
				+ $"<Anmeldungssteuern xmlns=\"http://finkonsens.de/elster/elsteranmeldung/{ns}/v2024\" art=\"{kind}\" version=\"2024\"><Steuerfall>"
				+ $"<{fall}><Jahr>2024</Jahr><Zeitraum>{month:00}</Zeitraum><Steuernummer>2221081508150</Steuernummer></{fall}>"
				+ "</Steuerfall></Anmeldungssteuern></Nutzdaten></Nutzdatenblock></DatenTeil></Elster></RealData></Steuerdaten></ElsterDaten>";
		}

		private string Add(string xml, out ErrorCode errCode, out string errorText)
		{
			// The server answers with a GuidList. Its GUID elements are joined with commas, so one
			// added case yields one bare GUID string.
			_server.SetData(DataProviderActionType.ActionSetDataAddTaxData, string.Empty, out string guidListOut, string.Empty, xml, out errCode, out errorText);
			return XmlUtils.BuildCsListFromXmlString(guidListOut, "GuidList/GUID", ",");
		}

		/// <summary>
		/// Asserts success. Tests that expect an error code call the three-argument overload
		/// instead.
		/// </summary>
		private string Add(string xml)
		{
			string guid = Add(xml, out ErrorCode errCode, out string errorText);
			Assert.Equal(ErrorCode.NoError, errCode);
			return guid;
		}

		/// <summary>
		/// The same list shape is passed to the server and compared verbatim against its answers
		/// for single results.
		/// </summary>
		private static string GuidXml(string guid) => "<GuidList><GUID>" + guid + "</GUID></GuidList>";

		private int Count(StatusIDs status)
		{
			// Only the count is used. The GUID list output is discarded.
			_server.GetGuidListWithStatus(status, out string guids, out int count);
			return count;
		}

		[Fact]
		public void TheDatabaseIsCreatedEncryptedWithTheThesaurusPasswordAndOpensAgain()
		{
			string folder = FileUtils.GetValidElsterDatabaseSubdirectory(_dataPath);
			string db = Path.Combine(folder, ElsDataDb);
			// TestConnection runs before the thesaurus file is checked for existence.
			_server.TestConnection();
			Assert.True(File.Exists(Path.Combine(folder, ElsterTsr)));

			using (var plain = new SQLiteConnection("Data Source=" + db))
			{
				// Without a password SQLite may fail either when opening or on the first query, so
				// both sit inside the asserted lambda.
				var error = Assert.ThrowsAny<SQLiteException>(() =>
				{
					plain.Open();
					using (SQLiteCommand command = plain.CreateCommand())
					{
						command.CommandText = "SELECT COUNT(*) FROM sqlite_master";
						command.ExecuteScalar();
					}
				});
				Assert.Contains("not a database", error.Message);
			}

			// A second server on the same folder must connect again, which shows it can open the
			// encrypted database it created.
			using (MagpieDataServer again = Open())
			{
				again.TestConnection();
			}
		}

		[Fact]
		public void TwoKindsAreStoredAndTheSameCaseAgainIsReportedAsDuplicateAndStillStored()
		{
			string ustva = Add(TaxCase("UStVA", 3));
			Add(TaxCase("LStA", 3));
			string certificate = "<ElsterDaten><Steuerdaten><Verwaltung><LX_Elsa><FirmaGuid>" + Company + "</FirmaGuid><BundesLand>5</BundesLand></LX_Elsa>"
				+ "<KorbInfo><Status>Ready</Status><TaxType>LStB</TaxType></KorbInfo></Verwaltung><RealData><Elster xmlns=\"http://www.elster.de/elsterxml/schema/v11\">"
				+ "<DatenTeil><Nutzdatenblock><Nutzdaten><Lohnsteuerbescheinigung xmlns=\"http://finkonsens.de/rms/elo/lstb/v202401\"><Besteuerungsgrundlagen><Arbeitgeber>"
				+ "<ArbGName>Muster GmbH</ArbGName><ArbGStNr>21/815/08150</ArbGStNr></Arbeitgeber></Besteuerungsgrundlagen><Dauer jahr=\"2024\"><Anfang>0101</Anfang>"
				+ "<Ende>3112</Ende></Dauer></Lohnsteuerbescheinigung></Nutzdaten></Nutzdatenblock></DatenTeil></Elster></RealData></Steuerdaten></ElsterDaten>";
			string lstb = Add(certificate);
			// These statuses are set so that the repeated adds below are checked against cases
			// that are no longer just Ready.
			_server.SetStatus(ustva, StatusIDs.Accepted, "20240412093000", out ErrorCode errCode, out string errorText);
			_server.SetStatus(lstb, StatusIDs.Delayed, "20240412093000", out errCode, out errorText);

			// A GUID still comes back even though the error code reports a duplicate.
			Assert.NotEqual(string.Empty, Add(TaxCase("UStVA", 3), out errCode, out errorText));
			Assert.Equal(ErrorCode.DuplexDataCase, errCode);
			Assert.Contains("Umsatzsteuervoranmeldung", errorText);
			// The repeated certificate, whose first copy is Delayed, is refused with a different
			// code.
			Add(certificate, out errCode, out errorText);
			Assert.Equal(ErrorCode.CorrectionSendedFirst, errCode);
			Assert.Contains("Protokoll ab", errorText);
			_server.GetTaxDataCount(out long count);
			// The count of 4 is the three first cases plus the duplicate UStVA. The refused
			// certificate is not counted.
			Assert.Equal(4, count);
		}

		[Fact]
		public void ACorrectionOfACaseStillInTheOutboxIsRefusedAndTestSendingsAreNotChecked()
		{
			Add(TaxCase("UStVA", 4));

			// A correction of a case that is still Ready is refused.
			Add(TaxCase("UStVA", 4, correction: true), out ErrorCode errCode, out string errorText);
			Assert.Equal(ErrorCode.CorrectionSendedFirst, errCode);
			Assert.Contains("abgebrochen", errorText);

			// The test-flagged copy of the same period is accepted. Ready counts the original and
			// this copy, but not the refused correction.
			Add(TaxCase("UStVA", 4, test: true));
			Assert.Equal(2, Count(StatusIDs.Ready));
		}

		[Fact]
		public void ACaseIsReadBackAsXmlFieldStatusAndTaxType()
		{
			string guid = Add(TaxCase("UStVA", 3));

			_server.GetData(DataProviderActionType.ActionGetDataFromTaxData, GuidXml(guid), out string guidListOut, string.Empty, out string xml);
			Assert.Contains("<GUID>" + guid + "</GUID>", xml);
			Assert.Contains("<Zeitraum>03</Zeitraum>", xml);
			// The tax number read from the stored field is then the key for GetTaxCase, together
			// with type, year 2024 and period 3.
			_server.GetField(guid, "FedTaxNr", out string fedTaxNr);
			Assert.Equal("2221081508150", fedTaxNr);
			_server.GetTaxCase(TaxType.UstVa, 2024, 3, fedTaxNr, string.Empty, out string data, out string protocol);
			Assert.Contains("<Umsatzsteuervoranmeldung>", data);
			_server.GetStatus(GuidXml(guid), out StatusIDs status, out string statusText);
			Assert.Equal(StatusIDs.Ready, status);
			_server.GetTaxType(guid, out TaxType taxType, out string taxTypeText);
			Assert.Equal(TaxType.UstVa, taxType);
		}

		[Fact]
		public void AnElstamRegistrationNamedByItsHeaderIsReadFromItsRequestWithTheYearOfItsBillingDate()
		{
			// The FedTaxNr expected below equals the stnrAG attribute of the request. The expected
			// year 2026 matches DateAbrech 20260115, not the 2025 employment start.
			string guid = Add("<ElsterDaten><Steuerdaten><Verwaltung><LX_Elsa><FirmaGuid>" + Company + "</FirmaGuid><Firma1>Muster GmbH</Firma1><DateAbrech>20260115</DateAbrech></LX_Elsa>"
				+ "<KorbInfo><Status>Ready</Status><TaxType>ElstamAn</TaxType></KorbInfo></Verwaltung><RealData><Elster xmlns=\"http://www.elster.de/elsterxml/schema/v11\">"
				+ "<TransferHeader><Verfahren>ElsterLohn2</Verfahren><DatenArt>DUeAnmelden</DatenArt></TransferHeader><DatenTeil><Nutzdatenblock><Nutzdaten>"
				+ "<ArbeitnehmerAnmeldenRequest xmlns=\"http://www.elster.de/elo2/datenuebermittler/ArbeitnehmerAnmeldenRequest\" stnrAG=\"2221081508150\">"
				+ "<Arbeitnehmer beschaeftigungsbeginn=\"20251201\"/></ArbeitnehmerAnmeldenRequest></Nutzdaten></Nutzdatenblock></DatenTeil></Elster></RealData></Steuerdaten></ElsterDaten>");

			_server.GetField(guid, "FedTaxNr", out string fedTaxNr);
			_server.GetField(guid, "Code", out string code);
			_server.GetField(guid, "Year", out string year);
			Assert.Equal(new[] { "2221081508150", "00000012", "2026" }, new[] { fedTaxNr, code, year });
		}

		[Fact]
		public void GuidListsOutboxHistoryAndCounts()
		{
			string ustva = Add(TaxCase("UStVA", 3));
			string lsta = Add(TaxCase("LStA", 3));

			Assert.Equal(2, Count(StatusIDs.Ready));
			// An empty filter string is passed, and only the one LStA case is expected.
			_server.GetGuidListWithTaxType(TaxType.LstA, string.Empty, out string guids, out int count);
			Assert.Equal(GuidXml(lsta), guids);
			_server.GetGuidListWithTaxTypeAndCompanyGuid(TaxType.UstVa, new Guid(Company), out guids, out count);
			Assert.Equal(GuidXml(ustva), guids);
			// Outbox order is not asserted, so both sides are sorted before comparing.
			Assert.Equal(new[] { ustva, lsta }.OrderBy(g => g), _server.GetProminentTaxDataOutboxFieldList().Select(e => e.Guid).OrderBy(g => g));
			// History stays empty because no case has been accepted yet.
			Assert.Empty(_server.GetProminentTaxDataHistoryFieldList());
			_server.GetTaxDataCount(out long all);
			Assert.Equal(2, all);
		}

		[Fact]
		public void TheCertificatesOfAPayrollMonthAreTheCasesCodedWithItsDays()
		{
			// The Code values 3103 and 2802 come from TaxCase's month argument.
			string march = Add(TaxCase("LStA", 3103));
			Add(TaxCase("LStA", 2802));

			// "1" matches the FirmaId written by TaxCase. A date in March 2024 returns only the
			// case coded 3103.
			_server.GetTaxCaseIdsOfTaxCertificates("1", new DateTime(2024, 3, 15), out string ids, out int count);
			Assert.Equal(GuidXml(march), ids);
		}

		[Fact]
		public void AnAcceptedCaseMovesFromTheOutboxToTheHistoryAndLeavesTheSendQueue()
		{
			string ustva = Add(TaxCase("UStVA", 3));
			string lsta = Add(TaxCase("LStA", 3));
			// Both cases are queued for sending before either one is accepted.
			_server.SetListOfSendCases("<GuidList><GUID>" + ustva + "</GUID><GUID>" + lsta + "</GUID></GuidList>");

			_server.SetStatus(ustva, StatusIDs.Accepted, "20240412093000", out ErrorCode errCode, out string errorText);
			Assert.Equal(ErrorCode.NoError, errCode);
			// The result entry added after acceptance is later read back through the Result field.
			_server.SetResultEntry(ustva, "<Entry>Übertragung erfolgreich</Entry>", "Test", "Info", out errCode, out errorText);

			Assert.Equal(new[] { lsta }, _server.GetProminentTaxDataOutboxFieldList().Select(e => e.Guid));
			Assert.Equal(new[] { ustva }, _server.GetProminentTaxDataHistoryFieldList().Select(e => e.Guid));
			_server.GetField(ustva, "Result", out string result);
			Assert.Contains("Übertragung erfolgreich", result);
			Assert.Equal(1, _server.GetTaxDataCountOneYearAgo());
			// Accepting ustva removes it from the send list, so only lsta stays queued.
			Assert.Equal(new[] { lsta }, _server.GetSendCasesList().Select(s => s.Guid));
		}

		[Fact]
		public void OneCaseAndTheCasesOfATypeUpToAYearAreDeleted()
		{
			string ustva = Add(TaxCase("UStVA", 3));
			string march = Add(TaxCase("LStA", 3));
			string april = Add(TaxCase("LStA", 4));
			// The GUID list is split and sorted, because its order is not asserted.
			_server.GetGuidListWithTaxTypeElderOrEqualYear(TaxType.LstA, 2024, out string guids, out int found);
			Assert.Equal(new[] { march, april }.OrderBy(g => g), XmlUtils.BuildCsListFromXmlString(guids, "GuidList/GUID", ",").Split(',').OrderBy(g => g));

			_server.RemoveSingleTaxDataCase(ustva, out ErrorCode errCode, out string errorText);
			// Cutting off at 2023 leaves both 2024 LStA cases, so after the single removal of
			// ustva the count is 3 − 1 = 2.
			_server.RemoveTaxDataCases(2023, TaxType.LstA);
			_server.GetTaxDataCount(out long count);
			Assert.Equal(2, count);

			_server.RemoveTaxDataCases(2024, TaxType.LstA);
			_server.GetTaxDataCount(out count);
			Assert.Equal(0, count);
			// A removed case reads back as an empty Data field.
			_server.GetField(ustva, "Data", out string data);
			Assert.Equal(string.Empty, data);
		}

		[Fact]
		public void OnlyHiddenElstamCasesDeliveredMoreThanTwoMonthsAgoAreCleanedUp()
		{
			// storedKind gives UStVA content an ElstamAn TaxType, so these cases are listed under
			// ElstamAn.
			string old = Add(TaxCase("UStVA", 5, storedKind: "ElstamAn"));
			string visible = Add(TaxCase("UStVA", 6, storedKind: "ElstamAn"));
			string recent = Add(TaxCase("UStVA", 7, storedKind: "ElstamAn"));
			foreach (string guid in new[] { old, visible, recent })
			{
				// old and visible are delivered on 20240412093000 and recent on the current time.
				// The test therefore relies on the clock being more than two months past that
				// date.
				string delivered = guid == recent ? DateTime.Now.ToString("yyyyMMddHHmmss") : "20240412093000";
				_server.SetStatus(guid, StatusIDs.Delayed, delivered, out ErrorCode errCode, out string errorText);
				// visible stays unhidden. It shows that an old delivery alone is not enough for
				// removal, just as recent shows that hiding alone is not enough.
				if (guid != visible)
					_server.SetSingleTaxDataField(guid, "HideTaxCase", "1", out errCode, out errorText);
			}

			_server.CleanupElstamRecords();

			_server.GetGuidListWithTaxType(TaxType.ElstamAn, string.Empty, out string guids, out int count);
			Assert.Equal(new[] { visible, recent }.OrderBy(g => g), XmlUtils.BuildCsListFromXmlString(guids, "GuidList/GUID", ",").Split(',').OrderBy(g => g));
		}

		[Fact]
		public void TheConfigurationAndTheScaleOptionAreStoredAndReadBack()
		{
			const string config = "<ElsterDaten><Zentrale><Konfiguration><ScaleOption>CONFIG</ScaleOption></Konfiguration>"
				+ "<DatenBereitsteller><Name>Muster GmbH</Name><Ort>Hamburg</Ort></DatenBereitsteller>"
				+ "<SendungsLieferant><Name>Steuerbüro</Name><SignaturType>0</SignaturType></SendungsLieferant><SendCase /></Zentrale></ElsterDaten>";
			_server.SetData(DataProviderActionType.ActionSetDataAddChgConfig, string.Empty, out string guids, string.Empty, config, out ErrorCode errCode, out string errorText);
			// The option set here is appended to the stored value with a pipe, giving
			// CONFIG|SINGLE on readback.
			_server.SetScaleOption(ScaleOption.Single, false, out errCode, out errorText);

			_server.GetData(DataProviderActionType.ActionGetDataFromConfig, string.Empty, out guids, string.Empty, out string xml);
			Assert.Contains("<DatenBereitsteller><Name>Muster GmbH</Name>", xml);
			Assert.Contains("<ScaleOption>CONFIG|SINGLE</ScaleOption>", xml);
		}

		[Fact]
		public void RightsAndActiveCompanyComeFromElsterInfoOfThePayrollOrTheBookkeeping()
		{
			const string other = "0b6c2e1f-0000-4000-8000-000000000002";
			string folder = FileUtils.GetValidElsterDatabaseSubdirectory(_dataPath);
			// The Lg file lists both companies, with rights only for Company, and makes Company
			// active.
			File.WriteAllText(Path.Combine(folder, ElsterInfoLg),
				$"<ElsterInfo><ActiveCompanyGuid>{Company}</ActiveCompanyGuid><Companies>"
				+ $"<Company><LogeGuid>{Company}</LogeGuid><HasElsterRights>1</HasElsterRights></Company>"
				+ $"<Company><LogeGuid>{other}</LogeGuid><HasElsterRights>0</HasElsterRights></Company></Companies></ElsterInfo>");
			// The Bh file makes the other company active and denies rights to Company.
			File.WriteAllText(Path.Combine(folder, ElsterInfoBh),
				$"<ElsterInfo><ActiveCompanyGuid>{other}</ActiveCompanyGuid><Companies>"
				+ $"<Company><BuhaGuid>{Company}</BuhaGuid><HasElsterRights>0</HasElsterRights></Company></Companies></ElsterInfo>");

			// Payroll types read the Lg file, so Company is active and has rights.
			foreach (TaxType payroll in new[] { TaxType.LstA, TaxType.LstB, TaxType.ElstamAn, TaxType.ElstamUm })
			{
				_server.GetActiveCompanyGuid(payroll, out string active, out ErrorCode errCode, out string errorText);
				Assert.Equal(Company, active);
				Assert.True(_server.GetElsterRights(payroll, Company).HasElsterRights);
			}
			// Bookkeeping types read the Bh file, so the other company is active and Company has
			// no rights.
			foreach (TaxType bookkeeping in new[] { TaxType.UstVa, TaxType.UstDv, TaxType.Ebilanz, TaxType.Zm })
			{
				_server.GetActiveCompanyGuid(bookkeeping, out string active, out ErrorCode errCode, out string errorText);
				Assert.Equal(other, active);
				Assert.False(_server.GetElsterRights(bookkeeping, Company).HasElsterRights);
			}
			// A company listed without rights is refused with NoError, unlike the case of a
			// missing file.
			ElsterRight none = _server.GetElsterRights(TaxType.LstA, other);
			Assert.False(none.HasElsterRights);
			Assert.Equal(ErrorCode.NoError, none.ErrCode);
			// Each TaxType strictly above Default up to UstE is parsed by name into the
			// Tallatix.Elster.DataServer type. GetElsterTaxType must give the same result for
			// both. Enum.Parse throws if a name is absent there.
			foreach (TaxType declared in Enum.GetValues(typeof(TaxType)).Cast<TaxType>().Where(t => t > TaxType.Default && t <= TaxType.UstE))
				Assert.Equal(Tallatix.Elster.DataServer.DataTools.GetElsterTaxType((Tallatix.Elster.DataServer.TaxType)Enum.Parse(typeof(Tallatix.Elster.DataServer.TaxType), declared.ToString())),
					DataTools.GetElsterTaxType(declared));
		}

		[Fact]
		public void WithoutElsterInfoTheRightsAreRefusedWithTheServicePackHint()
		{
			// No ElsterInfo file has been written in this test's folder, so the rights are
			// refused.
			ElsterRight rights = _server.GetElsterRights(TaxType.LstA, Company);
			Assert.False(rights.HasElsterRights);
			Assert.Equal(ErrorCode.ActiveCompanyGuidMissing, rights.ErrCode);
			Assert.Contains("Servicepack", rights.RightsBarrierText);
			// The active company lookup fails with the same code for a bookkeeping type.
			_server.GetActiveCompanyGuid(TaxType.UstVa, out string active, out ErrorCode errCode, out string errorText);
			Assert.Equal(ErrorCode.ActiveCompanyGuidMissing, errCode);
		}
	}
}
