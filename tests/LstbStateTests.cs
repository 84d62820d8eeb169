/*
 * Exercises LstbStateChecker against a Magpie data server in a temporary folder. Each test adds
 * LStB cases from a format template and forces them to Accepted with a delivery date and a fetched
 * protocol. It then lets one or more checker instances inspect the database. The constructor
 * clears the per-user flag before the server opens, and Dispose puts the old value back after the
 * server is closed, so the checker starts without the flag.
 */
using System;
using System.IO;
using System.Linq;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.LstbStateChecker;
using Lannetra.Components.ElsterUtilities;
using Xunit;
using static Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations;
using MagpieProvider = Lannetra.Components.Elster.DataProvider.DataServerProvider;

namespace ElsterTests
{
	/// <summary>
	/// The LStB state check on the Magpie database. Its once-per-user flag is the registry value
	/// HKCU ...\Optionen\ShowLstbHasWrongStates: each test starts without it and puts back what was there.
	/// </summary>
	[Collection("DataServer")]
	public class LstbStateTests : IDisposable
	{
		/// <summary>
		/// {0} takes the company and {1} the case code. The template holds no other braces, so
		/// string.Format leaves the rest as written.
		/// </summary>
		private const string LstbCase = "<ElsterDaten><Steuerdaten><Verwaltung creator=\"Test\">"
			+ "<LX_Elsa><FirmaId>1</FirmaId><Firma1>{0}</Firma1><SteuerNr>21/815/08150</SteuerNr><BundesLand>5</BundesLand></LX_Elsa>"
			+ "<KorbInfo><Status>Ready</Status><DateSupplied>20240205120000</DateSupplied><Test>0</Test><TaxType>LStB</TaxType><Year>2024</Year><Code>{1}</Code></KorbInfo>"
			+ "</Verwaltung><RealData /></Steuerdaten></ElsterDaten>";

		private const string Protocol = "<Elster xmlns=\"http://www.elster.de/2002/XMLSchema\"><DatenTeil><Nutzdatenblock><Nutzdaten>"
			+ "<Protokoll><DTStatus code=\"{0}\">Status</DTStatus></Protokoll></Nutzdaten></Nutzdatenblock></DatenTeil></Elster>";

		private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "ElsterLstbStateTest" + Guid.NewGuid().ToString("N"));
		private readonly string _flag;
		private readonly MagpieDataServer _server;

		public LstbStateTests()
		{
			ElsterInstallation.Ensure();
			Directory.CreateDirectory(_dataPath);
			// The previous value is kept for Dispose, which takes an empty string as "no value"
			// and deletes the entry instead of writing it.
			_flag = RegUtil.GetRegString(RegKeyShowLstbHasWrongStates);
			SetFlag(null);
			_server = (MagpieDataServer)MagpieProvider.GetInitializedDataServer(_dataPath, "LG");
		}

		public void Dispose()
		{
			_server.Dispose();
			SetFlag(_flag.Length == 0 ? null : _flag);
			Directory.Delete(_dataPath, true);
		}

		private static void SetFlag(string value)
		{
			using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Tallatix\Elektronische Steueranmeldung\Optionen"))
			{
				// Deleting with false as second argument succeeds quietly when the value is
				// already absent.
				if (value == null)
					key.DeleteValue("ShowLstbHasWrongStates", false);
				else
					key.SetValue("ShowLstbHasWrongStates", value);
			}
		}

		/// <summary>
		/// An LStB case that the transmission program has set Accepted, with the protocol it fetched.
		/// </summary>
		private string AcceptedCase(string company, int code, string delivered, string protocolCode)
		{
			_server.SetData(DataProviderActionType.ActionSetDataAddTaxData, string.Empty, out string guids, string.Empty, string.Format(LstbCase, company, code), out ErrorCode errCode, out string errorText);
			// SetData reports the new case as a GuidList XML. With one case added, the
			// comma-joined list is a single GUID.
			string guid = XmlUtils.BuildCsListFromXmlString(guids, "GuidList/GUID", ",");
			_server.SetStatus(guid, StatusIDs.Accepted, delivered, out errCode, out errorText);
			_server.SetSingleTaxDataField(guid, "Protocol", string.Format(Protocol, protocolCode), out errCode, out errorText);
			return guid;
		}

		/// <summary>
		/// Single throws if the GUID is missing from the list or appears twice.
		/// </summary>
		private string Status(string guid) => _server.GetProminentTaxDataFieldList().Single(c => c.Guid == guid).Status;

		[Fact]
		public void AnAcceptedCaseWhoseProtocolWasNotYetProcessedIsSetBackAndNotifiedUntilDismissed()
		{
			string guid = AcceptedCase("Muster GmbH", 3101, "20240301120000", "3");
			var checker = new LstbStateChecker();
			checker.Init(_server);

			// The first check returns true and sets the case to Delayed. A later checker returns
			// false because nothing is left to set back, yet it still reports the case and the
			// notification, so both outlast a single checker instance.
			Assert.True(checker.CheckTaxCases());

			Assert.Equal("Delayed", Status(guid));
			Assert.True(checker.IsLstbStateErrorCase(Guid.Parse(guid)));
			Assert.True(checker.NeedToShowNotification);

			var later = new LstbStateChecker();
			later.Init(_server);
			Assert.False(later.CheckTaxCases());
			Assert.True(later.IsLstbStateErrorCase(Guid.Parse(guid)));
			Assert.True(later.NeedToShowNotification);

			later.DeactivateChecker();
			var dismissed = new LstbStateChecker();
			dismissed.Init(_server);
			Assert.False(dismissed.NeedToShowNotification);
			Assert.False(dismissed.CheckTaxCases());
		}

		[Fact]
		public void ProcessedProtocolsAndCasesDeliveredBeforeJune2014StayAccepted()
		{
			string processed = AcceptedCase("Verarbeitet GmbH", 3101, "20240301120000", "1");
			// This case has the same protocol code "3" as the delayed case in the other test, but
			// was delivered in May 2014. Only the delivery date separates it, and it stays
			// Accepted.
			string old = AcceptedCase("Alt GmbH", 3102, "20140501120000", "3");
			var checker = new LstbStateChecker();
			checker.Init(_server);

			Assert.False(checker.CheckTaxCases());

			Assert.Equal("Accepted", Status(processed));
			Assert.Equal("Accepted", Status(old));
			Assert.False(checker.NeedToShowNotification);
			// Even when no case is changed, the check writes the flag as "0".
			Assert.Equal("0", RegUtil.GetRegString(RegKeyShowLstbHasWrongStates));
		}
	}
}
