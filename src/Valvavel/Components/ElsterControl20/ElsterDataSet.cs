/*
 * A hand-built typed DataSet with one table, ElsterDaten, keyed by Guid, whose rows are
 * ElsterDatenRow so callers use typed properties instead of column names. The table overrides
 * GetRowType and NewRowFromBuilder so that NewRow, and through it NewElsterDatenRow, creates the
 * typed row. It overrides CreateInstance so that Clone and Copy give an ElsterDatenDataTable
 * again, and its rows enumerate directly as ElsterDatenRow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Valvavel.Components.ElsterControl20
{
	/// <summary>
	/// The view model of the outbox and history lists: table ElsterDaten, one row per tax case.
	/// </summary>
	public class ElsterDataSet : DataSet
	{
		public ElsterDataSet()
		{
			DataSetName = "ElsterDataSet";
			ElsterDaten = new ElsterDatenDataTable();
			Tables.Add(ElsterDaten);
		}

		public ElsterDatenDataTable ElsterDaten { get; }

		public class ElsterDatenDataTable : DataTable, IEnumerable<ElsterDatenRow>
		{
			public ElsterDatenDataTable() : base("ElsterDaten")
			{
				Columns.Add("Guid", typeof(Guid));
				Columns.Add("TaxType", typeof(string));
				Columns.Add("TaxTypeText", typeof(string));
				Columns.Add("StatusID", typeof(int));
				Columns.Add("DeliverDate", typeof(DateTime));
				Columns.Add("CompanyId", typeof(string));
				Columns.Add("Company", typeof(string));
				Columns.Add("Year", typeof(string));
				Columns.Add("Code", typeof(string));
				Columns.Add("User", typeof(string));
				Columns.Add("ActionType", typeof(string));
				Columns.Add("InfoType", typeof(string));
				// Holds the CPeriod object itself, so a DataView sorted on this column orders by
				// CPeriod.CompareTo, year then month, not by the text.
				Columns.Add("Period", typeof(CPeriod));
				// Adding a second row with the same Guid throws a ConstraintException, and
				// Rows.Find can look a case up by its Guid.
				PrimaryKey = new[] { Columns["Guid"] };
			}

			public int Count => Rows.Count;

			/// <summary>
			/// The cast holds because NewRowFromBuilder builds an ElsterDatenRow; the new row stays
			/// detached until AddElsterDatenRow.
			/// </summary>
			public ElsterDatenRow NewElsterDatenRow() => (ElsterDatenRow)NewRow();

			public void AddElsterDatenRow(ElsterDatenRow row) => Rows.Add(row);

			/// <summary>
			/// Removes the row outright, unlike Delete, so GetChanges has no deleted row to report.
			/// </summary>
			public void RemoveElsterDatenRow(ElsterDatenRow row) => Rows.Remove(row);

			protected override Type GetRowType() => typeof(ElsterDatenRow);

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ElsterDatenRow(builder);

			protected override DataTable CreateInstance() => new ElsterDatenDataTable();

			public IEnumerator<ElsterDatenRow> GetEnumerator() => Rows.Cast<ElsterDatenRow>().GetEnumerator();

			IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
		}

		public class ElsterDatenRow : DataRow
		{
			internal ElsterDatenRow(DataRowBuilder builder) : base(builder)
			{
			}

			/// <summary>
			/// Guid, StatusID and DeliverDate cast the raw value, so reading them while the cell is
			/// DBNull throws InvalidCastException; the string getters go through Text instead.
			/// </summary>
			public Guid Guid { get => (Guid)this["Guid"]; set => this["Guid"] = value; }
			public string TaxType { get => Text("TaxType"); set => this["TaxType"] = value; }
			public string TaxTypeText { get => Text("TaxTypeText"); set => this["TaxTypeText"] = value; }
			public int StatusID { get => (int)this["StatusID"]; set => this["StatusID"] = value; }
			public DateTime DeliverDate { get => (DateTime)this["DeliverDate"]; set => this["DeliverDate"] = value; }
			public string CompanyId { get => Text("CompanyId"); set => this["CompanyId"] = value; }
			public string Company { get => Text("Company"); set => this["Company"] = value; }
			public string Year { get => Text("Year"); set => this["Year"] = value; }
			public string Code { get => Text("Code"); set => this["Code"] = value; }
			public string User { get => Text("User"); set => this["User"] = value; }
			public string ActionType { get => Text("ActionType"); set => this["ActionType"] = value; }
			public string InfoType { get => Text("InfoType"); set => this["InfoType"] = value; }
			public CPeriod Period { get => this["Period"] as CPeriod; set => this["Period"] = value; }

			/// <summary>
			/// DBNull, or any value that is not a string, reads as an empty string.
			/// </summary>
			private string Text(string column) => this[column] as string ?? string.Empty;
		}
	}
}
