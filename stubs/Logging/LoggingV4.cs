// Stand-in for the maker's logging framework VALVAVEL.Core.Diagnostics.LoggingV4 (outside code, not part of
// this project): LogManager.GetCurrentClassLogger and the Logger members the components call. Each entry is
// handed on to System.Diagnostics.Trace with its level and the name of the logging class.
using System;
using System.Diagnostics;
using System.Globalization;

namespace VALVAVEL.Core.Diagnostics.LoggingV4
{
	public static class LogManager
	{
		public static Logger GetCurrentClassLogger()
		{
			var type = new StackFrame(1, false).GetMethod()?.DeclaringType;
			return new Logger(type?.FullName ?? "Log");
		}
	}

	public class Logger
	{
		private readonly string _name;

		public Logger(string name)
		{
			_name = name;
		}

		public void Trace(string message, params object[] args) => Write("Trace", null, null, message, args);
		public void Trace(IFormatProvider provider, string message, params object[] args) => Write("Trace", null, provider, message, args);
		public void Trace(Exception exception, string message, params object[] args) => Write("Trace", exception, null, message, args);

		public void Debug(string message, params object[] args) => Write("Debug", null, null, message, args);
		public void Debug(IFormatProvider provider, string message, params object[] args) => Write("Debug", null, provider, message, args);
		public void Debug(Exception exception, string message, params object[] args) => Write("Debug", exception, null, message, args);

		public void Info(string message, params object[] args) => Write("Info", null, null, message, args);
		public void Info(IFormatProvider provider, string message, params object[] args) => Write("Info", null, provider, message, args);
		public void Info(Exception exception, string message, params object[] args) => Write("Info", exception, null, message, args);

		public void Warn(string message, params object[] args) => Write("Warn", null, null, message, args);
		public void Warn(IFormatProvider provider, string message, params object[] args) => Write("Warn", null, provider, message, args);
		public void Warn(Exception exception, string message, params object[] args) => Write("Warn", exception, null, message, args);

		public void Error(string message, params object[] args) => Write("Error", null, null, message, args);
		public void Error(IFormatProvider provider, string message, params object[] args) => Write("Error", null, provider, message, args);
		public void Error(Exception exception, string message, params object[] args) => Write("Error", exception, null, message, args);
		public void Error(Exception exception) => Write("Error", exception, null, exception?.Message, null);

		public void Fatal(string message, params object[] args) => Write("Fatal", null, null, message, args);
		public void Fatal(Exception exception, string message, params object[] args) => Write("Fatal", exception, null, message, args);

		/// <summary>Every level is written (to the trace).</summary>
		public bool IsDebugEnabled => true;

		private void Write(string level, Exception exception, IFormatProvider provider, string message, object[] args)
		{
			string text = args != null && args.Length > 0 ? string.Format(provider ?? CultureInfo.InvariantCulture, message ?? string.Empty, args) : message;
			if (exception != null)
				text = text + Environment.NewLine + exception;
			System.Diagnostics.Trace.WriteLine(text, level + " " + _name);
		}
	}
}
