// Stand-in for the maker's transmission program LxElster.exe (outside code, not part of this project): the
// program the ELSTER panel's Transmitter starts to send the cases of the send queue. It hosts the real
// transmission dialog of 014 (TransmissionDialog, TransmissionDialogController) and runs a small engine
// (TransmissionEngine): per case ERiC's check through 012, status, result entry and protocol through the data
// server (021), progress and result to the dialog through the ITransmissionInfo callbacks. It does not reach
// the tax authority's servers, and its configuration mode (/Konfiguration) is not part of it.
//
//   LxElster.exe [/Senden] APPID DATAPATH [HTMLPATH] [/AutoClose]
//
// /AutoClose closes the dialog when the run is over (runs without a user); so does the host's setting
// ELSTERHOST_AUTOCLOSESECONDS in the environment, for runs where the panel starts the program. On Mono WindowsBase
// has no Dispatcher.Invoke(Action), through which the controller makes every call to the dialog, and the dialog's page
// never loads: PerformAsync fails before it starts the engine, and the program then runs the engine without the
// display (see the README).
using System;
using System.Linq;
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
		[STAThread]
		private static int Main(string[] args)
		{
			string[] options = { "/Senden", "/Konfiguration", "/AutoClose" };
			string[] values = args.Where(a => !options.Contains(a, StringComparer.OrdinalIgnoreCase)).ToArray();
			bool Has(string option) => args.Contains(option, StringComparer.OrdinalIgnoreCase);
			bool autoClose = Has("/AutoClose") || int.TryParse(Environment.GetEnvironmentVariable("ELSTERHOST_AUTOCLOSESECONDS"), out int seconds) && seconds > 0;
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

				// the engine runs inside the dialog's PerformAsync; where the dialog controller can't run there (Mono: its
				// Dispatcher.Invoke is missing), it runs on its own without the display
				bool engineStarted = false;
				Action run = () =>
				{
					engineStarted = true;
					engine.Run(cases, controller.HandleTransmissionInfo);
				};
				dialog.Shown += (s, e) => controller.PerformAsync(run).ContinueWith(t =>
				{
					try
					{
						if (t.IsFaulted && !engineStarted)
						{
							Console.Error.WriteLine("LxElster: der Übertragungsdialog kann hier nicht gesteuert werden ({0}); die Übertragung läuft ohne Anzeige.", t.Exception.InnerException.Message);
							engine.Run(cases, info => { });
						}
					}
					finally
					{
						// the run is over also when it broke off: a run without a user still ends
						if (autoClose)
							dialog.BeginInvoke(new Action(() => ((Form)dialog).Close()));
					}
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
				if (!string.IsNullOrEmpty(controller.ElsterInfo) && !autoClose)
					ElsterInfoDialog.Show(controller.ElsterInfo);
				foreach (TransmissionInfo info in cases)
					Console.WriteLine("{0} {1}: {2}", info.Guid, info.Type, Status(dataServer, info));
			}
			return 0;
		}

		private static string Status(IDataServer dataServer, ITransmissionInfo info)
		{
			string status;
			dataServer.GetField(info.Guid.ToString(), "Status", out status);
			return status;
		}
	}
}
