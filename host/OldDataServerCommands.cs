/*
 * Commands over the old DataServer. Each command opens a server through Open, which sets the data
 * path and app id from the arguments or the host settings and then initializes it. The command
 * does one operation inside a using block, so the server is disposed afterwards. Check turns any
 * ErrorCode other than NoError into an InvalidOperationException; Add instead reports its error
 * and returns 1. Single tax cases are addressed by GUID. The GUID is wrapped by GuidXml for
 * GetData and GetStatus and passed bare to GetTaxType, SetStatus and RemoveSingleTaxDataCase.
 */
using System;
using System.IO;
using System.Linq;
using Tallatix.Elster.DataServer;
using ErrorCode = Tallatix.Elster.DataServer.ErrorCode;
using StatusIDs = Tallatix.Elster.DataServer.StatusIDs;
using ParamIdentifier = Tallatix.Elster.DataServer.ParamIdentifier;
using DataProviderActionType = Tallatix.Elster.DataServer.DataProviderActionType;

namespace ElsterHost
{
	/// <summary>
	/// The old data server 009 (Tallatix.Elster.DataServer, Elster.sdb) on the host's data folder and app id
	/// (settings DataPath, AppId).
	/// </summary>
	internal static class OldDataServerCommands
	{
		/// <summary>
		/// A null argument falls back to the host setting. Each SetParam result is checked before
		/// the next call, so a rejected data path stops Open before the app id is set.
		/// </summary>
		private static DataServer Open(string dataPath = null, string appId = null)
		{
			var server = new DataServer();
			server.SetParam(ParamIdentifier.DataPath, dataPath ?? Installation.FolderSetting("DataPath"), out ErrorCode errCode, out string errorText);
			Check(errCode, errorText);
			server.SetParam(ParamIdentifier.AppID, appId ?? Installation.Setting("AppId"), out errCode, out errorText);
			Check(errCode, errorText);
			// Initialize is called only when Initialize2 reports false.
			if (!server.Initialize2())
			{
				server.Initialize();
			}
			return server;
		}

		private static string GuidXml(string guid)
		{
			// For example, the GUID abc gives <GuidList><GUID>abc</GUID></GuidList>.
			return "<GuidList><GUID>" + guid + "</GUID></GuidList>";
		}

		private static void Check(ErrorCode errCode, string errorText)
		{
			// The exception message is the code name, a colon and the server's error text.
			if (errCode != ErrorCode.NoError)
				throw new InvalidOperationException(errCode + ": " + errorText);
		}

		[Command("old-db-init", "old-db-init [DATAPATH] [APPID]   job 9: open (create) the old ELSTER database Elster.sdb, test the connection")]
		private static int Init(string[] args)
		{
			// A given path is made absolute here; an absent argument passes null, so Open uses the
			// host settings.
			using (DataServer server = Open(args.Length > 0 ? Path.GetFullPath(args[0]) : null, args.Length > 1 ? args[1] : null))
			{
				server.TestConnection();
				server.GetParam(ParamIdentifier.DataPath, string.Empty, out string path);
				server.GetVersion(out string version);
				Console.WriteLine("Datenpfad: " + path);
				Console.WriteLine("Version: " + version);
				Console.WriteLine("Verbindung: ok");
			}
			return 0;
		}

		[Command("old-db-add", "old-db-add FILE   job 9: store the tax cases (<Steuerdaten>) of an XML file; they become the send queue")]
		private static int Add(string[] args)
		{
			using (DataServer server = Open())
			{
				// The returned GUID list is printed before the error check, so it appears even
				// when the call fails.
				server.SetData(DataProviderActionType.ActionSetDataAddTaxData, string.Empty, out string guidListOut, string.Empty, File.ReadAllText(args[0]), out ErrorCode errCode, out string errorText);
				Console.WriteLine(guidListOut);
				if (errCode != ErrorCode.NoError)
				{
					Console.WriteLine(errCode + ": " + errorText);
					return 1;
				}
			}
			return 0;
		}

