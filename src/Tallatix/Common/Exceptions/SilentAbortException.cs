using System;

namespace Tallatix.Common.Exceptions
{
	/// <summary>
	/// Aborts an operation without a message to the user; the cause is kept for the log.
	/// </summary>
	[Serializable]
	public class SilentAbortException : Exception
	{
		public SilentAbortException(string identifier, string message, Exception innerException)
			: base(message, innerException)
		{
			Identifier = identifier;
		}

		public string Identifier { get; }
	}
}
