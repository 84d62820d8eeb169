/*
 * Loads diagnostic UI plug-ins through MEF from files in the directory "." that match a search
 * pattern, and shows each one on request, passing itself as the callback. Type-load failures are
 * logged in detail and leave an empty plug-in list, so ShowUi then does nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;

using Valvavel.Core.Common.Diagnostics;

namespace Tallatix.Common.UI.PortalWindow
{
	internal class Diagnostic : ILxDiagnosticCallback
	{
		private static readonly VALVAVEL.Core.Diagnostics.LoggingV4.Logger ValvavelLogger = VALVAVEL.Core.Diagnostics.LoggingV4.LogManager.GetCurrentClassLogger();

		/// <summary>
		/// ComposeParts fills this with every exported ILxDiagnosticUi it finds; it is empty when
		/// none match.
		/// </summary>
		[ImportMany(typeof(ILxDiagnosticUi))]
		[SuppressMessage("Microsoft.Style", "IDE0044:Readonlymodifierhinzufügen")]
		// ReSharper disable once CollectionNeverUpdated.Local
		private ILxDiagnosticUi[] _diagnosticUiImpl;

		public Diagnostic(string dllSearchString)
		{
			try
			{
				var importLocation = new DirectoryCatalog(".", dllSearchString);
				var container = new CompositionContainer(importLocation);
				container.ComposeParts(this);

				if (_diagnosticUiImpl.Length == 0)
				{
					ValvavelLogger.Error("No implementation for Diagnostic UI found");
				}
			}
			catch (ReflectionTypeLoadException ex)
			{
				ValvavelLogger.Error("Diagnostic: General fail for UI, " + ex.GetType().Name + ": " + ex.Message);
				// Replaced with an empty array so ShowUi iterates nothing instead of reading a
				// null field; other exception types are not caught and escape the constructor.
				_diagnosticUiImpl = new ILxDiagnosticUi[0];
				foreach (var le in ex.LoaderExceptions)
				{
					ValvavelLogger.Error("Diagnostic: Loader Details, " + le.GetType().Name + ": " + le.Message);
					if (le.InnerException != null)
					{
						ValvavelLogger.Error("Diagnostic: Inner Loader Details, " + le.InnerException.GetType().Name + ": " + le.InnerException.Message);
					}
				}
			}
		}

		public void ShowUi(Dictionary<string, string> additionalInfo)
		{
			foreach (var ui in _diagnosticUiImpl)
			{
				ui.ShowDiagnosticUi(IntPtr.Zero, false, additionalInfo, this);
			}
		}

		/// <summary>
		/// Answers every key with null, so plug-ins get no values through this callback.
		/// </summary>
		public object Get(string key)
		{
			return null;
		}
	}
}
