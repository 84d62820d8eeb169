/*
 * Drives the panel's dialogs end to end. Each test arms OnNextDialog before calling the blocking
 * method that shows a modal dialog. The timer's tick then finds the new form and operates it
 * through Find and Click, which lets the blocking call return. The document test fills a data
 * server in a fresh temp folder with one tax case and a result entry, then reads what the content
 * dialog lists. Options.UserDidReadEricDataProtection is shared static state, so that test sets it
 * to false at both ends.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.ElsterBsObjectLibrary;
using Lannetra.Components.ElsterControlLibrary;
using Lannetra.Components.ElsterUiLibrary;
using Lannetra.Components.ElsterUtilities;
using Xunit;
using static Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations;

namespace ElsterTests
{
	/// <summary>
	/// The ELSTER panel: what the user sees and does, through the panel's own classes as the host
	/// joins them. Dialogs are answered by a timer as a user would.
	/// </summary>
	[Collection("DataServer")]
	public class PanelDialogTests
	{
		/// <summary>Does the action on the next dialog that opens (polled by a timer while the dialog is modal).</summary>
		internal static void OnNextDialog(Action<Form> answer)
		{
			// Snapshot of the forms already open, so the tick can tell the new dialog apart from
			// windows that existed before; any visible form not in this list counts.
			Form[] before = Application.OpenForms.Cast<Form>().ToArray();
			var timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				// Requiring Visible skips a form that exists but is not shown yet; until one
				// appears, the tick returns and the timer polls again every 100 ms.
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f) && f.Visible);
				if (dialog == null)
					return;
				// Stopping before answering makes the action run once per call; the timer is
				// disposed here because nothing else holds it.
				timer.Stop();
				timer.Dispose();
				answer(dialog);
			};
			timer.Start();
		}

		/// <summary>
		/// Depth-first search through nested child controls; returns the first match in Controls
		/// order, or null when none matches.
		/// </summary>
		internal static T Find<T>(Control parent, Func<T, bool> which) where T : Control
		{
			foreach (Control c in parent.Controls)
			{
				if (c is T t && which(t))
					return t;
				T inner = Find(c, which);
				if (inner != null)
					return inner;
			}
			return null;
		}

		internal static void Click(Form dialog, string text)
		{
			// Ampersands are removed so a caption with an access-key marker still matches the
			// plain text; if no button matches, Find returns null and this line throws.
			Find<Button>(dialog, b => b.Text.Replace("&", "") == text).PerformClick();
		}

		[Fact]
		public void TheHistoryTimespanDialogReturnsTheChosenSpan()
		{
			OnNextDialog(d => Click(d, "OK"));
			// OK with the dialog's default choice yields true; checking the other radio button
			// makes the same call return false.
			Assert.True(ElsterTaskDialogs.UserChoosedCurrentYearForDisplayInElsterCentral("Das Jahr 2026 anzeigen"));

			OnNextDialog(d =>
			{
				Find<RadioButton>(d, r => r.Text == "Frühere Jahre anzeigen").Checked = true;
				Click(d, "OK");
			});
			Assert.False(ElsterTaskDialogs.UserChoosedCurrentYearForDisplayInElsterCentral("Das Jahr 2026 anzeigen"));
		}

		[Fact]
		public void TheDataProtectionNoteIsConfirmedOnlyWithTheBoxTicked()
		{
			// Starts from false so the note is shown at all.
			Options.UserDidReadEricDataProtection = false;
			bool okEnabledBeforeTicking = true, okEnabledAfterUnticking = true;
			OnNextDialog(d =>
			{
				okEnabledBeforeTicking = Find<Button>(d, b => b.Text == "OK").Enabled;
				// The always-true predicate picks the first check box found in the dialog.
				CheckBox box = Find<CheckBox>(d, c => true);
				box.Checked = true;
				box.Checked = false;
				okEnabledAfterUnticking = Find<Button>(d, b => b.Text == "OK").Enabled;
				Click(d, "Abbrechen");
			});
			// Cancelling returns false and leaves the flag unset; the checks below also show that
			// OK stays disabled before ticking and after unticking.
			Assert.False(ElsterTaskDialogs.UserDidReadEricDataProtectionNote(null));
			Assert.False(okEnabledBeforeTicking);
			Assert.False(okEnabledAfterUnticking);
			Assert.False(Options.UserDidReadEricDataProtection);

			OnNextDialog(d =>
			{
				Find<CheckBox>(d, c => true).Checked = true;
				Click(d, "OK");
			});
			Assert.True(ElsterTaskDialogs.UserDidReadEricDataProtectionNote(null));
			Assert.True(Options.UserDidReadEricDataProtection);
			// Restores the shared static flag so later tests start from the same state.
			Options.UserDidReadEricDataProtection = false;
		}

		[Fact]
		public void TheDocumentDialogShowsTheCasesPrintAndProtocol()
		{
			// A unique folder per run makes the server start without earlier data.
			string dataPath = Path.Combine(Path.GetTempPath(), "ElsterDocumentTest" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dataPath);
			using (var server = new MagpieDataServer())
			{
				server.SetParam(ParamIdentifier.DataPath, dataPath, out ErrorCode errCode, out string errorText);
				server.SetParam(ParamIdentifier.AppID, "LG", out errCode, out errorText);
				server.Initialize();
				string xml = "<ElsterDaten><Steuerdaten><Verwaltung creator=\"Test\"><LX_Elsa><FirmaId>1</FirmaId><FirmaGuid>7d3f3a52-5b7c-4c3e-9a54-2d0d8b6c1e01</FirmaGuid><Firma1>Muster GmbH</Firma1><SteuerNr>21/815/08150</SteuerNr><BundesLand>5</BundesLand></LX_Elsa>"
					+ "<KorbInfo><Status>Ready</Status><DateSupplied>20240410120000</DateSupplied><Test>0</Test><TaxType>UStVA</TaxType><Year>2024</Year><Code>1</Code></KorbInfo></Verwaltung>"
					+ "<RealData><Elster xmlns=\"http://www.elster.de/elsterxml/schema/v11\"><DatenTeil><Nutzdatenblock><Nutzdaten><Anmeldungssteuern xmlns=\"http://finkonsens.de/elster/elsteranmeldung/ustva/v2024\" art=\"UStVA\" version=\"2024\"><Steuerfall>"
					+ "<Umsatzsteuervoranmeldung><Jahr>2024</Jahr><Zeitraum>01</Zeitraum><Steuernummer>2221081508150</Steuernummer><Kz81>1000</Kz81></Umsatzsteuervoranmeldung></Steuerfall></Anmeldungssteuern></Nutzdaten></Nutzdatenblock></DatenTeil></Elster></RealData></Steuerdaten></ElsterDaten>";
				server.SetData(DataProviderActionType.ActionSetDataAddTaxData, string.Empty, out string guidList, string.Empty, xml, out errCode, out errorText);
				// The GUID list comes back as XML and is turned into a comma-separated list, which
				// attaches the error message as the new case's result entry.
				server.SetResultEntry(XmlUtils.BuildCsListFromXmlString(guidList, "GuidList/GUID", ","), "<Message><Line>Ursache: Testfehler</Line></Message>", "Test", "Error", out errCode, out errorText);

				ElsterTaxView[] documents = null;
				string status = null;
				OnNextDialog(d =>
				{
					documents = Find<ElsterContentControl>(d, c => true).GetListe.ToArray();
					status = Find<Label>(d, l => l.Name == "labelStatus").Text;
					d.Close();
				});
				// ShowModal blocks until the tick closes the dialog, so documents and status are
				// filled before the asserts run.
				new ContentDialog { AppId = "LG", DataPath = dataPath }.ShowModal(IntPtr.Zero, guidList, server);

				// One case with a result entry yields a print view and a protocol view, in that
				// order; the status date comes from the DateSupplied timestamp in the XML.
				Assert.Equal(new[] { TaxViewType.Pdf, TaxViewType.Protocols }, documents.Select(v => v.ViewType).ToArray());
				Assert.Equal("Sendevorgang vom 10.04.2024", status);
				// The print view's content is raw bytes checked against the PDF header, while the
				// protocol's content is the message text.
				Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString((byte[])documents[0].Content, 0, 4));
				Assert.Equal("Muster GmbH", documents[0].CompanyName);
				Assert.Contains("Ursache: Testfehler", (string)documents[1].Content);
			}
		}
	}
}
