namespace Lannetra.Components.Elster.DataServer
{
	using Valvavel.Core.Persistence;

	public partial class CertAssignmentQueryEntity
	{
		/// <summary>
		/// Schnittstelle f³r den Instanzen-Typ der Daten-Verwaltung
		/// </summary>
		public partial interface IData : IQueryEntityData
		{
			/// <summary>
			/// &lt;Missing crmHE_STBI_EHDB_TAXCASE.CertificateKey descriptor!&gt;
			/// </summary>
			long CertificateKey
			{
				// The key is a long here, while both load methods take the key as a string
				// parameter.
				get;
			}

			/// <summary>
			/// &lt;Missing crmHE_STBI_EHDB_TAXCASE.CompanyGuid descriptor!&gt;
			/// </summary>
			string CompanyGuid
			{
				// Read-only; the query entity exposes no setters, so these rows cannot be changed
				// through it.
				get;
			}
		}
	}
}
