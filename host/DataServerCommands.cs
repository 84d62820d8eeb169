/*
 * Each command opens its own data server through Open, makes one kind of call, prints what comes
 * back and disposes the server when its using block ends. Open sets DataPath and then AppID, and
 * only then initializes, so every command runs against a server set up the same way. Calls that
 * report failure through an ErrorCode go through Check, which throws, except where a command
 * prints the code itself (db-add, db-rights). Cases are addressed by GUID text, wrapped by GuidXml
 * for the calls that take a GUID list.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.Elster.DbUtilities;
using Lannetra.Components.ElsterDataServerUtilities;
using static Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations;

namespace ElsterHost
{
	/// <summary>
	/// The Magpie data server (021) as the host application drives it. The data folder and the app id
	/// come from the host settings DataPath and AppId (db-init takes them as arguments too).
	/// </summary>
	internal static class DataServerCommands
	{
		/// <summary>
		/// A data server on the host's data folder and app id, initialized as the host does it.
		/// </summary>
		internal static MagpieDataServer Open(string dataPath = null, string appId = null)
		{
			var server = new MagpieDataServer();
			// A null dataPath or appId falls back to the host settings, so db-init can override
			// them while every other command uses the settings.
			server.SetParam(ParamIdentifier.DataPath, dataPath ?? Installation.FolderSetting("DataPath"), out ErrorCode errCode, out string errorText);
			// Checked after each SetParam so Initialize never runs on a server that refused its
			// data path or app id.
			Check(errCode, errorText);
			server.SetParam(ParamIdentifier.AppID, appId ?? Installation.Setting("AppId"), out errCode, out errorText);
			Check(errCode, errorText);
			server.Initialize();
			return server;
		}

		/// <summary>
		/// Any code but NoError becomes an InvalidOperationException carrying the code and the
		/// server's text, which ends the command.
		/// </summary>
		private static void Check(ErrorCode errCode, string errorText)
		{
			if (errCode != ErrorCode.NoError)
				throw new InvalidOperationException(errCode + ": " + errorText);
		}

		/// <summary>
		/// A one-element list around a single GUID; the text is inserted as given, so it must be
		/// plain GUID text.
		/// </summary>
		private static string GuidXml(string guid)
		{
			return "<GuidList><GUID>" + guid + "</GUID></GuidList>";
		}

		[Command("db-init", "db-init [DATAPATH] [APPID]   job 1: open (create) the ELSTER database of a data folder, test the connection")]
		private static int Init(string[] args)
		{
			// A relative DATAPATH is made absolute against the current directory; with no
			// arguments both values come from the settings.
			string dataPath = args.Length > 0 ? Path.GetFullPath(args[0]) : null;
			using (MagpieDataServer server = Open(dataPath, args.Length > 1 ? args[1] : null))
			{
				server.TestConnection();
				// Reads back the data path the server actually uses, and builds the database file
				// name from its ELSTER subdirectory.
				server.GetParam(ParamIdentifier.DataPath, string.Empty, out string path);
				string db = Path.Combine(Lannetra.Components.ElsterUtilities.FileUtils.GetValidElsterDatabaseSubdirectory(path), ElsDataDb);
				Console.WriteLine("Datenbank: " + db + " (" + new FileInfo(db).Length + " Bytes)");
				Console.WriteLine("Verbindung: ok");
				Console.WriteLine("Ohne Passwort lesbar: " + (OpensWithoutPassword(db) ? "ja" : "nein (verschlüsselt)"));
			}
			return 0;
		}

		/// <summary>
		/// Opens the file with no password and reads sqlite_master. If the open or the query throws
		/// a SQLiteException, as an encrypted file makes it do, the result is false. Other
		/// exceptions pass up to the caller.
		/// </summary>
		private static bool OpensWithoutPassword(string db)
		{
			try
			{
				using (var connection = new SQLiteConnection("Data Source=" + db))
				using (SQLiteCommand command = connection.CreateCommand())
				{
					connection.Open();
					command.CommandText = "SELECT COUNT(*) FROM sqlite_master";
					command.ExecuteScalar();
					return true;
				}
			}
			catch (SQLiteException)
			{
				return false;
			}
		}

		[Command("db-add", "db-add FILE.xml   job 2: store the tax case(s) of an ELSTER data file (SetData AddTaxData)")]
		private static int Add(string[] args)
		{
			using (MagpieDataServer server = Open())
			{
				server.SetData(DataProviderActionType.ActionSetDataAddTaxData, string.Empty, out string guidListOut, string.Empty,
					File.ReadAllText(args[0]), out ErrorCode errCode, out string errorText);
				if (errCode != ErrorCode.NoError)
				{
					// An error code with a GUID in the returned list counts as stored with a
					// report: it prints "Gemeldet", then the GUID list, and returns 0. With no
					// GUID the case was rejected and the command returns 1.
					bool stored = guidListOut != null && guidListOut.Contains("<GUID>");
					Console.WriteLine((stored ? "Gemeldet (" : "Abgelehnt (") + errCode + "): " + server.GetErrorTitle());
					Console.WriteLine(errorText);
					Console.WriteLine(server.GetErrorDetails());
					if (!stored)
					{
						return 1;
					}
				}
				Console.WriteLine("Gespeichert: " + guidListOut);
			}
			return 0;
		}

		[Command("db-get", "db-get GUID [FIELD...]   job 3: a stored case as XML, its status, tax type and fields")]
		private static int Get(string[] args)
		{
			using (MagpieDataServer server = Open())
			{
				server.GetData(DataProviderActionType.ActionGetDataFromTaxData, GuidXml(args[0]), out string guidListOut, string.Empty, out string xml);
				Console.WriteLine(xml);
				server.GetStatus(GuidXml(args[0]), out StatusIDs status, out string statusText);
				Console.WriteLine("Status: " + status);
				// Unlike GetData and GetStatus, this call takes the bare GUID, not the list XML.
				server.GetTaxType(args[0], out TaxType taxType, out string taxTypeText);
				Console.WriteLine("Steuerart: " + taxType + " (" + taxTypeText + ")");
				// Each argument after the GUID is a field name, read and printed one by one.
				foreach (string field in args.Skip(1))
				{
					server.GetField(args[0], field, out string value);
					Console.WriteLine(field + ": " + value);
				}
			}
			return 0;
		}

		[Command("db-case", "db-case TAXTYPE YEAR CODE FEDTAXNR   job 3: the data of a case found by its identifiers (GetTaxCase)")]
		private static int Case(string[] args)
		{
			using (MagpieDataServer server = Open())
			{
				// Parsed ignoring case, so "ustva" matches; an unknown name throws
				// ArgumentException.
				var taxType = (TaxType)Enum.Parse(typeof(TaxType), args[0], true);
				// YEAR and CODE are parsed with the invariant culture; text that is not a number
				// throws FormatException.
				server.GetTaxCase(taxType, int.Parse(args[1], CultureInfo.InvariantCulture), int.Parse(args[2], CultureInfo.InvariantCulture),
					args[3], string.Empty, out string data, out string protocol);
				Console.WriteLine(data);
			}
			return 0;
		}

		[Command("db-list", "db-list [COMPANYGUID]   job 4: GUID lists by status, tax type and company, outbox, history, counts")]
		private static int List(string[] args)
		{
			using (MagpieDataServer server = Open())
			{
				// Only these two statuses and the two tax types below are listed, not every value
				// of the enums.
				foreach (StatusIDs status in new[] { StatusIDs.Ready, StatusIDs.Accepted })
				{
					server.GetGuidListWithStatus(status, out string guids, out int count);
					Console.WriteLine("Status " + status + " (" + count + "): " + guids);
				}
				foreach (TaxType taxType in new[] { TaxType.UstVa, TaxType.LstA })
				{
					server.GetGuidListWithTaxType(taxType, string.Empty, out string guids, out int count);
					Console.WriteLine("Steuerart " + taxType + " (" + count + "): " + guids);
					if (args.Length > 0)
					{
						// With a company GUID, each tax type is also listed for that company; a
						// malformed GUID throws FormatException.
						server.GetGuidListWithTaxTypeAndCompanyGuid(taxType, new Guid(args[0]), out guids, out count);
						Console.WriteLine("  Firma " + args[0] + " (" + count + "): " + guids);
					}
				}
				Print("Ausgangskorb", server.GetProminentTaxDataOutboxFieldList());
				Print("Historie", server.GetProminentTaxDataHistoryFieldList());
				server.GetTaxDataCount(out long all);
				Console.WriteLine("Anzahl: " + all + ", älter als ein Jahr: " + server.GetTaxDataCountOneYearAgo());
			}
			return 0;
		}

		private static void Print(string title, IEnumerable<ProminentTaxDataFieldsQueryEntity> entries)
		{
			Console.WriteLine(title + ":");
			foreach (ProminentTaxDataFieldsQueryEntity e in entries)
				Console.WriteLine("  " + e.Guid + " " + e.TaxType + " " + e.Year + "/" + e.Code + " " + e.Firma1 + " " + e.Status);
		}

		[Command("db-status", "db-status GUID STATUS [yyyyMMddHHmmss]   job 5: set the status of a case")]
		private static int Status(string[] args)
		{
			using (MagpieDataServer server = Open())
			{
				var status = (StatusIDs)Enum.Parse(typeof(StatusIDs), args[1], true);
				// Without a third argument the current local time is used, as fourteen digits in
				// the yyyyMMddHHmmss pattern.
				string delivered = args.Length > 2 ? args[2] : DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
				server.SetStatus(args[0], status, delivered, out ErrorCode errCode, out string errorText);
				Check(errCode, errorText);
				// The status is read back so the output shows what the server stored, not what was
				// asked for.
				server.GetStatus(GuidXml(args[0]), out StatusIDs now, out string text);
				Console.WriteLine("Status: " + now);
			}
			return 0;
		}

		[Command("db-result", "db-result GUID TEXT   job 5: add an entry to the result log of a case")]
		private static int Result(string[] args)
		{
			using (MagpieDataServer server = Open())
			{
				// The text is wrapped in an Entry element, then the whole Result field is read
				// back to show the log with the new entry.
				server.SetResultEntry(args[0], "<Entry>" + args[1] + "</Entry>", "ElsterHost", "Info", out ErrorCode errCode, out string errorText);
				Check(errCode, errorText);
				server.GetField(args[0], "Result", out string result);
				Console.WriteLine(result);
			}
			return 0;
		}

		[Command("db-queue", "db-queue [GUID...]   job 5: set the send queue (EnqueueTaxCases) and show it")]
		private static int Queue(string[] args)
		{
			// GUIDs are enqueued through a second, instance-based server on the same settings,
			// which is released before the usual server is opened to show the list. Without
			// arguments the list is only shown.
			if (args.Length > 0)
			{
				IDataServer20 server20 = MagpieDataServer20.CreateInstance(Installation.Setting("AppId"), Installation.FolderSetting("DataPath"));
				server20.EnqueueTaxCases(args.Select(g => new Guid(g)));
				MagpieDataServer20.ReleaseInstance();
			}
			using (MagpieDataServer server = Open())
			{
				Console.WriteLine("Sendeliste: " + string.Join(",", server.GetSendCasesList().Select(s => s.Guid)));
			}
			return 0;
		}

		[Command("db-remove", "db-remove GUID | db-remove YEAR TAXTYPE | db-remove elstam   job 6: delete a case, the cases of a type up to a year, old ELStAM records")]
		private static int Remove(string[] args)
		{
			using (MagpieDataServer server = Open())
			{
				// "elstam" is tested first, so that word never reaches the single-GUID branch. Two
				// or more arguments mean YEAR TAXTYPE, and one argument means a GUID.
				if (args[0] == "elstam")
				{
					server.CleanupElstamRecords();
				}
				else if (args.Length > 1)
				{
					server.RemoveTaxDataCases(int.Parse(args[0], CultureInfo.InvariantCulture), (TaxType)Enum.Parse(typeof(TaxType), args[1], true));
				}
				else
				{
					server.RemoveSingleTaxDataCase(args[0], out ErrorCode errCode, out string errorText);
					Check(errCode, errorText);
				}
				server.GetTaxDataCount(out long count);
				Console.WriteLine("Anzahl: " + count);
			}
			return 0;
		}

		[Command("db-config", "db-config [FILE.xml] [SINGLE|CONFIG]   job 7: store the ELSTER configuration and a scale option, show it")]
		private static int Config(string[] args)
		{
			using (MagpieDataServer server = Open())
			{
				// A first argument that is not an existing file is no error; it may still be read
				// as the scale keyword below.
				if (args.Length > 0 && File.Exists(args[0]))
				{
					server.SetData(DataProviderActionType.ActionSetDataAddChgConfig, string.Empty, out string guids, string.Empty,
						File.ReadAllText(args[0]), out ErrorCode errCode, out string errorText);
					Check(errCode, errorText);
				}
				// The match is case-sensitive and the first SINGLE or CONFIG wins; without either,
				// the scale option is left as it is.
				string scale = args.FirstOrDefault(a => a == "SINGLE" || a == "CONFIG");
				if (scale != null)
				{
					server.SetScaleOption(scale == "SINGLE" ? ScaleOption.Single : ScaleOption.Config, false, out ErrorCode errCode, out string errorText);
					Check(errCode, errorText);
				}
				server.GetData(DataProviderActionType.ActionGetDataFromConfig, string.Empty, out string guidListOut, string.Empty, out string xml);
				Console.WriteLine(xml);
			}
			return 0;
		}

		[Command("db-rights", "db-rights TAXTYPE COMPANYGUID   job 8: ELSTER rights and active company from ElsterInfo.xml / ElsterInfoBh.xml")]
		private static int Rights(string[] args)
		{
			using (MagpieDataServer server = Open())
			{
				var taxType = (TaxType)Enum.Parse(typeof(TaxType), args[0], true);
				// A failure here is printed after the company value rather than thrown, so the
				// rights are still shown.
				server.GetActiveCompanyGuid(taxType, out string active, out ErrorCode errCode, out string errorText);
				Console.WriteLine("Aktive Firma: " + active + (errCode == ErrorCode.NoError ? string.Empty : " (" + errCode + errorText + ")"));
				ElsterRight rights = server.GetElsterRights(taxType, args[1]);
				Console.WriteLine("ELSTER-Rechte: " + (rights.HasElsterRights ? "ja" : "nein") + " (" + rights.ErrCode + ")");
				if (!rights.HasElsterRights)
					Console.WriteLine(rights.RightsBarrierText);
				// A null list of known companies prints as empty.
				Console.WriteLine("Bekannte Firmen: " + string.Join(",", DataServerTools.GetKnownCompanyGuids(server) ?? new List<Guid>()));
			}
			return 0;
		}
	}
}
