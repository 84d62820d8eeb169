namespace Lannetra.Components.Elster.DataServer
{
	using System.Collections.Generic;

	using Valvavel.Core.Persistence;

	/// <summary>
	///Query Entity fuer das Zusammenfuehren von Informationen zu Entity.
	///</summary>
	/// <preliminary/>
	[System.CodeDom.Compiler.GeneratedCode("Tallatix EntityDesigner", "3.0")]
	public sealed partial class CertAssignmentQueryEntity : IQueryEntity, IQueryEntityDataHandler
	{
		private CertAssignmentQueryEntity()
			: this(null)
		{
		}

		private CertAssignmentQueryEntity(IEntityContext context)
		{
			this._context = context;
		}

		#region IQueryEntityDataHandler Members

		IQueryEntityData IQueryEntityDataHandler.Data
		{
			get
			{
				return this._data;
			}

			set
			{
				this._data = (IData)value;
			}
		}

		#endregion

		#region IQueryEntity Members

		IEntityContext IQueryEntity.Context
		{
			get
			{
				return this._context;
			}
		}

		#endregion

		/// <summary>
		/// &lt;Missing crmHE_STBI_EHDB_TAXCASE.CertificateKey descriptor!&gt;
		/// </summary>
		public long CertificateKey
		{
			get
			{
				return this._data.CertificateKey;
			}
		}

		/// <summary>
		/// &lt;Missing crmHE_STBI_EHDB_TAXCASE.CompanyGuid descriptor!&gt;
		/// </summary>
		public string CompanyGuid
		{
			get
			{
				return this._data.CompanyGuid;
			}
		}

		/// <summary>
		/// Laedt die Zuordnung zum angegebenen Zertifikat-Schluessel.
		/// </summary>
		public static CertAssignmentQueryEntity LoadEntityDefault(string cERTIFICATEKEY)
		{
			ISqlParameterCollection parameters = new SqlParameterCollection();
			parameters.Add(new SqlParameter(Parameters.CERTIFICATEKEY, cERTIFICATEKEY));

			return new QueryEntityAccessor<CertAssignmentQueryEntity>().LoadEntity(parameters, Selects.Default);
		}

		/// <summary>
		/// Laedt alle Zuordnungen zum angegebenen Zertifikat-Schluessel.
		/// </summary>
		public static IList<CertAssignmentQueryEntity> LoadEntitiesDefault(string cERTIFICATEKEY)
		{
			ISqlParameterCollection parameters = new SqlParameterCollection();
			parameters.Add(new SqlParameter(Parameters.CERTIFICATEKEY, cERTIFICATEKEY));

			return new QueryEntityAccessor<CertAssignmentQueryEntity>().LoadEntities(parameters, Selects.Default);
		}

		private IData _data;
		private IEntityContext _context;
	}
}
