// Stand-in for the maker's entity framework Valvavel.Core.Persistence (outside code, not part of this project):
// the query builder that EntityAccessor.TryLoadEntity takes; its terms become "column = value" joined by AND.
using System.Collections.Generic;

namespace Valvavel.Core.Persistence.SqlQuery
{
	public enum CompareOperator
	{
		Equal
	}

	public class EntityQuery
	{
		public WherePhrase WherePhrase { get; } = new WherePhrase();
	}

	public class WherePhrase
	{
		public TermCollection Terms { get; } = new TermCollection();
	}

	public class TermCollection
	{
		internal readonly List<(FieldInfo Field, CompareOperator Operator, object Value)> Items = new List<(FieldInfo, CompareOperator, object)>();

		public TermCollection AddCompare(IFieldInfo field, CompareOperator compareOperator, object value)
		{
			Items.Add(((FieldInfo)field, compareOperator, value));
			return this;
		}
	}
}
