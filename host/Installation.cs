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

		/// <summary>
		/// The print forms of the ELSTER installation, one per tax type ({TaxType}.vmb), written where missing: the
		/// layouts of the print engine, which is a stand-in here, so they carry only their name.
		/// </summary>
		private static void InstallForms(string formsPath)
		{
			foreach (string taxType in Enum.GetNames(typeof(Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations.TaxType)))
			{
				string form = Path.Combine(formsPath, taxType + ".vmb");
				if (!File.Exists(form))
					File.WriteAllText(form, "Formular " + taxType);
			}
		}

		public static void Apply()
		{
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ElsterKey))
			{
				key.SetValue("Daten", FolderSetting("ElsterDataPath"));
				key.SetValue("Eric", FolderSetting("EricPath"));
				key.SetValue("Formulare", FolderSetting("FormsPath"));
				// the ELSTER program folder, with the transmission program LxElster.exe
				key.SetValue("Prog", AppDomain.CurrentDomain.BaseDirectory);
			}
			InstallForms(FolderSetting("FormsPath"));
			// the host product's own data folder, where the panel's data server finds the product's ELSTER database
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Tallatix\Tallatix professional\Verzeichnisse"))
			{
				key.SetValue("Daten", FolderSetting("DataPath"));
			}
			InstallFile("FalTemplate.sdb", string.Empty);
			InstallFile("MagpieTemplate.sdb", string.Empty);
			InstallFile("ElsTemplate.sdb", string.Empty);
			InstallFile("ElsTemplate.dd", Setting("DatabasePassword"));
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Tallatix\Elektronische Steueranmeldung"))
			{
				key.SetValue("DisableValidation", Setting("DisableValidation"));
			}
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Tallatix\Elektronische Steueranmeldung\Optionen"))
			{
				key.SetValue("ElsterServiceUrl", Setting("ElsterServiceUrl"));
			}
		}

		/// <summary>
		/// An installation file in the ELSTER data folder, written where it is missing: the database templates are empty
		/// (the data servers create their tables), the password file template is written by the setup in plain.
		/// </summary>
		private static void InstallFile(string name, string content)
		{
			string path = Path.Combine(FolderSetting("ElsterDataPath"), name);
			if (!File.Exists(path))
				File.WriteAllText(path, content);
		}
	}
}
