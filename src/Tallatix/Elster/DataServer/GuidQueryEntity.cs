using System.Collections.Generic;
using Valvavel.Core.Persistence;
using Valvavel.Core.Persistence.Runtime;

namespace Tallatix.Elster.DataServer
{
	/// <summary>
	/// The GUIDs of the tax cases of Elster.sdb that a select finds.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tallatix EntityDesigner", "3.0")]
	public sealed class GuidQueryEntity : IQueryEntity, IQueryEntityDataHandler
	{
		#region Nested types
		#region Nested Class: Fields
		public sealed class Fields
		{
			private Fields()
			{
			}

			private static IFieldInfo _guid = new FieldInfo(typeof(GuidQueryEntity), "Guid");
			private static IFieldInfo[] _all = new[] {_guid};

			public static IFieldInfo Guid
			{
				get { return Fields._guid; }
			}

			public static IEnumerable<IFieldInfo> All
			{
				get { return Fields._all; }
			}
		}
		#endregion

		#region Nested Class: Parameters
		public sealed class Parameters
		{
			private Parameters()
			{
			}

			private static readonly IParameterInfo _sTATUS = new ParameterInfo("STATUS");
			private static readonly IParameterInfo _tAXTYPE = new ParameterInfo("TAXTYPE");
			private static readonly IParameterInfo _fIRMAID = new ParameterInfo("FIRMAID");
			private static readonly IParameterInfo _fIRMA1 = new ParameterInfo("FIRMA1");
			private static readonly IParameterInfo _yEAR = new ParameterInfo("YEAR");
			private static readonly IParameterInfo _cODE = new ParameterInfo("CODE");
			private static readonly IParameterInfo _cODEBEGIN = new ParameterInfo("CODEBEGIN");
			private static readonly IParameterInfo _cODEEND = new ParameterInfo("CODEEND");
			private static readonly IParameterInfo _cODEBEGINDAYS = new ParameterInfo("CODEBEGINDAYS");
			private static readonly IParameterInfo _cODEENDDAYS = new ParameterInfo("CODEENDDAYS");
			private static readonly IParameterInfo _cODEBEGINMONTHS = new ParameterInfo("CODEBEGINMONTHS");
			private static readonly IParameterInfo _cODEENDMONTHS = new ParameterInfo("CODEENDMONTHS");
			private static readonly IParameterInfo _fEDTAXNR = new ParameterInfo("FEDTAXNR");
			private static readonly IParameterInfo _tAXIDENTNR = new ParameterInfo("TAXIDENTNR");
			private static readonly IParameterInfo _cOMPANYGUID = new ParameterInfo("COMPANYGUID");
			private static readonly IParameterInfo _rESERVETEXT1 = new ParameterInfo("RESERVETEXT1");
			private static readonly IParameterInfo _rESERVETEXT2 = new ParameterInfo("RESERVETEXT2");

			public static IParameterInfo STATUS
			{
				get { return _sTATUS; }
			}

			public static IParameterInfo TAXTYPE
			{
				get { return _tAXTYPE; }
			}

			public static IParameterInfo FIRMAID
			{
				get { return _fIRMAID; }
			}

			public static IParameterInfo FIRMA1
			{
				get { return _fIRMA1; }
			}

			public static IParameterInfo YEAR
			{
				get { return _yEAR; }
			}

			public static IParameterInfo CODE
			{
				get { return _cODE; }
			}

			public static IParameterInfo CODEBEGIN
			{
				get { return _cODEBEGIN; }
			}

			public static IParameterInfo CODEEND
			{
				get { return _cODEEND; }
			}

			public static IParameterInfo CODEBEGINDAYS
			{
				get { return _cODEBEGINDAYS; }
			}

			public static IParameterInfo CODEENDDAYS
			{
				get { return _cODEENDDAYS; }
			}

			public static IParameterInfo CODEBEGINMONTHS
			{
				get { return _cODEBEGINMONTHS; }
			}

			public static IParameterInfo CODEENDMONTHS
			{
				get { return _cODEENDMONTHS; }
			}

			public static IParameterInfo FEDTAXNR
			{
				get { return _fEDTAXNR; }
			}

			public static IParameterInfo TAXIDENTNR
			{
				get { return _tAXIDENTNR; }
			}

			public static IParameterInfo COMPANYGUID
			{
				get { return _cOMPANYGUID; }
			}

			public static IParameterInfo RESERVETEXT1
			{
				get { return _rESERVETEXT1; }
			}

