// Stand-in for the maker's entity framework Valvavel.Core.Persistence (outside code, not part of this project):
// the context manager, which reads a context definition (the embedded .context resource of a data server).
//
// Context file format (own, plainest working form; the mapping and all SQL of a data server stand in it):
//   <EntityContext name="Falcon">                          one context; name = key of the returned dictionary
//     <Table name="Certificates" entity="CertificatesEntity"> one entity class (simple or full name) = one table
//       <Column name="Guid" type="TEXT"/>                  entity property = SQL column; type optional (CREATE TABLE
//                                                          declaration; default from the property type: string and
//                                                          DateTime TEXT, byte[] BLOB, int/long/bool INTEGER);
//                                                          "INTEGER PRIMARY KEY": assigned by SQLite when written null/0
//     </Table>
//     <Select name="CertificatesCount" entity="CertificatesCount">SELECT COUNT(*) AS Certs FROM Certificates</Select>
//     <Command name="RemoveBlobDataCommand">DELETE FROM BlobData WHERE TaxDataGuid = @TAXDATAGUID</Command>
//   </EntityContext>
// Several EntityContext elements may stand under any root. Selects belong to one query entity (result columns
// matched to its properties by name, ignoring case); commands are one or more statements. Parameters are written
// @NAME with the ParameterInfo name of the code (ignoring case); a parameter that is not passed is NULL.
// Missing tables are created when a context opens its file, so a template database may be an empty file.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace Valvavel.Core.Persistence.Runtime
{
	internal sealed class ContextManager : IContextManager
	{
		public IDictionary<string, IEntityContext> CreateDetachedEntityContexts(XmlDocument contextDefinition)
		{
			var contexts = new Dictionary<string, IEntityContext>(StringComparer.OrdinalIgnoreCase);
			foreach (XmlElement element in contextDefinition.GetElementsByTagName("EntityContext"))
			{
				var definition = ContextDefinition.Read(element);
				contexts[definition.Name] = new EntityContext(definition);
			}
			return contexts;
		}
	}

	/// <summary>One EntityContext element of a context file.</summary>
	internal sealed class ContextDefinition
	{
		private readonly List<TableMap> _tables = new List<TableMap>();
		private readonly List<(string Entity, string Name, string Sql)> _selects = new List<(string, string, string)>();
		private readonly Dictionary<string, string> _commands = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		private ContextDefinition(string name)
		{
			Name = name;
		}

		internal string Name { get; }

		internal IEnumerable<TableMap> Tables => _tables;

		internal static ContextDefinition Read(XmlElement element)
		{
			var definition = new ContextDefinition(Required(element, "name"));
			foreach (XmlElement child in element.ChildNodes.OfType<XmlElement>())
			{
				switch (child.LocalName)
				{
					case "Table":
						var table = new TableMap(Required(child, "name"), Required(child, "entity"));
						foreach (XmlElement column in child.GetElementsByTagName("Column"))
						{
							table.Columns.Add(new ColumnMap(Required(column, "name"), column.GetAttribute("type")));
						}
						definition._tables.Add(table);
						break;
					case "Select":
						definition._selects.Add((child.GetAttribute("entity"), Required(child, "name"), child.InnerText.Trim()));
						break;
					case "Command":
						definition._commands[Required(child, "name")] = child.InnerText.Trim();
						break;
				}
			}
			return definition;
		}

		internal TableMap Table(Type entityType)
		{
			return _tables.FirstOrDefault(t => Matches(t.Entity, entityType))
				?? throw new InvalidOperationException($"Der Kontext '{Name}' hat keine Tabelle für {entityType.Name}.");
		}

		internal string Select(Type queryEntityType, string name)
		{
			var select = _selects.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)
				&& (s.Entity.Length == 0 || Matches(s.Entity, queryEntityType)));
			return select.Sql ?? throw new InvalidOperationException($"Der Kontext '{Name}' hat keinen Select '{name}' für {queryEntityType.Name}.");
		}

		internal string Command(string name)
		{
			return _commands.TryGetValue(name, out var sql) ? sql : throw new InvalidOperationException($"Der Kontext '{Name}' hat kein Command '{name}'.");
		}

		private static bool Matches(string entity, Type type)
		{
			return entity == type.Name || entity == type.FullName;
		}

		private static string Required(XmlElement element, string attribute)
		{
			var value = element.GetAttribute(attribute);
			return value.Length > 0 ? value : throw new XmlException($"<{element.LocalName}> ohne Attribut '{attribute}'.");
		}
	}

	internal sealed class TableMap
	{
		private Type _dataType;

		internal TableMap(string name, string entity)
		{
			Name = name;
			Entity = entity;
		}

		internal string Name { get; }

		internal string Entity { get; }

		internal List<ColumnMap> Columns { get; } = new List<ColumnMap>();

		internal ColumnMap Column(string name)
		{
			return Columns.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>CREATE TABLE IF NOT EXISTS; undeclared column types follow the entity's property types.</summary>
		internal string CreateSql()
		{
			_dataType ??= FindDataType(Entity);
			var columns = Columns.Select(c => Quote(c.Name) + " " + (c.Type.Length > 0 ? c.Type : SqlType(_dataType?.GetProperty(c.Name)?.PropertyType)));
			return $"CREATE TABLE IF NOT EXISTS {Quote(Name)} ({string.Join(", ", columns)})";
		}

		internal static string Quote(string name)
		{
			return "\"" + name.Replace("\"", "\"\"") + "\"";
		}

		private static string SqlType(Type type)
		{
			type = type == null ? null : Nullable.GetUnderlyingType(type) ?? type;
			if (type == typeof(byte[])) return "BLOB";
			if (type == typeof(long) || type == typeof(int) || type == typeof(short) || type == typeof(bool)) return "INTEGER";
			if (type == typeof(double) || type == typeof(float) || type == typeof(decimal)) return "REAL";
			return "TEXT";
		}

		/// <summary>The IData interface of the entity class of that name, in the assemblies that use this framework.</summary>
		private static Type FindDataType(string entity)
		{
			var self = typeof(IEntity).Assembly.GetName().Name;
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == self)))
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types.Where(t => t != null).ToArray();
				}
				var type = types.FirstOrDefault(t => typeof(IEntity).IsAssignableFrom(t) && (t.Name == entity || t.FullName == entity));
				if (type != null)
				{
					return type.GetNestedType("IData");
				}
			}
			return null;
		}
	}

	internal sealed class ColumnMap
	{
		internal ColumnMap(string name, string type)
		{
			Name = name;
			Type = type;
			AutoKey = type.IndexOf("INTEGER", StringComparison.OrdinalIgnoreCase) >= 0 && type.IndexOf("PRIMARY KEY", StringComparison.OrdinalIgnoreCase) >= 0;
		}

		internal string Name { get; }

		internal string Type { get; }

		internal bool AutoKey { get; }
	}
}
