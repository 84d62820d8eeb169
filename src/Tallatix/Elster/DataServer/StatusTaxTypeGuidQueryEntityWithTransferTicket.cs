/*
 * Describes a read-only query result of three strings: Status, TaxType and Guid. The static
 * Fields, Parameters and Selects classes name the three columns, the TRANSFERTICKET parameter and
 * the SelectStatusTaxTypeGuidWithTransferTicket select. An instance keeps one IData row in _data,
 * set through IQueryEntityDataHandler.Data, and the three properties read from it, so reading them
 * before the row is set throws NullReferenceException.
 */
using System.Collections.Generic;
using Valvavel.Core.Persistence;
using Valvavel.Core.Persistence.Runtime;

namespace Tallatix.Elster.DataServer
{
	/// <summary>
	/// Status, tax type and GUID of the tax case of Elster.sdb with a transfer ticket.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Tallatix EntityDesigner", "3.0")]
	public sealed class StatusTaxTypeGuidQueryEntityWithTransferTicket : IQueryEntity, IQueryEntityDataHandler
	{
		#region Nested types
		#region Nested Class: Fields
		public sealed class Fields
		{
			private Fields()
			{
			}

			private static IFieldInfo _status = new FieldInfo(typeof(StatusTaxTypeGuidQueryEntityWithTransferTicket), "Status");
			private static IFieldInfo _taxType = new FieldInfo(typeof(StatusTaxTypeGuidQueryEntityWithTransferTicket), "TaxType");
			private static IFieldInfo _guid = new FieldInfo(typeof(StatusTaxTypeGuidQueryEntityWithTransferTicket), "Guid");
			/// <summary>
			/// Must stay after the three fields it lists, because static initializers run in
			/// textual order and the array would otherwise hold nulls. The order is Status,
			/// TaxType, Guid, the same as in IData.
			/// </summary>
			private static IFieldInfo[] _all = new[] {_status, _taxType, _guid};

			public static IFieldInfo Status
			{
				get { return Fields._status; }
			}

			public static IFieldInfo TaxType
			{
				get { return Fields._taxType; }
			}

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
			/// TRANSFERTICKET has the same name, in upper case, as the TransferTicket column of
			/// TaxDataEntity.
			/// </summary>
			private static readonly IParameterInfo _tRANSFERTICKET = new ParameterInfo("TRANSFERTICKET");

			public static IParameterInfo TRANSFERTICKET
			{
				get { return _tRANSFERTICKET; }
			}
		}
		#endregion

		#region Nested Class: Selects
		public sealed class Selects
		{
			private Selects()
			{
			}

			private static readonly ISelectInfo _selectStatusTaxTypeGuidWithTransferTicket = new SelectInfo("SelectStatusTaxTypeGuidWithTransferTicket");

			public static ISelectInfo SelectStatusTaxTypeGuidWithTransferTicket
			{
				get { return _selectStatusTaxTypeGuidWithTransferTicket; }
			}
		}
		#endregion

		#region Nested Class: IData
		public interface IData : IQueryEntityData
		{
			string Status { get; }
			string TaxType { get; }
			string Guid { get; }
		}
		#endregion
		#endregion

		#region Constructors
		private StatusTaxTypeGuidQueryEntityWithTransferTicket() : this(null)
		{
		}

		private StatusTaxTypeGuidQueryEntityWithTransferTicket(IEntityContext context)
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
			// The cast rejects any other IQueryEntityData with InvalidCastException; null is
			// stored as it is.
			set { _data = (IData)value; }
		}

		IEntityContext IQueryEntity.Context
		{
			get { return _context; }
		}
		#endregion

		#region Accessors
		/// <summary>
		/// All three accessors return the row's strings unchanged, so a null in the row comes back
		/// as null.
		/// </summary>
		public string Status
		{
			get { return _data.Status; }
		}

		public string TaxType
		{
			get { return _data.TaxType; }
		}

		public string Guid
		{
			get { return _data.Guid; }
		}
		#endregion
	}
}
