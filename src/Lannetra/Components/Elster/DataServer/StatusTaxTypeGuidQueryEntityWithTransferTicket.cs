using System.Collections.Generic;

using Valvavel.Core.Persistence;

namespace Lannetra.Components.Elster.DataServer
{
	/// <summary>
	/// Bei dieser Art von Datenbankabfragen werden immer alle Daten geliefert
	/// (kommen spaltenweise aus verschiedenen Tabellens)
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("Tallatix EntityDesigner", "3.0")]
	public sealed class StatusTaxTypeGuidQueryEntityWithTransferTicket : IQueryEntity, IQueryEntityDataHandler
	{
		#region Fields

		public sealed class Fields
		{
			private Fields()
			{
			}

			public static IFieldInfo Status
			{
				get
				{
					return _status;
				}
			}

			public static IFieldInfo TaxType
			{
				get
				{
					return _taxType;
				}
			}

			public static IFieldInfo Guid
			{
				get
				{
					return _guid;
				}
			}

			public static IEnumerable<IFieldInfo> All
			{
				get
				{
					return _all;
				}
			}

			private static IFieldInfo  _status = new FieldInfo(typeof(StatusTaxTypeGuidQueryEntityWithTransferTicket), "Status" );
			private static IFieldInfo  _taxType = new FieldInfo(typeof(StatusTaxTypeGuidQueryEntityWithTransferTicket), "TaxType" );
			private static IFieldInfo  _guid = new FieldInfo(typeof(StatusTaxTypeGuidQueryEntityWithTransferTicket), "Guid" );
			private static IFieldInfo[] _all = { _status, _taxType, _guid };
		}

		#endregion

		#region Parameter

		public sealed class Parameters
		{
			private Parameters()
			{
			}

			public static IParameterInfo TRANSFERTICKET
			{
				get
				{
					return _tRANSFERTICKET;
				}
			}

			private static IParameterInfo  _tRANSFERTICKET = new ParameterInfo("TRANSFERTICKET");
		}

		#endregion

		#region Selects

		public sealed class Selects
		{
			private Selects()
			{
			}

			public static ISelectInfo SelectStatusTaxTypeGuidWithTransferTicket
			{
				get
				{
					return _selectStatusTaxTypeGuidWithTransferTicket;
				}
			}

			private static ISelectInfo  _selectStatusTaxTypeGuidWithTransferTicket = new SelectInfo("SelectStatusTaxTypeGuidWithTransferTicket");
		}

		public interface IData : IQueryEntityData
		{
			#region Properties




			string Status { get; }



			string TaxType { get; }



			string Guid { get; }

			#endregion
		}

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



		public string Status
		{
			get
			{
				return _data.Status;
			}
		}



		public string TaxType
		{
			get
			{
				return _data.TaxType;
			}
		}



		public string Guid
		{
			get
			{
				return _data.Guid;
			}
		}

		#endregion

		#region Funktionen zum Laden der QueryEntity

		public static StatusTaxTypeGuidQueryEntityWithTransferTicket LoadEntitySelectStatusTaxTypeGuidWithTransferTicket(string tRANSFERTICKET)
		{
			ISqlParameterCollection sqlParameters = new SqlParameterCollection();
			sqlParameters.Add(new SqlParameter(Parameters.TRANSFERTICKET, tRANSFERTICKET));
			return new QueryEntityAccessor<StatusTaxTypeGuidQueryEntityWithTransferTicket>().LoadEntity(sqlParameters, Selects.SelectStatusTaxTypeGuidWithTransferTicket);
		}

		public static IList<StatusTaxTypeGuidQueryEntityWithTransferTicket> LoadEntitiesSelectStatusTaxTypeGuidWithTransferTicket(string tRANSFERTICKET)
		{
			ISqlParameterCollection sqlParameters = new SqlParameterCollection();
			sqlParameters.Add(new SqlParameter(Parameters.TRANSFERTICKET, tRANSFERTICKET));
			return new QueryEntityAccessor<StatusTaxTypeGuidQueryEntityWithTransferTicket>().LoadEntities(sqlParameters, Selects.SelectStatusTaxTypeGuidWithTransferTicket);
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
