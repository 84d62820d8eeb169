/*
 * Exposes a read-only, fifteen-column view of tax case rows that five named selects can return.
 * The nested Fields, Parameters and Selects classes hold static descriptors, built once per type,
 * that name the columns, the query parameters and the selects, and IData is the shape of one row.
 * An instance keeps one IData row in _data, handed in through IQueryEntityDataHandler.Data, and
 * every public property reads straight from it, so Data must be set before any property is read.
 * Each static load method builds a fresh parameter collection, adds the arguments its select
 * takes, and passes it with the matching SelectInfo to a new QueryEntityAccessor, returning the
 * list it gives back.
 */
using System.Collections.Generic;
using Valvavel.Core.Persistence;
using Valvavel.Core.Persistence.Runtime;

namespace Tallatix.Elster.DataServer
{
	/// <summary>
	/// The fields of the tax cases of Elster.sdb that the lists show.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tallatix EntityDesigner", "3.0")]
	public sealed class ProminentTaxDataFieldsQueryEntity : IQueryEntity, IQueryEntityDataHandler
	{
		#region Nested types
		#region Nested Class: Fields
		/// <summary>
		/// Static column descriptors. The private constructor keeps the class from being
		/// instantiated, so it is used only through its static members.
		/// </summary>
		public sealed class Fields
		{
			private Fields()
			{
			}

			/// <summary>
			/// Each descriptor is built from the owning entity type and a name string that equals
			/// the name of the matching IData member and accessor property, so a rename has to
			/// change all three to keep the names equal.
			/// </summary>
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
			private static IFieldInfo _reserveText1 = new FieldInfo(typeof(ProminentTaxDataFieldsQueryEntity), "ReserveText1");
			private static IFieldInfo _preview = new FieldInfo(typeof(ProminentTaxDataFieldsQueryEntity), "Preview");
			private static IFieldInfo _reserveFlag1 = new FieldInfo(typeof(ProminentTaxDataFieldsQueryEntity), "ReserveFlag1");
			/// <summary>
			/// Must stay below the fifteen fields it lists, because static field initializers run
			/// in textual order; moved above them, the array would capture fifteen nulls. The
			/// entries follow the declaration order, from _guid to _reserveFlag1.
			/// </summary>
			private static IFieldInfo[] _all = new[] {_guid, _firmaId, _firma1, _dateSupplied, _dateDelivered, _userIdAuthor, _taxType, _year, _code, _fedTaxNr, _taxIdentNr, _status, _reserveText1, _preview, _reserveFlag1};

			public static IFieldInfo Guid
			{
				get { return Fields._guid; }
			}

			public static IFieldInfo FirmaId
			{
				get { return Fields._firmaId; }
			}

			public static IFieldInfo Firma1
			{
				get { return Fields._firma1; }
			}

			public static IFieldInfo DateSupplied
			{
				get { return Fields._dateSupplied; }
			}

			public static IFieldInfo DateDelivered
			{
				get { return Fields._dateDelivered; }
			}

			public static IFieldInfo UserIdAuthor
			{
				get { return Fields._userIdAuthor; }
			}

			public static IFieldInfo TaxType
			{
				get { return Fields._taxType; }
			}

			public static IFieldInfo Year
			{
				get { return Fields._year; }
			}

			public static IFieldInfo Code
			{
				get { return Fields._code; }
			}

			public static IFieldInfo FedTaxNr
			{
				get { return Fields._fedTaxNr; }
			}

			public static IFieldInfo TaxIdentNr
			{
				get { return Fields._taxIdentNr; }
			}

			public static IFieldInfo Status
			{
				get { return Fields._status; }
			}

			public static IFieldInfo ReserveText1
			{
				get { return Fields._reserveText1; }
			}

			public static IFieldInfo Preview
			{
				get { return Fields._preview; }
			}

			public static IFieldInfo ReserveFlag1
			{
				get { return Fields._reserveFlag1; }
			}

			/// <summary>
			/// Returns the shared array itself, typed as IEnumerable, so iteration yields the same
			/// fifteen descriptor instances that the single properties return.
			/// </summary>
			public static IEnumerable<IFieldInfo> All
			{
				get { return Fields._all; }
			}
		}
		#endregion

		#region Nested Class: Parameters
		/// <summary>
		/// Parameter descriptors for the two span selects: the time-span load method fills
		/// STARTTIME and ENDTIME, and the year-span load method fills STARTYEAR and ENDYEAR.
		/// </summary>
		public sealed class Parameters
		{
			private Parameters()
			{
			}

