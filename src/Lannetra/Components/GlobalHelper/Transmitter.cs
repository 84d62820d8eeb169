using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.DbDeclarations;

namespace Lannetra.Components.GlobalHelper
{
	/// <summary>
	/// Hands the cases of the send queue (written through the data server) to the transmission program and
	/// waits until it is done; the caller then reads their new states.
	/// </summary>
	public static class Transmitter
	{
		/// <summary>
		/// Starts the transmission program: LxElster.exe /Senden APPID DATAPATH HTMLPATH, for the app id (when none is
		/// given) and the data folder of the data server, or the professional products' data folder where the server has
		/// none set; the window stays responsive while it runs. Returns the program's exit code.
		/// </summary>
		public static int Transmit(IDataServer dataServer, string pathToApp, string appId, string proProductDataPath, string htmlPath)
		{
			if (!File.Exists(pathToApp))
			{
				MessageBox.Show("Das Übertragungsprogramm wurde nicht gefunden:\n" + pathToApp, "ELSTER");
				return -1;
			}
			string dataPath;
			dataServer.GetParam(ElsterDbDeclarations.ParamIdentifier.DataPath, string.Empty, out dataPath);
			if (string.IsNullOrEmpty(appId))
				dataServer.GetParam(ElsterDbDeclarations.ParamIdentifier.AppID, string.Empty, out appId);
			var start = new ProcessStartInfo(pathToApp, string.Format("/Senden \"{0}\" \"{1}\" \"{2}\"", appId, string.IsNullOrEmpty(dataPath) ? proProductDataPath : dataPath, htmlPath ?? string.Empty))
			{
				UseShellExecute = false,
				WorkingDirectory = Path.GetDirectoryName(pathToApp)
			};
			using (Process process = Process.Start(start))
			{
				while (!process.WaitForExit(100))
				{
					Application.DoEvents();
				}
				return process.ExitCode;
			}
		}
	}
}
