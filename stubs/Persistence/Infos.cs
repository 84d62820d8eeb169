// Stand-in for the maker's entity framework Valvavel.Core.Persistence (outside code, not part of this project):
// the descriptors that generated classes hand to the accessors. Their names are those of the context file
// (column = entity property, select, command, SQL parameter).
using System;

namespace Valvavel.Core.Persistence
{
	public class FieldInfo : IFieldInfo
	{
		public FieldInfo(Type entityType, string propertyName)
		{
			EntityType = entityType;
			PropertyName = propertyName;
		}

		internal Type EntityType { get; }

		internal string PropertyName { get; }
	}

	public class ParameterInfo : IParameterInfo
	{
		public ParameterInfo(string name)
		{
			Name = name;
		}

		internal string Name { get; }
	}

	public class SelectInfo : ISelectInfo
	{
		public SelectInfo(string name)
		{
			Name = name;
		}

		internal string Name { get; }
	}

	public class CommandInfo : ICommandInfo
	{
		public CommandInfo(string name)
		{
			Name = name;
		}

		internal string Name { get; }
	}
}