			public static IParameterInfo RESERVETEXT2
			{
				get { return _rESERVETEXT2; }
			}
		}
		#endregion

		#region Nested Class: Selects
		public sealed class Selects
		{
			private Selects()
			{
			}

			private static readonly ISelectInfo _selectGuidWithStatus = new SelectInfo("SelectGuidWithStatus");
			private static readonly ISelectInfo _selectGuidWithTaxType = new SelectInfo("SelectGuidWithTaxType");
			private static readonly ISelectInfo _selectGuidWithTaxTypeAndCompany = new SelectInfo("SelectGuidWithTaxTypeAndCompany");
			private static readonly ISelectInfo _selectGuidWithTaxTypeYearCodeFedTaxNr = new SelectInfo("SelectGuidWithTaxTypeYearCodeFedTaxNr");
			private static readonly ISelectInfo _selectGuidWithTaxTypeYearCodeTaxIdentNr = new SelectInfo("SelectGuidWithTaxTypeYearCodeTaxIdentNr");
			private static readonly ISelectInfo _selectGuidWithTaxTypeCompanyYearAndCode = new SelectInfo("SelectGuidWithTaxTypeCompanyYearAndCode");
			private static readonly ISelectInfo _selectGuidWithTaxTypeCompanyGuidYearAndCode = new SelectInfo("SelectGuidWithTaxTypeCompanyGuidYearAndCode");
			private static readonly ISelectInfo _selectGuidWithCompanyGuidTaxTypeYearCode = new SelectInfo("SelectGuidWithCompanyGuidTaxTypeYearCode");
			private static readonly ISelectInfo _selectGuidWithTaxTypeCompanyPayrollDate = new SelectInfo("SelectGuidWithTaxTypeCompanyPayrollDate");
			private static readonly ISelectInfo _selectGuidWithTaxTypeAndFedTaxNrAndNoCmpnyGuid = new SelectInfo("SelectGuidWithTaxTypeAndFedTaxNrAndNoCmpnyGuid");
			private static readonly ISelectInfo _selectGuidWithTaxTypeAndCmpnyNameAndNoCmpnyGuid = new SelectInfo("SelectGuidWithTaxTypeAndCmpnyNameAndNoCmpnyGuid");
			private static readonly ISelectInfo _selectGuidWithTaxTypeAndNoCmpnyGuid = new SelectInfo("SelectGuidWithTaxTypeAndNoCmpnyGuid");
			private static readonly ISelectInfo _selectGuidWithTaxTypeCmpnyNameCmpnyIdAndNoCmpnyGuid = new SelectInfo("SelectGuidWithTaxTypeCmpnyNameCmpnyIdAndNoCmpnyGuid");
			private static readonly ISelectInfo _selectGuidWithStatusAndTaxType = new SelectInfo("SelectGuidWithStatusAndTaxType");
			private static readonly ISelectInfo _selectGuidWithStatusAndTaxTypeAndCompany = new SelectInfo("SelectGuidWithStatusAndTaxTypeAndCompany");
			private static readonly ISelectInfo _selectGuidWithTaxTypeAndCompanyGuid = new SelectInfo("SelectGuidWithTaxTypeAndCompanyGuid");
			private static readonly ISelectInfo _selectGuidWithStatusAndCompanyGuid = new SelectInfo("SelectGuidWithStatusAndCompanyGuid");
			private static readonly ISelectInfo _selectGuidWithWithTaxTypeOrderedByDateDelivered = new SelectInfo("SelectGuidWithWithTaxTypeOrderedByDateDelivered");
			private static readonly ISelectInfo _selectGuidWithWithTaxTypeAndCompanyGuidOrderedByDateDelivered = new SelectInfo("SelectGuidWithWithTaxTypeAndCompanyGuidOrderedByDateDelivered");
			private static readonly ISelectInfo _selectTaxCaseOfGivenCompanyTaxTypeStatusAvailable = new SelectInfo("SelectTaxCaseOfGivenCompanyTaxTypeStatusAvailable");
			private static readonly ISelectInfo _selectGuidWithNoCompanyGuid = new SelectInfo("SelectGuidWithNoCompanyGuid");

			public static ISelectInfo SelectGuidWithStatus
			{
				get { return _selectGuidWithStatus; }
			}

			public static ISelectInfo SelectGuidWithTaxType
			{
				get { return _selectGuidWithTaxType; }
			}

