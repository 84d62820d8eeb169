using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;

namespace Lannetra.Components.ElsterUtilities
{
	/// <summary>
	/// XML helpers of the data server: GUID lists as XML and as comma separated text, dates, the XML declaration.
	/// </summary>
	public static class XmlUtils
	{
		private static readonly Regex Declaration = new Regex(@"^\s*<\?xml[^?]*\?>", RegexOptions.Compiled);
		private static readonly Regex Encoding = new Regex(@"encoding\s*=\s*[""']([^""']*)[""']", RegexOptions.Compiled | RegexOptions.IgnoreCase);

		/// <summary>
		/// The texts of the nodes that xpath selects in the XML, joined by separator ("" for empty XML).
		/// </summary>
		public static string BuildCsListFromXmlString(string xml, string xpath, string separator)
		{
			if (string.IsNullOrWhiteSpace(xml))
				return string.Empty;

			var doc = new XmlDocument();
			doc.LoadXml(xml);
			var values = new List<string>();
			foreach (XmlNode node in doc.SelectNodes(xpath))
				values.Add(node.InnerText.Trim());
			return string.Join(separator, values);
		}

		/// <summary>
		/// The reverse: "a,b" gives &lt;root&gt;&lt;element&gt;a&lt;/element&gt;&lt;element&gt;b&lt;/element&gt;&lt;/root&gt;.
		/// </summary>
		public static string BuildXmlStringFromCsList(string csList, string element, string root)
		{
			var doc = new XmlDocument();
			XmlElement rootElement = doc.CreateElement(root);
			doc.AppendChild(rootElement);
			foreach (string value in (csList ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				rootElement.AppendChild(doc.CreateElement(element)).InnerText = value.Trim();
			return doc.OuterXml;
		}

		/// <summary>
		/// A date of the ELSTER XML (yyyyMMddHHmmss, yyyyMMdd or an ISO date); DateTime.MinValue where the
		/// text is empty or no date.
		/// </summary>
		public static DateTime GetDateFromString(this string text)
		{
			if (string.IsNullOrWhiteSpace(text))
				return DateTime.MinValue;

			DateTime date;
			string value = text.Trim();
			if (DateTime.TryParseExact(value, new[] { "yyyyMMddHHmmss", "yyyyMMddHHmmssfff", "yyyyMMdd", "yyyy-MM-dd'T'HH:mm:ss", "yyyy-MM-dd" },
				CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
				return date;
			return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : DateTime.MinValue;
		}

		/// <summary>
		/// True where the XML has no declaration or one that names UTF-8.
		/// </summary>
		public static bool IsUtf8Format(string xml)
		{
			Match declaration = Declaration.Match(xml ?? string.Empty);
			if (!declaration.Success)
				return true;
			Match encoding = Encoding.Match(declaration.Value);
			return !encoding.Success || encoding.Groups[1].Value.Equals("UTF-8", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Gives the XML a declaration that names UTF-8 (replacing the encoding of one it has).
		/// </summary>
		public static string SetUtf8Declaration(string xml)
		{
			if (string.IsNullOrEmpty(xml))
				return xml;

			Match declaration = Declaration.Match(xml);
			if (!declaration.Success)
				return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + xml.TrimStart();

			string value = Encoding.IsMatch(declaration.Value)
				? Encoding.Replace(declaration.Value, "encoding=\"UTF-8\"")
				: declaration.Value.Replace("?>", " encoding=\"UTF-8\"?>");
			return value.TrimStart() + xml.Substring(declaration.Length);
		}

		/// <summary>
		/// The node that the path (child names separated by '/') names below the node, or null.
		/// </summary>
		public static XmlNode GetNodeFromXmlPath(XmlNode node, string path)
		{
			return node?.SelectSingleNode(path);
		}

		/// <summary>
		/// The text of the child element of that name ("" where it is missing).
		/// </summary>
		public static string GetStringFromChildNode(XmlNode node, string childName)
		{
			return node?.SelectSingleNode(childName)?.InnerText ?? string.Empty;
		}
	}
}
