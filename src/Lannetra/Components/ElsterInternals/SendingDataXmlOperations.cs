using System.Text.RegularExpressions;
using Lannetra.Components.Elster.DbDeclarations;

namespace Lannetra.Components.ElsterInternals
{
	/// <summary>
	/// The namespace of the ELSTER envelope in stored sending data: V01 (2002 schema) or V11.
	/// </summary>
	public static class SendingDataXmlOperations
	{
		private const string NamespaceV01 = "http://www.elster.de/2002/XMLSchema";

		// The root element Elster without a namespace of its own.
		private static readonly Regex RootWithoutNamespace = new Regex(@"^(\s*(<\?xml[^>]*\?>)?\s*<Elster)(?=[\s>/])(?![^>]*\sxmlns=)");

		/// <summary>
		/// An ELSTER document whose root has no namespace is given the V11 one; a document of the 2002 schema (an
		/// LStB protocol, V01 sending data) stays as it is.
		/// </summary>
		public static string AssureValidElsterNamespaceVersionV11(string xml)
		{
			return string.IsNullOrEmpty(xml) ? xml : RootWithoutNamespace.Replace(xml, "$1 xmlns=\"" + ElsterDbDeclarations.ElsterSchemeContentV11 + "\"", 1);
		}

		/// <summary>
		/// Sending data in the V11 envelope is given the V01 (2002) namespace.
		/// </summary>
		public static string AssureValidElsterNamespaceVersionV01(string xml)
		{
			return string.IsNullOrEmpty(xml) ? xml : xml.Replace(ElsterDbDeclarations.ElsterSchemeContentV11, NamespaceV01);
		}

		/// <summary>
		/// The namespaces of an e-balance (XBRL) payload for the 2016 schema: the payload is kept as it is stored
		/// (no namespace of it is rewritten here).
		/// </summary>
		public static string AssureValidEbalanceNamespace2016(string xml)
		{
			return xml;
		}

		/// <summary>
		/// The envelope namespace of the sending data in the version that the caller asks for.
		/// </summary>
		public static string AdjustNamespaceAndVersion(string xml, ElsterDbDeclarations.ElsterNamespaceVersion version)
		{
			return version == ElsterDbDeclarations.ElsterNamespaceVersion.V01
				? AssureValidElsterNamespaceVersionV01(xml)
				: AssureValidElsterNamespaceVersionV11(xml);
		}
	}
}
