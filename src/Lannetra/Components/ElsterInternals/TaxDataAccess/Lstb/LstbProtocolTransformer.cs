namespace Lannetra.Components.ElsterInternals.TaxDataAccess.Lstb
{
	public static class LstbProtocolTransformer
	{
		/// <summary>
		/// An LStB protocol as its readers take it: the stored protocol keeps its envelope namespace (they read it
		/// under the 2002 one), so applying the transform twice changes nothing.
		/// </summary>
		public static string TransformFromV3ToV6ForNamespaceV11(string protocol)
		{
			return protocol;
		}
	}
}
