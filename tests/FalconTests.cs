/*
 * Tests the store that keeps one certificate and PIN per tax case. A collection fixture builds a
 * temporary installation folder with the two templates once for all tests in the "Falcon"
 * collection. While the registry points at that folder, it forces FalconDataServer's static setup
 * to run. Each test then asks the fixture for a fresh data folder and opens servers on it. The
 * tests check what survives into a later server, how the SQLite file is protected, and that a
 * missing folder yields no server.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Runtime.CompilerServices;
using Lannetra.Components.ElsterFalconDataServer;
using Microsoft.Win32;
using Xunit;

namespace ElsterTests
{
	[CollectionDefinition("Falcon")]
	public class FalconCollection : ICollectionFixture<FalconInstallation>
	{
	}

	/// <summary>
	/// What the setup leaves in the ELSTER data folder for the certificate store: an empty database template and the
	/// password file template. FalconDataServer reads that folder from the registry once; the value that stood there
	/// before is put back for the other tests.
	/// </summary>
	public class FalconInstallation : IDisposable
	{
		public const string Password = "Falcon-Testkennwort";

		public string Root { get; } = Path.Combine(Path.GetTempPath(), "FalconTests" + Guid.NewGuid().ToString("N"));

		public FalconInstallation()
		{
			string installation = Path.Combine(Root, "Installation");
			Directory.CreateDirectory(installation);
			File.WriteAllText(Path.Combine(installation, "FalTemplate.sdb"), string.Empty);
			// The second test expects exactly this text back from Elster.dd in a data folder, so
			// the template content and Password must stay the same string.
			File.WriteAllText(Path.Combine(installation, "ElsTemplate.dd"), Password);

			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Tallatix\Elektronische Steueranmeldung\Verzeichnisse"))
			{
				object before = key.GetValue("Daten");
				key.SetValue("Daten", installation);
				// RunClassConstructor runs the static constructor now, while the registry value
				// names the installation folder. If the type was already initialized in this
				// process, the call does nothing.
				RuntimeHelpers.RunClassConstructor(typeof(FalconDataServer).TypeHandle);
				// The registry is restored right after the static constructor has run rather than
				// in Dispose. A value that did not exist before is deleted, not left behind.
				if (before != null)
					key.SetValue("Daten", before);
				else
					key.DeleteValue("Daten");
			}
		}

		/// <summary>
		/// Gives each test its own store folder under Root, so tests in the collection never see
		/// each other's certificates.
		/// </summary>
		public string NewDataPath()
		{
			string path = Path.Combine(Root, Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return path;
		}

		public void Dispose()
		{
			Directory.Delete(Root, true);
		}
	}

	/// <summary>
	/// Certificate and PIN per tax case in Falcon.sdb (003), through FalconDataServerProvider as the host gets it.
	/// </summary>
	[Collection("Falcon")]
	public class FalconTests
	{
		private readonly FalconInstallation _installation;

		public FalconTests(FalconInstallation installation)
		{
			_installation = installation;
		}

		[Fact]
		public void CertificateAndPinAreStoredPerTaxCaseReadBackByALaterServerDeletedAndCleared()
		{
			string dataPath = _installation.NewDataPath();
			Guid first = Guid.NewGuid();
			Guid second = Guid.NewGuid();
			byte[] certificate = { 0x30, 0x82, 0x01, 0x00, 0xFF };

			// The first server only writes, and it is disposed before the second one opens. This
			// shows that a later server on the same folder reads what the first stored.
			using (IFalconDataServer server = FalconDataServerProvider.GetInitializedDataServer(dataPath))
			{
				server.SetCertificate(first, certificate, "1234");
				server.SetCertificate(second, new byte[] { 1 }, "5678");
				Assert.Equal(2, server.Count);
			}

			using (IFalconDataServer server = FalconDataServerProvider.GetInitializedDataServer(dataPath))
			{
				Tuple<byte[], string> stored = server.GetCertificate(first);
				Assert.Equal(certificate, stored.Item1);
				Assert.Equal("1234", stored.Item2);

				server.DeleteCertificate(first);
				Assert.Null(server.GetCertificate(first));
				Assert.Equal("5678", server.GetCertificate(second).Item2);

				server.ClearDatabase();
				Assert.Equal(0, server.Count);
			}
		}

		[Fact]
		public void TheStoreIsEncryptedWithThePasswordOfElsterDdAndHoldsThePinEncrypted()
		{
			string dataPath = _installation.NewDataPath();
			using (IFalconDataServer server = FalconDataServerProvider.GetInitializedDataServer(dataPath))
			{
				server.SetCertificate(Guid.NewGuid(), new byte[] { 1, 2 }, "4711");
			}

			string database = Path.Combine(dataPath, "Elster", FalconDataServer.GetDbName());
			Assert.Equal(FalconInstallation.Password, File.ReadAllText(Path.Combine(dataPath, "Elster", "Elster.dd")));
			// With no password in the connection string, opening or querying the file must throw
			// SQLiteException. The same query with the template's password succeeds.
			Assert.Throws<SQLiteException>(() => ReadPin(database, null));
			string pin = ReadPin(database, FalconInstallation.Password);
			Assert.False(string.IsNullOrEmpty(pin));
			Assert.DoesNotContain("4711", pin);
		}

		[Fact]
		public void ADataPathThatDoesNotExistGivesNoServer()
		{
			Assert.Null(FalconDataServerProvider.GetInitializedDataServer(Path.Combine(_installation.Root, "fehlt")));
		}

		private static string ReadPin(string database, string password)
		{
			string connection = "Data Source=" + database + (password == null ? string.Empty : ";Password=" + password);
			using (var sqlite = new SQLiteConnection(connection))
			{
				sqlite.Open();
				using (SQLiteCommand command = sqlite.CreateCommand())
				{
					command.CommandText = "SELECT Pin FROM Certificates";
					return (string)command.ExecuteScalar();
				}
			}
		}
	}
}
