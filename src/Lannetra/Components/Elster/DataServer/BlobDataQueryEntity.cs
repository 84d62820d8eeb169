namespace Lannetra.Components.Elster.DataServer {
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using Valvavel.Core.Persistence;
    
    /// <summary>
    ///   The BlobData.
    /// </summary>
  [GeneratedCodeAttribute("Tallatix EntityDesigner", "3.0")]
  public sealed class BlobDataQueryEntity : IQueryEntity, IQueryEntityDataHandler
  {
    private IData _data;
    private IEntityContext _context;
    
        private BlobDataQueryEntity() :
            this(null)
    {
    }
    
    private BlobDataQueryEntity(IEntityContext context)
    {
      _context = context;
    }
    
    #region IEntityHandleProvider implementations
    IQueryEntityData IQueryEntityDataHandler.Data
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
    IEntityContext IQueryEntity.Context
    {
      get
      {
        return _context;
      }
    }
    #endregion

    #region field properties
    /// <summary>
    /// Gets the <see cref="TaxDataGuid"/> property.
    /// </summary>
    public string TaxDataGuid
    {
      get
      {
        return _data.TaxDataGuid;
      }
    }
    
    /// <summary>
    /// Gets the <see cref="Data"/> property.
    /// </summary>
    public byte[] Data
    {
      get
      {
        return _data.Data;
      }
    }
    
    /// <summary>
    /// Gets the <see cref="Result"/> property.
    /// </summary>
    public byte[] Result
    {
      get
      {
        return _data.Result;
      }
    }
    
    /// <summary>
    /// Gets the <see cref="Protocol"/> property.
    /// </summary>
    public byte[] Protocol
    {
      get
      {
        return _data.Protocol;
      }
    }
    
    /// <summary>
    /// Gets the <see cref="Employees"/> property.
    /// </summary>
    public byte[] Employees
    {
      get
      {
        return _data.Employees;
      }
    }
    
    /// <summary>
    /// Gets the <see cref="PdfProtocol"/> property.
    /// </summary>
    public byte[] PdfProtocol
    {
      get
      {
        return _data.PdfProtocol;
      }
    }
    
    /// <summary>
    /// Gets the <see cref="ElstamListenabhBest"/> property.
    /// </summary>
    public byte[] ElstamListenabhBest
    {
      get
      {
        return _data.ElstamListenabhBest;
      }
    }
    
    /// <summary>
    /// Gets the <see cref="PdfInfoProtocol"/> property.
    /// </summary>
    public byte[] PdfInfoProtocol
    {
      get
      {
        return _data.PdfInfoProtocol;
      }
    }
    
    /// <summary>
    /// Gets the <see cref="SendCaseCertificateCharacteristics"/> property.
    /// </summary>
    public byte[] SendCaseCertificateCharacteristics
    {
      get
      {
        return _data.SendCaseCertificateCharacteristics;
      }
    }
    #endregion

    #region query entity loading
        #region LoadEntityDefault
        /// <summary>
        /// Loads a single entity of type <see cref="BlobDataQueryEntity"/>.
        /// </summary>
        /// <param name="tAXDATAGUID">the <c>TAXDATAGUID</c> parameter.</param>
        /// <remarks>Throws an exception if multiple entities are affected.</remarks>
        /// <returns>The loaded entity instance or <c>null</c>, if not found.</returns>
        public static BlobDataQueryEntity LoadEntityDefault(String tAXDATAGUID)
        {
            ISqlParameterCollection parameters = new SqlParameterCollection();
    parameters.Add(new SqlParameter(Parameters.TAXDATAGUID, tAXDATAGUID));
            return new QueryEntityAccessor<BlobDataQueryEntity>().LoadEntity(parameters, Selects.Default);
        }
    
    /// <summary>
    /// Loads a list of entities of type <see cref="BlobDataQueryEntity"/>.
    /// </summary>
        /// <param name="tAXDATAGUID">the <c>TAXDATAGUID</c> parameter.</param>
    /// <returns>The loaded list of entity instances.</returns>
    public static IList<BlobDataQueryEntity> LoadEntitiesDefault(String tAXDATAGUID)
    {
      ISqlParameterCollection parameters = new SqlParameterCollection();
      parameters.Add(new SqlParameter(Parameters.TAXDATAGUID, tAXDATAGUID));
      return new QueryEntityAccessor<BlobDataQueryEntity>().LoadEntities(parameters, Selects.Default);
    }
    #endregion
    #endregion

    /// <summary>
    /// This class consists of members that describe the field information
    /// of the <see cref="BlobDataQueryEntity"/> type.
    /// </summary>
    public sealed class Fields
    {
      private Fields()
      {
      }

      #region information fields
      private static IFieldInfo _taxDataGuid = new FieldInfo(typeof(BlobDataQueryEntity), "TaxDataGuid");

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

      private static IFieldInfo _data = new FieldInfo(typeof(BlobDataQueryEntity), "Data");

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

      private static IFieldInfo _result = new FieldInfo(typeof(BlobDataQueryEntity), "Result");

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

      private static IFieldInfo _protocol = new FieldInfo(typeof(BlobDataQueryEntity), "Protocol");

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

      private static IFieldInfo _employees = new FieldInfo(typeof(BlobDataQueryEntity), "Employees");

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

      private static IFieldInfo _pdfProtocol = new FieldInfo(typeof(BlobDataQueryEntity), "PdfProtocol");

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

      private static IFieldInfo _elstamListenabhBest = new FieldInfo(typeof(BlobDataQueryEntity), "ElstamListenabhBest");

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

      private static IFieldInfo _pdfInfoProtocol = new FieldInfo(typeof(BlobDataQueryEntity), "PdfInfoProtocol");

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

      private static IFieldInfo _sendCaseCertificateCharacteristics = new FieldInfo(typeof(BlobDataQueryEntity), "SendCaseCertificateCharacteristics");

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

      private static IFieldInfo[] _all = new IFieldInfo[] {
            _taxDataGuid,
            _data,
            _result,
            _protocol,
            _employees,
            _pdfProtocol,
            _elstamListenabhBest,
            _pdfInfoProtocol,
            _sendCaseCertificateCharacteristics};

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
    /// This class consists of members that describe the parameter information
    /// of the <see cref="BlobDataQueryEntity"/> type.
    /// </summary>
    public sealed class Parameters
    {
      private Parameters()
      {
      }

      #region parameter information
      private static IParameterInfo _tAXDATAGUID = new ParameterInfo("TAXDATAGUID");

      /// <summary>
      /// Gets the information object for the <c>TAXDATAGUID</c> parameter.
      /// </summary>
      public static IParameterInfo TAXDATAGUID
      {
        get
        {
          return _tAXDATAGUID;
        }
      }

      #endregion
    }

    /// <summary>
    /// This class consists of members that describe the select information
    /// of the <see cref="BlobDataQueryEntity"/> type.
    /// </summary>
    public sealed class Selects
    {
      private Selects()
      {
      }

      #region information fields
      private static ISelectInfo _default = new SelectInfo("Default");

      /// <summary>
      /// Gets the information object for the <c>Default</c> select.
      /// </summary>
      public static ISelectInfo Default
      {
        get
        {
          return _default;
        }
      }
      #endregion
    }

    /// <summary>
    /// Provides access to the persistable properties
    /// of the <see cref="BlobDataQueryEntity"/> entity.
    /// </summary>
    public interface IData : IQueryEntityData {
        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="TaxDataGuid"/> property.
        /// </summary>
        string TaxDataGuid {
            get;
        }
        #endregion

        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="Data"/> property.
        /// </summary>
        byte[] Data {
            get;
        }
        #endregion

        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="Result"/> property.
        /// </summary>
        byte[] Result {
            get;
        }
        #endregion

        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="Protocol"/> property.
        /// </summary>
        byte[] Protocol {
            get;
        }
        #endregion

        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="Employees"/> property.
        /// </summary>
        byte[] Employees {
            get;
        }
        #endregion

        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="PdfProtocol"/> property.
        /// </summary>
        byte[] PdfProtocol {
            get;
        }
        #endregion

        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="ElstamListenabhBest"/> property.
        /// </summary>
        byte[] ElstamListenabhBest {
            get;
        }
        #endregion

        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="PdfInfoProtocol"/> property.
        /// </summary>
        byte[] PdfInfoProtocol {
            get;
        }
        #endregion

        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="SendCaseCertificateCharacteristics"/> property.
        /// </summary>
        byte[] SendCaseCertificateCharacteristics {
            get;
        }
        #endregion
    }
  }
}
