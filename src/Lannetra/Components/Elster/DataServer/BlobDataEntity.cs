namespace Lannetra.Components.Elster.DataServer {
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using Valvavel.Core.Persistence;
    using Valvavel.Core.Persistence.Runtime;
    
    /// <summary>
    ///   The BlobData.
    /// </summary>
  [GeneratedCodeAttribute("Tallatix EntityDesigner", "3.0")]
  public sealed class BlobDataEntity : IEntity, IEntityHandleProvider, IEntityDataHandler
  {
    private IData _data;
    private IEntityContext _context;
    
        private BlobDataEntity() :
            this(null)
    {
    }
    
    private BlobDataEntity(IEntityContext context)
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
    /// Gets or sets the <see cref="TaxDataGuid"/> property.
    /// </summary>
    public string TaxDataGuid
    {
      get
      {
        return _data.TaxDataGuid;
      }
      set
      {
        _data.TaxDataGuid = value;
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="Data"/> property.
    /// </summary>
    public byte[] Data
    {
      get
      {
        return _data.Data;
      }
      set
      {
        _data.Data = value;
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="Result"/> property.
    /// </summary>
    public byte[] Result
    {
      get
      {
        return _data.Result;
      }
      set
      {
        _data.Result = value;
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="Protocol"/> property.
    /// </summary>
    public byte[] Protocol
    {
      get
      {
        return _data.Protocol;
      }
      set
      {
        _data.Protocol = value;
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="Employees"/> property.
    /// </summary>
    public byte[] Employees
    {
      get
      {
        return _data.Employees;
      }
      set
      {
        _data.Employees = value;
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="PdfProtocol"/> property.
    /// </summary>
    public byte[] PdfProtocol
    {
      get
      {
        return _data.PdfProtocol;
      }
      set
      {
        _data.PdfProtocol = value;
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="ElstamListenabhBest"/> property.
    /// </summary>
    public byte[] ElstamListenabhBest
    {
      get
      {
        return _data.ElstamListenabhBest;
      }
      set
      {
        _data.ElstamListenabhBest = value;
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="PdfInfoProtocol"/> property.
    /// </summary>
    public byte[] PdfInfoProtocol
    {
      get
      {
        return _data.PdfInfoProtocol;
      }
      set
      {
        _data.PdfInfoProtocol = value;
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="SendCaseCertificateCharacteristics"/> property.
    /// </summary>
    public byte[] SendCaseCertificateCharacteristics
    {
      get
      {
        return _data.SendCaseCertificateCharacteristics;
      }
      set
      {
        _data.SendCaseCertificateCharacteristics = value;
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="ReserveBlob1"/> property.
    /// </summary>
    public byte[] ReserveBlob1
    {
      get
      {
        return _data.ReserveBlob1;
      }
      set
      {
        _data.ReserveBlob1 = value;
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="ReserveBlob2"/> property.
    /// </summary>
    public byte[] ReserveBlob2
    {
      get
      {
        return _data.ReserveBlob2;
      }
      set
      {
        _data.ReserveBlob2 = value;
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="ReserveBlob3"/> property.
    /// </summary>
    public byte[] ReserveBlob3
    {
      get
      {
        return _data.ReserveBlob3;
      }
      set
      {
        _data.ReserveBlob3 = value;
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
    private IEntityManager<BlobDataEntity> Manager
    {
      get
      {
        return PersistenceKernel.Instance.GetService<IEntityManagerFactory>().GetManager<BlobDataEntity>(_context);
      }
    }
    #endregion

    #region reset methods
    private void ResetTaxDataGuid()
    {
      TaxDataGuid = null;
    }
    
    private void ResetData()
    {
      Data = null;
    }
    
    private void ResetResult()
    {
      Result = null;
    }
    
    private void ResetProtocol()
    {
      Protocol = null;
    }
    
    private void ResetEmployees()
    {
      Employees = null;
    }
    
    private void ResetPdfProtocol()
    {
      PdfProtocol = null;
    }
    
    private void ResetElstamListenabhBest()
    {
      ElstamListenabhBest = null;
    }
    
    private void ResetPdfInfoProtocol()
    {
      PdfInfoProtocol = null;
    }
    
    private void ResetSendCaseCertificateCharacteristics()
    {
      SendCaseCertificateCharacteristics = null;
    }
    
    private void ResetReserveBlob1()
    {
      ReserveBlob1 = null;
    }
    
    private void ResetReserveBlob2()
    {
      ReserveBlob2 = null;
    }
    
    private void ResetReserveBlob3()
    {
      ReserveBlob3 = null;
    }
    #endregion

    #endregion

    /// <summary>
    /// This class consists of members that describe the field information
    /// of the <see cref="BlobDataEntity"/> type.
    /// </summary>
    public sealed class Fields
    {
      private Fields()
      {
      }

      #region information fields
      private static IFieldInfo _taxDataGuid = new FieldInfo(typeof(BlobDataEntity), "TaxDataGuid");

      /// <summary>
      /// Gets the information object for the <see cref="TaxDataGuid"/> field.
      /// </summary>
      public static IFieldInfo TaxDataGuid
      {
        get
        {
          return _taxDataGuid;
        }
      }

      private static IFieldInfo _data = new FieldInfo(typeof(BlobDataEntity), "Data");

      /// <summary>
      /// Gets the information object for the <see cref="Data"/> field.
      /// </summary>
      public static IFieldInfo Data
      {
        get
        {
          return _data;
        }
      }

      private static IFieldInfo _result = new FieldInfo(typeof(BlobDataEntity), "Result");

      /// <summary>
      /// Gets the information object for the <see cref="Result"/> field.
      /// </summary>
      public static IFieldInfo Result
      {
        get
        {
          return _result;
        }
      }

      private static IFieldInfo _protocol = new FieldInfo(typeof(BlobDataEntity), "Protocol");

      /// <summary>
      /// Gets the information object for the <see cref="Protocol"/> field.
      /// </summary>
      public static IFieldInfo Protocol
      {
        get
        {
          return _protocol;
        }
      }

      private static IFieldInfo _employees = new FieldInfo(typeof(BlobDataEntity), "Employees");

      /// <summary>
      /// Gets the information object for the <see cref="Employees"/> field.
      /// </summary>
      public static IFieldInfo Employees
      {
        get
        {
          return _employees;
        }
      }

      private static IFieldInfo _pdfProtocol = new FieldInfo(typeof(BlobDataEntity), "PdfProtocol");

      /// <summary>
      /// Gets the information object for the <see cref="PdfProtocol"/> field.
      /// </summary>
      public static IFieldInfo PdfProtocol
      {
        get
        {
          return _pdfProtocol;
        }
      }

      private static IFieldInfo _elstamListenabhBest = new FieldInfo(typeof(BlobDataEntity), "ElstamListenabhBest");

      /// <summary>
      /// Gets the information object for the <see cref="ElstamListenabhBest"/> field.
      /// </summary>
      public static IFieldInfo ElstamListenabhBest
      {
        get
        {
          return _elstamListenabhBest;
        }
      }

      private static IFieldInfo _pdfInfoProtocol = new FieldInfo(typeof(BlobDataEntity), "PdfInfoProtocol");

      /// <summary>
      /// Gets the information object for the <see cref="PdfInfoProtocol"/> field.
      /// </summary>
      public static IFieldInfo PdfInfoProtocol
      {
        get
        {
          return _pdfInfoProtocol;
        }
      }

      private static IFieldInfo _sendCaseCertificateCharacteristics = new FieldInfo(typeof(BlobDataEntity), "SendCaseCertificateCharacteristics");

      /// <summary>
      /// Gets the information object for the <see cref="SendCaseCertificateCharacteristics"/> field.
      /// </summary>
      public static IFieldInfo SendCaseCertificateCharacteristics
      {
        get
        {
          return _sendCaseCertificateCharacteristics;
        }
      }

      private static IFieldInfo _reserveBlob1 = new FieldInfo(typeof(BlobDataEntity), "ReserveBlob1");

      /// <summary>
      /// Gets the information object for the <see cref="ReserveBlob1"/> field.
      /// </summary>
      public static IFieldInfo ReserveBlob1
      {
        get
        {
          return _reserveBlob1;
        }
      }

      private static IFieldInfo _reserveBlob2 = new FieldInfo(typeof(BlobDataEntity), "ReserveBlob2");

      /// <summary>
      /// Gets the information object for the <see cref="ReserveBlob2"/> field.
      /// </summary>
      public static IFieldInfo ReserveBlob2
      {
        get
        {
          return _reserveBlob2;
        }
      }

      private static IFieldInfo _reserveBlob3 = new FieldInfo(typeof(BlobDataEntity), "ReserveBlob3");

      /// <summary>
      /// Gets the information object for the <see cref="ReserveBlob3"/> field.
      /// </summary>
      public static IFieldInfo ReserveBlob3
      {
        get
        {
          return _reserveBlob3;
        }
      }

      private static IFieldInfo[] _all = new IFieldInfo[] {
            _taxDataGuid,
            _data,
            _result,
            _protocol,
            _employees,
            _pdfProtocol,
            _elstamListenabhBest,
            _pdfInfoProtocol,
            _sendCaseCertificateCharacteristics,
            _reserveBlob1,
            _reserveBlob2,
            _reserveBlob3};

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
    /// of the <see cref="BlobDataEntity"/> type.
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
    /// of the <see cref="BlobDataEntity"/> entity.
    /// </summary>
    public interface IData : IEntityData, IEntityHandleProvider, IModifiedFlagProvider {
        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="TaxDataGuid"/> property.
        /// </summary>
        string TaxDataGuid {
            get;
            set;
        }
        #endregion

        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="Data"/> property.
        /// </summary>
        byte[] Data {
            get;
            set;
        }
        #endregion

        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="Result"/> property.
        /// </summary>
        byte[] Result {
            get;
            set;
        }
        #endregion

        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="Protocol"/> property.
        /// </summary>
        byte[] Protocol {
            get;
            set;
        }
        #endregion

        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="Employees"/> property.
        /// </summary>
        byte[] Employees {
            get;
            set;
        }
        #endregion

        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="PdfProtocol"/> property.
        /// </summary>
        byte[] PdfProtocol {
            get;
            set;
        }
        #endregion

        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="ElstamListenabhBest"/> property.
        /// </summary>
        byte[] ElstamListenabhBest {
            get;
            set;
        }
        #endregion

        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="PdfInfoProtocol"/> property.
        /// </summary>
        byte[] PdfInfoProtocol {
            get;
            set;
        }
        #endregion

        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="SendCaseCertificateCharacteristics"/> property.
        /// </summary>
        byte[] SendCaseCertificateCharacteristics {
            get;
            set;
        }
        #endregion

        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="ReserveBlob1"/> property.
        /// </summary>
        byte[] ReserveBlob1 {
            get;
            set;
        }
        #endregion

        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="ReserveBlob2"/> property.
        /// </summary>
        byte[] ReserveBlob2 {
            get;
            set;
        }
        #endregion

        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="ReserveBlob3"/> property.
        /// </summary>
        byte[] ReserveBlob3 {
            get;
            set;
        }
        #endregion

        #region relations
        #endregion
    }
  }
}
