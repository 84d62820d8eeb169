/*
 * Parses one diagnostics log string into a type name plus an ordered list of key/value pairs that
 * keeps duplicates. The type is the text before the first colon.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

namespace Tallatix.Common.UI.PortalWindow
{
	[SuppressMessage("Microsoft.Usage", "CA2237:MarkSerializableFieldsDeserializablelarity")]
	internal class DiagnosticsLogItem
	{
		public string Type { get; set; }

		public List<Tuple<string, string>> Values { get; set; } = new();

		public DiagnosticsLogItem(string type)
		{
			Type = type;
		}

		public void AddItem(string key, string value)
		{
			Values.Add(new Tuple<string, string>(key, value));
		}

		/// <summary>
		/// Without a colon the type is empty, the whole string becomes the text, and the item has
		/// no values. Only the "API call" and "Open frame" types, matched case-insensitively, get
		/// values.
		/// </summary>
		public static DiagnosticsLogItem ExtractDiagnosticsItem(string logItem)
		{
			var splitPos = logItem.IndexOf(':');

			var type = logItem.Substring(0, splitPos >= 0 ? splitPos : 0);
			var text = logItem.Substring(splitPos + 1);

			var item = new DiagnosticsLogItem(type);

			if (type.Equals("API call", StringComparison.OrdinalIgnoreCase))
			{
				// Each "[key]:value" pair runs until a newline followed by "[...]" or until the
				// end, so a value may span lines. Example: "[Url]:x\n[Status]:200" gives (Url, x)
				// and (Status, 200).
				var regex = new Regex(@"\[(?<key>.+)\]:(?<value>[\s\S]+?)(?=(\n|\r)\[.+\]|$)");

				var results = regex.Matches(text);
				foreach (Match match in results)
				{
					var key = match.Groups["key"]?.Value;
					if (key != null)
					{
						item.AddItem(key, match.Groups["value"]?.Value?.Trim());
					}
				}
			}
			else if (type.Equals("Open frame", StringComparison.OrdinalIgnoreCase))
			{
				item.AddItem("URL", text.Trim());
			}

			return item;
		}
	}
}
