/*
 * Two test classes cover the transmission dialog's logic and the transmission program.
 * TransmissionTests feeds hand-made transmission infos and results into ResultHandler,
 * ProgressHandler and TransmissionModel, with PageRecorder standing in for the page. It also
 * checks the generated HTML against the functions the controller invokes. TransmissionProgramTests
 * gives each test a fresh data folder whose constructor queues two UStVA examples. It then runs
 * the transmission program as a child process or its engine in-process, reads results back through
 * new data servers, and opens the dialog's protocol and info windows, closing them from a timer.
 * It shares the "DataServer" collection with LstbStateTests, so their tests never run in parallel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lannetra.Components.Elster.Transmission.Dialog;
using Lannetra.Components.Elster.Transmission.Dialog.Model;
using Lannetra.Components.Elster.Transmission.Dialog.ViewModel;
using Lannetra.Components.Elster.Transmission.Result;
using Lannetra.Components.Elster.TransmissionInterfaces;
using Xunit;
using ApplicationId = Lannetra.Components.Elster.TransmissionInterfaces.ApplicationId;

namespace ElsterTests
{
	/// <summary>
	/// The transmission dialog's handlers, its page and the transmission program.
	/// </summary>
	public class TransmissionTests
	{
		/// <summary>
		/// The page side of ITransmissionController: records each call as "Name(args)".
		/// </summary>
		private sealed class PageRecorder : ITransmissionController
		{
			/// <summary>
			/// Calls keeps the page calls in order. Failure holds the last model handed to
			/// SetFailure.
			/// </summary>
			public readonly List<string> Calls = new List<string>();
			public TransmissionFailureModel Failure;

			private void Add(string call) => Calls.Add(call);
			public void SetContent(string content, Action callback) => Add("SetContent");
			/// <summary>
			/// Records n and bundled only; the version is ignored.
			/// </summary>
			public void CreateJsController(int n, bool bundled, string version) => Add($"CreateJsController({n},{bundled})");
			public void AddTransmission(TransmissionModel transmission, SendCaseType type) => Add($"AddTransmission({type})");
			public void SetStepToTransmission() => Add("SetStepToTransmission");
			public void SetSuccess(ApplicationId appId) => Add($"SetSuccess({appId})");
			public void SetFailure(TransmissionFailureModel failure) { Failure = failure; Add("SetFailure"); }
			public void SetLstbProtocolPending(ApplicationId appId) => Add("SetLstbProtocolPending");
			/// <summary>
			/// The ticket and date come from Info, giving
			/// "SetLstbProtocolPendingLongLasting(ET123,2025-04-10)".
			/// </summary>
			public void SetLstbProtocolPendingLongLasting(ApplicationId appId, string ticket, DateTime date) => Add($"SetLstbProtocolPendingLongLasting({ticket},{date:yyyy-MM-dd})");
			public void SetLstbProtocolDifferentCertificate(ApplicationId appId, string message) => Add($"SetLstbProtocolDifferentCertificate({message})");
			public void SetLstbProtocolPartiallyAccepted(ApplicationId appId) => Add("SetLstbProtocolPartiallyAccepted");
			public void SetLstbProtocolRejected(ApplicationId appId) => Add("SetLstbProtocolRejected");
			public void SetToFinished() => Add("SetToFinished");
			public void SetTransmissionStepDataRetrieval(TransmissionStepDataRetrieval step) => Add($"SetTransmissionStepDataRetrieval({step})");
			public void DisplayTransmissionProtocol(string guid) => Add("DisplayTransmissionProtocol");
			public void DisplayErrorProtocol(string guid) => Add("DisplayErrorProtocol");
			public void DisplayLstbErrorProtocol(string guid) => Add("DisplayLstbErrorProtocol");
			/// <summary>
			/// Callback registrations are accepted and dropped, since no test here triggers them
			/// through the page.
			/// </summary>
			public void AddDisplayTransmissionProtocolCallback(Action<Guid> callback) { }
			public void AddDisplayErrorProtocolCallback(Action<Guid> callback) { }
			public void AddDisplayLstbErrorProtocolCallback(Action<Guid> callback) { }
		}

		private sealed class Period : ITaxablePeriodDetails
		{
			/// <summary>
			/// The model is expected to show this text for a UStVA. It should show "03/2025" for a
			/// monthly LStB and "2025" for an E-Bilanz, so for the E-Bilanz it must ask for
			/// TaxablePeriodType.Jahr.
			/// </summary>
			public override string ToString() => "März 2025";
			public string ToString(TaxablePeriodType type) => type == TaxablePeriodType.Jahr ? "2025" : "03/2025";
		}

		private sealed class Info : ITransmissionInfo
		{
			/// <summary>
			/// Each Info gets a new GUID. Type and TransferTicket are settable so tests can vary
			/// them; everything else is fixed.
			/// </summary>
			public Guid Guid { get; set; } = Guid.NewGuid();
			public ApplicationId AppId => ApplicationId.LxElster;
			public SendCaseType Type { get; set; } = SendCaseType.UmsatzsteuerAnmeldung;
			public string Company => "Muster GmbH";
			public ITaxablePeriodDetails TaxablePeriodDetails => new Period();
			public bool IsTestTransmission => true;
			public bool IsOnlyValidationNoTransmission => false;
			public bool IsElstamMonthlyRetrieval => false;
			public string TransferTicket { get; set; } = "ET123";
			public DateTime DateSupplied => new DateTime(2025, 4, 10);
			public Action<ITransmissionResult> ResultCallback { get; set; }
			public Action<TransmissionStep> ProgressCallback { get; set; }
		}

		private sealed class Success : ITransmissionResult
		{
			public string ElsterInfo { get; set; }
			public bool WasSuccessful => true;
		}

		/// <summary>
		/// Builds a model from an Info whose only varying part is the case type, which defaults to
		/// UStVA.
		/// </summary>
		private static TransmissionModel Model(SendCaseType type = SendCaseType.UmsatzsteuerAnmeldung) => TransmissionModel.Create(new Info { Type = type });

		[Fact]
		public void ResultHandlerShowsAcceptedAndValidationErrorAndKeepsTheInfoText()
		{
			var page = new PageRecorder();
			var handler = new ResultHandler(page);

			handler.OnResult(Model(), new Success { ElsterInfo = "Hinweis der Finanzverwaltung" });
			handler.OnResult(Model(), new PlausibilityFailure { ErrorCode = "610301200", ErrorMessage = "Die Steuernummer ist ungültig.", Explanation = "Ursache", ElsterInfo = "" });

			Assert.Equal(new[] { "SetSuccess(LxElster)", "SetFailure" }, page.Calls);
			Assert.Equal("610301200", page.Failure.ErrorCode);
			Assert.Equal("Die Steuernummer ist ungültig.", page.Failure.ErrorMessage);
			Assert.Equal("Ursache", page.Failure.Explanation);
			Assert.False(page.Failure.Repeat);
			// an empty info text leaves the one before in place
			Assert.Equal("Hinweis der Finanzverwaltung", handler.ElsterInfo);
		}

		[Fact]
		public void OnlyARepeatableTransmissionFailureOffersARepeat()
		{
			var page = new PageRecorder();
			var handler = new ResultHandler(page);

			// IsRepeatable leads to a repeat offer only for a TransmissionFailure. The same flag
			// on an XmlDataFailure gives Repeat false.
			handler.OnResult(Model(), new TransmissionFailure { ErrorMessage = "Server nicht erreichbar", IsRepeatable = true });
			Assert.True(page.Failure.Repeat);
			handler.OnResult(Model(), new XmlDataFailure { ErrorMessage = "Schemafehler", IsRepeatable = true });
			Assert.False(page.Failure.Repeat);
			Assert.Equal("Schemafehler", page.Failure.ErrorMessage);
		}

		[Fact]
		public void WageTaxProtocolFailuresGetTheirOwnStatesTheMostSpecialFirst()
		{
			var page = new PageRecorder();
			var handler = new ResultHandler(page);
			TransmissionModel model = Model(SendCaseType.LohnsteuerbescheinigungJahr);

			// Each of the four special protocol failures gets its own page call. The general
			// rejected state is left to the plain LstbProtocolFailure.
			handler.OnResult(model, new ProtocolPendingFailureLongLasting());
			handler.OnResult(model, new ProtocolPendingFailure());
			handler.OnResult(model, new ProtocolDifferentCertificateFailure { ErrorMessage = "Anderes Zertifikat verwenden" });
			handler.OnResult(model, new ProtocolPartiallyAcceptedFailure());
			handler.OnResult(model, new LstbProtocolFailure());

			Assert.Equal(new[]
			{
				"SetLstbProtocolPendingLongLasting(ET123,2025-04-10)",
				"SetLstbProtocolPending",
				"SetLstbProtocolDifferentCertificate(Anderes Zertifikat verwenden)",
				"SetLstbProtocolPartiallyAccepted",
				"SetLstbProtocolRejected"
			}, page.Calls);
		}

		[Fact]
		public void ProgressShowsTheTransmissionStepOrWalksTheDataRetrievalSteps()
		{
			var page = new PageRecorder();
			// For a standard case only the Transmission step reaches the page; Preparation and
			// ProtocolRetrieval give no call.
			var standard = new ProgressHandler(page, SendCaseType.UmsatzsteuerAnmeldung);
			standard.OnProgress(TransmissionStep.Preparation);
			standard.OnProgress(TransmissionStep.Transmission);
			standard.OnProgress(TransmissionStep.ProtocolRetrieval);
			Assert.Equal(new[] { "SetStepToTransmission" }, page.Calls);

			page.Calls.Clear();
			var retrieval = new ProgressHandler(page, SendCaseType.ElsterdatenAbfordern);
			// Trace: each Preparation advances the retrieval step and each ProtocolRetrieval gives
			// no call. The four Preparations therefore yield RequestOfIdList, DataRequest,
			// Confirmation and Confirmation again, staying at the last step.
			foreach (TransmissionStep step in new[] { TransmissionStep.Preparation, TransmissionStep.ProtocolRetrieval, TransmissionStep.Preparation,
				TransmissionStep.ProtocolRetrieval, TransmissionStep.Preparation, TransmissionStep.ProtocolRetrieval, TransmissionStep.Preparation })
				retrieval.OnProgress(step);
			Assert.Equal(new[] { "RequestOfIdList", "DataRequest", "Confirmation", "Confirmation" }.Select(s => $"SetTransmissionStepDataRetrieval({s})"), page.Calls);
		}

		[Fact]
		public void TheModelShowsKindAndPeriodAsTheCaseTypeWantsThem()
		{
			Assert.Equal("Umsatzsteuervoranmeldung", Model().Identifier);
			Assert.Equal("März 2025", Model().Period);
			Assert.Equal("03/2025", Model(SendCaseType.LohnsteuerbescheinigungMonat).Period);
			Assert.Equal("2025", Model(SendCaseType.EBilanz).Period);
			// A data-retrieval case has no model: Create throws for it.
			Assert.Throws<ArgumentOutOfRangeException>(() => Model(SendCaseType.ElsterdatenAbfordern));
		}

		/// <summary>
		/// The page as the dialog controller builds it: the style and the scripts in their load order.
		/// </summary>
		private static string Page()
		{
			// The resources are joined in load order. A missing one fails with its name instead of
			// being concatenated as empty text.
			string script = string.Concat(new[] { "jquery-1.12.4.min", "spin.min", "helper", "types", "result", "transmission", "transmission_controller", "elster" }
				.Select(name => Helper.ReadResource("js." + name + ".js") ?? throw new Exception("missing js." + name)));
			return new HtmlGenerator().Generate(new TransmissionDialogModel { Style = Helper.ReadResource("css.main.css"), Script = script });
		}

		[Fact]
		public void ThePageHoldsStyleAndScriptUnescapedAndDefinesEveryFunctionTheControllerCalls()
		{
			string html = Page();

			Assert.StartsWith("<html>", html);
			Assert.Contains("<style type=\"text/css\">/* The transmission page. */", html);
			Assert.Contains("for (var i = 0; i < this.transmissions.length; i++)", html);
			// Everything after the first <script must be free of "&lt;", so the script's "<"
			// comparisons reach the page unescaped.
			Assert.DoesNotContain("&lt;", html.Substring(html.IndexOf("<script", StringComparison.Ordinal)));
			Assert.Contains("<div id=\"transmissions\"></div>", html);

			// TransmissionControlController and WebBrowserControl invoke these page functions
			foreach (string function in new[] { "init", "createController", "addTransmission", "addLstbTransmission", "addElstamTransmission",
				"addElstamAendListAbhTransmission", "setToTransmissionStep", "setSuccess", "setFailure", "setLstbProtocolPending",
				"setLstbProtocolPendingLongLasting", "setLstbProtocolDifferentCertificate", "setLstbProtocolPartiallyAccepted",
				"setLstbProtocolRejected", "setToFinished", "setTransmissionStepDataRetrieval" })
				Assert.Contains("function " + function + "(", html);

			// and the page calls these members of the controller through window.external
			foreach (string member in new[] { "DisplayTransmissionProtocol", "DisplayErrorProtocol", "DisplayLstbErrorProtocol" })
			{
				Assert.Contains("window.external." + member + "(", html);
				// Reflection checks that each member the page calls exists on the controller with
				// one string parameter.
				Assert.NotNull(typeof(TransmissionControlController).GetMethod(member, new[] { typeof(string) }));
			}
		}
	}
}

