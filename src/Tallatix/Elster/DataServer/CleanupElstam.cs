/*
 * Runs a named database command that takes no parameters. CleanupElstamCommand builds an empty
 * parameter collection and passes it, with the command info from Commands, to
 * ActionAccessor.Execute, returning that call's integer result. The Parameters and
 * StoredProcedures nested classes declare no members, and every private constructor keeps the
 * nested classes from being instantiated.
 */
using System;
using System.Data.SqlTypes;
using Valvavel.Core.Persistence;
using Valvavel.Core.Persistence.Runtime;

namespace Tallatix.Elster.DataServer
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tallatix EntityDesigner", "3.0")]
	public sealed class CleanupElstam : IAction
	{
		#region Action members
		#region Constructors
		private CleanupElstam()
		{
		}

		public static int CleanupElstamCommand()
		{
			ISqlParameterCollection sqlParameters = new SqlParameterCollection();
			// A new accessor is created per call; the integer it returns is passed straight back
			// to the caller.
			return new ActionAccessor<CleanupElstam>().Execute(Commands.CleanupElstamCommand, sqlParameters);
		}
		#endregion

		#region Nested Class: Parameters
		public sealed class Parameters
		{
			#region Constructors
			private Parameters()
			{
			}
			#endregion
		}
		#endregion

		#region Nested Class: Commands
		public sealed class Commands
		{
			#region Constructors
			private Commands()
			{
			}
			#endregion

			#region Commands
			/// <summary>
			/// The command is identified only by this name string, held in one static instance
			/// shared by all callers.
			/// </summary>
			private static ICommandInfo _cleanupElstamCommand =  new CommandInfo("CleanupElstamCommand");
			#endregion

			#region Properties
			/// <summary>
			/// Gets the ICommandInfo instance for the
			/// <see cref="CleanupElstam.CleanupElstamCommand" /> command.
			/// </summary>
			public static ICommandInfo CleanupElstamCommand
			{
				get { return _cleanupElstamCommand; }
			}
			#endregion
		}
		#endregion

		#region Nested Class: StoredProcedures
		public sealed class StoredProcedures
		{
			#region Constructors
			private StoredProcedures()
			{
			}
			#endregion
		}
		#endregion
		#endregion
	}
}
