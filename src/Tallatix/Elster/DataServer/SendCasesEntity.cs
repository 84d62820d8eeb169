/*
 * Maps one updatable row with a string Guid and a long Key. Fields lists the two column
 * descriptors, Relations declares none, and IData carries the row values together with an entity
 * handle and a modified flag. An instance keeps one IData in _data, set through
 * IEntityDataHandler.Data, and its public properties read and write that object directly, so Data
 * must be set before any property, Handle included, is used.
 */
using System.Collections.Generic;
using Valvavel.Core.Persistence;
using Valvavel.Core.Persistence.Runtime;

namespace Tallatix.Elster.DataServer
{
	/// <summary>
	/// A tax case queued for sending (table SendCases of Elster.sdb).
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tallatix EntityDesigner", "3.0")]
	public sealed class SendCasesEntity : IEntity, IEntityHandleProvider, IEntityDataHandler
	{
		#region Nested types
		#region Nested Class: Fields
		public sealed class Fields
		{
			private Fields()
			{
			}

			private static IFieldInfo _guid = new FieldInfo(typeof(SendCasesEntity), "Guid");
			private static IFieldInfo _key = new FieldInfo(typeof(SendCasesEntity), "Key");
			private static IFieldInfo[] _all = new[] {_guid, _key};

			public static IFieldInfo Guid
			{
				get { return Fields._guid; }
			}

			public static IFieldInfo Key
			{
				get { return Fields._key; }
			}

			public static IEnumerable<IFieldInfo> All
			{
				get { return Fields._all; }
			}
		}
		#endregion

		#region Nested Class: Relations
		public sealed class Relations
		{
			private Relations()
			{
			}

			private static IRelationInfo[] _all = new IRelationInfo[]{};

			public static IEnumerable<IRelationInfo> All
			{
				get { return Relations._all; }
			}
		}
		#endregion

		#region Nested Class: IData
		/// <summary>
		/// Unlike the query entities, this IData has setters, and it also provides the handle that
		/// the Handle property reads.
		/// </summary>
		public interface IData : IEntityData, IEntityHandleProvider, IModifiedFlagProvider
		{
			string Guid { get; set; }
			long Key { get; set; }
		}
		#endregion
		#endregion

		#region Constructors
		private SendCasesEntity() : this(null)
		{
		}

		private SendCasesEntity(IEntityContext context)
		{
			this._context = context;
		}
		#endregion

		#region IEntityDataHandler Member
		IEntityData IEntityDataHandler.Data
		{
			get { return this._data; }
			set { this._data = (IData)value; }
		}
		#endregion

		#region Fields
		/// <summary>
		/// One dictionary per instance, empty when the entity is created; this class only hands it
		/// out through IEntity.RelatedEntitiesCache.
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

		Dictionary<IRelationInfo, IRelatedEntityCollection> IEntity.RelatedEntitiesCache
		{
			get { return this._relatedEntitiesCache; }
		}

		public IEntityHandle Handle
		{
			// The cast cannot fail for a non-null _data, because IData derives from
			// IEntityHandleProvider; with _data still null it throws NullReferenceException.
			get { return ((IEntityHandleProvider) this._data).Handle; }
		}
		#endregion

		#region Accessors
		/// <summary>
		/// Setters write the value into _data unchanged, with no validation, null included.
		/// </summary>
		public string Guid
		{
			get { return this._data.Guid; }
			set { this._data.Guid = value; }
		}

		public long Key
		{
			get { return this._data.Key; }
			set { this._data.Key = value; }
		}
		#endregion
	}
}
