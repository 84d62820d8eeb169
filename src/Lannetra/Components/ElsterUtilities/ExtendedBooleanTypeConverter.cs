using System;
using System.ComponentModel;
using System.Globalization;

namespace Lannetra.Components.ElsterUtilities
{
	/// <summary>
	/// Reads a flag from "1"/"0", "true"/"false", "ja"/"nein", "yes"/"no"; null for anything else.
	/// </summary>
	public class ExtendedBooleanTypeConverter : BooleanConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = (value as string)?.Trim().ToLowerInvariant();
			switch (text)
			{
				case "1":
				case "true":
				case "ja":
				case "yes":
					return true;
				case "0":
				case "false":
				case "nein":
				case "no":
					return false;
				default:
					return null;
			}
		}
	}
}
