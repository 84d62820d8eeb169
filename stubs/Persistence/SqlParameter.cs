// Stand-in for the maker's entity framework Valvavel.Core.Persistence (outside code, not part of this project):
// parameter values for the named selects and commands.
using System.Collections;
using System.Collections.Generic;

namespace Valvavel.Core.Persistence
{
	public class SqlParameter
	{
		public SqlParameter(IParameterInfo parameter, object value)
		{
			Name = ((ParameterInfo)parameter).Name;
			Value = value;
		}

		internal string Name { get; }

		internal object Value { get; }
	}

	public class SqlParameterCollection : ISqlParameterCollection, IEnumerable
	{
		private readonly List<SqlParameter> _parameters = new List<SqlParameter>();

		public void Add(SqlParameter parameter)
		{
			_parameters.Add(parameter);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _parameters.GetEnumerator();
		}
	}
}
