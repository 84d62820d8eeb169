/*
 * Wraps a single-value query result, the int Anzahl, which three named selects can return. Fields,
 * Parameters and Selects hold static descriptors for that column, the one beginWithYearAndOlder
 * parameter and the three selects. Each static load method builds a fresh parameter collection,
 * adds its argument if it takes one, and asks a new QueryEntityAccessor for one entity through
 * LoadEntity rather than a list. The returned object's Anzahl then reads the row held in _data.
 */
using System.Collections.Generic;
using Valvavel.Core.Persistence;
using Valvavel.Core.Persistence.Runtime;

namespace Tallatix.Elster.DataServer
{
	/// <summary>
	/// Counts of the tax cases of Elster.sdb.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tallatix EntityDesigner", "3.0")]
	public sealed class TaxDataCount : IQueryEntity, IQueryEntityDataHandler
	{
		#region Nested types
		#region Nested Class: Fields
		public sealed class Fields
		{
			private Fields()
			{
			}

			private static IFieldInfo _anzahl = new FieldInfo(typeof(TaxDataCount), "Anzahl");
			private static IFieldInfo[] _all = new[] {_anzahl};

			public static IFieldInfo Anzahl
			{
				get { return Fields._anzahl; }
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

			/// <summary>
			/// This name starts with a lower-case letter, unlike the upper-case parameter names of
			/// the other entities; the string is used exactly as given.
			/// </summary>
			private static readonly IParameterInfo _beginWithYearAndOlder = new ParameterInfo("beginWithYearAndOlder");

			public static IParameterInfo beginWithYearAndOlder
			{
				get { return _beginWithYearAndOlder; }
			}
		}
		#endregion

		#region Nested Class: Selects
		public sealed class Selects
		{
			private Selects()
			{
			}

			/// <summary>
			/// Three selects, each used by one load method below; only
			/// LogeTaxDataCountBeginWithYearAndOlder takes a parameter.
			/// </summary>
			private static readonly ISelectInfo _taxDataCount = new SelectInfo("TaxDataCount");
			private static readonly ISelectInfo _taxDataCountOneYearAgo = new SelectInfo("TaxDataCountOneYearAgo");
			private static readonly ISelectInfo _logeTaxDataCountBeginWithYearAndOlder = new SelectInfo("LogeTaxDataCountBeginWithYearAndOlder");

			public static ISelectInfo TaxDataCount
			{
				get { return _taxDataCount; }
			}

			public static ISelectInfo TaxDataCountOneYearAgo
			{
				get { return _taxDataCountOneYearAgo; }
			}

			public static ISelectInfo LogeTaxDataCountBeginWithYearAndOlder
			{
				get { return _logeTaxDataCountBeginWithYearAndOlder; }
			}
		}
		#endregion

		#region Nested Class: IData
		public interface IData : IQueryEntityData
		{
			int Anzahl { get; }
		}
		#endregion
		#endregion

		#region Constructors
		private TaxDataCount() : this(null)
		{
		}

		private TaxDataCount(IEntityContext context)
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
			// A non-IData value throws InvalidCastException; until a row is set, Anzahl throws
			// NullReferenceException.
			set { _data = (IData)value; }
		}

		IEntityContext IQueryEntity.Context
		{
			get { return _context; }
		}
		#endregion

		#region Accessors
		public int Anzahl
		{
			get { return _data.Anzahl; }
		}
		#endregion

		#region Query
		/// <summary>
		/// The single result of LoadEntity is returned as it is, with no further handling in this
		/// method.
		/// </summary>
		public static TaxDataCount LoadEntityTaxDataCount()
		{
			ISqlParameterCollection parameters = new SqlParameterCollection();
			return new QueryEntityAccessor<TaxDataCount>().LoadEntity(parameters, Selects.TaxDataCount);
		}

		public static TaxDataCount LoadEntityTaxDataCountOneYearAgo()
		{
			ISqlParameterCollection parameters = new SqlParameterCollection();
			return new QueryEntityAccessor<TaxDataCount>().LoadEntity(parameters, Selects.TaxDataCountOneYearAgo);
		}

		/// <summary>
		/// Example: an argument of 5 adds one int parameter with the value 5 under the
		/// beginWithYearAndOlder name before the select runs; the value is not checked here.
		/// </summary>
		public static TaxDataCount LoadEntityLogeTaxDataCountBeginWithYearAndOlder(int beginWithYearAndOlder)
		{
			ISqlParameterCollection parameters = new SqlParameterCollection();
			parameters.Add(new SqlParameter(Parameters.beginWithYearAndOlder, beginWithYearAndOlder));
			return new QueryEntityAccessor<TaxDataCount>().LoadEntity(parameters, Selects.LogeTaxDataCountBeginWithYearAndOlder);
		}
		#endregion
	}
}
