namespace Lannetra.Components.Elster.DataServer {
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using Valvavel.Core.Persistence;
    
    /// <summary>
    ///   The CertAssignmentCertificateAndCompany.
    /// </summary>
  [GeneratedCodeAttribute("Tallatix EntityDesigner", "3.0")]
  public sealed class CertAssignmentCertificateAndCompanyQueryEntity : IQueryEntity, IQueryEntityDataHandler
  {
    private IData _data;
    private IEntityContext _context;
    
        private CertAssignmentCertificateAndCompanyQueryEntity() :
            this(null)
    {
    }
    
    private CertAssignmentCertificateAndCompanyQueryEntity(IEntityContext context)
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
    /// Gets the <see cref="CertificateKey"/> property.
    /// </summary>
    public long CertificateKey
    {
      get
      {
        return _data.CertificateKey;
      }
    }
    
    /// <summary>
    /// Gets the <see cref="CompanyGuid"/> property.
    /// </summary>
    public string CompanyGuid
    {
      get
      {
        return _data.CompanyGuid;
      }
    }
    #endregion

    #region query entity loading
        #region LoadEntityDefault
        /// <summary>
        /// Loads a single entity of type <see cref="CertAssignmentCertificateAndCompanyQueryEntity"/>.
        /// </summary>
        /// <param name="cERTIFICATEKEY">the <c>CERTIFICATEKEY</c> parameter.</param>
        /// <param name="cOMPANYGUID">the <c>COMPANYGUID</c> parameter.</param>
        /// <remarks>Throws an exception if multiple entities are affected.</remarks>
        /// <returns>The loaded entity instance or <c>null</c>, if not found.</returns>
        public static CertAssignmentCertificateAndCompanyQueryEntity LoadEntityDefault(String cERTIFICATEKEY, String cOMPANYGUID)
        {
            ISqlParameterCollection parameters = new SqlParameterCollection();
    parameters.Add(new SqlParameter(Parameters.CERTIFICATEKEY, cERTIFICATEKEY));
    parameters.Add(new SqlParameter(Parameters.COMPANYGUID, cOMPANYGUID));
            return new QueryEntityAccessor<CertAssignmentCertificateAndCompanyQueryEntity>().LoadEntity(parameters, Selects.Default);
        }
    
    /// <summary>
    /// Loads a list of entities of type <see cref="CertAssignmentCertificateAndCompanyQueryEntity"/>.
    /// </summary>
        /// <param name="cERTIFICATEKEY">the <c>CERTIFICATEKEY</c> parameter.</param>
        /// <param name="cOMPANYGUID">the <c>COMPANYGUID</c> parameter.</param>
    /// <returns>The loaded list of entity instances.</returns>
    public static IList<CertAssignmentCertificateAndCompanyQueryEntity> LoadEntitiesDefault(String cERTIFICATEKEY, String cOMPANYGUID)
    {
      ISqlParameterCollection parameters = new SqlParameterCollection();
      parameters.Add(new SqlParameter(Parameters.CERTIFICATEKEY, cERTIFICATEKEY));
      parameters.Add(new SqlParameter(Parameters.COMPANYGUID, cOMPANYGUID));
      return new QueryEntityAccessor<CertAssignmentCertificateAndCompanyQueryEntity>().LoadEntities(parameters, Selects.Default);
    }
    #endregion
    #endregion

    /// <summary>
    /// This class consists of members that describe the field information
    /// of the <see cref="CertAssignmentCertificateAndCompanyQueryEntity"/> type.
    /// </summary>
    public sealed class Fields
    {
      private Fields()
      {
      }

      #region information fields
      private static IFieldInfo _certificateKey = new FieldInfo(typeof(CertAssignmentCertificateAndCompanyQueryEntity), "CertificateKey");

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

      private static IFieldInfo _companyGuid = new FieldInfo(typeof(CertAssignmentCertificateAndCompanyQueryEntity), "CompanyGuid");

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
    /// This class consists of members that describe the parameter information
    /// of the <see cref="CertAssignmentCertificateAndCompanyQueryEntity"/> type.
    /// </summary>
    public sealed class Parameters
    {
      private Parameters()
      {
      }

      #region parameter information
      private static IParameterInfo _cERTIFICATEKEY = new ParameterInfo("CERTIFICATEKEY");

      /// <summary>
      /// Gets the information object for the <c>CERTIFICATEKEY</c> parameter.
      /// </summary>
      public static IParameterInfo CERTIFICATEKEY
      {
        get
        {
          return _cERTIFICATEKEY;
        }
      }

      private static IParameterInfo _cOMPANYGUID = new ParameterInfo("COMPANYGUID");

      /// <summary>
      /// Gets the information object for the <c>COMPANYGUID</c> parameter.
      /// </summary>
      public static IParameterInfo COMPANYGUID
      {
        get
        {
          return _cOMPANYGUID;
        }
      }

      #endregion
    }

    /// <summary>
    /// This class consists of members that describe the select information
    /// of the <see cref="CertAssignmentCertificateAndCompanyQueryEntity"/> type.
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
    /// of the <see cref="CertAssignmentCertificateAndCompanyQueryEntity"/> entity.
    /// </summary>
    public interface IData : IQueryEntityData {
        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="CertificateKey"/> property.
        /// </summary>
        long CertificateKey {
            get;
        }
        #endregion

        #region field properties
    
        /// <summary>
        /// Provides access to the persistable <see cref="CompanyGuid"/> property.
        /// </summary>
        string CompanyGuid {
            get;
        }
        #endregion
    }
  }
}