			/// <summary>
			/// Each descriptor carries only its name string and no type; the load methods below
			/// decide the value types, DateTime for the time pair and int for the year pair.
			/// </summary>
			private static readonly IParameterInfo _sTARTTIME = new ParameterInfo("STARTTIME");
			private static readonly IParameterInfo _eNDTIME = new ParameterInfo("ENDTIME");
			private static readonly IParameterInfo _sTARTYEAR = new ParameterInfo("STARTYEAR");
			private static readonly IParameterInfo _eNDYEAR = new ParameterInfo("ENDYEAR");

			public static IParameterInfo STARTTIME
			{
				get { return _sTARTTIME; }
			}

			public static IParameterInfo ENDTIME
			{
				get { return _eNDTIME; }
			}

			public static IParameterInfo STARTYEAR
			{
				get { return _sTARTYEAR; }
			}

			public static IParameterInfo ENDYEAR
			{
				get { return _eNDYEAR; }
			}
		}
		#endregion

		#region Nested Class: Selects
		/// <summary>
		/// Names of the five selects this entity can be loaded with; each one is used by exactly
		/// one load method below with the same name suffix. The query text itself is not part of
		/// this class.
		/// </summary>
		public sealed class Selects
		{
			private Selects()
			{
			}

			private static readonly ISelectInfo _selectProminentTaxDataFields = new SelectInfo("SelectProminentTaxDataFields");
			private static readonly ISelectInfo _selectProminentTaxDataFieldsForOutbox = new SelectInfo("SelectProminentTaxDataFieldsForOutbox");
			private static readonly ISelectInfo _selectProminentTaxDataFieldsForHistory = new SelectInfo("SelectProminentTaxDataFieldsForHistory");
			private static readonly ISelectInfo _selectProminentTaxDataFieldsForHistoryAndTimeSpan = new SelectInfo("SelectProminentTaxDataFieldsForHistoryAndTimeSpan");
			private static readonly ISelectInfo _selectProminentTaxDataFieldsForHistoryAndYearSpan = new SelectInfo("SelectProminentTaxDataFieldsForHistoryAndYearSpan");

			public static ISelectInfo SelectProminentTaxDataFields
			{
				get { return _selectProminentTaxDataFields; }
			}

			public static ISelectInfo SelectProminentTaxDataFieldsForOutbox
			{
				get { return _selectProminentTaxDataFieldsForOutbox; }
			}

			public static ISelectInfo SelectProminentTaxDataFieldsForHistory
			{
				get { return _selectProminentTaxDataFieldsForHistory; }
			}

			public static ISelectInfo SelectProminentTaxDataFieldsForHistoryAndTimeSpan
			{
				get { return _selectProminentTaxDataFieldsForHistoryAndTimeSpan; }
			}

			public static ISelectInfo SelectProminentTaxDataFieldsForHistoryAndYearSpan
			{
				get { return _selectProminentTaxDataFieldsForHistoryAndYearSpan; }
			}
		}
		#endregion

		#region Nested Class: IData
		/// <summary>
		/// One row as the persistence layer hands it over. All members are read-only, and the date,
		/// year, code and flag columns are non-nullable here, while TaxDataEntity declares the same
		/// names as nullable.
		/// </summary>
		public interface IData : IQueryEntityData
		{
			string Guid { get; }
			string FirmaId { get; }
			string Firma1 { get; }
			System.DateTime DateSupplied { get; }
			System.DateTime DateDelivered { get; }
			string UserIdAuthor { get; }
			string TaxType { get; }
			long Year { get; }
			long Code { get; }
			string FedTaxNr { get; }
			string TaxIdentNr { get; }
			string Status { get; }
			string ReserveText1 { get; }
			bool Preview { get; }
			bool ReserveFlag1 { get; }
		}
		#endregion
		#endregion

		#region Constructors
		/// <summary>
		/// Both constructors are private, so no code outside this class can create an instance with
		/// new; the parameterless one chains to the other with a null context.
		/// </summary>
		private ProminentTaxDataFieldsQueryEntity() : this(null)
		{
		}

		private ProminentTaxDataFieldsQueryEntity(IEntityContext context)
		{
			_context = context;
		}
		#endregion

		#region Fields
		/// <summary>
		/// Row values of this instance; null until IQueryEntityDataHandler.Data is set, and every
		/// accessor below dereferences it.
		/// </summary>
		private IData _data;
		private IEntityContext _context;
		#endregion

