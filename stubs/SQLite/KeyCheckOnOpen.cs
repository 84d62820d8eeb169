// Stand-in for a behaviour of the legacy System.Data.SQLite encryption codec (outside code): opening an encrypted
// database without its password, or with a wrong one, fails at Open. With System.Data.SQLite 2.0.4 and SQLite3 Multiple
// Ciphers, Open does not read the file, so the data servers' probes (021 MagpieDataServer IsDatabaseEncrypted /
// CheckForCurrentPassword, 009 DataServer) would never see the key fail. When Stubs.dll is loaded (before any data
// server, whose logger lives here), every opened connection reads the schema once: a missing or wrong key then fails
// at Open with "file is not a database", as the probes expect.
using System.Data.SQLite;

namespace System.Runtime.CompilerServices
{
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ModuleInitializerAttribute : Attribute
	{
	}
}

namespace Stubs.SQLite
{
	internal static class KeyCheckOnOpen
	{
		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Register()
		{
			SQLiteConnection.Changed += (sender, e) =>
			{
				if (e.EventType == SQLiteConnectionEventType.Opened && sender is SQLiteConnection connection)
				{
					using (SQLiteCommand command = connection.CreateCommand())
					{
						command.CommandText = "SELECT COUNT(*) FROM sqlite_master";
						command.ExecuteScalar();
					}
				}
			};
		}
	}
}
