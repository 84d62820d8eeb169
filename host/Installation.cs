using System;
using System.Configuration;
using System.IO;
using Microsoft.Win32;

namespace ElsterHost
{
	/// <summary>
	/// What the setup of the host application leaves behind: the registry keys that name the ELSTER folders.
	/// Taken from the host's settings (App.config), each overridable by an environment variable ELSTERHOST_NAME.
	/// </summary>
	internal static class Installation
	{
		private const string ElsterKey = @"SOFTWARE\Tallatix\Elektronische Steueranmeldung\Verzeichnisse";

		public static string Setting(string name)
		{
			return Environment.GetEnvironmentVariable("ELSTERHOST_" + name.ToUpperInvariant()) ?? ConfigurationManager.AppSettings[name];
		}

		/// <summary>
		/// A setting that names a folder, made absolute (relative to the folder of ElsterHost.exe) and created.
		/// </summary>
		public static string FolderSetting(string name)
		{
			string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Setting(name));
			Directory.CreateDirectory(path);
			return Path.GetFullPath(path);
		}

		public static string ProgramId => Setting("ProgramId");

		public static void Apply()
		{
			string elsterDataPath = FolderSetting("ElsterDataPath");
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ElsterKey))
			{
				key.SetValue("Daten", elsterDataPath);
				key.SetValue("Eric", FolderSetting("EricPath"));
			}

			// The setup's files of the ELSTER data folder (templates of the data server's database and password file).
			string setupFiles = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ElsterInstallation");
			foreach (string file in Directory.Exists(setupFiles) ? Directory.GetFiles(setupFiles) : new string[0])
			{
				string target = Path.Combine(elsterDataPath, Path.GetFileName(file));
				if (!File.Exists(target))
					File.Copy(file, target);
			}
		}
	}
}
