/*
 * Wraps an entity record with two fields, CertificateName and Key, without storing their values
 * itself: every accessor reads or writes through the IData object that the persistence runtime
 * assigns via IEntityDataHandler.Data. Data must be assigned before CertificateName, Key or Handle
 * is used, since each one dereferences it. The nested Fields class exposes static metadata for
 * both fields, and Relations declares none. The context passed at construction scopes the manager
 * that is resolved on each access.
 */
using System.Collections.Generic;
using Valvavel.Core.Persistence;
using Valvavel.Core.Persistence.Runtime;

namespace Tallatix.Elster.DataServer
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tallatix EntityDesigner", "3.0")]
	public sealed class CertificatesEntity : IEntity, IEntityHandleProvider, IEntityDataHandler
	{
		#region Nested types
		#region Nested Class: Fields
		public sealed class Fields
		{
			#region Constructors
			private Fields()
			{
			}
			#endregion

			#region Fields
			private static IFieldInfo _certificateName = new FieldInfo(typeof(CertificatesEntity), "CertificateName");

			private static IFieldInfo _key = new FieldInfo(typeof(CertificatesEntity), "Key");

			/// <summary>
			/// Declared after the two field infos because static initializers run in textual order;
			/// placed earlier, the array would hold two nulls.
			/// </summary>
			private static IFieldInfo[] _all = new[] {_certificateName, _key};
			#endregion

			#region Properties
			/// <summary>
			/// Gets the <see cref="IFieldInfo" /> for the
			/// <see cref="CertificatesEntity.CertificateName" /> field.
			/// </summary>
			public static IFieldInfo CertificateName
			{
				get { return Fields._certificateName; }
			}

			/// <summary>
			/// Gets the <see cref="IFieldInfo" /> for the
			/// <see cref="CertificatesEntity.Key" /> field.
			/// </summary>
			public static IFieldInfo Key
			{
				get { return Fields._key; }
			}

			/// <summary>
			/// Gets an enumerable collection of all fields of the entity type.
			/// </summary>
			public static IEnumerable<IFieldInfo> All
			{
				get { return Fields._all; }
			}
			#endregion
		}
		#endregion

		#region Nested Class: Relations
		public sealed class Relations
		{
			#region Constructors
			private Relations()
			{
			}
			#endregion

			#region Fields
			/// <summary>
			/// The entity declares no relations, so All yields an empty sequence rather than null.
			/// </summary>
			private static IRelationInfo[] _all = new IRelationInfo[]{};
			#endregion

			#region Properties
			/// <summary>
			/// Gets an enumerable collection of all relations of the entity type.
			/// </summary>
			public static IEnumerable<IRelationInfo> All
			{
				get { return Relations._all; }
			}
			#endregion
		}
		#endregion

		#region Nested Class: IData
		public interface IData : IEntityData, IEntityHandleProvider, IModifiedFlagProvider
		{
			#region Properties
			string CertificateName { get; set; }
			long Key { get; set; }
			#endregion
		}
		#endregion
		#endregion

		#region Constructors
		/// <summary>
		/// Chains to the context constructor with null, so Context and the manager lookup both see
		/// a null context.
		/// </summary>
		private CertificatesEntity() : this(null)
		{
		}

		private CertificatesEntity(IEntityContext context)
		{
			this._context = context;
		}
		#endregion

		#region IEntityDataHandler Member
		IEntityData IEntityDataHandler.Data
		{
			get { return this._data; }
			// Casts the incoming data to IData; an object that does not implement IData throws
			// InvalidCastException, while null is stored as null.
			set { this._data = (IData)value; }
		}
		#endregion

		#region Fields
		/// <summary>
		/// Created eagerly so the cache exposed through IEntity.RelatedEntitiesCache is never null.
		/// </summary>
		private Dictionary<IRelationInfo, IRelatedEntityCollection> _relatedEntitiesCache = new Dictionary<IRelationInfo, IRelatedEntityCollection>();
		private IData _data;
		private IEntityContext _context;
		#endregion

		#region IEntity Member
		IEntityContext IEntity.Context
		{
			get { return this._context; }
		}

		public IEntityHandle Handle
		{
			// IData extends IEntityHandleProvider, so this cast succeeds whenever data has been
			// assigned.
			get { return ((IEntityHandleProvider) this._data).Handle; }
		}
		#endregion

		#region Accessors
		public string CertificateName
		{
			get { return this._data.CertificateName; }
			set { this._data.CertificateName = value; }
		}

		public long Key
		{
			get { return this._data.Key; }
			set { this._data.Key = value; }
		}
		#endregion

		#region IEntity Member
		Dictionary<IRelationInfo, IRelatedEntityCollection> IEntity.RelatedEntitiesCache
		{
			get { return this._relatedEntitiesCache; }
		}
		#endregion

		#region Manager 
		private IEntityManager<CertificatesEntity> Manager
		{
			// Resolved anew on every access from the kernel's manager factory and scoped to this
			// entity's context, so nothing is cached here.
			get { return PersistenceKernel.Instance.GetService<IEntityManagerFactory>().GetManager<CertificatesEntity>(this._context); }
		}
		#endregion

		#region Defaults 
		private void ResetCertificateName()
		{
			// Resets through the public setter, so the null default is written into the data
			// object.
			this.CertificateName = null;
		}

		private void ResetKey()
		{
			// Zero is the default key and is written into the data object like any other value.
			this.Key = 0;
		}
		#endregion
	}
}
