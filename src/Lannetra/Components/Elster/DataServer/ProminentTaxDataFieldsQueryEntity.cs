namespace Lannetra.Components.Elster.DataServer {
    using System.Collections.Generic;
    using Valvavel.Core.Persistence;
    
    
    /// <summary>
    /// Tallatix EntityDesigner
    /// </summary>
    /// <version>3.0</version>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Tallatix EntityDesigner", "3.0")]
    public sealed class ProminentTaxDataFieldsQueryEntity : IQueryEntity, IQueryEntityDataHandler {
        
        // Fields
        private IData _data;
        
        private IEntityContext _context;
        
        private ProminentTaxDataFieldsQueryEntity() : 
                this(null) {
        }
        
        private ProminentTaxDataFieldsQueryEntity(IEntityContext context) {
            _context = context;
        }

        #region IDataHandler Members
        
        IQueryEntityData IQueryEntityDataHandler.Data {
            get {
                return _data;
            }
            set {
                _data = ((IData)(value));
            }
        }

        #endregion
        
        #region IQueryEntity Members
        
        IEntityContext IQueryEntity.Context {
            get {
                return _context;
            }
        }

        #endregion
        
        #region Properties
        
		public System.String Guid {
            get {
                return _data.Guid;
            }
		}
        
		public System.String FirmaId {
            get {
                return _data.FirmaId;
            }
		}
        
		public System.String Firma1 {
            get {
                return _data.Firma1;
            }
		}
        
		public System.DateTime DateSupplied {
            get {
                return _data.DateSupplied;
            }
		}
        
		public System.DateTime DateDelivered {
            get {
                return _data.DateDelivered;
            }
		}
        
		public System.String UserIdAuthor {
            get {
                return _data.UserIdAuthor;
            }
		}
        
		public System.String TaxType {
            get {
                return _data.TaxType;
            }
		}
        
		public System.Int64 Year {
            get {
                return _data.Year;
            }
		}
        
		public System.Int64 Code {
            get {
                return _data.Code;
            }
		}
        
		public System.String FedTaxNr {
            get {
                return _data.FedTaxNr;
            }
		}
        
		public System.String TaxIdentNr {
            get {
                return _data.TaxIdentNr;
            }
		}
        
		public System.String Status {
            get {
                return _data.Status;
            }
		}
        
		public System.String CompanyGuid {
            get {
                return _data.CompanyGuid;
            }
		}
        
		public System.Boolean Preview {
            get {
                return _data.Preview;
            }
		}
        
		public System.Boolean HideTaxCase {
            get {
                return _data.HideTaxCase;
            }
		}
        
        #endregion
        
        #region Static
		public static ProminentTaxDataFieldsQueryEntity LoadEntitySelectProminentTaxDataFields() {
			ISqlParameterCollection sqlParameterCollection = new SqlParameterCollection();
			return new QueryEntityAccessor<ProminentTaxDataFieldsQueryEntity>().LoadEntity(sqlParameterCollection, Selects.SelectProminentTaxDataFields); 
		} 
        
		public static IList<ProminentTaxDataFieldsQueryEntity> LoadEntitiesSelectProminentTaxDataFields() {
			ISqlParameterCollection sqlParameterCollection = new SqlParameterCollection();
			return new QueryEntityAccessor<ProminentTaxDataFieldsQueryEntity>().LoadEntities(sqlParameterCollection, Selects.SelectProminentTaxDataFields); 
		}

		public static ProminentTaxDataFieldsQueryEntity LoadEntitySelectProminentTaxDataFieldsForOutbox() {
			ISqlParameterCollection sqlParameterCollection = new SqlParameterCollection();
			return new QueryEntityAccessor<ProminentTaxDataFieldsQueryEntity>().LoadEntity(sqlParameterCollection, Selects.SelectProminentTaxDataFieldsForOutbox); 
		} 
        
		public static IList<ProminentTaxDataFieldsQueryEntity> LoadEntitiesSelectProminentTaxDataFieldsForOutbox() {
			ISqlParameterCollection sqlParameterCollection = new SqlParameterCollection();
			return new QueryEntityAccessor<ProminentTaxDataFieldsQueryEntity>().LoadEntities(sqlParameterCollection, Selects.SelectProminentTaxDataFieldsForOutbox); 
		}

		public static ProminentTaxDataFieldsQueryEntity LoadEntitySelectProminentTaxDataFieldsForHistory() {
			ISqlParameterCollection sqlParameterCollection = new SqlParameterCollection();
			return new QueryEntityAccessor<ProminentTaxDataFieldsQueryEntity>().LoadEntity(sqlParameterCollection, Selects.SelectProminentTaxDataFieldsForHistory); 
		} 
        
		public static IList<ProminentTaxDataFieldsQueryEntity> LoadEntitiesSelectProminentTaxDataFieldsForHistory() {
			ISqlParameterCollection sqlParameterCollection = new SqlParameterCollection();
			return new QueryEntityAccessor<ProminentTaxDataFieldsQueryEntity>().LoadEntities(sqlParameterCollection, Selects.SelectProminentTaxDataFieldsForHistory); 
		}

		public static ProminentTaxDataFieldsQueryEntity LoadEntitySelectProminentTaxDataFieldsForHistoryAndTimeSpan(System.DateTime sTARTTIME, System.DateTime eNDTIME) {
			ISqlParameterCollection sqlParameterCollection = new SqlParameterCollection();
            sqlParameterCollection.Add(new SqlParameter(Parameters.STARTTIME, sTARTTIME));
            sqlParameterCollection.Add(new SqlParameter(Parameters.ENDTIME, eNDTIME));
			return new QueryEntityAccessor<ProminentTaxDataFieldsQueryEntity>().LoadEntity(sqlParameterCollection, Selects.SelectProminentTaxDataFieldsForHistoryAndTimeSpan); 
		} 
        
		public static IList<ProminentTaxDataFieldsQueryEntity> LoadEntitiesSelectProminentTaxDataFieldsForHistoryAndTimeSpan(System.DateTime sTARTTIME, System.DateTime eNDTIME) {
			ISqlParameterCollection sqlParameterCollection = new SqlParameterCollection();
            sqlParameterCollection.Add(new SqlParameter(Parameters.STARTTIME, sTARTTIME));
            sqlParameterCollection.Add(new SqlParameter(Parameters.ENDTIME, eNDTIME));
			return new QueryEntityAccessor<ProminentTaxDataFieldsQueryEntity>().LoadEntities(sqlParameterCollection, Selects.SelectProminentTaxDataFieldsForHistoryAndTimeSpan); 
		}

		public static ProminentTaxDataFieldsQueryEntity LoadEntitySelectProminentTaxDataFieldsForHistoryAndYearSpan(System.Int32 sTARTYEAR, System.Int32 eNDYEAR) {
			ISqlParameterCollection sqlParameterCollection = new SqlParameterCollection();
            sqlParameterCollection.Add(new SqlParameter(Parameters.STARTYEAR, sTARTYEAR));
            sqlParameterCollection.Add(new SqlParameter(Parameters.ENDYEAR, eNDYEAR));
			return new QueryEntityAccessor<ProminentTaxDataFieldsQueryEntity>().LoadEntity(sqlParameterCollection, Selects.SelectProminentTaxDataFieldsForHistoryAndYearSpan); 
		} 
        
		public static IList<ProminentTaxDataFieldsQueryEntity> LoadEntitiesSelectProminentTaxDataFieldsForHistoryAndYearSpan(System.Int32 sTARTYEAR, System.Int32 eNDYEAR) {
			ISqlParameterCollection sqlParameterCollection = new SqlParameterCollection();
            sqlParameterCollection.Add(new SqlParameter(Parameters.STARTYEAR, sTARTYEAR));
            sqlParameterCollection.Add(new SqlParameter(Parameters.ENDYEAR, eNDYEAR));
			return new QueryEntityAccessor<ProminentTaxDataFieldsQueryEntity>().LoadEntities(sqlParameterCollection, Selects.SelectProminentTaxDataFieldsForHistoryAndYearSpan); 
		}
		#endregion
        
        #region Data interface
        
        public interface IData : IQueryEntityData {
            
            System.String Guid {
                get;
            }
            
            System.String FirmaId {
                get;
            }
            
            System.String Firma1 {
                get;
            }
            
            System.DateTime DateSupplied {
                get;
            }
            
            System.DateTime DateDelivered {
                get;
            }
            
            System.String UserIdAuthor {
                get;
            }
            
            System.String TaxType {
                get;
            }
            
            System.Int64 Year {
                get;
            }
            
            System.Int64 Code {
                get;
            }
            
            System.String FedTaxNr {
                get;
            }
            
            System.String TaxIdentNr {
                get;
            }
            
            System.String Status {
                get;
            }
            
            System.String CompanyGuid {
                get;
            }
            
            System.Boolean Preview {
                get;
            }
            
            System.Boolean HideTaxCase {
                get;
            }
        }
        #endregion
        
        #region Fields (static)
        
        public sealed class Fields {
            
            private Fields() {
            }
			private static IFieldInfo _guid = new FieldInfo(typeof(ProminentTaxDataFieldsQueryEntity), "Guid");
            
			private static IFieldInfo _firmaId = new FieldInfo(typeof(ProminentTaxDataFieldsQueryEntity), "FirmaId");
            
			private static IFieldInfo _firma1 = new FieldInfo(typeof(ProminentTaxDataFieldsQueryEntity), "Firma1");
            
			private static IFieldInfo _dateSupplied = new FieldInfo(typeof(ProminentTaxDataFieldsQueryEntity), "DateSupplied");
            
			private static IFieldInfo _dateDelivered = new FieldInfo(typeof(ProminentTaxDataFieldsQueryEntity), "DateDelivered");
            
			private static IFieldInfo _userIdAuthor = new FieldInfo(typeof(ProminentTaxDataFieldsQueryEntity), "UserIdAuthor");
            
			private static IFieldInfo _taxType = new FieldInfo(typeof(ProminentTaxDataFieldsQueryEntity), "TaxType");
            
			private static IFieldInfo _year = new FieldInfo(typeof(ProminentTaxDataFieldsQueryEntity), "Year");
            
			private static IFieldInfo _code = new FieldInfo(typeof(ProminentTaxDataFieldsQueryEntity), "Code");
            
			private static IFieldInfo _fedTaxNr = new FieldInfo(typeof(ProminentTaxDataFieldsQueryEntity), "FedTaxNr");
            
			private static IFieldInfo _taxIdentNr = new FieldInfo(typeof(ProminentTaxDataFieldsQueryEntity), "TaxIdentNr");
            
			private static IFieldInfo _status = new FieldInfo(typeof(ProminentTaxDataFieldsQueryEntity), "Status");
            
			private static IFieldInfo _companyGuid = new FieldInfo(typeof(ProminentTaxDataFieldsQueryEntity), "CompanyGuid");
            
			private static IFieldInfo _preview = new FieldInfo(typeof(ProminentTaxDataFieldsQueryEntity), "Preview");
            
			private static IFieldInfo _hideTaxCase = new FieldInfo(typeof(ProminentTaxDataFieldsQueryEntity), "HideTaxCase");
            
			private static IFieldInfo[] _all = new IFieldInfo[] {
                _guid,
                _firmaId,
                _firma1,
                _dateSupplied,
                _dateDelivered,
                _userIdAuthor,
                _taxType,
                _year,
                _code,
                _fedTaxNr,
                _taxIdentNr,
                _status,
                _companyGuid,
                _preview,
                _hideTaxCase};
        
			public static IFieldInfo Guid {
				get {
					return _guid;
				}
			}
        
			public static IFieldInfo FirmaId {
				get {
					return _firmaId;
				}
			}
        
			public static IFieldInfo Firma1 {
				get {
					return _firma1;
				}
			}
        
			public static IFieldInfo DateSupplied {
				get {
					return _dateSupplied;
				}
			}
        
			public static IFieldInfo DateDelivered {
				get {
					return _dateDelivered;
				}
			}
        
			public static IFieldInfo UserIdAuthor {
				get {
					return _userIdAuthor;
				}
			}
        
			public static IFieldInfo TaxType {
				get {
					return _taxType;
				}
			}
        
			public static IFieldInfo Year {
				get {
					return _year;
				}
			}
        
			public static IFieldInfo Code {
				get {
					return _code;
				}
			}
        
			public static IFieldInfo FedTaxNr {
				get {
					return _fedTaxNr;
				}
			}
        
			public static IFieldInfo TaxIdentNr {
				get {
					return _taxIdentNr;
				}
			}
        
			public static IFieldInfo Status {
				get {
					return _status;
				}
			}
        
			public static IFieldInfo CompanyGuid {
				get {
					return _companyGuid;
				}
			}
        
			public static IFieldInfo Preview {
				get {
					return _preview;
				}
			}
        
			public static IFieldInfo HideTaxCase {
				get {
					return _hideTaxCase;
				}
			}
        
			public static IEnumerable<IFieldInfo> All {
				get {
					return _all;
				}
			}
        }
        #endregion
        
        #region Parameters (static)
        public sealed class Parameters {
            
            private Parameters() {
            }
			private static IParameterInfo _sTARTTIME = new ParameterInfo("STARTTIME");
            
			private static IParameterInfo _eNDTIME = new ParameterInfo("ENDTIME");
            
			private static IParameterInfo _sTARTYEAR = new ParameterInfo("STARTYEAR");
            
			private static IParameterInfo _eNDYEAR = new ParameterInfo("ENDYEAR");
            
			public static IParameterInfo STARTTIME {
				get {
					return _sTARTTIME;
				}
			}
        
			public static IParameterInfo ENDTIME {
				get {
					return _eNDTIME;
				}
			}
        
			public static IParameterInfo STARTYEAR {
				get {
					return _sTARTYEAR;
				}
			}
        
			public static IParameterInfo ENDYEAR {
				get {
					return _eNDYEAR;
				}
			}
        }
        #endregion
        
        #region Selects (static)
        public sealed class Selects {
            
            private Selects() {
            }
			private static ISelectInfo _selectProminentTaxDataFields = new SelectInfo("SelectProminentTaxDataFields");
            
			private static ISelectInfo _selectProminentTaxDataFieldsForOutbox = new SelectInfo("SelectProminentTaxDataFieldsForOutbox");
            
			private static ISelectInfo _selectProminentTaxDataFieldsForHistory = new SelectInfo("SelectProminentTaxDataFieldsForHistory");
            
			private static ISelectInfo _selectProminentTaxDataFieldsForHistoryAndTimeSpan = new SelectInfo("SelectProminentTaxDataFieldsForHistoryAndTimeSpan");
            
			private static ISelectInfo _selectProminentTaxDataFieldsForHistoryAndYearSpan = new SelectInfo("SelectProminentTaxDataFieldsForHistoryAndYearSpan");
            
			public static ISelectInfo SelectProminentTaxDataFields {
				get {
					return _selectProminentTaxDataFields;
				}
			}
        
			public static ISelectInfo SelectProminentTaxDataFieldsForOutbox {
				get {
					return _selectProminentTaxDataFieldsForOutbox;
				}
			}
        
			public static ISelectInfo SelectProminentTaxDataFieldsForHistory {
				get {
					return _selectProminentTaxDataFieldsForHistory;
				}
			}
        
			public static ISelectInfo SelectProminentTaxDataFieldsForHistoryAndTimeSpan {
				get {
					return _selectProminentTaxDataFieldsForHistoryAndTimeSpan;
				}
			}
        
			public static ISelectInfo SelectProminentTaxDataFieldsForHistoryAndYearSpan {
				get {
					return _selectProminentTaxDataFieldsForHistoryAndYearSpan;
				}
			}
        }
        #endregion
    }
}
