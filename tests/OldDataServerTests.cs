/*
 * Prepares a test installation folder before any test runs, then drives the older SQLite-backed
 * data server through adding, reading, status changes, removal and error paths. ElsterInstallation
 * writes the registry data-folder key if it is empty, seeds the three template files in that
 * folder, and builds the tax-case XML and GUID lists the tests share. Each OldDataServerTests
 * instance opens a server on its own temp folder in the constructor; Dispose disposes the server
 * and deletes the folder. The class joins the DataServer collection so that it never runs
 * alongside the other data server tests, which share static state. The local
 * ModuleInitializerAttribute lets the initializer be declared where the framework does not ship
 * that attribute.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Runtime.CompilerServices;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.Elster.DbUtilities;
using Lannetra.Components.ElsterUtilities;
using Tallatix.Elster.DataServer;
using Tallatix.Elster.DataServer.LstbStateError;
using Xunit;

namespace ElsterTests
{
	/// <summary>
	/// What the setup leaves for the data servers: the ELSTER data folder in the registry, with the templates in it.
	/// </summary>
	internal static class ElsterInstallation
	{
		/// <summary>
		/// Runs when the test assembly is loaded, before any test: 019 reads the folder once per process, at its first
		/// use, so the key must stand before then. Reads the folder from the registry, not from 019.
		/// </summary>
		[ModuleInitializer]
		internal static void Ensure()
		{
			// The key is written only when it is empty, so a folder an existing installation
			// already names is kept and reused.
			const string key = @"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Elektronische Steueranmeldung\Verzeichnisse\Daten";
			if (RegUtil.GetRegString(key).Length == 0)
				RegUtil.SetRegString(key, Path.Combine(Path.GetTempPath(), "ElsterTestInstallation"));
			// Reads the key back rather than using the temp path, so an existing value and a
			// freshly written one are handled alike.
			string installation = RegUtil.GetRegString(key);
			Directory.CreateDirectory(installation);
			// Existing templates are left untouched. Missing ones are created: the .dd file with a
			// fixed text, the two databases empty.
			foreach (string template in new[] { "ElsTemplate.sdb", "MagpieTemplate.sdb", "ElsTemplate.dd" })
			{
				string path = Path.Combine(installation, template);
				if (!File.Exists(path))
					File.WriteAllText(path, template == "ElsTemplate.dd" ? "Testkennwort" : string.Empty);
			}
		}

		/// <summary>
		/// An ELSTER data file with one tax case of the host's example kind (UStVA or LStA) for a month.
		/// </summary>
		public static string TaxCase(string kind, int month)
		{
			// Any kind other than UStVA gets the lsta namespace and the Lohnsteueranmeldung
			// element, LStB included. The kind itself still goes into TaxType and the art
			// attribute.
			string ns = kind == "UStVA" ? "ustva" : "lsta";
			string fall = kind == "UStVA" ? "Umsatzsteuervoranmeldung" : "Lohnsteueranmeldung";
			// Code carries the number as passed, while Zeitraum pads it to two digits: 3 becomes
			// 03, and a larger code such as 3103 is written out in full.
			return "<ElsterDaten><Steuerdaten><Verwaltung creator=\"Test\">"
				+ "<LX_Elsa><FirmaId>1</FirmaId><FirmaGuid>7d3f3a52-5b7c-4c3e-9a54-2d0d8b6c1e01</FirmaGuid><Firma1>Muster GmbH</Firma1><SteuerNr>21/815/08150</SteuerNr><BundesLand>5</BundesLand></LX_Elsa>"
				+ $"<KorbInfo><Status>Ready</Status><DateSupplied>20240410120000</DateSupplied><Test>0</Test><TaxType>{kind}</TaxType><Year>2024</Year><Code>{month}</Code></KorbInfo></Verwaltung>"
				+ "<RealData><Elster xmlns=\"http://www.elster.de/elsterxml/schema/v11\"><DatenTeil><Nutzdatenblock><Nutzdaten>"
				+ $"<Anmeldungssteuern xmlns=\"http://finkonsens.de/elster/elsteranmeldung/{ns}/v2024\" art=\"{kind}\" version=\"2024\"><Steuerfall>"
				+ $"<{fall}><Jahr>2024</Jahr><Zeitraum>{month:00}</Zeitraum><Steuernummer>2221081508150</Steuernummer></{fall}>"
				+ "</Steuerfall></Anmeldungssteuern></Nutzdaten></Nutzdatenblock></DatenTeil></Elster></RealData></Steuerdaten></ElsterDaten>";
		}

		public const string Config = "<ElsterDaten><Zentrale><Konfiguration><ScaleOption>CONFIG</ScaleOption></Konfiguration>"
			+ "<DatenBereitsteller><Name>Muster GmbH</Name><Ort>Hamburg</Ort><Email>info@muster.de</Email><ProviderIsCompany>1</ProviderIsCompany></DatenBereitsteller>"
			+ "<SendungsLieferant><Name>Steuerbüro</Name><Tel>040 5678</Tel><SignaturType>0</SignaturType></SendungsLieferant><SendCase /></Zentrale></ElsterDaten>";

		/// <summary>
		/// Wraps one guid in the GuidList element that GetData and GetStatus take.
		/// </summary>
		public static string GuidXml(string guid) => "<GuidList><GUID>" + guid + "</GUID></GuidList>";
	}

	/// <summary>
	/// The old data server 009 on Elster.sdb of a data folder of its own per test (the server keeps data
	/// folder and app id in static fields: one test at a time with the other data servers).
	/// </summary>
	[Collection("DataServer")]
	public class OldDataServerTests : IDisposable
	{
		private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "ElsterOldDataServerTest" + Guid.NewGuid().ToString("N"));
		private readonly DataServer _server;

		public OldDataServerTests()
		{
			// Called again although the module initializer has already run. It only creates what
			// is absent, so repeating it changes nothing that is present.
			ElsterInstallation.Ensure();
			Directory.CreateDirectory(_dataPath);
			_server = Open(_dataPath);
		}

		public void Dispose()
		{
			_server.Dispose();
			Directory.Delete(_dataPath, true);
		}

		/// <summary>
		/// Sets the data folder and app id before initialising. Initialize runs only when
		/// Initialize2 returns false.
		/// </summary>
		internal static DataServer Open(string dataPath)
		{
			var server = new DataServer();
			server.SetParam(ParamIdentifier.DataPath, dataPath, out ErrorCode errCode, out string errorText);
			server.SetParam(ParamIdentifier.AppID, "LG", out errCode, out errorText);
			if (!server.Initialize2())
				server.Initialize();
			return server;
		}

		/// <summary>
		/// Adds one XML document and returns the new guids as a comma-joined list, which for a
		/// single case is just its guid.
		/// </summary>
		internal static string Add(DataServer server, string xml, out ErrorCode errCode)
		{
			server.SetData(DataProviderActionType.ActionSetDataAddTaxData, string.Empty, out string guidListOut, string.Empty, xml, out errCode, out string errorText);
			return XmlUtils.BuildCsListFromXmlString(guidListOut, "GuidList/GUID", ",");
		}

		[Fact]
		public void ACaseIsStoredInTheEncryptedDatabaseReadListedSetAndRemoved()
		{
			// A plain connection without a key is expected to fail at the first query, showing
			// that the file cannot be read as an ordinary SQLite database.
			string db = Path.Combine(_dataPath, "Elster", "Elster.sdb");
			Assert.True(File.Exists(db));
			Assert.Throws<SQLiteException>(() =>
			{
				using (var plain = new SQLiteConnection("Data Source=" + db))
				{
					plain.Open();
					SQLiteCommand command = plain.CreateCommand();
					command.CommandText = "SELECT COUNT(*) FROM sqlite_master";
					command.ExecuteScalar();
				}
			});

			string guid = Add(_server, ElsterInstallation.TaxCase("UStVA", 3), out ErrorCode errCode);
			Assert.Equal(ErrorCode.NoError, errCode);

			_server.GetData(DataProviderActionType.ActionGetDataFromTaxData, ElsterInstallation.GuidXml(guid), out string guids, string.Empty, out string xml);
			Assert.Contains("<Firma1>Muster GmbH</Firma1>", xml);
			// The new case is Ready, and it is the only case in the send list.
			_server.GetGuidListWithStatus(StatusIDs.Ready, out string ready, out int readyCount);
			Assert.Equal(1, readyCount);
			Assert.Contains(guid, ready);
			Assert.Equal(guid, Assert.Single(_server.GetSendCasesList()).Guid);

			// Setting Accepted with a timestamp takes the case out of the send list.
			_server.SetStatus(guid, StatusIDs.Accepted, "20240411100000", out errCode, out string errorText);
			_server.GetStatus(ElsterInstallation.GuidXml(guid), out StatusIDs status, out string statusText);
			Assert.Equal(StatusIDs.Accepted, status);
			Assert.Empty(_server.GetSendCasesList());

			// Removing the case by its guid leaves a count of zero.
			_server.RemoveSingleTaxDataCase(guid, out errCode, out errorText);
			_server.GetTaxDataCount(out long count);
			Assert.Equal(0, count);
		}

		[Fact]
		public void ASecondCaseOfTheSamePeriodIsReportedAsDuplicateAndStillStored()
		{
			// Adding the same period twice: the second add reports DuplexDataCase, yet both cases
			// are stored and only the second is in the send list.
			Add(_server, ElsterInstallation.TaxCase("UStVA", 4), out ErrorCode first);
			string second = Add(_server, ElsterInstallation.TaxCase("UStVA", 4), out ErrorCode errCode);

			Assert.Equal(ErrorCode.NoError, first);
			Assert.Equal(ErrorCode.DuplexDataCase, errCode);
			_server.GetTaxDataCount(out long count);
			Assert.Equal(2, count);
			Assert.Equal(second, Assert.Single(_server.GetSendCasesList()).Guid);
		}

		[Fact]
		public void TheCertificatesOfAPayrollMonthAreTheCasesCodedWithItsDays()
		{
			// Of the two cases, only the one added with code 3103 is expected back for the queried
			// day; the 2802 case is not.
			string march = Add(_server, ElsterInstallation.TaxCase("LStB", 3103), out ErrorCode errCode);
			Add(_server, ElsterInstallation.TaxCase("LStB", 2802), out errCode);

			_server.GetTaxCaseIdsOfTaxCertificates("1", new DateTime(2024, 3, 15), out string ids, out int count);
			Assert.Equal(ElsterInstallation.GuidXml(march), ids);
		}

		[Fact]
		public void MissingArgumentsAreReportedWithoutTouchingTheCases()
		{
			string guid = Add(_server, ElsterInstallation.TaxCase("LStA", 5), out ErrorCode errCode);

			// An empty timestamp is reported as MissingParameter and an empty guid as
			// InvalidParameter, both through the out codes. An unknown action type throws instead.
			// None of these calls changes the case, which stays Ready.
			_server.SetStatus(guid, StatusIDs.Accepted, string.Empty, out errCode, out string errorText);
			Assert.Equal(ErrorCode.MissingParameter, errCode);
			_server.RemoveSingleTaxDataCase(string.Empty, out errCode, out errorText);
			Assert.Equal(ErrorCode.InvalidParameter, errCode);
			Assert.Throws<ElsterException>(() => _server.SetData((DataProviderActionType)0x99, string.Empty, out string guids, string.Empty, "<ElsterDaten/>", out ErrorCode code, out string text));

			_server.GetStatus(ElsterInstallation.GuidXml(guid), out StatusIDs status, out errorText);
			Assert.Equal(StatusIDs.Ready, status);
		}

		[Fact]
		public void AStoredEmptyLstbCaseListIsDeletedWhenRead()
		{
			// An lstb_guids.xml with no entries is read as an empty list, and FromXml deletes the
			// file.
			string file = Path.Combine(_dataPath, "lstb_guids.xml");
			File.WriteAllText(file, "<?xml version=\"1.0\"?><Guids />");

			LstbStateErrorCaseList cases = LstbStateErrorCaseList.FromXml(file);

			Assert.Empty(cases.Guids);
			Assert.False(File.Exists(file));
		}
	}
}

namespace System.Runtime.CompilerServices
{
	/// <summary>
	/// C# recognises the attribute by its namespace and name, so this local declaration enables
	/// module initializers on a framework that does not provide the attribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ModuleInitializerAttribute : Attribute
	{
	}
}
