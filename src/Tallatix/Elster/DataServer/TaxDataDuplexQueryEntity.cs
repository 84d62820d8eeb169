/*
 * Describes a query result with a Guid string per row, read by the SelectDuplex select. The static
 * Parameters class names four inputs, TAXTYPE, YEAR, CODE and FEDTAXNR, whose names match the
 * TaxType, Year, Code and FedTaxNr columns of TaxDataEntity. An instance keeps one IData row in
 * _data, set through IQueryEntityDataHandler.Data, and Guid reads from it.
 */
using System.Collections.Generic;
using Valvavel.Core.Persistence;
using Valvavel.Core.Persistence.Runtime;

namespace Tallatix.Elster.DataServer
{
	/// <summary>
	/// Tax cases of Elster.sdb of the same tax type, year, period and tax number.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tallatix EntityDesigner", "3.0")]
	public sealed class TaxDataDuplexQueryEntity : IQueryEntity, IQueryEntityDataHandler
	{
		#region Nested types
		#region Nested Class: Fields
		public sealed class Fields
		{
			private Fields()
			{
			}

			private static IFieldInfo _guid = new FieldInfo(typeof(TaxDataDuplexQueryEntity), "Guid");
			/// <summary>
			/// Guid is the only column, so All yields a single descriptor.
			/// </summary>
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

			/// <summary>
			/// Four descriptors, each keyed only by its upper-case name string, with no value type
			/// attached.
			/// </summary>
			private static readonly IParameterInfo _tAXTYPE = new ParameterInfo("TAXTYPE");
			private static readonly IParameterInfo _yEAR = new ParameterInfo("YEAR");
			private static readonly IParameterInfo _cODE = new ParameterInfo("CODE");
			private static readonly IParameterInfo _fEDTAXNR = new ParameterInfo("FEDTAXNR");

			public static IParameterInfo TAXTYPE
			{
				get { return _tAXTYPE; }
			}

			public static IParameterInfo YEAR
			{
				get { return _yEAR; }
			}

			public static IParameterInfo CODE
			{
				get { return _cODE; }
			}

			public static IParameterInfo FEDTAXNR
			{
				get { return _fEDTAXNR; }
			}
		}
		#endregion

		#region Nested Class: Selects
		public sealed class Selects
		{
			private Selects()
			{
			}

			private static readonly ISelectInfo _selectDuplex = new SelectInfo("SelectDuplex");

			public static ISelectInfo SelectDuplex
			{
				get { return _selectDuplex; }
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
		/// <summary>
		/// Private constructors: no instance can be made with new outside this class, and the
		/// parameterless one passes a null context.
		/// </summary>
		private TaxDataDuplexQueryEntity() : this(null)
		{
		}

		private TaxDataDuplexQueryEntity(IEntityContext context)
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
			// The cast throws InvalidCastException for any other IQueryEntityData; null is stored
			// and makes Guid throw NullReferenceException.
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
