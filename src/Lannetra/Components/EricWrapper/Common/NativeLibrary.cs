/*
 * Loads a native library at construction and throws if loading fails. Derived classes call its
 * exports by name: each name is resolved once, cached as a delegate of the given type, then
 * invoked dynamically with an object array, from which out values are read back. Registered
 * callbacks stay referenced until they are unregistered or the library is disposed. After Dispose,
 * every call throws ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;

namespace Lannetra.Components.EricWrapper.Common
{
	/// <summary>
	/// Loads a native library from a folder and calls its exports by name through delegate types.
	/// On Windows through LoadLibrary/GetProcAddress; elsewhere through dlopen/dlsym, where the file
	/// "name.dll" is looked up as "libname.so".
	/// </summary>
	public abstract class NativeLibrary : IDisposable
	{
		/// <summary>
		/// Keyed by name only, so whichever delegate type is used first for a name is reused on
		/// every later call.
		/// </summary>
		private readonly Dictionary<string, Delegate> _functions = new Dictionary<string, Delegate>();
		/// <summary>
		/// Holds registered callbacks so the garbage collector cannot collect a delegate whose
		/// function pointer native code still uses.
		/// </summary>
		private readonly Dictionary<Delegate, Delegate> _callbacks = new Dictionary<Delegate, Delegate>();
		private IntPtr _handle;

		protected NativeLibrary(string libraryPath, string libraryName)
		{
			// Example: path "/opt/eric" and name "ericapi.dll" give "/opt/eric/libericapi.so" off
			// Windows. A null path leaves just the file name.
			LibraryFile = Path.Combine(libraryPath ?? string.Empty, IsWindows ? libraryName : "lib" + Path.GetFileNameWithoutExtension(libraryName) + ".so");
			// RtldNow resolves all symbols at load time, so unresolved dependencies fail here and
			// not at the first call.
			_handle = IsWindows ? LoadLibrary(LibraryFile) : dlopen(LibraryFile, RtldNow);
			if (_handle == IntPtr.Zero)
				throw new DllNotFoundException(string.Format("Die Bibliothek {0} konnte nicht geladen werden: {1}", LibraryFile, LastError()));
		}

		/// <summary>
		/// The full path of the loaded library file.
		/// </summary>
		public string LibraryFile { get; }

		protected TResult Call<TResult, TDelegate>(string functionName, object[] callParameters = null)
		{
			// A null parameter array suits exports that take no arguments.
			return (TResult)GetFunction<TDelegate>(functionName).DynamicInvoke(callParameters);
		}

		protected IntPtr Call<TDelegate>(string functionName, object[] callParameters = null)
		{
			object result = GetFunction<TDelegate>(functionName).DynamicInvoke(callParameters);
			// Exports returning int or void yield IntPtr.Zero here.
			return result is IntPtr ? (IntPtr)result : IntPtr.Zero;
		}

		protected TResult CallGetHandleToCertificate<TResult, TDelegate>(string functionName, out IntPtr handle, out uint infoPinSupport, string pathToKeystore)
		{
			// DynamicInvoke writes out parameters back into this array, so after the call slots 0
			// and 1 hold the handle and the PIN support value.
			var callParameters = new object[] { IntPtr.Zero, 0u, pathToKeystore };
			var result = (TResult)GetFunction<TDelegate>(functionName).DynamicInvoke(callParameters);
			handle = (IntPtr)callParameters[0];
			infoPinSupport = (uint)callParameters[1];
			return result;
		}

		protected TResult CallGetPinStatus<TResult, TDelegate>(string functionName, IntPtr handle, out uint pinStatus, uint keyType)
		{
			var callParameters = new object[] { handle, 0u, keyType };
			var result = (TResult)GetFunction<TDelegate>(functionName).DynamicInvoke(callParameters);
			pinStatus = (uint)callParameters[1];
			return result;
		}

		/// <summary>
		/// Keeps the callback alive while native code holds it and returns its function pointer.
		/// </summary>
		protected IntPtr Register(Delegate callback)
		{
			// Keyed by the delegate itself, so registering the same delegate twice keeps a single
			// entry.
			_callbacks[callback] = callback;
			return Marshal.GetFunctionPointerForDelegate(callback);
		}

		protected void Unregister(Delegate callback)
		{
			if (callback != null)
				_callbacks.Remove(callback);
		}

		private Delegate GetFunction<TDelegate>(string functionName)
		{
			if (_handle == IntPtr.Zero)
				throw new ObjectDisposedException(LibraryFile);

			Delegate function;
			if (!_functions.TryGetValue(functionName, out function))
			{
				// If the export is missing, this throws and nothing is cached.
				IntPtr address = IsWindows ? GetProcAddress(_handle, functionName) : dlsym(_handle, functionName);
				if (address == IntPtr.Zero)
					throw new EntryPointNotFoundException(string.Format("{0} in {1}", functionName, LibraryFile));
				function = Marshal.GetDelegateForFunctionPointer(address, typeof(TDelegate));
				_functions[functionName] = function;
			}
			return function;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (_handle == IntPtr.Zero)
				return;
			// The cached delegates point into the library and would dangle once it is unloaded.
			_functions.Clear();
			_callbacks.Clear();
			if (IsWindows)
				FreeLibrary(_handle);
			else
				dlclose(_handle);
			// A zero handle makes a second Dispose do nothing.
			_handle = IntPtr.Zero;
		}

		private static bool IsWindows => Environment.OSVersion.Platform == PlatformID.Win32NT;

		private static string LastError()
		{
			if (IsWindows)
				return new Win32Exception(Marshal.GetLastWin32Error()).Message;
			IntPtr error = dlerror();
			return error == IntPtr.Zero ? string.Empty : Marshal.PtrToStringAnsi(error);
		}

		#region native

		private const int RtldNow = 2;

		[DllImport("kernel32", SetLastError = true, CharSet = CharSet.Unicode)]
		private static extern IntPtr LoadLibrary(string fileName);

		[DllImport("kernel32", SetLastError = true, CharSet = CharSet.Ansi, BestFitMapping = false)]
		private static extern IntPtr GetProcAddress(IntPtr module, string procName);

		[DllImport("kernel32", SetLastError = true)]
		private static extern bool FreeLibrary(IntPtr module);

		[DllImport("libdl.so.2")]
		private static extern IntPtr dlopen(string fileName, int flags);

		[DllImport("libdl.so.2")]
		private static extern IntPtr dlsym(IntPtr handle, string symbol);

		[DllImport("libdl.so.2")]
		private static extern int dlclose(IntPtr handle);

		[DllImport("libdl.so.2")]
		private static extern IntPtr dlerror();

		#endregion
	}
}
