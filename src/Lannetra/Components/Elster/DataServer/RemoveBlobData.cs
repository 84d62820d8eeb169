namespace Lannetra.Components.Elster.DataServer {
    using Valvavel.Core.Persistence;
    
    
    /// <summary>
    /// Tallatix EntityDesigner
    /// </summary>
    /// <version>3.0</version>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Tallatix EntityDesigner", "3.0")]
    public sealed class RemoveBlobData : IAction {

        private RemoveBlobData() {
        }
        #region Static
		public static System.Int32 RemoveBlobDataCommand(
				System.String tAXDATAGUID) {
			ISqlParameterCollection sqlParameterCollection = new SqlParameterCollection();
            sqlParameterCollection.Add(new SqlParameter(Parameters.TAXDATAGUID, tAXDATAGUID));
			return new ActionAccessor<RemoveBlobData>().Execute(Commands.RemoveBlobDataCommand, sqlParameterCollection); 
		} 
        #endregion
        
        #region Parameters (static)
        public sealed class Parameters {
            
            private Parameters() {
            }
			private static IParameterInfo _tAXDATAGUID = new ParameterInfo("TAXDATAGUID");
            
			public static IParameterInfo TAXDATAGUID {
				get {
					return _tAXDATAGUID;
				}
			}
        }
        #endregion
        
        #region Commands (static)
        public sealed class Commands {
            
            private Commands() {
            }
			private static ICommandInfo _removeBlobDataCommand = new CommandInfo("RemoveBlobDataCommand");
            
			public static ICommandInfo RemoveBlobDataCommand {
				get {
					return _removeBlobDataCommand;
				}
			}
        }
        #endregion
        
        #region StoredProcedures (static)
        public sealed class StoredProcedures {
            
            private StoredProcedures() {
            }
        }
        #endregion
    }
}
