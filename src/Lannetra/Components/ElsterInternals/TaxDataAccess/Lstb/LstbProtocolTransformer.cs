namespace Lannetra.Components.ElsterInternals.TaxDataAccess.Lstb
{
	public static class LstbProtocolTransformer
	{
		/// <summary>
		/// An LStB protocol as the V11 envelope gives it: a stored one of the 2002 schema gets the V11 namespace.
		/// </summary>
		public static string TransformFromV3ToV6ForNamespaceV11(string protocol)
		{
			return SendingDataXmlOperations.AssureValidElsterNamespaceVersionV11(protocol);
		}
	}
}
