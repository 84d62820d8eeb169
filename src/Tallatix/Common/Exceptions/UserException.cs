using System;

namespace Tallatix.Common.Exceptions
{
	/// <summary>
	/// An error to be shown to the user, with the identifier of its cause and a hint.
	/// </summary>
	[Serializable]
	public class UserException : Exception
	{
		public UserException(string message, string identifier, string hint)
			: base(message)
		{
			Identifier = identifier;
			Hint = hint;
		}

		public string Identifier { get; }

		public string Hint { get; }
	}
}
