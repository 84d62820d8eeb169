// Stand-in for Janus Systems' WinForms grid (Janus.Windows.GridEX), which can't be had here: built on WinForms' DataGridView.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Janus.Windows.GridEX
{
	/// <summary>A filter: a single column comparison, or a list of conditions joined by logical operators.</summary>
	public class GridEXFilterCondition
	{
		private readonly List<LogicalOperator> _operators = new List<LogicalOperator>();

		public GridEXFilterCondition()
		{
		}

		public GridEXFilterCondition(GridEXColumn column, ConditionOperator conditionOperator, object value1)
		{
			Column = column;
			ConditionOperator = conditionOperator;
			Value1 = value1;
		}

		public GridEXColumn Column { get; }
		public ConditionOperator ConditionOperator { get; }
		public object Value1 { get; }
		public List<GridEXFilterCondition> Conditions { get; } = new List<GridEXFilterCondition>();

		public void AddCondition(GridEXFilterCondition condition)
		{
			AddCondition(LogicalOperator.And, condition);
		}

		public void AddCondition(LogicalOperator logicalOperator, GridEXFilterCondition condition)
		{
			_operators.Add(logicalOperator);
			Conditions.Add(condition);
		}

		/// <summary>The condition as a DataView row filter; empty when it restricts nothing.</summary>
		internal string ToRowFilter()
		{
			if (Column != null)
			{
				string field = "[" + Column.DataMember.Replace("]", "\\]") + "]";
				string op = ConditionOperator == ConditionOperator.Equal ? " = " : " <> ";
				return field + op + Literal(Value1);
			}
			var sb = new StringBuilder();
			for (int i = 0; i < Conditions.Count; i++)
			{
				string part = Conditions[i].ToRowFilter();
				if (part.Length == 0)
					continue;
				if (sb.Length > 0)
					sb.Append(_operators[i] == LogicalOperator.And ? " AND " : " OR ");
				sb.Append("(").Append(part).Append(")");
			}
			return sb.ToString();
		}

		private static string Literal(object value)
		{
			if (value == null || value == DBNull.Value)
				return "NULL";
			if (value is IFormattable && !(value is Enum) && !(value is DateTime))
				return Convert.ToString(value, CultureInfo.InvariantCulture);
			return "'" + value.ToString().Replace("'", "''") + "'";
		}
	}
}
