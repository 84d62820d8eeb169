// Stand-in for the maker's transmission program LxElster.exe (outside code, not part of this project): the
// program the ELSTER panel's Transmitter starts to send the cases of the send queue. It hosts the real
// transmission dialog of 014 (TransmissionDialog, TransmissionDialogController) and runs a small engine
// (TransmissionEngine): per case ERiC's check through 012, status, result entry and protocol through the data
// server (021), progress and result to the dialog through the ITransmissionInfo callbacks. It does not reach
// the tax authority's servers, and its configuration mode (/Konfiguration) is not part of it.
//
//   LxElster.exe [/Senden] APPID DATAPATH [HTMLPATH] [/AutoClose]
//
// /AutoClose closes the dialog when the run is over (runs without a user). On Mono the dialog's page never
// loads and WindowsBase's Dispatcher.Invoke is not implemented: the controller then stores that failure and
// its HandleTransmissionInfo waits for the page for good. The program waits PageWaitSeconds for the dialog to
// take a case and goes on without the display after that (see the README).
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Lannetra.Components.Elster.DataProvider;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.Transmission.Dialog;
using Lannetra.Components.Elster.Transmission.Dialog.View;
using Lannetra.Components.Elster.TransmissionInterfaces;

namespace LxElster
{
	internal static class Program
	{
		private const int PageWaitSeconds = 10;

		[STAThread]
		private static int Main(string[] args)
		{
			string[] values = args.Where(a => !a.StartsWith("/", StringComparison.Ordinal)).ToArray();
			bool Has(string option) => args.Any(a => string.Equals(a, option, StringComparison.OrdinalIgnoreCase));
			if (Has("/Konfiguration"))
			{
				Console.Error.WriteLine("LxElster (Stand-in): die ELSTER-Konfiguration ist nicht Teil dieses Stand-ins.");
				return 2;
			}
			if (values.Length < 2)
			{
				Console.Error.WriteLine("LxElster [/Senden] APPID DATAPATH [HTMLPATH] [/AutoClose]");
				return 2;
			}
			string appId = values[0], dataPath = values[1];

			using (IDataServer dataServer = DataServerProvider.GetInitializedDataServer(dataPath, appId))
			{
				var engine = new TransmissionEngine(dataServer);
				var cases = engine.ReadQueue();
				if (cases.Count == 0)
				{
					Console.WriteLine("Keine Vorgänge zum Senden.");
					return 0;
				}

				Application.EnableVisualStyles();
				var dialog = new TransmissionDialog();
				dialog.SetNumberOfTransmissions(cases.Count);
				bool isElstam = cases.All(c => c.Type >= SendCaseType.ELStAMAnmeldung && c.Type <= SendCaseType.ELStAMAbrufSamePeriod);
				var controller = new TransmissionDialogController(dialog, cases.Count, dataPath, appId, isElstam);

				bool viewTakesCases = true;
				Action<ITransmissionInfo> announce = info =>
				{
					// the dialog takes the case once its page has loaded (HandleTransmissionInfo blocks until then)
					if (viewTakesCases && !Task.Run(() => controller.HandleTransmissionInfo(info)).Wait(TimeSpan.FromSeconds(PageWaitSeconds)))
					{
						viewTakesCases = false;
						Console.Error.WriteLine("LxElster: die Seite des Übertragungsdialogs wurde nicht geladen; die Übertragung läuft ohne Anzeige weiter.");
					}
				};
				dialog.Shown += (s, e) => controller.PerformAsync(() => engine.Run(cases, announce)).ContinueWith(t =>
				{
					foreach (TransmissionInfo info in cases)
						Console.WriteLine("{0} {1}: {2}", info.Guid, info.Type, Status(dataServer, info));
					if (Has("/AutoClose"))
						dialog.BeginInvoke(new Action(() => ((Form)dialog).Close()));
				});
				dialog.ShowDialog();

				try
				{
					controller.RethrowExexcutionException();
				}
				catch (Exception ex)
				{
					Console.Error.WriteLine("LxElster: Übertragungsdialog: " + ex.Message);
				}
				if (!string.IsNullOrEmpty(controller.ElsterInfo) && !Has("/AutoClose"))
					ElsterInfoDialog.Show(controller.ElsterInfo);
			}
			return 0;
		}

		private static string Status(IDataServer dataServer, ITransmissionInfo info)
		{
			Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations.StatusIDs status;
			string text;
			dataServer.GetStatus(info.Guid.ToString(), out status, out text);
			return status.ToString();
		}
	}
}