		#region IQueryEntity Members
		/// <summary>
		/// Explicit interface member, reachable only through an IQueryEntityDataHandler reference.
		/// The setter casts, so an IQueryEntityData that is not this entity's IData throws
		/// InvalidCastException, while null passes the cast and leaves every accessor throwing
		/// NullReferenceException.
		/// </summary>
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
		/// <summary>
		/// Each accessor returns the row's value unchanged, with no caching or conversion; reading
		/// any of them before Data is set throws NullReferenceException.
		/// </summary>
		public string Guid
		{
			get { return _data.Guid; }
		}

		public string FirmaId
		{
			get { return _data.FirmaId; }
		}

		public string Firma1
		{
			get { return _data.Firma1; }
		}

		public System.DateTime DateSupplied
		{
			get { return _data.DateSupplied; }
		}

		public System.DateTime DateDelivered
		{
			get { return _data.DateDelivered; }
		}

		public string UserIdAuthor
		{
			get { return _data.UserIdAuthor; }
		}

		public string TaxType
		{
			get { return _data.TaxType; }
		}

		public long Year
		{
			get { return _data.Year; }
		}

		public long Code
		{
			get { return _data.Code; }
		}

		public string FedTaxNr
		{
			get { return _data.FedTaxNr; }
		}

		public string TaxIdentNr
		{
			get { return _data.TaxIdentNr; }
		}

		public string Status
		{
			get { return _data.Status; }
		}

		public string ReserveText1
		{
			get { return _data.ReserveText1; }
		}

		public bool Preview
		{
			get { return _data.Preview; }
		}

		public bool ReserveFlag1
		{
			get { return _data.ReserveFlag1; }
		}
		#endregion

		#region Query
		/// <summary>
		/// A new SqlParameterCollection and a new accessor are built on every call, so nothing is
		/// kept between calls; selects without parameters still receive an empty collection rather
		/// than null.
		/// </summary>
		public static IList<ProminentTaxDataFieldsQueryEntity> LoadEntitiesSelectProminentTaxDataFields()
		{
			ISqlParameterCollection parameters = new SqlParameterCollection();
			return new QueryEntityAccessor<ProminentTaxDataFieldsQueryEntity>().LoadEntities(parameters, Selects.SelectProminentTaxDataFields);
		}

		public static IList<ProminentTaxDataFieldsQueryEntity> LoadEntitiesSelectProminentTaxDataFieldsForOutbox()
		{
			ISqlParameterCollection parameters = new SqlParameterCollection();
			return new QueryEntityAccessor<ProminentTaxDataFieldsQueryEntity>().LoadEntities(parameters, Selects.SelectProminentTaxDataFieldsForOutbox);
		}

		public static IList<ProminentTaxDataFieldsQueryEntity> LoadEntitiesSelectProminentTaxDataFieldsForHistory()
		{
			ISqlParameterCollection parameters = new SqlParameterCollection();
			return new QueryEntityAccessor<ProminentTaxDataFieldsQueryEntity>().LoadEntities(parameters, Selects.SelectProminentTaxDataFieldsForHistory);
		}

		/// <summary>
		/// Both DateTime arguments are added unchecked and in this order, STARTTIME then ENDTIME;
		/// an endTime earlier than startTime is passed on as given.
		/// </summary>
		public static IList<ProminentTaxDataFieldsQueryEntity> LoadEntitiesSelectProminentTaxDataFieldsForHistoryAndTimeSpan(System.DateTime startTime, System.DateTime endTime)
		{
			ISqlParameterCollection parameters = new SqlParameterCollection();
			parameters.Add(new SqlParameter(Parameters.STARTTIME, startTime));
			parameters.Add(new SqlParameter(Parameters.ENDTIME, endTime));
			return new QueryEntityAccessor<ProminentTaxDataFieldsQueryEntity>().LoadEntities(parameters, Selects.SelectProminentTaxDataFieldsForHistoryAndTimeSpan);
		}

		/// <summary>
		/// The two int arguments are added unchecked, STARTYEAR then ENDYEAR, although the Year
		/// column is long in IData; a start greater than the end is sent as given.
		/// </summary>
		public static IList<ProminentTaxDataFieldsQueryEntity> LoadEntitiesSelectProminentTaxDataFieldsForHistoryAndYearSpan(int startYear, int endYear)
		{
			ISqlParameterCollection parameters = new SqlParameterCollection();
			parameters.Add(new SqlParameter(Parameters.STARTYEAR, startYear));
			parameters.Add(new SqlParameter(Parameters.ENDYEAR, endYear));
			return new QueryEntityAccessor<ProminentTaxDataFieldsQueryEntity>().LoadEntities(parameters, Selects.SelectProminentTaxDataFieldsForHistoryAndYearSpan);
		}
		#endregion
	}
}
