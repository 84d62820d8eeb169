using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ElsterHost
{
	/// <summary>
	/// Marks a host command: ElsterHost.exe NAME ARGS...
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class CommandAttribute : Attribute
	{
		public CommandAttribute(string name, string usage)
		{
			Name = name;
			Usage = usage;
		}

		public string Name { get; }
		public string Usage { get; }
	}

	/// <summary>
	/// Plays the host application: sets up what an installation sets up, then creates the components and
	/// calls them as the host does. Each command is a static method int X(string[] args) marked [Command].
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static int Main(string[] args)
		{
			Dictionary<string, MethodInfo> commands = typeof(Program).Assembly.GetTypes()
				.SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.Where(m => m.GetCustomAttribute<CommandAttribute>() != null)
				.ToDictionary(m => m.GetCustomAttribute<CommandAttribute>().Name, StringComparer.OrdinalIgnoreCase);

			MethodInfo command;
			if (args.Length == 0 || !commands.TryGetValue(args[0], out command))
			{
				Console.Error.WriteLine("ElsterHost COMMAND [ARGS]");
				foreach (MethodInfo m in commands.Values.OrderBy(m => m.GetCustomAttribute<CommandAttribute>().Name))
					Console.Error.WriteLine("  " + m.GetCustomAttribute<CommandAttribute>().Usage);
				return 2;
			}

			Installation.Apply();
			try
			{
				return (int)command.Invoke(null, new object[] { args.Skip(1).ToArray() });
			}
			catch (TargetInvocationException ex)
			{
				Console.Error.WriteLine(ex.InnerException.GetType().Name + ": " + ex.InnerException.Message);
				return 1;
			}
		}
	}
}
