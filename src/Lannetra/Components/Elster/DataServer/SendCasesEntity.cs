namespace Lannetra.Components.Elster.DataServer {
    using System.Collections.Generic;
    using Valvavel.Core;
    using Valvavel.Core.Persistence;
    using Valvavel.Core.Persistence.Runtime;
    
    
    /// <summary>
    /// Tallatix EntityDesigner
    /// </summary>
    /// <version>3.0</version>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Tallatix EntityDesigner", "3.0")]
    public sealed class SendCasesEntity : IEntity, IEntityHandleProvider, IEntityDataHandler {
        
        // Fields
        private IData _data;
        
        private IEntityContext _context;
        
        private SendCasesEntity() : 
                this(null) {
        }
        
        private System.Collections.Generic.Dictionary<Valvavel.Core.Persistence.IRelationInfo, Valvavel.Core.Persistence.IRelatedEntityCollection> _relatedEntitiesCache = new System.Collections.Generic.Dictionary<Valvavel.Core.Persistence.IRelationInfo, Valvavel.Core.Persistence.IRelatedEntityCollection>();
        
        private SendCasesEntity(IEntityContext context) {
            _context = context;
        }
        
        #region IDataHandler Members
        
        IEntityData IEntityDataHandler.Data {
            get {
                return _data;
            }
            set {
                _data = ((IData)(value));
            }
        }

        #endregion
        
        #region IEntity Members
        
        IEntityContext IEntity.Context {
            get {
                return _context;
            }
        }

        #endregion
        
        #region Properties
        
        public IEntityHandle Handle {
            get {
                return _data.Handle;
            }
        }
        
        public System.String Guid {
            get {
                return _data.Guid;
            }
            set {
                _data.Guid = value;
            }
        }
        
        public System.Int64 Key {
            get {
                return _data.Key;
            }
            set {
                _data.Key = value;
            }
        }
        
        System.Collections.Generic.Dictionary<Valvavel.Core.Persistence.IRelationInfo, Valvavel.Core.Persistence.IRelatedEntityCollection> Valvavel.Core.Persistence.IEntity.RelatedEntitiesCache {
			get {
				return _relatedEntitiesCache;
			}
        }
        
        private IEntityManager<SendCasesEntity> Manager {
            get {
                return PersistenceKernel.Instance.GetService<IEntityManagerFactory>().GetManager<SendCasesEntity>(_context);
            }
        }

        #endregion
        
        #region Methods
        private void ResetGuid() {
            this.Guid = null;
        }
        
        private void ResetKey() {
            this.Key = 0;
        }
        
        #endregion
        
        #region Data interface
        
        public interface IData : IEntityData, IEntityHandleProvider, IModifiedFlagProvider {
            
            System.String Guid {
                get;
                set;
            }
            
            System.Int64 Key {
                get;
                set;
            }
        }
        #endregion
        
        #region Fields (static)
        
        public sealed class Fields {
            
            private Fields() {
            }
			private static IFieldInfo _guid = new FieldInfo(typeof(SendCasesEntity), "Guid");
            
			private static IFieldInfo _key = new FieldInfo(typeof(SendCasesEntity), "Key");
            
			private static IFieldInfo[] _all = new IFieldInfo[] {
                _guid,
                _key};
        
			public static IFieldInfo Guid {
				get {
					return _guid;
				}
			}
        
			public static IFieldInfo Key {
				get {
					return _key;
				}
			}
        
			public static IEnumerable<IFieldInfo> All {
				get {
					return _all;
				}
			}
        }
        #endregion
        
        #region Relations (static)
        public sealed class Relations {
            
            private Relations() {
            }
			private static IRelationInfo[] _all = new IRelationInfo[0];
            
			public static IEnumerable<IRelationInfo> All {
				get {
					return _all;
				}
			}
        }
        #endregion
    }
}