		[Command("old-db-config", "old-db-config FILE   job 9: store the ELSTER configuration (<ElsterDaten><Zentrale>...) of an XML file")]
		private static int Config(string[] args)
		{
			using (DataServer server = Open())
			{
				server.SetData(DataProviderActionType.ActionSetDataAddChgConfig, string.Empty, out string guidListOut, string.Empty, File.ReadAllText(args[0]), out ErrorCode errCode, out string errorText);
				Check(errCode, errorText);
				// The configuration is read back and printed, so the output shows what the server
				// stored rather than the input file.
				server.GetData(DataProviderActionType.ActionGetDataFromConfig, string.Empty, out guidListOut, string.Empty, out string xml);
				Console.WriteLine(xml);
			}
			return 0;
		}

		[Command("old-db-get", "old-db-get GUID   job 9: read a tax case back (GetData) with its status and tax type")]
		private static int Get(string[] args)
		{
			using (DataServer server = Open())
			{
				// The XML of the case is printed as GetData returns it, followed by its status and
				// tax type.
				server.GetData(DataProviderActionType.ActionGetDataFromTaxData, GuidXml(args[0]), out string guidListOut, string.Empty, out string xml);
				Console.WriteLine(xml);
				server.GetStatus(GuidXml(args[0]), out StatusIDs status, out string statusText);
				// Only the tax type text is printed; the enum value is not used.
				server.GetTaxType(args[0], out Tallatix.Elster.DataServer.TaxType taxType, out string taxTypeText);
				Console.WriteLine("Status: " + status + ", Steuerart: " + taxTypeText);
			}
			return 0;
		}

		[Command("old-db-list", "old-db-list   job 9: the GUIDs of the stored tax cases with status and tax type, and the send queue")]
		private static int List(string[] args)
		{
			using (DataServer server = Open())
			{
				// The count comes from GetTaxDataCount, separately from the list below.
				server.GetTaxDataCount(out long count);
				Console.WriteLine("Steuerfälle: " + count);
				foreach (TaxDataEntity taxCase in server.GetTaxDataList())
				{
					Console.WriteLine(taxCase.Guid + " " + taxCase.TaxType + " " + taxCase.Year + "/" + taxCase.Code + " " + taxCase.Status + " " + taxCase.Firma1);
				}
				// The send queue is printed as space-separated GUIDs; an empty queue prints only
				// the label.
				Console.WriteLine("Versandliste: " + string.Join(" ", server.GetSendCasesList().Select(s => s.Guid)));
			}
			return 0;
		}

		[Command("old-db-status", "old-db-status GUID STATUS   job 9: set the status (Ready, Delayed, Accepted, Rejected ...) with the delivery date now")]
		private static int Status(string[] args)
		{
			using (DataServer server = Open())
			{
				// The status name is parsed case-insensitively, so accepted gives Accepted; an
				// unknown name throws ArgumentException.
				var status = (StatusIDs)Enum.Parse(typeof(StatusIDs), args[1], true);
				// The delivery date is the local time as 14 digits without separators: year,
				// month, day, 24-hour hour, minute, second.
				server.SetStatus(args[0], status, DateTime.Now.ToString("yyyyMMddHHmmss"), out ErrorCode errCode, out string errorText);
				Check(errCode, errorText);
				// The status is read back so the output shows what the server stored.
				server.GetStatus(GuidXml(args[0]), out StatusIDs stored, out string statusText);
				Console.WriteLine("Status: " + stored);
			}
			return 0;
		}

		[Command("old-db-remove", "old-db-remove GUID   job 9: delete a tax case")]
		private static int Remove(string[] args)
		{
			using (DataServer server = Open())
			{
				server.RemoveSingleTaxDataCase(args[0], out ErrorCode errCode, out string errorText);
				Check(errCode, errorText);
				// The remaining count is printed to show the effect of the deletion.
				server.GetTaxDataCount(out long count);
				Console.WriteLine("Gelöscht; Steuerfälle: " + count);
			}
			return 0;
		}
	}
}
