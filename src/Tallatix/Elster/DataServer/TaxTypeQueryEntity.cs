namespace Tallatix.Elster.DataServer
{
    using Valvavel.Core.Persistence;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;

    /// <summary>
    /// Query Entity TaxType
    /// </summary>
    [GeneratedCode("Tallatix EntityDesigner", "3.0")]
    public sealed class TaxTypeQueryEntity : IQueryEntity, IQueryEntityDataHandler
    {
        #region Constructors/Destructors

        #region TaxTypeQueryEntity

        /// <summary>
        /// Initializes a new instance of the <see cref="TaxTypeQueryEntity"/> class.
        /// </summary>
        private TaxTypeQueryEntity() : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TaxTypeQueryEntity"/> class.
        /// </summary>
        /// <param name="context">The entity's context.</param>
        private TaxTypeQueryEntity(IEntityContext context)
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

        #region TaxType

        public string TaxType
        {
            get { return _data.TaxType; }
        }

        #endregion

        #endregion

        #endregion

        #region Methods

        #region Static Methods

        #region Query

        #region SelectTaxType

        /// <summary>
        /// Load SelectTaxType query entity.
        /// </summary>
        public static TaxTypeQueryEntity LoadEntitySelectTaxType(string gUID)
        {
            ISqlParameterCollection parameters = new SqlParameterCollection();
            parameters.Add(new SqlParameter(TaxTypeQueryEntity.Parameters.GUID, gUID));

            return new QueryEntityAccessor<TaxTypeQueryEntity>().LoadEntity(parameters, Selects.SelectTaxType);
        }

        /// <summary>
        /// Load multiple SelectTaxType query entities.
        /// </summary>
        public static IList<TaxTypeQueryEntity> LoadEntitiesSelectTaxType(string gUID)
        {
            ISqlParameterCollection parameters = new SqlParameterCollection();
            parameters.Add(new SqlParameter(TaxTypeQueryEntity.Parameters.GUID, gUID));

            return new QueryEntityAccessor<TaxTypeQueryEntity>().LoadEntities(parameters, Selects.SelectTaxType);
        }

        #endregion SelectTaxType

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

            static IFieldInfo _taxType = new FieldInfo(typeof(TaxTypeQueryEntity),"TaxType");
            static IFieldInfo[] _all =
                new IFieldInfo[]
                    {
                        _taxType
                    };

            #endregion All

            #region Properties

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

            static readonly IParameterInfo _gUID = new ParameterInfo("GUID");

            #endregion

            #region Properties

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
            static readonly ISelectInfo _selectTaxType = new SelectInfo("SelectTaxType");
            #endregion Fields

            #region Properties

            #region SelectTaxType

            /// <summary>
            /// Select info for the SelectTaxType query.
            /// </summary>
            public static ISelectInfo SelectTaxType
            {
                get { 
						return _selectTaxType; 
					}
            }

            #endregion SelectTaxType

            #endregion Properties

        }

        #endregion Selects

    /// <summary>
    /// Interface defines the entity's data. 
    /// </summary>
    public interface IData : IQueryEntityData
    {
        #region Properties/Indexers/Events

        #region TaxType

        string TaxType
        {
            get;
        }

        #endregion

        #endregion
    }

        #endregion Nested Types
    }
}
