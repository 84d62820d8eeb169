namespace Lannetra.Components.Elster.DataServer {
    using System.Collections.Generic;
    using Valvavel.Core.Persistence;
    
    
    /// <summary>
    /// Tallatix EntityDesigner
    /// </summary>
    /// <version>3.0</version>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Tallatix EntityDesigner", "3.0")]
    public sealed class StatusQueryEntity : IQueryEntity, IQueryEntityDataHandler {
        
        // Fields
        private IData _data;
        
        private IEntityContext _context;
        
        private StatusQueryEntity() : 
                this(null) {
        }
        
        private StatusQueryEntity(IEntityContext context) {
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
        
		public System.String Status {
            get {
                return _data.Status;
            }
		}
        
        #endregion
        
        #region Static
		public static StatusQueryEntity LoadEntitySelectStatus(System.String gUID) {
			ISqlParameterCollection sqlParameterCollection = new SqlParameterCollection();
            sqlParameterCollection.Add(new SqlParameter(Parameters.GUID, gUID));
			return new QueryEntityAccessor<StatusQueryEntity>().LoadEntity(sqlParameterCollection, Selects.SelectStatus); 
		} 
        
		public static IList<StatusQueryEntity> LoadEntitiesSelectStatus(System.String gUID) {
			ISqlParameterCollection sqlParameterCollection = new SqlParameterCollection();
            sqlParameterCollection.Add(new SqlParameter(Parameters.GUID, gUID));
			return new QueryEntityAccessor<StatusQueryEntity>().LoadEntities(sqlParameterCollection, Selects.SelectStatus); 
		}
		#endregion
        
        #region Data interface
        
        public interface IData : IQueryEntityData {
            
            System.String Status {
                get;
            }
        }
        #endregion
        
        #region Fields (static)
        
        public sealed class Fields {
            
            private Fields() {
            }
			private static IFieldInfo _status = new FieldInfo(typeof(StatusQueryEntity), "Status");
            
			private static IFieldInfo[] _all = new IFieldInfo[] {
                _status};
        
			public static IFieldInfo Status {
				get {
					return _status;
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
			private static IParameterInfo _gUID = new ParameterInfo("GUID");
            
			public static IParameterInfo GUID {
				get {
					return _gUID;
				}
			}
        }
        #endregion
        
        #region Selects (static)
        public sealed class Selects {
            
            private Selects() {
            }
			private static ISelectInfo _selectStatus = new SelectInfo("SelectStatus");
            
			public static ISelectInfo SelectStatus {
				get {
					return _selectStatus;
				}
			}
        }
        #endregion
    }
}
