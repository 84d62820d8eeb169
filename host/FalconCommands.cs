/*
 * Command wrappers around a per-data-folder certificate store keyed by tax case GUID. Each command
 * checks its argument count and hands a job to Run. Run opens an initialized IFalconDataServer for
 * the absolute data path, runs the job and disposes the server. Set, Delete and Clear print the
 * store's Count afterwards so the effect is visible. Results are 1 when the store cannot be
 * initialized or a GUID has no certificate, and 0 otherwise.
 */
using System;
using System.IO;
using Lannetra.Components.ElsterFalconDataServer;

namespace ElsterHost
{
	/// <summary>
	/// Certificate and PIN per tax case in the certificate store Falcon.sdb of a data folder (003).
	/// </summary>
	internal static class FalconCommands
	{
		[Command("falcon-set", "falcon-set DATAPATH TAXCASEGUID CERTFILE PIN   store a certificate file and its PIN for a tax case")]
		private static int Set(string[] args)
		{
			// Four arguments are required; a malformed GUID in args[1] throws from Guid.Parse
			// inside the job, after the store has been opened.
			if (args.Length < 4)
				throw new ArgumentException("falcon-set DATAPATH TAXCASEGUID CERTFILE PIN");

			return Run(args[0], server =>
			{
				// The certificate file is read whole as bytes and stored together with the PIN
				// under the tax case GUID.
				server.SetCertificate(Guid.Parse(args[1]), File.ReadAllBytes(args[2]), args[3]);
				Console.WriteLine("Gespeichert. Anzahl: " + server.Count);
				return 0;
			});
		}

		[Command("falcon-get", "falcon-get DATAPATH TAXCASEGUID [OUTFILE]   read certificate and PIN of a tax case back")]
		private static int Get(string[] args)
		{
			if (args.Length < 2)
				throw new ArgumentException("falcon-get DATAPATH TAXCASEGUID [OUTFILE]");

			return Run(args[0], server =>
			{
				// Null means no entry for that GUID. An entry with null bytes prints 0 bytes and,
				// with OUTFILE given, writes an empty file.
				Tuple<byte[], string> certificate = server.GetCertificate(Guid.Parse(args[1]));
				if (certificate == null)
				{
					Console.WriteLine("Kein Zertifikat für den Steuerfall " + args[1]);
					return 1;
				}
				Console.WriteLine("Zertifikat: " + (certificate.Item1?.Length ?? 0) + " Bytes");
				Console.WriteLine("PIN: " + certificate.Item2);
				if (args.Length > 2)
					File.WriteAllBytes(args[2], certificate.Item1 ?? new byte[0]);
				return 0;
			});
		}

		[Command("falcon-count", "falcon-count DATAPATH   number of stored certificates")]
		private static int Count(string[] args)
		{
			// A missing DATAPATH becomes null, which Run rejects with an ArgumentException instead
			// of an index error.
			return Run(args.Length > 0 ? args[0] : null, server =>
			{
				Console.WriteLine("Anzahl: " + server.Count);
				return 0;
			});
		}

		[Command("falcon-delete", "falcon-delete DATAPATH TAXCASEGUID   delete the certificate of a tax case")]
		private static int Delete(string[] args)
		{
			if (args.Length < 2)
				throw new ArgumentException("falcon-delete DATAPATH TAXCASEGUID");

			return Run(args[0], server =>
			{
				// The count printed afterwards shows whether an entry was actually removed.
				server.DeleteCertificate(Guid.Parse(args[1]));
				Console.WriteLine("Gelöscht. Anzahl: " + server.Count);
				return 0;
			});
		}

		[Command("falcon-clear", "falcon-clear DATAPATH   delete all certificates")]
		private static int Clear(string[] args)
		{
			return Run(args.Length > 0 ? args[0] : null, server =>
			{
				server.ClearDatabase();
				Console.WriteLine("Geleert. Anzahl: " + server.Count);
				return 0;
			});
		}

		/// <summary>
		/// Gets an initialized server for the data path as the host does, runs the job and disposes the server.
		/// </summary>
		private static int Run(string dataPath, Func<IFalconDataServer, int> job)
		{
			// Both null and an empty path are rejected before any store is touched.
			if (string.IsNullOrEmpty(dataPath))
				throw new ArgumentException("DATAPATH fehlt");

			// GetInitializedDataServer can return null. A using statement accepts null, so that
			// case is reported inside the block and nothing is disposed.
			using (IFalconDataServer server = FalconDataServerProvider.GetInitializedDataServer(Path.GetFullPath(dataPath)))
			{
				if (server == null)
				{
					Console.WriteLine("Der Zertifikatspeicher konnte nicht initialisiert werden: " + dataPath);
					return 1;
				}
				return job(server);
			}
		}
	}
}
