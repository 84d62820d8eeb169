/*
 * Describes a read-only, one-column query result that holds a status string. The static Fields,
 * Parameters and Selects classes name the Status column, the GUID parameter and the SelectStatus
 * select. An instance keeps one IData row in _data, set through IQueryEntityDataHandler.Data, and
 * the Status property reads from it, so the row must be set before Status is read.
 */
using System.Collections.Generic;
using Valvavel.Core.Persistence;
using Valvavel.Core.Persistence.Runtime;

namespace Tallatix.Elster.DataServer
{
	/// <summary>
	/// The status of a tax case of Elster.sdb.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tallatix EntityDesigner", "3.0")]
	public sealed class StatusQueryEntity : IQueryEntity, IQueryEntityDataHandler
	{
		#region Nested types
		#region Nested Class: Fields
		public sealed class Fields
		{
			private Fields()
			{
			}

			private static IFieldInfo _status = new FieldInfo(typeof(StatusQueryEntity), "Status");
			private static IFieldInfo[] _all = new[] {_status};

			public static IFieldInfo Status
			{
				get { return Fields._status; }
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
			/// GUID is the only parameter descriptor declared here, and it is keyed by its name
			/// string alone.
			/// </summary>
			private static readonly IParameterInfo _gUID = new ParameterInfo("GUID");

			public static IParameterInfo GUID
			{
				get { return _gUID; }
			}
		}
		#endregion

		#region Nested Class: Selects
		public sealed class Selects
		{
			private Selects()
			{
			}

			private static readonly ISelectInfo _selectStatus = new SelectInfo("SelectStatus");

			public static ISelectInfo SelectStatus
			{
				get { return _selectStatus; }
			}
		}
		#endregion

		#region Nested Class: IData
		public interface IData : IQueryEntityData
		{
			string Status { get; }
		}
		#endregion
		#endregion

		#region Constructors
		/// <summary>
		/// Private constructors keep the creation of instances inside this class; the parameterless
		/// one passes a null context.
		/// </summary>
		private StatusQueryEntity() : this(null)
		{
		}

		private StatusQueryEntity(IEntityContext context)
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
			// A value that is not this entity's IData throws InvalidCastException here; null is
			// accepted and makes Status throw NullReferenceException.
			set { _data = (IData)value; }
		}

		IEntityContext IQueryEntity.Context
		{
			get { return _context; }
		}
		#endregion

		#region Accessors
		public string Status
		{
			get { return _data.Status; }
		}
		#endregion
	}
}
