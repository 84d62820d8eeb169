using System;
using System.IO;
using System.Reflection;
using CLIHelper = VALVAVEL.Core.Diagnostics.LoggingV4.LogManager;
using Log = VALVAVEL.Core.Diagnostics.LoggingV4.Logger;

namespace Valvavel.Components.ElsterControl20
{
	/// <summary>
	/// Defines the wrapper for ELSTeR's ActualityCheck.
	/// </summary>
	public sealed class ElsterActualityCheckWrapper : IDisposable
	{
		private readonly string _applicationPath;
		private const string AssemblyNameElsterObjects = "Lannetra.Components.Elster.Objects.dll";
		private const string AssemblyNameElsterInterfaces = "Lannetra.Components.Elster.Interfaces.dll";
		private const string ClassNameElsterActualityCheck = "Lannetra.Components.Elster.Objects.ElsterActualityCheck";
		private const string TypeNameElsterProgramId = "Lannetra.Components.Elster.Interfaces.ElsterProgramId";
		private dynamic _elsterActualityCheck;
		private Type _elsterProgramId;
		private bool _loaded;

		private static readonly Log Log = CLIHelper.GetCurrentClassLogger();

		/// <summary>
		/// Initializes a new instance of the <see cref="ElsterActualityCheckWrapper" /> class.
		/// </summary>
		/// <param name="applicationPath">The application path.</param>
		public ElsterActualityCheckWrapper(string applicationPath)
		{
			// Prepare runs right away, so IsUpToDate and DaysToCheck see the final load state from
			// the start.
			_applicationPath = applicationPath;
			Prepare();
		}

		/// <summary>
		/// Checks wether the programs are allowed to run, and if so, creates a thread that checks the local and online versions, and GUI shows on every failed check.
		/// </summary>
		/// <param name="parentWindow">The parent window.</param>
		/// <param name="exeToShutdown">The EXE shut down.</param>
		/// <param name="programId">The program.</param>
		/// <returns><c>true</c> if all checks were passed or the ActualityCheck could not be loaded; <c>false</c> otherwise.</returns>
		public bool IsUpToDate(IntPtr parentWindow, string exeToShutdown, ElsterProgramId programId)
		{
			// A component that could not be loaded counts as up to date, so the caller's program
			// keeps running.
			if (!_loaded)
				return true;

			// The caller's enum value is rebuilt as the component's own enum type, because the
			// loaded component expects its type and not this wrapper's nested enum.
			return _elsterActualityCheck.IsUpToDate(parentWindow, exeToShutdown, ElsterProgramIdToRealType(programId));
		}

		/// <summary>
		/// A configuration value that represents how many days are starts before the ActualityCheck should GET a new version file from the Gazelle.
		/// </summary>
		/// <value>The days to check value.</value>
		public int DaysToCheck
		{
			// Returns -1 when the component is not loaded. The setter then ignores the value
			// without reporting it.
			get { return _loaded ? _elsterActualityCheck.DaysToCheck : -1; }
			set { if (_loaded) _elsterActualityCheck.DaysToCheck = value; }
		}

		#region helper

		/// <summary>
		/// Prepares the object ActualityCheck dynamically.
		/// </summary>
		private void Prepare()
		{
			// Any load failure is logged as a warning and swallowed, so the constructor does not
			// throw for a missing or broken component. Such failures include a missing file, a bad
			// image or a missing class.
			try
			{
				_elsterActualityCheck = GetInstanceForName(Path.Combine(_applicationPath, AssemblyNameElsterObjects), ClassNameElsterActualityCheck);
				_elsterProgramId = GetTypeForName(Path.Combine(_applicationPath, AssemblyNameElsterInterfaces), TypeNameElsterProgramId);
				if (_elsterProgramId == null)
					throw new InvalidOperationException();
				
				// This is set only after both the instance and the enum type have been obtained.
				_loaded = true;
			}
			catch (Exception exc)
			{
				Log.Warn(exc, nameof(ElsterActualityCheckWrapper) + "::" + nameof(Prepare));
				_loaded = false;
			}
		}

		/// <summary>
		/// Translates the specified ELSTeR program ID to a type found in the Elster objects.
		/// </summary>
		/// <param name="programId">The program ID.</param>
		/// <returns>Type.</returns>
		/// <exception cref="System.ArgumentOutOfRangeException">programId</exception>
		private dynamic ElsterProgramIdToRealType(ElsterProgramId programId)
		{
			// Values are mapped by member name, so each string must match a member of the
			// component's enum exactly. Enum.Parse throws if the component lacks that name. A
			// member added to the local enum needs a case here, or it falls through to
			// ArgumentOutOfRangeException.
			switch (programId)
			{
				case ElsterProgramId.LogeStd:
					return Enum.Parse(_elsterProgramId, "LogeStd");
				case ElsterProgramId.LogePro:
					return Enum.Parse(_elsterProgramId, "LogePro");
				case ElsterProgramId.BuhaStd:
					return Enum.Parse(_elsterProgramId, "BuhaStd");
				case ElsterProgramId.BuhaPro:
					return Enum.Parse(_elsterProgramId, "BuhaPro");
				case ElsterProgramId.Bueroeasy:
					return Enum.Parse(_elsterProgramId, "Bueroeasy");
				case ElsterProgramId.Quickbooks:
					return Enum.Parse(_elsterProgramId, "Quickbooks");
				case ElsterProgramId.Finanzmanager:
					return Enum.Parse(_elsterProgramId, "Finanzmanager");
				case ElsterProgramId.Elster:
					return Enum.Parse(_elsterProgramId, "Elster");
				default:
					throw new ArgumentOutOfRangeException("programId");
			}
		}

		/// <summary>
		/// Gets an instance for the specified assemblyName and className.
		/// </summary>
		/// <param name="assemblyName">Name of the assembly.</param>
		/// <param name="className">Name of the class.</param>
		/// <returns>System.Object.</returns>
		/// <exception cref="System.InvalidOperationException"></exception>
		private static dynamic GetInstanceForName(string assemblyName, string className)
		{
			// GetType returns null when the class is absent. Throwing turns that into a load
			// failure that Prepare catches.
			var type = GetTypeForName(assemblyName, className);

			if (type != null)
				return Activator.CreateInstance(type);

			throw new InvalidOperationException();
		}

		/// <summary>
		/// Gets the type for the specified assemblyName and typeName.
		/// </summary>
		/// <param name="typeName">Full name of type.</param>
		/// <param name="assemblyName">Name of the assembly.</param>
		/// <returns>System.Type.</returns>
		private static Type GetTypeForName(string assemblyName, string typeName)
		{
			// The path is built from the application path given to the constructor, so the
			// component is loaded from there.
			var objectsAssembly = Assembly.LoadFrom(assemblyName);
			return objectsAssembly.GetType(typeName);
		}

		#endregion helper

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		public void Dispose()
		{
			// This is null when loading failed before the instance was created.
			if (_elsterActualityCheck != null)
				_elsterActualityCheck.Dispose();
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Defines the ELSTeR programs. Do not change these values.
		/// </summary>
		public enum ElsterProgramId
		{
			/// <summary>
			/// The LOGE standard
			/// </summary>
			LogeStd,

			/// <summary>
			/// The LOGE pro
			/// </summary>
			LogePro,

			/// <summary>
			/// The Buha standard
			/// </summary>
			BuhaStd,

			/// <summary>
			/// The Buha pro
			/// </summary>
			BuhaPro,

			/// <summary>
			/// The Bueroeasy
			/// </summary>
			Bueroeasy,
			Quickbooks,
			Finanzmanager,
			Elster
		}
	}
}
