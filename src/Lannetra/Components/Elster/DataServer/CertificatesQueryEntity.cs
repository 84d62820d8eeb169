namespace Lannetra.Components.Elster.DataServer
{
	using System.Collections.Generic;

	using Valvavel.Core.Persistence;

	/// <summary>
	///Hilfsklasse fuer Abfrage und Validierung des Zertifikats.
	///</summary>
	/// <preliminary/>
	[System.CodeDom.Compiler.GeneratedCode("Tallatix EntityDesigner", "3.0")]
	public sealed partial class CertificatesQueryEntity : IQueryEntity, IQueryEntityDataHandler
	{
		private CertificatesQueryEntity()
			: this(null)
		{
		}

		private CertificatesQueryEntity(IEntityContext context)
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
		/// &lt;Missing CERTIFICATES.KEY descriptor!&gt;
		/// </summary>
		public string Key
		{
			get
			{
				return this._data.Key;
			}
		}

		/// <summary>
		/// &lt;Missing CERTIFICATES.PATH descriptor!&gt;
		/// </summary>
		public string PathToCertificate
		{
			get
			{
				return this._data.PathToCertificate;
			}
		}

		/// <summary>
		/// &lt;Missing CERTIFICATES.PASSWORD descriptor!&gt;
		/// </summary>
		public string Password
		{
			get
			{
				return this._data.Password;
			}
		}

		/// <summary>
		/// &lt;Missing CERTIFICATES.FILENAME descriptor!&gt;
		/// </summary>
		public string Filename
		{
			get
			{
				return this._data.Filename;
			}
		}

		/// <summary>
		/// &lt;Missing CERTIFICATES.NAME descriptor!&gt;
		/// </summary>
		public string CertificateName
		{
			get
			{
				return this._data.CertificateName;
			}
		}

		/// <summary>
		/// &lt;Missing CERTIFICATES.VALUE descriptor!&gt;
		/// </summary>
		public string Value
		{
			get
			{
				return this._data.Value;
			}
		}

		/// <summary>
		/// Laedt das Zertifikat zum angegebenen Schluessel.
		/// </summary>
		public static CertificatesQueryEntity LoadEntityDefault(string kEY)
		{
			ISqlParameterCollection parameters = new SqlParameterCollection();
			parameters.Add(new SqlParameter(Parameters.KEY, kEY));

			return new QueryEntityAccessor<CertificatesQueryEntity>().LoadEntity(parameters, Selects.Default);
		}

		/// <summary>
		/// Laedt alle Zertifikate zum angegebenen Schluessel.
		/// </summary>
		public static IList<CertificatesQueryEntity> LoadEntitiesDefault(string kEY)
		{
			ISqlParameterCollection parameters = new SqlParameterCollection();
			parameters.Add(new SqlParameter(Parameters.KEY, kEY));

			return new QueryEntityAccessor<CertificatesQueryEntity>().LoadEntities(parameters, Selects.Default);
		}

		private IData _data;
		private IEntityContext _context;
	}
}
