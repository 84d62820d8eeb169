using System;

namespace Tallatix.Common.Exceptions
{
	public static class EnumExtensions
	{
		/// <summary>
		/// The identifier of an error code: its enum type and member, e.g. "ErrorCode.InitializeComponent".
		/// </summary>
		public static string EnumToIdentifier(this Enum value)
		{
			return value.GetType().Name + "." + value;
		}
	}
}
