namespace Lannetra.Components.Elster.DataServer
{
	using System;

	using Valvavel.Core.Persistence;

	/// <summary>
	///Bereinigung von anwendungsbezogenen Steuerdaten für ein Unternehmen. Dabei werden alle eingegebenen Steuerdaten, soweit möglich, entfernt.
	///</summary>
	/// <preliminary/>
	[System.CodeDom.Compiler.GeneratedCode("Tallatix EntityDesigner", "3.0")]
	public sealed class CleanupElstam : IAction
	{
		private CleanupElstam()
		{
		}

		/// <summary>
		///<para>
		///Bereinigung von anwendungsbezogenen Steuerdaten für ein Unternehmen. Dabei werden alle eingegebenen Steuerdaten, soweit möglich, entfernt.
		///</para></summary>
		/// <returns>Anzahl der betroffenen Datensätze wie folgt: 
		///	 0   = Datenbank nicht verändert.
		///	>0   = Anzahl der geänderten Datensätze.
		///</returns>
		public static int CleanupElstamCommand()
		{
			ISqlParameterCollection parameters = new SqlParameterCollection();

			return new ActionAccessor<CleanupElstam>().Execute(Commands.CleanupElstamCommand, parameters);
		}

		/// <summary>
		///Auflistung der verfuegbaren Parameter dieser Action-Klasse
		///</summary>
		public sealed class Parameters
		{
			private Parameters()
			{
			}
		}

		/// <summary>
		///Auflistung der verfuegbaren Commands dieser Action-Klasse
		///</summary>
		public sealed class Commands
		{
			private Commands()
			{
			}

			public static ICommandInfo CleanupElstamCommand
			{
				get
				{
					return _cleanupElstamCommand;
				}
			}

			private static ICommandInfo _cleanupElstamCommand = new CommandInfo("CleanupElstamCommand");
		}

		/// <summary>
		///Auflistung der verfuegbaren StoredProcedures dieser Action-Klasse
		///</summary>
		public sealed class StoredProcedures
		{
			private StoredProcedures()
			{
			}
		}
	}
}
