using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Lannetra.Components.ElsterUtilities;
using Lannetra.Components.EricWrapper.NativeBindings;
using Lannetra.Components.EricWrapper.NativeBindings.EricTypes;

namespace Lannetra.Components.EricWrapper
{
	/// <summary>
	/// Loads ERiC from its folder, initialises it and ends it again on Dispose. The folder is the registry
	/// value EricPfadRegistryKey (written by the installation); without it, the folder of this assembly.
	/// </summary>
	public sealed class EricFacade : IEricFacade
	{
		public const string EricPfadRegistryKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Elektronische Steueranmeldung\Verzeichnisse\Eric";

		private EricNativeBindings _bindings;
		private XElement _versionInfo;

		public EricFacade()
		{
			string ericPath = RegUtil.GetRegString(EricPfadRegistryKey);
			if (string.IsNullOrEmpty(ericPath))
				ericPath = Path.GetDirectoryName(new Uri(typeof(EricFacade).Assembly.CodeBase).LocalPath);

			_bindings = new EricNativeBindings(ericPath);
			string logPath = Path.Combine(Path.GetTempPath(), "ERiC");
			Directory.CreateDirectory(logPath);
			EricFehlerCode result = _bindings.EricInitialisiere(Path.Combine(ericPath, "plugins2"), logPath);
			if (result != EricFehlerCode.Successful)
			{
				_bindings.Dispose();
				throw new InvalidOperationException(string.Format("ERiC konnte nicht initialisiert werden ({0}).", (int)result));
			}
		}

		public IEricNativeBindings NativeBindings => _bindings ?? throw new ObjectDisposedException(nameof(EricFacade));

		/// <summary>
		/// The ERiC release (EricVersion: Version).
		/// </summary>
		public Version Version => new Version(VersionInfo.Element("Version").Value);

		/// <summary>
		/// The file version of the loaded library (EricVersion: Bibliothek/Version of its file).
		/// </summary>
		public Version FileVersion
		{
			get
			{
				string file = Path.GetFileName(_bindings.LibraryFile);
				XElement library = VersionInfo.Elements("Bibliothek").First(b => string.Equals((string)b.Element("Name"), file, StringComparison.OrdinalIgnoreCase));
				return new Version(library.Element("Version").Value);
			}
		}

		private XElement VersionInfo
		{
			get
			{
				if (_versionInfo == null)
				{
					string xml;
					EricFehlerCode result = NativeBindings.EricVersion(out xml);
					if (result != EricFehlerCode.Successful)
						throw new InvalidOperationException(string.Format("EricVersion: {0}", (int)result));
					_versionInfo = XElement.Parse(xml);
				}
				return _versionInfo;
			}
		}

		public void Dispose()
		{
			if (_bindings == null)
				return;
			_bindings.EricBeende();
			_bindings.Dispose();
			_bindings = null;
		}
	}
}
