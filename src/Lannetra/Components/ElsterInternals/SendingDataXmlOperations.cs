using Lannetra.Components.Elster.DbDeclarations;

namespace Lannetra.Components.ElsterInternals
{
	/// <summary>
	/// The namespace of the ELSTER envelope in stored sending data: V01 (2002 schema) or V11.
	/// </summary>
	public static class SendingDataXmlOperations
	{
		private const string NamespaceV01 = "http://www.elster.de/2002/XMLSchema";

		/// <summary>
		/// Sending data with the V01 envelope namespace is given the V11 one.
		/// </summary>
		public static string AssureValidElsterNamespaceVersionV11(string xml)
		{
			return string.IsNullOrEmpty(xml) ? xml : xml.Replace(NamespaceV01, ElsterDbDeclarations.ElsterSchemeContentV11);
		}

		/// <summary>
		/// The envelope namespace of the sending data in the version that the caller asks for.
		/// </summary>
		public static string AdjustNamespaceAndVersion(string xml, ElsterDbDeclarations.ElsterNamespaceVersion version)
		{
			if (string.IsNullOrEmpty(xml))
				return xml;
			return version == ElsterDbDeclarations.ElsterNamespaceVersion.V01
				? xml.Replace(ElsterDbDeclarations.ElsterSchemeContentV11, NamespaceV01)
				: AssureValidElsterNamespaceVersionV11(xml);
		}
	}
}
