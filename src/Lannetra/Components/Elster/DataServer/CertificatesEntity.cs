namespace Lannetra.Components.Elster.DataServer
{
	using System;
	using System.Collections.Generic;

	using Valvavel.Core.Persistence;
	using Valvavel.Core.Persistence.Runtime;

	/// <summary>
	///Speicherung der Informationen und Zertifikate, mit denen an das ElsterOnline Portal der ELSTER gesendet werden darf.
	///</summary>
	/// <preliminary/>
	[System.CodeDom.Compiler.GeneratedCode("Tallatix EntityDesigner", "3.0")]
	public sealed partial class CertificatesEntity : IEntity, IEntityHandleProvider, IEntityDataHandler
	{
		private CertificatesEntity()
			: this(null)
		{
		}

		private CertificatesEntity(IEntityContext context)
		{
			this._context = context;
		}

		#region IEntityDataHandler Members

		IEntityData IEntityDataHandler.Data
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

		#region IEntity Members

		IEntityContext IEntity.Context
		{
			get
			{
				return this._context;
			}
		}

		#endregion

		private readonly Dictionary<IRelationInfo, IRelatedEntityCollection> _relatedEntitiesCache = new Dictionary<IRelationInfo, IRelatedEntityCollection>();

		#region IEntity Members

		Dictionary<IRelationInfo, IRelatedEntityCollection> IEntity.RelatedEntitiesCache
		{
			get
			{
				return this._relatedEntitiesCache;
			}
		}

		#endregion

		/// <summary>
		/// For internal use only.
		/// </summary>
		public IEntityHandle Handle
		{
			get
			{
				return ((IEntityHandleProvider)this._data).Handle;
			}
		}

		/// <summary>
		/// Index
		/// </summary>
		public long Key
		{
			get
			{
				return this._data.Key;
			}

			set
			{
				this._data.Key = value;
			}
		}

		/// <summary>
		/// Speicherpfad des Zertifikats.
		/// </summary>
		public string PathToCertificate
		{
			get
			{
				return this._data.PathToCertificate;
			}

			set
			{
				this._data.PathToCertificate = value;
			}
		}

		/// <summary>
		/// Password zum entschluesseln des Zertifikats.
		/// </summary>
		public string Password
		{
			get
			{
				return this._data.Password;
			}

			set
			{
				this._data.Password = value;
			}
		}

		/// <summary>
		/// Dateiname des Zertifikats.
		/// </summary>
		public string Filename
		{
			get
			{
				return this._data.Filename;
			}

			set
			{
				this._data.Filename = value;
			}
		}

		/// <summary>
		/// Name des Zertifikats oder Benutzers.
		/// </summary>
		public string CertificateName
		{
			get
			{
				return this._data.CertificateName;
			}

			set
			{
				this._data.CertificateName = value;
			}
		}

		/// <summary>
		/// Inhalt des geoeffnetten Zertifikats.
		/// </summary>
		public string Value
		{
			get
			{
				return this._data.Value;
			}

			set
			{
				this._data.Value = value;
			}
		}

		public string ReserveText1
		{
			get
			{
				return this._data.ReserveText1;
			}

			set
			{
				this._data.ReserveText1 = value;
			}
		}

		public string ReserveText2
		{
			get
			{
				return this._data.ReserveText2;
			}

			set
			{
				this._data.ReserveText2 = value;
			}
		}

		public string ReserveText3
		{
			get
			{
				return this._data.ReserveText3;
			}

			set
			{
				this._data.ReserveText3 = value;
			}
		}

		public long? ReserveInt1
		{
			get
			{
				return this._data.ReserveInt1;
			}

			set
			{
				this._data.ReserveInt1 = value;
			}
		}

		public long? ReserveInt2
		{
			get
			{
				return this._data.ReserveInt2;
			}

			set
			{
				this._data.ReserveInt2 = value;
			}
		}

		public long? ReserveInt3
		{
			get
			{
				return this._data.ReserveInt3;
			}

			set
			{
				this._data.ReserveInt3 = value;
			}
		}

		public bool? ReserveBool1
		{
			get
			{
				return this._data.ReserveBool1;
			}

			set
			{
				this._data.ReserveBool1 = value;
			}
		}

		public bool? ReserveBool2
		{
			get
			{
				return this._data.ReserveBool2;
			}

			set
			{
				this._data.ReserveBool2 = value;
			}
		}

		public bool? ReserveBool3
		{
			get
			{
				return this._data.ReserveBool3;
			}

			set
			{
				this._data.ReserveBool3 = value;
			}
		}

		private IEntityManager<CertificatesEntity> Manager
		{
			get
			{
				return PersistenceKernel.Instance.GetService<IEntityManagerFactory>().GetManager<CertificatesEntity>(this._context);
			}
		}

		private void ResetKey()
		{
			this.Key = 0L;
		}

		private void ResetPathToCertificate()
		{
			this.PathToCertificate = null;
		}

		private void ResetPassword()
		{
			this.Password = null;
		}

		private void ResetFilename()
		{
			this.Filename = null;
		}

		private void ResetCertificateName()
		{
			this.CertificateName = null;
		}

		private void ResetValue()
		{
			this.Value = null;
		}

		private void ResetReserveText1()
		{
			this.ReserveText1 = null;
		}

		private void ResetReserveText2()
		{
			this.ReserveText2 = null;
		}

		private void ResetReserveText3()
		{
			this.ReserveText3 = null;
		}

		private void ResetReserveInt1()
		{
			this.ReserveInt1 = 0;
		}

		private void ResetReserveInt2()
		{
			this.ReserveInt2 = 0;
		}

		private void ResetReserveInt3()
		{
			this.ReserveInt3 = 0;
		}

		private void ResetReserveBool1()
		{
			this.ReserveBool1 = false;
		}

		private void ResetReserveBool2()
		{
			this.ReserveBool2 = false;
		}

		private void ResetReserveBool3()
		{
			this.ReserveBool3 = false;
		}

		private IData _data;
		private IEntityContext _context;
	}
}
