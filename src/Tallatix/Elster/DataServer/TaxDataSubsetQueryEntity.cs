namespace Tallatix.Elster.DataServer
{
    using Valvavel.Core.Persistence;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;

    /// <summary>
    /// Query Entity TaxDataSubset
    /// </summary>
    [GeneratedCode("Tallatix EntityDesigner", "3.0")]
    public sealed class TaxDataSubsetQueryEntity : IQueryEntity, IQueryEntityDataHandler
    {
        #region Constructors/Destructors

        #region TaxDataSubsetQueryEntity

        /// <summary>
        /// Initializes a new instance of the <see cref="TaxDataSubsetQueryEntity"/> class.
        /// </summary>
        private TaxDataSubsetQueryEntity() : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TaxDataSubsetQueryEntity"/> class.
        /// </summary>
        /// <param name="context">The entity's context.</param>
        private TaxDataSubsetQueryEntity(IEntityContext context)
        {
            _context = context;
        }

        #endregion

        #endregion

        #region Properties/Indexers/Events

        #region IQueryEntity Members

        #region Data

        /// <summary>
        /// Gets or sets the entity's data.
        /// </summary>
        IQueryEntityData IQueryEntityDataHandler.Data
        {
            get { return _data; }
            set { _data = (IData)value; }
        }

        #endregion

        #region Context

        /// <summary>
        /// Gets the context.
        /// </summary>
        /// <value>The context.</value>
        IEntityContext IQueryEntity.Context
        {
            get { return _context; }
        }

        #endregion

        #endregion

        #region Entity's Properties

        #region Guid

        public string Guid
        {
            get { return _data.Guid; }
        }

        #endregion

        #region TaxType

        public string TaxType
        {
            get { return _data.TaxType; }
        }

        #endregion

        #region Year

        public long? Year
        {
            get { return _data.Year; }
        }

        #endregion

        #region Code

        public long? Code
        {
            get { return _data.Code; }
        }

        #endregion

        #region FedTaxNr

        public string FedTaxNr
        {
            get { return _data.FedTaxNr; }
        }

        #endregion

        #region TaxIdentNr

        public string TaxIdentNr
        {
            get { return _data.TaxIdentNr; }
        }

        #endregion

        #region Data

        public byte[] Data
        {
            get { return _data.Data; }
        }

        #endregion

        #region ReserveText1

        public string ReserveText1
        {
            get { return _data.ReserveText1; }
        }

        #endregion

        #endregion

        #endregion

        #region Methods

        #region Static Methods

        #region Query

        #region SelectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate

        /// <summary>
        /// Load SelectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate query entity.
        /// </summary>
        public static TaxDataSubsetQueryEntity LoadEntitySelectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate(string tAXTYPE, string yEAR, string rESERVETEXT1, string gUID)
        {
            ISqlParameterCollection parameters = new SqlParameterCollection();
            parameters.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.TAXTYPE, tAXTYPE));
            parameters.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.YEAR, yEAR));
            parameters.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.RESERVETEXT1, rESERVETEXT1));
            parameters.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.GUID, gUID));

            return new QueryEntityAccessor<TaxDataSubsetQueryEntity>().LoadEntity(parameters, Selects.SelectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate);
        }

        /// <summary>
        /// Load multiple SelectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate query entities.
        /// </summary>
        public static IList<TaxDataSubsetQueryEntity> LoadEntitiesSelectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate(string tAXTYPE, string yEAR, string rESERVETEXT1, string gUID)
        {
            ISqlParameterCollection parameters = new SqlParameterCollection();
            parameters.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.TAXTYPE, tAXTYPE));
            parameters.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.YEAR, yEAR));
            parameters.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.RESERVETEXT1, rESERVETEXT1));
            parameters.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.GUID, gUID));

            return new QueryEntityAccessor<TaxDataSubsetQueryEntity>().LoadEntities(parameters, Selects.SelectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate);
        }

        #endregion SelectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate

        #region SelectTaxDataQueryEntitiesWithTaxTypeSinceYearCode

        /// <summary>
        /// Load SelectTaxDataQueryEntitiesWithTaxTypeSinceYearCode query entity.
        /// </summary>
        public static TaxDataSubsetQueryEntity LoadEntitySelectTaxDataQueryEntitiesWithTaxTypeSinceYearCode(string tAXTYPE, string yEAR, string cODE, string rESERVETEXT1)
        {
            ISqlParameterCollection parameters = new SqlParameterCollection();
            parameters.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.TAXTYPE, tAXTYPE));
            parameters.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.YEAR, yEAR));
            parameters.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.CODE, cODE));
            parameters.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.RESERVETEXT1, rESERVETEXT1));

            return new QueryEntityAccessor<TaxDataSubsetQueryEntity>().LoadEntity(parameters, Selects.SelectTaxDataQueryEntitiesWithTaxTypeSinceYearCode);
        }

        /// <summary>
        /// Load multiple SelectTaxDataQueryEntitiesWithTaxTypeSinceYearCode query entities.
        /// </summary>
        public static IList<TaxDataSubsetQueryEntity> LoadEntitiesSelectTaxDataQueryEntitiesWithTaxTypeSinceYearCode(string tAXTYPE, string yEAR, string cODE, string rESERVETEXT1)
        {
            ISqlParameterCollection parameters = new SqlParameterCollection();
            parameters.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.TAXTYPE, tAXTYPE));
            parameters.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.YEAR, yEAR));
            parameters.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.CODE, cODE));
            parameters.Add(new SqlParameter(TaxDataSubsetQueryEntity.Parameters.RESERVETEXT1, rESERVETEXT1));

            return new QueryEntityAccessor<TaxDataSubsetQueryEntity>().LoadEntities(parameters, Selects.SelectTaxDataQueryEntitiesWithTaxTypeSinceYearCode);
        }

        #endregion SelectTaxDataQueryEntitiesWithTaxTypeSinceYearCode

        #endregion

        #endregion Static Methods

        #endregion Methods

        #region Fields

        IData _data;
        IEntityContext _context;

        #endregion Fields

    #region Nested Types

        #region Fields

        /// <summary>
        /// Class holds the column fields.
        /// </summary>
        public sealed class Fields
        {
            private Fields()
            {
            }

            #region All

            static IFieldInfo _guid = new FieldInfo(typeof(TaxDataSubsetQueryEntity),"Guid");
            static IFieldInfo _taxType = new FieldInfo(typeof(TaxDataSubsetQueryEntity),"TaxType");
            static IFieldInfo _year = new FieldInfo(typeof(TaxDataSubsetQueryEntity),"Year");
            static IFieldInfo _code = new FieldInfo(typeof(TaxDataSubsetQueryEntity),"Code");
            static IFieldInfo _fedTaxNr = new FieldInfo(typeof(TaxDataSubsetQueryEntity),"FedTaxNr");
            static IFieldInfo _taxIdentNr = new FieldInfo(typeof(TaxDataSubsetQueryEntity),"TaxIdentNr");
            static IFieldInfo _data = new FieldInfo(typeof(TaxDataSubsetQueryEntity),"Data");
            static IFieldInfo _reserveText1 = new FieldInfo(typeof(TaxDataSubsetQueryEntity),"ReserveText1");
            static IFieldInfo[] _all =
                new IFieldInfo[]
                    {
                        _guid, _taxType, _year, _code, _fedTaxNr, _taxIdentNr, _data, _reserveText1
                    };

            #endregion All

            #region Properties

            #region Guid

            /// <summary>
            /// The field info for Guid.
            /// </summary>
            public static IFieldInfo Guid
            {
                get { 
						return _guid; 
					}
            }

            #endregion Guid

            #region TaxType

            /// <summary>
            /// The field info for TaxType.
            /// </summary>
            public static IFieldInfo TaxType
            {
                get { 
						return _taxType; 
					}
            }

            #endregion TaxType

            #region Year

            /// <summary>
            /// The field info for Year.
            /// </summary>
            public static IFieldInfo Year
            {
                get { 
						return _year; 
					}
            }

            #endregion Year

            #region Code

            /// <summary>
            /// The field info for Code.
            /// </summary>
            public static IFieldInfo Code
            {
                get { 
						return _code; 
					}
            }

            #endregion Code

            #region FedTaxNr

            /// <summary>
            /// The field info for FedTaxNr.
            /// </summary>
            public static IFieldInfo FedTaxNr
            {
                get { 
						return _fedTaxNr; 
					}
            }

            #endregion FedTaxNr

            #region TaxIdentNr

            /// <summary>
            /// The field info for TaxIdentNr.
            /// </summary>
            public static IFieldInfo TaxIdentNr
            {
                get { 
						return _taxIdentNr; 
					}
            }

            #endregion TaxIdentNr

            #region Data

            /// <summary>
            /// The field info for Data.
            /// </summary>
            public static IFieldInfo Data
            {
                get { 
						return _data; 
					}
            }

            #endregion Data

            #region ReserveText1

            /// <summary>
            /// The field info for ReserveText1.
            /// </summary>
            public static IFieldInfo ReserveText1
            {
                get { 
						return _reserveText1; 
					}
            }

            #endregion ReserveText1

            #region All

            /// <summary>
            /// All field infos.
            /// </summary>
            public static IEnumerable<IFieldInfo> All
            {
                get { 
						return _all; 
					}
            }

            #endregion All

            #endregion Properties

        }

        #endregion Fields

        #region Parameters

        /// <summary>
        /// Class holds parameters fields.
        /// </summary>
        public sealed class Parameters
        {
            private Parameters()
            {
            }

            #region Fields

            static readonly IParameterInfo _tAXTYPE = new ParameterInfo("TAXTYPE");
            static readonly IParameterInfo _yEAR = new ParameterInfo("YEAR");
            static readonly IParameterInfo _rESERVETEXT1 = new ParameterInfo("RESERVETEXT1");
            static readonly IParameterInfo _gUID = new ParameterInfo("GUID");
            static readonly IParameterInfo _cODE = new ParameterInfo("CODE");

            #endregion

            #region Properties

            #region TAXTYPE

            /// <summary>
            /// The parameter info fot TAXTYPE.
            /// </summary>
            public static IParameterInfo TAXTYPE
            {
                get { 
						return _tAXTYPE; 
					}
            }

            #endregion TAXTYPE

            #region YEAR

            /// <summary>
            /// The parameter info fot YEAR.
            /// </summary>
            public static IParameterInfo YEAR
            {
                get { 
						return _yEAR; 
					}
            }

            #endregion YEAR

            #region RESERVETEXT1

            /// <summary>
            /// The parameter info fot RESERVETEXT1.
            /// </summary>
            public static IParameterInfo RESERVETEXT1
            {
                get { 
						return _rESERVETEXT1; 
					}
            }

            #endregion RESERVETEXT1

            #region GUID

            /// <summary>
            /// The parameter info fot GUID.
            /// </summary>
            public static IParameterInfo GUID
            {
                get { 
						return _gUID; 
					}
            }

            #endregion GUID

            #region CODE

            /// <summary>
            /// The parameter info fot CODE.
            /// </summary>
            public static IParameterInfo CODE
            {
                get { 
						return _cODE; 
					}
            }

            #endregion CODE

            #endregion Properties

        }

        #endregion Parameters

        #region Selects

        /// <summary>
        /// Class holds select queries.
        /// </summary>
        public sealed class Selects
        {
            private Selects()
            {
            }

            #region Fields
            static readonly ISelectInfo _selectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate = new SelectInfo("SelectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate");
            static readonly ISelectInfo _selectTaxDataQueryEntitiesWithTaxTypeSinceYearCode = new SelectInfo("SelectTaxDataQueryEntitiesWithTaxTypeSinceYearCode");
            #endregion Fields

            #region Properties

            #region SelectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate

            /// <summary>
            /// Select info for the SelectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate query.
            /// </summary>
            public static ISelectInfo SelectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate
            {
                get { 
						return _selectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate; 
					}
            }

            #endregion SelectTaxDataQueryEntitiesWithTaxTypeSincePayrollDate

            #region SelectTaxDataQueryEntitiesWithTaxTypeSinceYearCode

            /// <summary>
            /// Select info for the SelectTaxDataQueryEntitiesWithTaxTypeSinceYearCode query.
            /// </summary>
            public static ISelectInfo SelectTaxDataQueryEntitiesWithTaxTypeSinceYearCode
            {
                get { 
						return _selectTaxDataQueryEntitiesWithTaxTypeSinceYearCode; 
					}
            }

            #endregion SelectTaxDataQueryEntitiesWithTaxTypeSinceYearCode

            #endregion Properties

        }

        #endregion Selects

    /// <summary>
    /// Interface defines the entity's data. 
    /// </summary>
    public interface IData : IQueryEntityData
    {
        #region Properties/Indexers/Events

        #region Guid

        string Guid
        {
            get;
        }

        #endregion

        #region TaxType

        string TaxType
        {
            get;
        }

        #endregion

        #region Year

        long? Year
        {
            get;
        }

        #endregion

        #region Code

        long? Code
        {
            get;
        }

        #endregion

        #region FedTaxNr

        string FedTaxNr
        {
            get;
        }

        #endregion

        #region TaxIdentNr

        string TaxIdentNr
        {
            get;
        }

        #endregion

        #region Data

        byte[] Data
        {
            get;
        }

        #endregion

        #region ReserveText1

        string ReserveText1
        {
            get;
        }

        #endregion

        #endregion
    }

        #endregion Nested Types
    }
}