namespace ElsterTests
{
	using System.Diagnostics;
	using System.IO;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;
	using System.Xml;
	using Lannetra.Components.Elster.DataProvider;
	using Lannetra.Components.Elster.DataServer;
	using Lannetra.Components.Elster.DbDeclarations;
	using Lannetra.Components.Elster.Transmission.Dialog.View;
	using Lannetra.Components.ElsterUtilities;
	using static Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations;

	/// <summary>
	/// The transmission on a data folder of its own: the send queue goes through the transmission program, the
	/// dialog's links open the protocols, the info text is shown.
	/// </summary>
	[Collection("DataServer")]
	public class TransmissionProgramTests : IDisposable
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so every test starts with its own folder and
		/// its own two-case queue.
		/// </summary>
		private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "ElsterTransmissionTest" + Guid.NewGuid().ToString("N"));
		private readonly string _accepted;
		private readonly string _rejected;

		public TransmissionProgramTests()
		{

			// two UStVA in the send queue: one right, one whose Kz83 breaks ERiC's rule
			Directory.CreateDirectory(_dataPath);
			// Each access opens its own server and disposes it, so reads after Transmit see what
			// the child process stored.
			using (IDataServer server = Open())
			{
				_accepted = Add(server, "Send-UStVA-01.xml");
				_rejected = Add(server, "Send-UStVA-02.xml");
				server.SetListOfSendCases("<SendCase><GUID>" + _accepted + "</GUID><GUID>" + _rejected + "</GUID></SendCase>");
			}
		}

		public void Dispose()
		{
			Directory.Delete(_dataPath, true);
		}

		private IDataServer Open() => DataServerProvider.GetInitializedDataServer(_dataPath, "LG");

		/// <summary>
		/// CallerFilePath fills source with this file's compile-time path, so the examples are
		/// found at ../host/examples beside the tests folder. The source tree must be present where
		/// the tests run.
		/// </summary>
		private static string Example(string name, [CallerFilePath] string source = "") => Path.Combine(Path.GetDirectoryName(source), "..", "host", "examples", name);

		/// <summary>
		/// edit rewrites the example text before it is added. Any error code other than NoError
		/// fails the test.
		/// </summary>
		private static string Add(IDataServer server, string example, Func<string, string> edit = null)
		{
			string data = File.ReadAllText(Example(example));
			server.SetData(DataProviderActionType.ActionSetDataAddTaxData, string.Empty, out string guids, string.Empty, edit == null ? data : edit(data), out ErrorCode errCode, out string errorText);
			Assert.Equal(ErrorCode.NoError, errCode);
			return XmlUtils.BuildCsListFromXmlString(guids, "GuidList/GUID", ",");
		}

		private string Field(string guid, string name)
		{
			using (IDataServer server = Open())
			{
				server.GetField(guid, name, out string value);
				return value;
			}
		}

		/// <summary>
		/// Runs the transmission program as the panel's Transmitter starts it.
		/// </summary>
		private void Transmit()
		{
			string program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LxElster.exe");
			// Output and error streams are redirected so that a timeout or a nonzero exit code
			// reports what the program wrote.
			var start = new ProcessStartInfo(program, $"/Senden \"LG\" \"{_dataPath}\" \"\" /AutoClose") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
			using (Process process = Process.Start(start))
			{
				string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
				// Up to two minutes are allowed for the whole queue.
				Assert.True(process.WaitForExit(120000), output);
				Assert.True(process.ExitCode == 0, output);
			}
		}

		/// <summary>
		/// Shows a window modally through show and gives back what the windows opened meanwhile held; look sees
		/// each before it is closed.
		/// </summary>
		private static List<Form> Opened(Action show, Action<Form> look = null)
		{
			var opened = new List<Form>();
			var timer = new Timer { Interval = 1500 };
			timer.Tick += (s, e) =>
			{
				// Forms opened last come last in OpenForms, so Reverse closes dialogs before their
				// owners. The ToList copy is needed because closing a form changes the collection
				// during the loop.
				foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).Reverse().ToList())
				{
					opened.Add(form);
					look?.Invoke(form);
					form.Close();
				}
			};
			timer.Start();
			// show blocks in its modal loop while the timer fires every 1.5 s, and the timer is
			// disposed once show returns. If show opens no window, it returns before the first
			// tick and the list stays empty.
			show();
			timer.Dispose();
			return opened;
		}

		[Fact]
		public void TheTransmissionProgramSendsTheQueueAndWritesStateProtocolAndResult()
		{
			// besides the two UStVA: one without data (its fault fails it alone), an LStB, one with a wrong check digit
			string broken, lstb, badNumber;
			using (IDataServer server = Open())
			{
				// RegexOptions.Singleline lets .* span line breaks, so the whole RealData element
				// becomes empty however many lines it has. The case code is then changed.
				broken = Add(server, "Send-UStVA-01.xml", t => System.Text.RegularExpressions.Regex.Replace(t, "<RealData>.*</RealData>", "<RealData />", System.Text.RegularExpressions.RegexOptions.Singleline).Replace("<Code>1<", "<Code>5<"));
				lstb = Add(server, "LStB_2024.xml");
				// Changes the case code, the period and the ending 08159 of the number. The
				// protocol is expected to reject the resulting '9181081508158'.
				badNumber = Add(server, "Send-UStVA-01.xml", t => t.Replace("<Code>1<", "<Code>4<").Replace("<Zeitraum>01<", "<Zeitraum>04<").Replace("08159<", "08158<"));
				// The broken case is queued first, and the assertions expect the cases after it to
				// be sent anyway.
				server.SetListOfSendCases($"<SendCase><GUID>{broken}</GUID><GUID>{_accepted}</GUID><GUID>{_rejected}</GUID><GUID>{lstb}</GUID><GUID>{badNumber}</GUID></SendCase>");
			}
			Transmit();

			Assert.Equal("Accepted", Field(_accepted, "Status"));
			Assert.Equal("Rejected", Field(_rejected, "Status"));
			Assert.Contains("Kz83 (999.00) stimmt nicht", Field(_rejected, "Protocol"));
			Assert.StartsWith("LX", Field(_accepted, "TransferTicket"));
			Assert.Contains("Übertragung abgewiesen", Field(_rejected, "Result"));
			Assert.Equal("Rejected", Field(broken, "Status"));
			Assert.Contains("Übertragung fehlgeschlagen", Field(broken, "Result"));
			Assert.Contains("Die Steuernummer '9181081508158' ist ungültig", Field(badNumber, "Protocol"));
			// the LStB waits for its protocol; queued again, the protocol is fetched and gives the status
			Assert.Equal("Delayed", Field(lstb, "Status"));
			Assert.StartsWith("LX", Field(lstb, "TransferTicket"));
			using (IDataServer server = Open())
				server.SetListOfSendCases("<SendCase><GUID>" + lstb + "</GUID></SendCase>");
			Transmit();
			Assert.Equal("Accepted", Field(lstb, "Status"));
			Assert.Contains("<DTStatus code=\"1\">", Field(lstb, "Protocol"));
			using (IDataServer server = Open())
			{
				server.GetData(DataProviderActionType.ActionGetDataFromConfig, string.Empty, out _, string.Empty, out string config);
				// The text between the first <SendCase and the next </SendCase> must hold no GUID,
				// so the run leaves the queue empty.
				Assert.DoesNotContain("<GUID>", config.Substring(config.IndexOf("<SendCase", StringComparison.Ordinal)).Split(new[] { "</SendCase>" }, StringSplitOptions.None)[0]);
			}
		}

		[Fact]
		public void TheEngineReportsStepsAndResultsToTheDialogsHandlers()
		{
			var page = new List<string>();
			var recorder = new PageCalls(page);
			using (IDataServer server = Open())
			{
				// The engine runs in this process on the constructor's two-case queue. The
				// callback wires each info to handlers over the recorder, so steps and results
				// land in the same list after the case's "Add" line.
				var engine = new LxElster.TransmissionEngine(server);
				// as TransmissionDialogController.HandleTransmissionInfo joins a case to the page
				engine.Run(engine.ReadQueue(), info =>
				{
					var resultHandler = new ResultHandler(recorder);
					var progressHandler = new ProgressHandler(recorder, info.Type);
					TransmissionModel model = TransmissionModel.Create(info);
					info.ResultCallback = result => resultHandler.OnResult(model, result);
					info.ProgressCallback = step => progressHandler.OnProgress(step);
					page.Add("Add " + model.Identifier + " " + model.Period + (model.IsTestTransmission ? " Test" : ""));
				});
			}

			// January is accepted after one transmission step. February fails with its error code
			// and has no step call in the list.
			Assert.Equal(new[] { "Add Umsatzsteuervoranmeldung Januar 2024 Test", "SetStepToTransmission", "SetSuccess", "Add Umsatzsteuervoranmeldung Februar 2024 Test", "SetFailure 610001002" }, page);
			Assert.Contains("Kz83", recorder.Failure.Explanation);
		}

		private sealed class PageCalls : ITransmissionController
		{
			private readonly List<string> _calls;
			public TransmissionFailureModel Failure;
			/// <summary>
			/// Shares the caller's list so the engine-side "Add" lines and the page calls
			/// interleave in one order. Only step, success and failure are recorded.
			/// </summary>
			public PageCalls(List<string> calls) { _calls = calls; }
			public void SetContent(string content, Action callback) { }
			public void CreateJsController(int n, bool bundled, string version) { }
			public void AddTransmission(TransmissionModel transmission, SendCaseType type) { }
			public void SetStepToTransmission() => _calls.Add("SetStepToTransmission");
			public void SetSuccess(ApplicationId appId) => _calls.Add("SetSuccess");
			public void SetFailure(TransmissionFailureModel failure) { Failure = failure; _calls.Add("SetFailure " + failure.ErrorCode); }
			public void SetLstbProtocolPending(ApplicationId appId) { }
			public void SetLstbProtocolPendingLongLasting(ApplicationId appId, string ticket, DateTime date) { }
			public void SetLstbProtocolDifferentCertificate(ApplicationId appId, string message) { }
			public void SetLstbProtocolPartiallyAccepted(ApplicationId appId) { }
			public void SetLstbProtocolRejected(ApplicationId appId) { }
			public void SetToFinished() { }
			public void SetTransmissionStepDataRetrieval(TransmissionStepDataRetrieval step) { }
			public void DisplayTransmissionProtocol(string guid) { }
			public void DisplayErrorProtocol(string guid) { }
			public void DisplayLstbErrorProtocol(string guid) { }
			public void AddDisplayTransmissionProtocolCallback(Action<Guid> callback) { }
			public void AddDisplayErrorProtocolCallback(Action<Guid> callback) { }
			public void AddDisplayLstbErrorProtocolCallback(Action<Guid> callback) { }
		}

		/// <summary>
		/// Depth-first: each child comes before its own descendants.
		/// </summary>
		private static IEnumerable<Control> All(Control control) => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

		[Fact]
		public void TheDialogsLinksOpenTheCasesProtocols()
		{
			// Runs the queue first so the cases have the results and the printed protocol that the
			// links open.
			Transmit();
			var dialog = new TransmissionDialog();
			// Only the constructor's effect on the dialog is used; the reference is not kept.
			new TransmissionDialogController(dialog, 1, _dataPath, "LG", false);
			// window.external of the page: the object the dialog hands its browser for scripting
			var page = (ITransmissionController)dialog.TransmissionControl.Controls[0].Controls.OfType<WebBrowser>().Single().ObjectForScripting;

			// A text that is no GUID opens no window.
			Assert.Empty(Opened(() => page.DisplayErrorProtocol("keine GUID")));
			List<Form> opened = Opened(() => page.DisplayErrorProtocol(_rejected));
			Assert.Contains(opened, f => f is Lannetra.Components.ElsterUiLibrary.ContentForm);
			// the closed window clears the print folder once its close has gone through, before the next one opens
			for (var wait = System.Diagnostics.Stopwatch.StartNew(); wait.ElapsedMilliseconds < 1000; System.Threading.Thread.Sleep(20))
				Application.DoEvents();

			// the accepted case's link shows the PDF protocol that ERiC printed: the data, the ticket, the result
			string shown = string.Empty;
			Opened(() => page.DisplayTransmissionProtocol(_accepted), form =>
			{
				// Code page 28591 (ISO-8859-1) maps each byte to one character, so the PDF's text
				// operators and the Ü in the title are read as written.
				foreach (var viewer in All(form).OfType<Lannetra.Components.SimplePdfViewer181.PdfViewerControl>().Where(v => File.Exists(v.FileName)))
					shown += File.ReadAllText(viewer.FileName, System.Text.Encoding.GetEncoding(28591));
			});
			Assert.Contains("(\u00dcbertragungsprotokoll - Umsatzsteuervoranmeldung 2024)", shown);
			// In the PDF, Tj shows the label and Td moves 200 units right before the value is
			// shown, so each line pairs a field with its value.
			Assert.Contains("(Kz83) Tj 200 0 Td (154.00)", shown);
			Assert.Contains("(TransferTicket) Tj 200 0 Td (" + Field(_accepted, "TransferTicket") + ")", shown);
			Assert.Contains("(Ergebnis) Tj 200 0 Td (Verarbeitung fehlerfrei.)", shown);
			dialog.Dispose();
		}

		[Fact]
		public void TheInfoDialogShowsTheInfoTextTheTransmissionLeft()
		{
			// Runs the queue first so the accepted case's Result holds an info text.
			Transmit();
			var result = new XmlDocument();
			result.LoadXml(Field(_accepted, "Result"));
			// The Result field is an XML document; its ElsterInfo element holds the text the
			// dialog must show unchanged.
			string info = result.SelectSingleNode("//ElsterInfo").InnerText;
			Assert.Contains("Testfall", info);

			List<Form> opened = Opened(() => ElsterInfoDialog.Show(info));
			// The info dialog is expected to be the only window opened, holding one Panel with one
			// RichTextBox.
			RichTextBox content = opened.Single().Controls.OfType<Panel>().Single().Controls.OfType<RichTextBox>().Single();
			Assert.Equal(info, content.Text);
		}
	}
}
