#pragma warning disable 1591

namespace Lannetra.Components.ElsterFalconDataServer
{

	// generated, do not edit

	/// <summary>
	/// Represents a certificates count which is backed by the 'Platte' database and which supports tracking.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("Tallatix EntityDesigner", "3.0")]
	public sealed class CertificatesCount : global::Valvavel.Core.Persistence.IQueryEntity
		, global::Valvavel.Core.Persistence.IQueryEntityDataHandler
	{

		private CertificatesCount(): this( (global::Valvavel.Core.Persistence.IEntityContext)null)
		{
		}

		private CertificatesCount( global::Valvavel.Core.Persistence.IEntityContext context )
		{
			this._context = context;
		}

		/// <summary>
		/// Provides access to the query entity's backing data.
		/// </summary>
		global::Valvavel.Core.Persistence.IQueryEntityData global::Valvavel.Core.Persistence.IQueryEntityDataHandler.Data
		{
			get
			{
				return this._data;
			}
			set
			{
				this._data = (global::Lannetra.Components.ElsterFalconDataServer.CertificatesCount.IData)value;
			}
		}

		private global::Lannetra.Components.ElsterFalconDataServer.CertificatesCount.IData _data;

		/// <summary>
		/// Gets the context this query entity is attached to. If this instance is not attached to a context this method returns <c>null</c> (<c>Nothing</c> in Visual Basic).
		/// </summary>
		global::Valvavel.Core.Persistence.IEntityContext global::Valvavel.Core.Persistence.IQueryEntity.Context
		{
			get
			{
				return this._context;
			}
		}

		private global::Valvavel.Core.Persistence.IEntityContext _context;

		/// <summary>Gets the 'Certs' entity property.</summary>
		public int Certs
		{
			get
			{
				return this._data.Certs;
			}
		}

		/// <summary>
		/// Initializes an instance of the <see cref="CertificatesCount"/> class that is populated from the current entity context's default 'Platte' database.
		/// </summary>
		public static CertificatesCount LoadEntityCertificatesCount()
		{
			global::Valvavel.Core.Persistence.ISqlParameterCollection parameters = new global::Valvavel.Core.Persistence.SqlParameterCollection();
			global::Valvavel.Core.Persistence.QueryEntityAccessor<CertificatesCount> accessor = new global::Valvavel.Core.Persistence.QueryEntityAccessor<CertificatesCount>();
			return accessor.LoadEntity( parameters, Selects.CertificatesCount );
		}

		/// <summary>
		/// Initializes an instance of the <see cref="CertificatesCount"/> class that is populated from the current entity context's default 'Platte' database.
		/// </summary>
		public static global::System.Collections.Generic.IList<CertificatesCount> LoadEntitiesCertificatesCount()
		{
			global::Valvavel.Core.Persistence.ISqlParameterCollection parameters = new global::Valvavel.Core.Persistence.SqlParameterCollection();
			global::Valvavel.Core.Persistence.QueryEntityAccessor<CertificatesCount> accessor = new global::Valvavel.Core.Persistence.QueryEntityAccessor<CertificatesCount>();
			return accessor.LoadEntities( parameters, Selects.CertificatesCount );
		}

		/// <summary>
		/// Describes this entity's meta data.
		/// </summary>
		public sealed class Fields
		{
			private Fields()
			{
			}

			private static global::Valvavel.Core.Persistence.IFieldInfo _certs = new global::Valvavel.Core.Persistence.FieldInfo(typeof(global::Lannetra.Components.ElsterFalconDataServer.CertificatesCount), "Certs");

			/// <summary>Gets the describing field info for the 'Certs' field.</summary>
			public static global::Valvavel.Core.Persistence.IFieldInfo Certs
			{
				get
				{
					return _certs;
				}
			}

			private static global::Valvavel.Core.Persistence.IFieldInfo[] _all = new global::Valvavel.Core.Persistence.IFieldInfo[]{ _certs };

			public static global::System.Collections.Generic.IEnumerable<global::Valvavel.Core.Persistence.IFieldInfo> All
			{
				get
				{
					return _all;
				}
			}
		}

		/// <summary>
		/// Describes 'CertificatesCount's parameters.
		/// </summary>
		public sealed class Parameters
		{
			private Parameters()
			{
			}
		}

		/// <summary>
		/// Describes 'CertificatesCount's associations.
		/// </summary>
		public sealed class Selects
		{
			private Selects()
			{
			}

			private static global::Valvavel.Core.Persistence.ISelectInfo _certificatesCount = new global::Valvavel.Core.Persistence.SelectInfo("CertificatesCount");

			/// <summary>Gets the describing relation info for the 'CertificatesCount' relation.</summary>
			public static global::Valvavel.Core.Persistence.ISelectInfo CertificatesCount
			{
				get
				{
					return _certificatesCount;
				}
			}
		}

		/// <summary>
		/// Describes this entities backing data.
		/// </summary>
		public interface IData : global::Valvavel.Core.Persistence.IQueryEntityData
		{
			int Certs
			{
				get;
			}
		}
	}
}

#pragma warning restore 1591
