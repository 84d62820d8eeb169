/*
 * Drives the list panel in a Windows Forms host window against cases stored through a
 * MagpieDataServer on a per-test folder. Each test adds cases with Add and shows the panel. It
 * then pumps the message loop with Pump until the grid or dialog state it waits for appears,
 * because the panel fills its grid after it is shown and dialogs run their own loops. Controls are
 * found by a recursive walk of the host (All), filtered by visibility along the parent chain
 * (Shown). Rights requests arrive through the ElsterRights event and are answered from _rights,
 * and the last request is kept in _rightsRequest. The constructor clears the stored layout values
 * so column settings from another run do not leak in.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.ElsterUiLibrary;
using Lannetra.Components.ElsterUtilities;
using Microsoft.Win32;
using Xunit;
using static Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations;

namespace ElsterTests
{
	/// <summary>
	/// The panel (002's ElsterTabContainer, 017's containers) on cases stored through the data
	/// server, in a host window; the host answers the rights requests.
	/// </summary>
	[Collection("DataServer")]
	public class PanelListTests : IDisposable
	{
		/// <summary>
		/// Written into every case this class creates as FirmaGuid.
		/// </summary>
		private const string Company = "7d3f3a52-5b7c-4c3e-9a54-2d0d8b6c1e01";
		private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "ElsterPanelTest" + Guid.NewGuid().ToString("N"));
		private readonly MagpieDataServer _server;
		/// <summary>
		/// xUnit creates one instance per fact, so each fact gets its own host form, which Dispose
		/// disposes.
		/// </summary>
		private readonly Form _host = new Form { ClientSize = new System.Drawing.Size(1000, 640) };
		/// <summary>
		/// The answer the host gives to every rights request. Tests flip it to check both refusal
		/// and grant.
		/// </summary>
		private bool _rights = true;
		private string _rightsRequest;

		public PanelListTests()
		{
			// Removes any stored column layout so each test starts from the defaults. The false
			// argument suppresses the exception when the key is absent.
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\Tallatix\Elektronische Steueranmeldung\Layout", false);
			Directory.CreateDirectory(_dataPath);
			// the data server keeps its data folder for the process: the panel's own servers open this one
			_server = new MagpieDataServer();
			_server.SetParam(ParamIdentifier.DataPath, _dataPath, out ErrorCode errCode, out string errorText);
			_server.SetParam(ParamIdentifier.AppID, "LG", out errCode, out errorText);
			_server.Initialize();
			// Stores a minimal configuration. The send test later looks for the sent guid in the
			// configuration data.
			_server.SetData(DataProviderActionType.ActionSetDataAddChgConfig, string.Empty, out string guids, string.Empty,
				"<Zentrale><Konfiguration><ScaleOption>CONFIG</ScaleOption></Konfiguration><SendungsLieferant><SignaturType>0</SignaturType></SendungsLieferant><SendCase /></Zentrale>", out errCode, out errorText);
		}

		public void Dispose()
		{
			_host.Dispose();
			_server.Dispose();
		}

		/// <summary>
		/// Builds a case like the shared TaxCase but adds an author and takes an overridable
		/// company name. Escape turns &amp; into &amp;amp;, so such names keep the XML valid.
		/// </summary>
		private string Add(string kind, int month, StatusIDs status = StatusIDs.Ready, string company = "Muster GmbH")
		{
			string ns = kind == "UStVA" ? "ustva" : "lsta";
			string fall = kind == "UStVA" ? "Umsatzsteuervoranmeldung" : "Lohnsteueranmeldung";
			string xml = "<ElsterDaten><Steuerdaten><Verwaltung creator=\"Test\">"
				+ $"<LX_Elsa><FirmaId>1</FirmaId><FirmaGuid>{Company}</FirmaGuid><Firma1>{System.Security.SecurityElement.Escape(company)}</Firma1><SteuerNr>21/815/08150</SteuerNr><BundesLand>5</BundesLand></LX_Elsa>"
				+ $"<KorbInfo><Status>Ready</Status><DateSupplied>20240410120000</DateSupplied><UserIDAuthor>Anna</UserIDAuthor><Test>0</Test><TaxType>{kind}</TaxType><Year>2024</Year><Code>{month}</Code></KorbInfo></Verwaltung>"
				+ "<RealData><Elster xmlns=\"http://www.elster.de/elsterxml/schema/v11\"><DatenTeil><Nutzdatenblock><Nutzdaten>"
				+ $"<Anmeldungssteuern xmlns=\"http://finkonsens.de/elster/elsteranmeldung/{ns}/v2024\" art=\"{kind}\" version=\"2024\"><Steuerfall>"
				+ $"<{fall}><Jahr>2024</Jahr><Zeitraum>{month:00}</Zeitraum><Steuernummer>2221081508150</Steuernummer></{fall}>"
				+ "</Steuerfall></Anmeldungssteuern></Nutzdaten></Nutzdatenblock></DatenTeil></Elster></RealData></Steuerdaten></ElsterDaten>";
			// Every case is stored as Ready. Any other status is set afterwards with a fixed
			// timestamp.
			_server.SetData(DataProviderActionType.ActionSetDataAddTaxData, string.Empty, out string guidListOut, string.Empty, xml, out ErrorCode errCode, out string errorText);
			string guid = XmlUtils.BuildCsListFromXmlString(guidListOut, "GuidList/GUID", ",");
			if (status != StatusIDs.Ready)
				_server.SetStatus(guid, status, "20240415100000", out errCode, out errorText);
			return guid;
		}

		private Tallatix.Components.ElsterControl.ElsterTabContainer ShowPanel()
		{
			// Records the request text and grants or refuses according to _rights at the moment
			// the request arrives.
			var panel = new Tallatix.Components.ElsterControl.ElsterTabContainer { Dock = DockStyle.Fill };
			panel.ElsterRights += (string request, ref bool granted) =>
			{
				_rightsRequest = request;
				granted = _rights;
			};
			_host.Controls.Add(panel);
			_host.Show();
			// ShowOutbox followed by Loaded blocks until the outbox grid is filled and enabled.
			panel.ShowOutbox();
			Loaded();
			return panel;
		}

		/// <summary>The 2.0 containers (017) on the data folder, their history once it lists its one case.</summary>
		private Valvavel.Components.ElsterControl20.ElsterTabContainer ShowTwoPointZeroHistoryOfOneCase()
		{
			// Points the container at this test's folder and app id, then waits until the history
			// shows exactly one row.
			var container = new Valvavel.Components.ElsterControl20.ElsterTabContainer { Dock = DockStyle.Fill };
			container.SetDataPath(_dataPath);
			container.SetAppId("LxElster");
			_host.Controls.Add(container);
			_host.Show();

			container.ShowHistory();
			// The null-conditional keeps the condition false while no grid is visible yet.
			Pump(() => List()?.GetRows().Length == 1);
			return container;
		}

		private static void Pump(Func<bool> until)
		{
			// Gives up after 20 seconds and simply returns, leaving the caller's assertions to
			// report what was not reached. The final DoEvents handles messages posted by the last
			// step.
			var watch = Stopwatch.StartNew();
			while (!until() && watch.ElapsedMilliseconds < 20000)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
			Application.DoEvents();
		}

		/// <summary>The list of the visible tab, once it has loaded.</summary>
		private GridEX Loaded()
		{
			GridEX grid = null;
			// The assignment inside the condition keeps the last grid found. After a timeout that
			// grid may be null or not yet loaded.
			Pump(() => (grid = List()) != null && grid.DataSource != null && grid.Enabled);
			return grid;
		}

		private GridEX List()
		{
			// Takes the first grid whose whole parent chain is visible, so grids on hidden tabs
			// are skipped.
			return All(_host).OfType<GridEX>().FirstOrDefault(g => Shown(g));
		}

		private static bool Shown(Control c)
		{
			// Walks up to the root. Any control in the chain that is not Visible makes the result
			// false.
			for (; c != null; c = c.Parent)
				if (!c.Visible)
					return false;
			return true;
		}

		/// <summary>
		/// Depth-first: each control is yielded before its children.
		/// </summary>
		private static System.Collections.Generic.IEnumerable<Control> All(Control parent)
		{
			foreach (Control c in parent.Controls)
			{
				yield return c;
				foreach (Control child in All(c))
					yield return child;
			}
		}

		private static string Cell(GridEXRow row, string key)
		{
			// Rows are bound to data rows, so a cell is read by column name from the row's
			// DataRowView. Convert.ToString turns DBNull into an empty string.
			var view = (System.Data.DataRowView)row.DataRow;
			return Convert.ToString(view[key]);
		}

		[Fact]
		public void TheOutboxListsTheOpenCasesWithTheirStateAndChecksThem()
		{
			// Of three cases only the first is Ready. The outbox is expected to show two rows: the
			// Ready case checked and one of the other two unchecked.
			string open = Add("UStVA", 1);
			Add("UStVA", 2, StatusIDs.Accepted);
			Add("LStA", 3, StatusIDs.Rejected);

			ShowPanel();
			GridEXRow[] rows = Loaded().GetRows();

			Assert.Equal(2, rows.Length);
			GridEXRow ready = rows.Single(r => Cell(r, "Guid") == open);
			Assert.True(ready.IsChecked);
			Assert.Equal("Umsatzsteuervoranmeldung", Cell(ready, "TaxTypeText"));
			Assert.Equal("Muster GmbH", Cell(ready, "Company"));
			Assert.False(rows.Single(r => Cell(r, "Guid") != open).IsChecked);
		}

		[Fact]
		public void TheHistoryListsTheOthersAndItsFiltersNarrowTheList()
		{
			// Two Accepted cases are expected in the history; the Ready one is not.
			Add("UStVA", 1);
			Add("UStVA", 2, StatusIDs.Accepted);
			Add("LStA", 2, StatusIDs.Accepted);

			Tallatix.Components.ElsterControl.ElsterTabContainer panel = ShowPanel();
			panel.ShowHistory();
			Pump(() => List() != null && List().GetRows().Length == 2 && List().Enabled);
			Assert.Equal(2, List().GetRows().Length);

			// Setting the tax type filter is expected to leave only the LStA row.
			All(_host).OfType<FilterOneControl>().Single(f => f.Name == "filterTaxType" && Shown(f)).SelectedValue = "Lohnsteueranmeldung";
			Assert.Equal("Lohnsteueranmeldung", Cell(List().GetRows().Single(), "TaxTypeText"));

			// the next start shows the stored filter in its box and the list filtered by it
			_host.Controls.Clear();
			// The wait for a single row shows that the restored filter was applied before the
			// assertions run.
			ShowPanel().ShowHistory();
			Pump(() => List() != null && List().GetRows().Length == 1 && List().Enabled);
			Assert.Equal("Lohnsteueranmeldung", All(_host).OfType<FilterOneControl>().Single(f => f.Name == "filterTaxType" && Shown(f)).SelectedValue);
			Assert.Equal("Lohnsteueranmeldung", Cell(List().GetRows().Single(), "TaxTypeText"));

			// The button text includes the & mnemonic marker, so it is matched literally.
			All(_host).OfType<Button>().Single(b => b.Text == "Filter &zurücksetzen" && Shown(b)).PerformClick();
			Assert.Equal(2, List().GetRows().Length);
		}

		/// <summary>A transmission program in the program folder that the registry names; it writes its arguments to args.txt.</summary>
		private string TransmissionProgram()
		{
			// A shell script under the program's name. It writes args.tmp and then renames it, so
			// a waiting test never reads a half-written args.txt. chmod makes it executable, which
			// needs a Unix-like system.
			string program = Path.Combine(_dataPath, "Prog");
			Directory.CreateDirectory(program);
			File.WriteAllText(Path.Combine(program, "LxElster.exe"), "#!/bin/sh\necho \"$@\" > \"$(dirname \"$0\")/args.tmp\"\nmv \"$(dirname \"$0\")/args.tmp\" \"$(dirname \"$0\")/args.txt\"\n");
			Process.Start("chmod", "+x " + Path.Combine(program, "LxElster.exe")).WaitForExit();
			// Points the program folder key at this script's folder, from which the panel starts
			// the program.
			RegUtil.SetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Elektronische Steueranmeldung\Verzeichnisse\Prog", program);
			return program;
		}

		[Fact]
		public void SendHandsTheCheckedCasesToTheTransmissionProgramOnlyWithRights()
		{
			string program = TransmissionProgram();
			// A static option set for the send and reset again at the end of this test.
			Options.UserDidReadEricDataProtection = true;
			string guid = Add("UStVA", 1);
			// an LStB of 2024 without a certificate in use (the configuration names none) is named and left out
			string lstb = AddLstb();
			ShowPanel();
			Button send = All(_host).OfType<Button>().Single(b => b.Text == "Versenden");
			var dialogs = new System.Collections.Generic.List<string>();
			// Each handled dialog registers the handler for the next one before closing, so count
			// dialogs are handled in a row. The text kept is the first label containing Firma,
			// else the dialog title.
			void CloseDialogs(int count) => PanelDialogTests.OnNextDialog(d =>
			{
				dialogs.Add(PanelDialogTests.Find<Label>(d, l => l.Text.Contains("Firma"))?.Text ?? d.Text);
				d.Close();
				if (--count > 0)
					CloseDialogs(count);
			});

			// Without rights, three dialogs are expected, two of them naming the refused cases.
			// The program is not started, and the guid does not reach the configuration.
			_rights = false;
			CloseDialogs(3);
			send.PerformClick();
			Pump(() => dialogs.Count == 3);
			Assert.Contains(dialogs, t => t.Contains("Umsatzsteuervoranmeldung der Firma Muster GmbH"));
			Assert.Contains(dialogs, t => t.Contains("Lohnsteuerbescheinigung der Firma Muster GmbH"));
			Assert.False(File.Exists(Path.Combine(program, "args.txt")));
			Assert.DoesNotContain(guid, Lannetra.Components.Elster.DataProvider.DataServerProvider.GetConfigData(_server));

			// With rights, one dialog comes up. The UStVA guid reaches the configuration, and the
			// LStB guid is left out.
			_rights = true;
			dialogs.Clear();
			CloseDialogs(1);
			send.PerformClick();
			Pump(() => dialogs.Count == 1);
			Assert.Single(dialogs);
			Assert.Contains(guid, Lannetra.Components.Elster.DataProvider.DataServerProvider.GetConfigData(_server));
			Assert.DoesNotContain(lstb, Lannetra.Components.Elster.DataProvider.DataServerProvider.GetConfigData(_server));
			// the app id and data folder the panel's data server works on
			Assert.StartsWith("/Senden LG " + _dataPath + " ", File.ReadAllText(Path.Combine(program, "args.txt")));
			Options.UserDidReadEricDataProtection = false;
		}

		[Fact]
		public void ADeleteIsConfirmedAndRefusedWithoutRights()
		{
			// The company name contains an ampersand, so the rights request, parsed as XML, must
			// carry it escaped and give it back intact.
			string guid = Add("UStVA", 1, company: "M\u00fcller & Sohn GmbH");
			ShowPanel();
			GridEX list = Loaded();

			_rights = false;
			// The two handlers queue in order: Yes on the confirmation, then close the dialog that
			// follows.
			PanelDialogTests.OnNextDialog(d => PanelDialogTests.Click(d, "Yes"));
			PanelDialogTests.OnNextDialog(d => d.Close());
			// Without rights the row stays in the list.
			list.ClickCell(list.GetRows().Single(), "Delete");
			Assert.Single(list.GetRows());
			Assert.Equal("M\u00fcller & Sohn GmbH", System.Xml.Linq.XDocument.Parse(_rightsRequest).Root.Element("CompanyName").Value);

			_rights = true;
			PanelDialogTests.OnNextDialog(d => PanelDialogTests.Click(d, "Yes"));
			// With rights, one confirmation removes the row, and the server no longer lists the
			// guid.
			list.ClickCell(list.GetRows().Single(), "Delete");
			Assert.Empty(list.GetRows());
			_server.GetGuidList(out string all);
			Assert.DoesNotContain(guid, all);
		}

		[Fact]
		public void InSupportModeAWaitingLStBProtocolFetchIsAcceptedByHand()
		{
			const string options = @"Software\Tallatix\Elektronische Steueranmeldung\Optionen";
			// Sets StatiChange to 1 under the user's options, which makes the Actions cell open
			// the support menu. The finally removes the value again.
			Registry.CurrentUser.CreateSubKey(options).SetValue("StatiChange", "1");
			try
			{
				string guid = AddLstbWaitingForItsProtocol();
				ShowPanel();
				GridEX list = Loaded();
				GridEXRow row = list.GetRows().Single();
				Assert.Equal("Protokollabholung LStB", Cell(row, "TaxTypeText"));

				// The Actions cell opens the support menu (a click the host makes while its loop runs); the menu's loop runs
				// until the user chooses: Down to "Manuelles Akzeptieren" and Enter close it and click the item.
				bool chosen = false;
				var choose = new System.Windows.Forms.Timer { Interval = 300 };
				choose.Tick += (s, e) =>
				{
					choose.Stop();
					foreach (Keys key in new[] { Keys.Down, Keys.Enter })
					{
						// 0x100 is WM_KEYDOWN. Each key goes through PreProcessMessage as if it
						// had been typed into the list.
						Message down = Message.Create(list.Handle, 0x100, (IntPtr)key, IntPtr.Zero);
						list.PreProcessMessage(ref down);
					}
					chosen = true;
				};
				// This timer starts the choose timer before ClickCell, because ClickCell does not
				// return while the menu is open. The choose timer then fires from inside the
				// menu's loop.
				var click = new System.Windows.Forms.Timer { Interval = 100 };
				click.Tick += (s, e) =>
				{
					click.Stop();
					choose.Start();
					list.ClickCell(row, "Actions");
				};
				// Confirms with Yes the dialog that follows the menu choice.
				PanelDialogTests.OnNextDialog(d => PanelDialogTests.Click(d, "Yes"));
				click.Start();
				Pump(() => chosen);

				// stored as Accepted (021 writes ManuallyAccepted under that text)
				_server.GetStatus("<GuidList><GUID>" + guid + "</GUID></GuidList>", out StatusIDs status, out string statusText);
				Assert.Equal(StatusIDs.Accepted, status);
			}
			finally
			{
				Registry.CurrentUser.OpenSubKey(options, true).DeleteValue("StatiChange", false);
			}
		}

		private string AddLstbWaitingForItsProtocol()
		{
			string guid = AddLstb();
			// Delayed is the status that the list shows as a waiting LStB protocol fetch.
			_server.SetStatus(guid, StatusIDs.Delayed, "20240301120000", out ErrorCode errCode, out string errorText);
			return guid;
		}

		private string AddLstb()
		{
			// Finds the example file relative to this source file's folder, so the source tree
			// must be present where the tests run.
			string example = Path.Combine(Path.GetDirectoryName(Source()), "..", "host", "examples", "LStB_2024.xml");
			_server.SetData(DataProviderActionType.ActionSetDataAddTaxData, string.Empty, out string guidListOut, string.Empty, File.ReadAllText(example), out ErrorCode errCode, out string errorText);
			return XmlUtils.BuildCsListFromXmlString(guidListOut, "GuidList/GUID", ",");
		}

		/// <summary>
		/// CallerFilePath fills the default with the path of this source file.
		/// </summary>
		private static string Source([System.Runtime.CompilerServices.CallerFilePath] string source = "") => source;

		[Fact]
		public void ConfigureStartsTheConfigurationOfTheTransmissionProgram()
		{
			string program = TransmissionProgram();
			ShowPanel();

			// Clicking Konfigurieren starts the program as a separate process, so the test waits
			// for args.txt to appear.
			All(_host).OfType<Button>().Single(b => b.Text == "Konfigurieren" && Shown(b)).PerformClick();
			string args = Path.Combine(program, "args.txt");
			Pump(() => File.Exists(args));
			Assert.StartsWith("/Konfiguration", File.ReadAllText(args));
		}

		[Fact]
		public void ColumnPositionWidthAndSortAreKeptPerUser()
		{
			Add("UStVA", 1);
			ShowPanel();
			GridEX list = Loaded();
			// Dragging Company to position 4 at width 200 is expected to store "4,200" under the
			// outbox layout key. The header click sorts the list by User.
			list.DragColumn("Company", 4, 200);
			list.ClickColumnHeader("User");
			string stored = RegUtil.GetRegString(@"HKCU\Software\Tallatix\Elektronische Steueranmeldung\Layout\AusgangsKorb\Company");
			Assert.Equal("4,200", stored);

			// A fresh panel is expected to restore position, width and sort order from the stored
			// values.
			_host.Controls.Clear();
			ShowPanel();
			GridEX again = Loaded();
			Assert.Equal(4, again.RootTable.Columns["Company"].Position);
			Assert.Equal(200, again.RootTable.Columns["Company"].Width);
			Assert.True(again.RootTable.Columns["User"].IsSorted);
		}

		[Fact]
		public void TheTwoPointZeroContainersListTheCasesOfTheDataFolderTheyAreSetTo()
		{
			Add("UStVA", 1);
			string accepted = Add("UStVA", 2, StatusIDs.Accepted);
			var container = ShowTwoPointZeroHistoryOfOneCase();
			// The row's StatusID is resolved to its display text through the Status column's value
			// list.
			Assert.Equal("Erfolgreich verarbeitet", List().RootTable.Columns["Status"].ValueList.Find(((System.Data.DataRowView)List().GetRows().Single().DataRow)["StatusID"]).Text);

			// the list's preview link and the container's PrintPreview each show the case's print
			string forms = Path.Combine(_dataPath, "Formulare");
			// The form file lives in a folder the registry names. Each preview must open a dialog
			// whose content lists the case under its guid.
			Directory.CreateDirectory(forms);
			File.WriteAllText(Path.Combine(forms, "UstVa.vmb"), "Formular UstVa");
			RegUtil.SetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Elektronische Steueranmeldung\Verzeichnisse\Formulare", forms);
			// A dialog handler is queued before each preview, so the dialog it opens is caught,
			// read and closed.
			foreach (Action preview in new Action[] { () => List().ClickCell(List().GetRows().Single(), "Actions"), () => container.PrintPreview(accepted, (int)_host.Handle) })
			{
				Lannetra.Components.ElsterBsObjectLibrary.ElsterTaxView print = null;
				PanelDialogTests.OnNextDialog(d =>
				{
					print = PanelDialogTests.Find<Lannetra.Components.ElsterControlLibrary.ElsterContentControl>(d, c => true)?.GetListe.First();
					d.Close();
				});
				preview();
				Assert.Equal(Guid.Parse(accepted), print.SendingId);
			}
		}

		[Fact]
		public void AChangeListWithoutPayloadShowsTheMonthOfItsProtocol()
		{
			// A change-list fetch case with no RealData payload, so its period can come only from
			// the protocol stored afterwards.
			_server.SetData(DataProviderActionType.ActionSetDataAddTaxData, string.Empty, out string guidListOut, string.Empty,
				$"<ElsterDaten><Steuerdaten><Verwaltung><LX_Elsa><FirmaId>1</FirmaId><FirmaGuid>{Company}</FirmaGuid><Firma1>Muster GmbH</Firma1></LX_Elsa>"
				+ "<KorbInfo><Status>Ready</Status><TaxType>ElstamAenListAbh</TaxType><Year>2024</Year></KorbInfo></Verwaltung></Steuerdaten></ElsterDaten>",
				out ErrorCode errCode, out string errorText);
			string guid = XmlUtils.BuildCsListFromXmlString(guidListOut, "GuidList/GUID", ",");
			_server.SetStatus(guid, StatusIDs.Accepted, "20240415100000", out errCode, out errorText);
			// The expected period text is the year followed by the month name in the current
			// culture, taken from laufendeNummer in this protocol.
			_server.SetSingleTaxDataField(guid, "Protocol", "<Elster xmlns=\"http://www.elster.de/elo2/datenuebermittler\"><TransferHeader art=\"MONATSLISTE\" laufendeNummer=\"202403\"/></Elster>", out errCode, out errorText);
			ShowTwoPointZeroHistoryOfOneCase();
			var period = (Valvavel.Components.ElsterControl20.CPeriod)((System.Data.DataRowView)List().GetRows().Single().DataRow)["Period"];
			Assert.Equal("2024" + new DateTime(2024, 3, 1).ToString(" MMMM"), period.Text);
		}
	}
}
