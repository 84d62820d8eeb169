#pragma warning disable 1591

namespace Lannetra.Components.ElsterFalconDataServer
{

	// generated, do not edit

	/// <summary>
	/// Represents a certificates entity which is backed by the 'Platte' database and which supports tracking.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("Tallatix EntityDesigner", "3.0")]
	public sealed class CertificatesEntity : global::Valvavel.Core.Persistence.IEntity
		, global::Valvavel.Core.Persistence.IEntityHandleProvider
		, global::Valvavel.Core.Persistence.IEntityDataHandler
	{

		private CertificatesEntity(): this( (global::Valvavel.Core.Persistence.IEntityContext)null)
		{
		}

		private global::System.Collections.Generic.Dictionary< global::Valvavel.Core.Persistence.IRelationInfo, global::Valvavel.Core.Persistence.IRelatedEntityCollection > _relatedEntitiesCache = new global::System.Collections.Generic.Dictionary< global::Valvavel.Core.Persistence.IRelationInfo, global::Valvavel.Core.Persistence.IRelatedEntityCollection >();

		private CertificatesEntity( global::Valvavel.Core.Persistence.IEntityContext context )
		{
			this._context = context;
		}

		/// <summary>
		/// Gets the underlying data instance that is maintained and kept current by generated entity classes.
		/// </summary>
		global::Valvavel.Core.Persistence.IEntityData global::Valvavel.Core.Persistence.IEntityDataHandler.Data
		{
			get
			{
				return this._data;
			}
			set
			{
				this._data = (global::Lannetra.Components.ElsterFalconDataServer.CertificatesEntity.IData)value;
			}
		}

		private global::Lannetra.Components.ElsterFalconDataServer.CertificatesEntity.IData _data;

		/// <summary>
		/// Gets the context this entity is attached to. If this instance is not attached to a context this method returns <c>null</c> (<c>Nothing</c> in Visual Basic).
		/// </summary>
		global::Valvavel.Core.Persistence.IEntityContext global::Valvavel.Core.Persistence.IEntity.Context
		{
			get
			{
				return this._context;
			}
		}

		private global::Valvavel.Core.Persistence.IEntityContext _context;

		/// <summary>
		/// Gets the underlying data's instance handle.
		/// </summary>
		public global::Valvavel.Core.Persistence.IEntityHandle Handle
		{
			get
			{
				return (( global::Valvavel.Core.Persistence.IEntityHandleProvider )this._data ).Handle;
			}
		}

		/// <summary>Gets or sets the 'Guid' entity property.</summary>
		public string Guid
		{
			get
			{
				return this._data.Guid;
			}
			set
			{
				this._data.Guid = value;
			}
		}

		/// <summary>Gets or sets the 'Certificate' entity property.</summary>
		public byte[] Certificate
		{
			get
			{
				return this._data.Certificate;
			}
			set
			{
				this._data.Certificate = value;
			}
		}

		/// <summary>Gets or sets the 'Pin' entity property.</summary>
		public string Pin
		{
			get
			{
				return this._data.Pin;
			}
			set
			{
				this._data.Pin = value;
			}
		}

		/// <summary>Gets the related entities cache that has been initialized with the result of eager loading queries.</summary>
		global::System.Collections.Generic.Dictionary< global::Valvavel.Core.Persistence.IRelationInfo, global::Valvavel.Core.Persistence.IRelatedEntityCollection > global::Valvavel.Core.Persistence.IEntity.RelatedEntitiesCache
		{
			get
			{
				return this._relatedEntitiesCache;
			}
		}

		/// <summary>
		/// Gets the manager for this entity.
		/// </summary>
		/// <returns>An instance of <see cref="global::Valvavel.Core.Persistence.IEntityManager{T}"/> for entity type <see cref="CertificatesEntity"/>.</returns>
		private global::Valvavel.Core.Persistence.IEntityManager<CertificatesEntity> Manager
		{
			get
			{
				return Valvavel.Core.Persistence.Runtime.PersistenceKernel.Instance.GetService<global::Valvavel.Core.Persistence.Runtime.IEntityManagerFactory>().GetManager<CertificatesEntity>( this._context );
			}
		}

		/// <summary>Resets the 'Guid' entity property.</summary>
		private void ResetGuid()
		{
			this.Guid = null;
		}

		/// <summary>Resets the 'Certificate' entity property.</summary>
		private void ResetCertificate()
		{
			this.Certificate = null;
		}

		/// <summary>Resets the 'Pin' entity property.</summary>
		private void ResetPin()
		{
			this.Pin = null;
		}

		/// <summary>
		/// Describes this entity's meta data.
		/// </summary>
		public sealed class Fields
		{
			private Fields()
			{
			}

			private static global::Valvavel.Core.Persistence.IFieldInfo _guid = new global::Valvavel.Core.Persistence.FieldInfo(typeof(global::Lannetra.Components.ElsterFalconDataServer.CertificatesEntity), "Guid");

			/// <summary>Gets the describing field info for the 'Guid' field.</summary>
			public static global::Valvavel.Core.Persistence.IFieldInfo Guid
			{
				get
				{
					return _guid;
				}
			}

			private static global::Valvavel.Core.Persistence.IFieldInfo _certificate = new global::Valvavel.Core.Persistence.FieldInfo(typeof(global::Lannetra.Components.ElsterFalconDataServer.CertificatesEntity), "Certificate");

			/// <summary>Gets the describing field info for the 'Certificate' field.</summary>
			public static global::Valvavel.Core.Persistence.IFieldInfo Certificate
			{
				get
				{
					return _certificate;
				}
			}

			private static global::Valvavel.Core.Persistence.IFieldInfo _pin = new global::Valvavel.Core.Persistence.FieldInfo(typeof(global::Lannetra.Components.ElsterFalconDataServer.CertificatesEntity), "Pin");

			/// <summary>Gets the describing field info for the 'Pin' field.</summary>
			public static global::Valvavel.Core.Persistence.IFieldInfo Pin
			{
				get
				{
					return _pin;
				}
			}

			private static global::Valvavel.Core.Persistence.IFieldInfo[] _all = new global::Valvavel.Core.Persistence.IFieldInfo[]{ _guid, _certificate, _pin };

			public static global::System.Collections.Generic.IEnumerable<global::Valvavel.Core.Persistence.IFieldInfo> All
			{
				get
				{
					return _all;
				}
			}
		}

		/// <summary>
		/// Describes 'CertificatesEntity's relations.
		/// </summary>
		public sealed class Relations
		{
			private Relations()
			{
			}

			private static global::Valvavel.Core.Persistence.IRelationInfo[] _all = new global::Valvavel.Core.Persistence.IRelationInfo[ 0];

			public static global::System.Collections.Generic.IEnumerable<global::Valvavel.Core.Persistence.IRelationInfo> All
			{
				get
				{
					return _all;
				}
			}
		}

		/// <summary>
		/// Describes this entities backing data.
		/// </summary>
		public interface IData : global::Valvavel.Core.Persistence.IEntityData
			, global::Valvavel.Core.Persistence.IEntityHandleProvider
			, global::Valvavel.Core.Persistence.IModifiedFlagProvider
		{
			string Guid
			{
				get;
				set;
			}

			byte[] Certificate
			{
				get;
				set;
			}

			string Pin
			{
				get;
				set;
			}
		}
	}

}

#pragma warning restore 1591
