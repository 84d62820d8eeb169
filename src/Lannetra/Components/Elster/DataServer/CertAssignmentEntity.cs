namespace Lannetra.Components.Elster.DataServer {
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using Valvavel.Core.Persistence;
    using Valvavel.Core.Persistence.Runtime;
    
    /// <summary>
    ///   The CertAssignment.
    /// </summary>
  [GeneratedCodeAttribute("Tallatix EntityDesigner", "3.0")]
  public sealed class CertAssignmentEntity : IEntity, IEntityHandleProvider, IEntityDataHandler
  {
    private IData _data;
    private IEntityContext _context;
    
        private CertAssignmentEntity() :
            this(null)
    {
    }
    
    private CertAssignmentEntity(IEntityContext context)
    {
      _context = context;
    }
    
    #region IEntityHandleProvider implementations
    IEntityData IEntityDataHandler.Data
    {
      get
      {
        return _data;
      }
            set
      {
                _data = (IData)value;
      }
    }
    #endregion

    #region IEntity implementations
    IEntityContext IEntity.Context
    {
      get
      {
        return _context;
      }
    }
    #endregion

    #region Meta-data information
    /// <summary>
    /// Gets the containing handle of this object.
    /// </summary>
    public IEntityHandle Handle
    {
      get
      {
        return ((IEntityHandleProvider)_data).Handle;
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="CertificateKey"/> property.
    /// </summary>
    public long CertificateKey
    {
      get
      {
        return _data.CertificateKey;
      }
      set
      {
        _data.CertificateKey = value;
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="CompanyGuid"/> property.
    /// </summary>
    public string CompanyGuid
    {
      get
      {
        return _data.CompanyGuid;
      }
      set
      {
        _data.CompanyGuid = value;
      }
    }

    #region additional fields
    [NonSerialized]
    Dictionary<IRelationInfo, IRelatedEntityCollection> _relatedEntitiesCache = new Dictionary<IRelationInfo, IRelatedEntityCollection>();

    Dictionary<IRelationInfo, IRelatedEntityCollection> IEntity.RelatedEntitiesCache
    {
      get
      {
        return _relatedEntitiesCache;
      }
    }
    #endregion

    #region public behaviours
    private IEntityManager<CertAssignmentEntity> Manager
    {
      get
      {
        return PersistenceKernel.Instance.GetService<IEntityManagerFactory>().GetManager<CertAssignmentEntity>(_context);
      }
    }
    #endregion

    #region reset methods
    private void ResetCertificateKey()
    {
      CertificateKey = 0L;
    }
    
    private void ResetCompanyGuid()
    {
      CompanyGuid = null;
    }
    #endregion

    #endregion

    /// <summary>
    /// This class consists of members that describe the field information
    /// of the <see cref="CertAssignmentEntity"/> type.
    /// </summary>
    public sealed class Fields
    {
      private Fields()
      {
      }

      #region information fields
      private static IFieldInfo _certificateKey = new FieldInfo(typeof(CertAssignmentEntity), "CertificateKey");

      /// <summary>
      /// Gets the information object for the <see cref="CertificateKey"/> field.
      /// </summary>
      public static IFieldInfo CertificateKey
      {
        get
        {
          return _certificateKey;
        }
      }

      private static IFieldInfo _companyGuid = new FieldInfo(typeof(CertAssignmentEntity), "CompanyGuid");

      /// <summary>
      /// Gets the information object for the <see cref="CompanyGuid"/> field.
      /// </summary>
      public static IFieldInfo CompanyGuid
      {
        get
        {
          return _companyGuid;
        }
      }

      private static IFieldInfo[] _all = new IFieldInfo[] {
            _certificateKey,
            _companyGuid};

      /// <summary>
      /// Gets all information of the declared fields for the current entity.
      /// </summary>
      public static IEnumerable<IFieldInfo> All
      {
        get
        {
          return _all;
        }
      }
      #endregion
    }

    /// <summary>
    /// This class consists of members that describe the relation information
    /// of the <see cref="CertAssignmentEntity"/> type.
    /// </summary>
    public sealed class Relations
    {
      private Relations()
      {
      }

      #region relation information
      private static IRelationInfo[] _all = new IRelationInfo[] {
            };

      /// <summary>
      /// Gets all information of the declared relations for the current entity.
      /// </summary>
      public static IEnumerable<IRelationInfo> All
      {
        get
        {
          return _all;
        }
      }
      #endregion
    }

    /// <summary>
    /// Provides access to the persistable properties
    /// of the <see cref="CertAssignmentEntity"/> entity.
    /// </summary>
    public interface IData : IEntityData, IEntityHandleProvider, IModifiedFlagProvider {
        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="CertificateKey"/> property.
        /// </summary>
        long CertificateKey {
            get;
            set;
        }
        #endregion

        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="CompanyGuid"/> property.
        /// </summary>
        string CompanyGuid {
            get;
            set;
        }
        #endregion

        #region relations
        #endregion
    }
  }
}