			public static ISelectInfo SelectGuidWithTaxTypeAndCompany
			{
				get { return _selectGuidWithTaxTypeAndCompany; }
			}

			public static ISelectInfo SelectGuidWithTaxTypeYearCodeFedTaxNr
			{
				get { return _selectGuidWithTaxTypeYearCodeFedTaxNr; }
			}

			public static ISelectInfo SelectGuidWithTaxTypeYearCodeTaxIdentNr
			{
				get { return _selectGuidWithTaxTypeYearCodeTaxIdentNr; }
			}

			public static ISelectInfo SelectGuidWithTaxTypeCompanyYearAndCode
			{
				get { return _selectGuidWithTaxTypeCompanyYearAndCode; }
			}

			public static ISelectInfo SelectGuidWithTaxTypeCompanyGuidYearAndCode
			{
				get { return _selectGuidWithTaxTypeCompanyGuidYearAndCode; }
			}

			public static ISelectInfo SelectGuidWithCompanyGuidTaxTypeYearCode
			{
				get { return _selectGuidWithCompanyGuidTaxTypeYearCode; }
			}

			public static ISelectInfo SelectGuidWithTaxTypeCompanyPayrollDate
			{
				get { return _selectGuidWithTaxTypeCompanyPayrollDate; }
			}

			public static ISelectInfo SelectGuidWithTaxTypeAndFedTaxNrAndNoCmpnyGuid
			{
				get { return _selectGuidWithTaxTypeAndFedTaxNrAndNoCmpnyGuid; }
			}

			public static ISelectInfo SelectGuidWithTaxTypeAndCmpnyNameAndNoCmpnyGuid
			{
				get { return _selectGuidWithTaxTypeAndCmpnyNameAndNoCmpnyGuid; }
			}

			public static ISelectInfo SelectGuidWithTaxTypeAndNoCmpnyGuid
			{
				get { return _selectGuidWithTaxTypeAndNoCmpnyGuid; }
			}

			public static ISelectInfo SelectGuidWithTaxTypeCmpnyNameCmpnyIdAndNoCmpnyGuid
			{
				get { return _selectGuidWithTaxTypeCmpnyNameCmpnyIdAndNoCmpnyGuid; }
			}

			public static ISelectInfo SelectGuidWithStatusAndTaxType
			{
				get { return _selectGuidWithStatusAndTaxType; }
			}

			public static ISelectInfo SelectGuidWithStatusAndTaxTypeAndCompany
			{
				get { return _selectGuidWithStatusAndTaxTypeAndCompany; }
			}

			public static ISelectInfo SelectGuidWithTaxTypeAndCompanyGuid
			{
				get { return _selectGuidWithTaxTypeAndCompanyGuid; }
			}

			public static ISelectInfo SelectGuidWithStatusAndCompanyGuid
			{
				get { return _selectGuidWithStatusAndCompanyGuid; }
			}

			public static ISelectInfo SelectGuidWithWithTaxTypeOrderedByDateDelivered
			{
				get { return _selectGuidWithWithTaxTypeOrderedByDateDelivered; }
			}

			public static ISelectInfo SelectGuidWithWithTaxTypeAndCompanyGuidOrderedByDateDelivered
			{
				get { return _selectGuidWithWithTaxTypeAndCompanyGuidOrderedByDateDelivered; }
			}

			public static ISelectInfo SelectTaxCaseOfGivenCompanyTaxTypeStatusAvailable
			{
				get { return _selectTaxCaseOfGivenCompanyTaxTypeStatusAvailable; }
			}

			public static ISelectInfo SelectGuidWithNoCompanyGuid
			{
				get { return _selectGuidWithNoCompanyGuid; }
			}
		}
		#endregion

		#region Nested Class: IData
		public interface IData : IQueryEntityData
		{
			string Guid { get; }
		}
		#endregion
		#endregion

		#region Constructors
		private GuidQueryEntity() : this(null)
		{
		}

		private GuidQueryEntity(IEntityContext context)
		{
			_context = context;
		}
		#endregion

		#region Fields
		private IData _data;
		private IEntityContext _context;
		#endregion

		#region IQueryEntity Members
		IQueryEntityData IQueryEntityDataHandler.Data
		{
			get { return _data; }
			set { _data = (IData)value; }
		}

		IEntityContext IQueryEntity.Context
		{
			get { return _context; }
		}
		#endregion

		#region Accessors
		public string Guid
		{
			get { return _data.Guid; }
		}
		#endregion
	}
}
