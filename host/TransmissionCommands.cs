/*
 * Backs three host commands that each take DATAPATH and APPID as their first two arguments and
 * open the data server with them. transmit runs LxElster.exe to completion and then lists the case
 * GUIDs for each status, while protocol and infotext open the real dialogs for one case GUID.
 * AutoClose has to be started before a window is shown modally, because its timer then ticks
 * inside that window's message loop.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Lannetra.Components.Elster.DataProvider;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.Elster.Transmission.Dialog;
using Lannetra.Components.Elster.Transmission.Dialog.View;

namespace ElsterHost
{
	/// <summary>
	/// The transmission program with the transmission dialog (014), the protocols behind the dialog's
	/// links, the tax authority's info text. The setting AutoCloseSeconds (ELSTERHOST_AUTOCLOSESECONDS) closes
	/// the windows these commands open after so many seconds (runs without a user).
	/// </summary>
	internal static class TransmissionCommands
	{
		[Command("transmit", "transmit DATAPATH APPID   send the send queue: start LxElster.exe as the panel's Transmitter does, then show the states")]
		private static int Transmit(string[] args)
		{
			string program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LxElster.exe");
			string autoClose = AutoCloseSeconds > 0 ? " /AutoClose" : string.Empty;
			// The program gets APPID before DATAPATH, the reverse of this command's order:
			// transmit D A with AutoCloseSeconds 30 runs /Senden "A" "D" /AutoClose.
			var start = new ProcessStartInfo(program, string.Format("/Senden \"{0}\" \"{1}\"{2}", args[1], args[0], autoClose)) { UseShellExecute = false };
			using (Process process = Process.Start(start))
			{
				// Waiting for the exit means the status lists below are read only after the
				// program has finished with the send queue.
				process.WaitForExit();
				Console.WriteLine("LxElster: Exitcode " + process.ExitCode);
			}

			using (IDataServer dataServer = DataServerProvider.GetInitializedDataServer(args[0], args[1]))
			{
				string guids;
				int count;
				foreach (ElsterDbDeclarations.StatusIDs status in new[] { ElsterDbDeclarations.StatusIDs.Ready, ElsterDbDeclarations.StatusIDs.Delayed, ElsterDbDeclarations.StatusIDs.Accepted, ElsterDbDeclarations.StatusIDs.Rejected })
				{
					dataServer.GetGuidListWithStatus(status, out guids, out count);
					// A status with no cases prints a dash instead of an empty list.
					Console.WriteLine("{0}: {1}", status, count == 0 ? "-" : guids);
				}
			}
			return 0;
		}

		[Command("protocol", "protocol DATAPATH APPID GUID [error]   the transmission (or error) protocol, as the dialog's link opens it")]
		private static int Protocol(string[] args)
		{
			var dialog = new TransmissionDialog();
			dialog.SetNumberOfTransmissions(1);
			new TransmissionDialogController(dialog, 1, args[0], args[1], false);
			// the page calls its links on window.external: the object the dialog hands its browser for scripting
			var page = (ITransmissionController)dialog.TransmissionControl.Controls[0].Controls.OfType<WebBrowser>().Single().ObjectForScripting;
			dialog.Shown += (s, e) =>
			{
				// Only an exact lowercase fourth argument error selects the error protocol.
				if (args.Length > 3 && args[3] == "error")
					page.DisplayErrorProtocol(args[2]);
				else
					page.DisplayTransmissionProtocol(args[2]);
				// Closes the dialog right after the protocol call returns, unless it has already
				// been disposed by then.
				if (!dialog.IsDisposed)
					dialog.Close();
			};
			AutoClose();
			dialog.ShowDialog();
			return 0;
		}

		[Command("infotext", "infotext DATAPATH APPID GUID   show the info text that the transmission of a case left (ElsterInfoDialog)")]
		private static int InfoText(string[] args)
		{
			string result;
			using (IDataServer dataServer = DataServerProvider.GetInitializedDataServer(args[0], args[1]))
			{
				dataServer.GetField(args[2], "Result", out result);
			}
			var document = new XmlDocument();
			// A missing or empty Result field becomes an empty root element, so loading cannot
			// fail and the text below comes out empty.
			document.LoadXml(string.IsNullOrEmpty(result) ? "<Result/>" : result);
			// ElsterInfo elements at any depth are joined line by line: two elements holding A and
			// B give A, a newline, then B.
			string text = string.Join(Environment.NewLine, document.SelectNodes("//ElsterInfo").Cast<XmlNode>().Select(n => n.InnerText));
			Console.WriteLine(text.Length == 0 ? "(kein Infotext)" : text);
			AutoClose();
			ElsterInfoDialog.Show(text);
			return 0;
		}

		private static int AutoCloseSeconds
		{
			get
			{
				int seconds;
				// The setting is read again on each access; a missing, non-numeric or non-positive
				// value means no automatic closing.
				return int.TryParse(Installation.Setting("AutoCloseSeconds"), out seconds) ? seconds : 0;
			}
		}

		/// <summary>
		/// With the setting AutoCloseSeconds above 0, closes all open windows after so many seconds.
		/// </summary>
		private static void AutoClose()
		{
			if (AutoCloseSeconds <= 0)
				return;
			// A Windows Forms timer, so Tick runs on the UI thread; 30 seconds gives an interval
			// of 30000 ms.
			var timer = new Timer { Interval = AutoCloseSeconds * 1000 };
			timer.Tick += (s, e) =>
			{
				// The open forms are copied first, because closing a form removes it from the
				// collection that is being enumerated.
				foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
					form.Close();
			};
			timer.Start();
		}
	}
}
