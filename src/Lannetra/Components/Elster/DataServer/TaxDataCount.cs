using System;
using System.Collections.Generic;

using Valvavel.Core.Persistence;

namespace Lannetra.Components.Elster.DataServer
{
	/// <summary>
	/// Bei dieser Art von Datenbankabfragen werden immer alle Daten geliefert
	/// (kommen spaltenweise aus verschiedenen Tabellens)
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("Tallatix EntityDesigner", "3.0")]
	public sealed class TaxDataCount : IQueryEntity, IQueryEntityDataHandler
	{
		#region Fields

		public sealed class Fields
		{
			private Fields()
			{
			}

			public static IFieldInfo Anzahl
			{
				get
				{
					return _anzahl;
				}
			}

			public static IEnumerable<IFieldInfo> All
			{
				get
				{
					return _all;
				}
			}

			private static IFieldInfo  _anzahl = new FieldInfo(typeof(TaxDataCount), "Anzahl" );
			private static IFieldInfo[] _all = { _anzahl };
		}

		#endregion

		#region Parameter

		public sealed class Parameters
		{
			private Parameters()
			{
			}

			public static IParameterInfo BeginWithYearAndOlder
			{
				get
				{
					return _beginWithYearAndOlder;
				}
			}

			private static IParameterInfo  _beginWithYearAndOlder = new ParameterInfo("beginWithYearAndOlder");
		}

		#endregion

		#region Selects

		public sealed class Selects
		{
			private Selects()
			{
			}

			public static ISelectInfo TaxDataCount
			{
				get
				{
					return _taxDataCount;
				}
			}

			public static ISelectInfo TaxDataCountOneYearAgo
			{
				get
				{
					return _taxDataCountOneYearAgo;
				}
			}

			public static ISelectInfo LogeTaxDataCountBeginWithYearAndOlder
			{
				get
				{
					return _logeTaxDataCountBeginWithYearAndOlder;
				}
			}

			private static ISelectInfo  _taxDataCount = new SelectInfo("TaxDataCount");
			private static ISelectInfo  _taxDataCountOneYearAgo = new SelectInfo("TaxDataCountOneYearAgo");
			private static ISelectInfo  _logeTaxDataCountBeginWithYearAndOlder = new SelectInfo("LogeTaxDataCountBeginWithYearAndOlder");
		}

		public interface IData : IQueryEntityData
		{
			#region Properties




			int Anzahl { get; }

			#endregion
		}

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

		#region Properties

		IQueryEntityData IQueryEntityDataHandler.Data
		{
			get 
			{
				return _data;
			}
			set
			{
				_data = (IData)value;
			}
		}

		IEntityContext IQueryEntity.Context
		{
			get
			{
				return _context;
			}
		}



		public int Anzahl
		{
			get
			{
				return _data.Anzahl;
			}
		}

		#endregion

		#region Funktionen zum Laden der QueryEntity

		public static TaxDataCount LoadEntityTaxDataCount()
		{
			ISqlParameterCollection sqlParameters = new SqlParameterCollection();
			return new QueryEntityAccessor<TaxDataCount>().LoadEntity(sqlParameters, Selects.TaxDataCount);
		}

		public static IList<TaxDataCount> LoadEntitiesTaxDataCount()
		{
			ISqlParameterCollection sqlParameters = new SqlParameterCollection();
			return new QueryEntityAccessor<TaxDataCount>().LoadEntities(sqlParameters, Selects.TaxDataCount);
		}

		public static TaxDataCount LoadEntityTaxDataCountOneYearAgo()
		{
			ISqlParameterCollection sqlParameters = new SqlParameterCollection();
			return new QueryEntityAccessor<TaxDataCount>().LoadEntity(sqlParameters, Selects.TaxDataCountOneYearAgo);
		}

		public static IList<TaxDataCount> LoadEntitiesTaxDataCountOneYearAgo()
		{
			ISqlParameterCollection sqlParameters = new SqlParameterCollection();
			return new QueryEntityAccessor<TaxDataCount>().LoadEntities(sqlParameters, Selects.TaxDataCountOneYearAgo);
		}

		public static TaxDataCount LoadEntityLogeTaxDataCountBeginWithYearAndOlder(Int32 beginWithYearAndOlder)
		{
			ISqlParameterCollection sqlParameters = new SqlParameterCollection();
			sqlParameters.Add(new SqlParameter(Parameters.BeginWithYearAndOlder, beginWithYearAndOlder));
			return new QueryEntityAccessor<TaxDataCount>().LoadEntity(sqlParameters, Selects.LogeTaxDataCountBeginWithYearAndOlder);
		}

		public static IList<TaxDataCount> LoadEntitiesLogeTaxDataCountBeginWithYearAndOlder(Int32 beginWithYearAndOlder)
		{
			ISqlParameterCollection sqlParameters = new SqlParameterCollection();
			sqlParameters.Add(new SqlParameter(Parameters.BeginWithYearAndOlder, beginWithYearAndOlder));
			return new QueryEntityAccessor<TaxDataCount>().LoadEntities(sqlParameters, Selects.LogeTaxDataCountBeginWithYearAndOlder);
		}

		#endregion

		#region Datafields

		private IData _data;
		private IEntityContext _context;

		#endregion

		#region EntityDesigner generated Code - DON'T EDIT!
	
		#endregion
	}
}
