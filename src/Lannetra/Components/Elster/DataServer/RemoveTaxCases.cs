namespace Lannetra.Components.Elster.DataServer {
    using Valvavel.Core.Persistence;
    
    
    /// <summary>
    /// Tallatix EntityDesigner
    /// </summary>
    /// <version>3.0</version>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Tallatix EntityDesigner", "3.0")]
    public sealed class RemoveTaxCases : IAction {

        private RemoveTaxCases() {
        }
        #region Static
		public static System.Int32 RemoveTaxCasesCommand(
				System.Int32 year,
				System.String taxType) {
			ISqlParameterCollection sqlParameterCollection = new SqlParameterCollection();
            sqlParameterCollection.Add(new SqlParameter(Parameters.Year, year));
            sqlParameterCollection.Add(new SqlParameter(Parameters.TaxType, taxType));
			return new ActionAccessor<RemoveTaxCases>().Execute(Commands.RemoveTaxCasesCommand, sqlParameterCollection); 
		} 
        #endregion
        
        #region Parameters (static)
        public sealed class Parameters {
            
            private Parameters() {
            }
			private static IParameterInfo _year = new ParameterInfo("year");
            
			private static IParameterInfo _taxType = new ParameterInfo("taxType");
            
			public static IParameterInfo Year {
				get {
					return _year;
				}
			}
        
			public static IParameterInfo TaxType {
				get {
					return _taxType;
				}
			}
        }
        #endregion
        
        #region Commands (static)
        public sealed class Commands {
            
            private Commands() {
            }
			private static ICommandInfo _removeTaxCasesCommand = new CommandInfo("RemoveTaxCasesCommand");
            
			public static ICommandInfo RemoveTaxCasesCommand {
				get {
					return _removeTaxCasesCommand;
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
