// Stand-in for the maker's entity framework Valvavel.Core.Persistence (outside code, not part of this project):
// the run-time implementation of the generated IData interfaces (the data behind an entity or query entity),
// with its change tracking, and the conversion of values between SQLite and the properties.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using Valvavel.Core.Persistence.Runtime;

namespace Valvavel.Core.Persistence
{
	internal sealed class EntityData : RealProxy, IEntityHandle
	{
		internal const string DateFormat = "yyyy-MM-dd HH:mm:ss";

		internal enum DataState
		{
			Query,
			New,
			Loaded,
			Deleted,
			Gone
		}

		private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		private EntityData(Type dataInterface, EntityContext context, TableMap table, DataState state) : base(dataInterface)
		{
			DataType = dataInterface;
			Context = context;
			Table = table;
			State = state;
		}

		/// <summary>The IData interface (Mono's GetProxiedType does not give it back for interfaces).</summary>
		internal Type DataType { get; }

		internal EntityContext Context { get; }

		internal TableMap Table { get; }

		internal DataState State { get; set; }

		internal long RowId { get; set; }

		internal HashSet<string> Dirty { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		internal object this[string column]
		{
			get => _values.TryGetValue(column, out var value) ? value : null;
			set => _values[column] = value;
		}

		/// <summary>Creates an entity of type T over new data (state New) or over a row read from its table.</summary>
		internal static T CreateEntity<T>(EntityContext context, TableMap table, IDictionary<string, object> row, long rowId)
		{
			var data = new EntityData(DataInterface(typeof(T)), context, table, row == null ? DataState.New : DataState.Loaded) { RowId = rowId };
			data.Fill(row);
			var entity = Construct<T>(context);
			((IEntityDataHandler)entity).Data = (IEntityData)data.GetTransparentProxy();
			return entity;
		}

		internal static T CreateQueryEntity<T>(EntityContext context, IDictionary<string, object> row)
		{
			var data = new EntityData(DataInterface(typeof(T)), context, null, DataState.Query);
			data.Fill(row);
			var entity = Construct<T>(context);
			((IQueryEntityDataHandler)entity).Data = (IQueryEntityData)data.GetTransparentProxy();
			return entity;
		}

		internal static EntityData Of(object entity)
		{
			return (EntityData)RemotingServices.GetRealProxy(((IEntityDataHandler)entity).Data);
		}

		public override IMessage Invoke(IMessage message)
		{
			var call = (IMethodCallMessage)message;
			var method = (MethodInfo)call.MethodBase;
			object result = null;
			if (method.DeclaringType == typeof(object))
			{
				result = method.Invoke(this, call.Args);
			}
			else if (method.Name == "get_Handle" && method.DeclaringType == typeof(IEntityHandleProvider))
			{
				result = this;
			}
			else if (method.Name.StartsWith("get_", StringComparison.Ordinal))
			{
				result = this[method.Name.Substring(4)];
				if (result == null && method.ReturnType.IsValueType)
				{
					result = Activator.CreateInstance(method.ReturnType);
				}
			}
			else if (method.Name.StartsWith("set_", StringComparison.Ordinal))
			{
				Set(method.Name.Substring(4), call.InArgs[0]);
			}
			return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
		}

		private void Set(string property, object value)
		{
			this[property] = value;
			if (State == DataState.Loaded && Table.Column(property) != null)
			{
				Dirty.Add(property);
				Context.Register(this);
			}
		}

		private void Fill(IDictionary<string, object> row)
		{
			if (row == null)
			{
				return;
			}
			foreach (var property in DataType.GetProperties())
			{
				if (row.TryGetValue(property.Name, out var value))
				{
					_values[property.Name] = ToProperty(value, property.PropertyType);
				}
			}
		}

		internal static Type DataInterface(Type entityType)
		{
			return entityType.GetNestedType("IData") ?? throw new InvalidOperationException(entityType.Name + " hat keine IData-Schnittstelle.");
		}

		private static T Construct<T>(EntityContext context)
		{
			return (T)Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new object[] { context }, CultureInfo.InvariantCulture);
		}

		/// <summary>A property or parameter value as it is stored in SQLite.</summary>
		internal static object ToDatabase(object value)
		{
			switch (value)
			{
				case null:
					return DBNull.Value;
				case string _:
				case byte[] _:
				case long _:
				case double _:
					return value;
				case bool flag:
					return flag ? 1L : 0L;
				case DateTime date:
					return date.ToString(DateFormat, CultureInfo.InvariantCulture);
				case Guid guid:
					return guid.ToString("D");
				case Enum _:
					return value.ToString();
				case int _:
				case short _:
				case byte _:
				case uint _:
					return Convert.ToInt64(value, CultureInfo.InvariantCulture);
				case float _:
				case decimal _:
					return Convert.ToDouble(value, CultureInfo.InvariantCulture);
				default:
					return Convert.ToString(value, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>A value read from SQLite, converted to the type of the property (null stays null).</summary>
		internal static object ToProperty(object value, Type type)
		{
			if (value == null || value is DBNull)
			{
				return null;
			}
			type = Nullable.GetUnderlyingType(type) ?? type;
			if (type.IsInstanceOfType(value))
			{
				return value;
			}
			var text = value as string;
			if (text == string.Empty && type != typeof(string) && type != typeof(byte[]))
			{
				return null;
			}
			if (type == typeof(string))
			{
				return value is byte[] bytes ? Encoding.UTF8.GetString(bytes)
					: value is DateTime date ? date.ToString(DateFormat, CultureInfo.InvariantCulture)
					: Convert.ToString(value, CultureInfo.InvariantCulture);
			}
			if (type == typeof(byte[]))
			{
				return Encoding.UTF8.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
			}
			if (type == typeof(bool))
			{
				return text != null ? text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase) : Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
			}
			if (type == typeof(DateTime))
			{
				return DateTime.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : (object)null;
			}
			if (type == typeof(Guid))
			{
				return Guid.Parse(text);
			}
			if (type.IsEnum)
			{
				return text != null ? Enum.Parse(type, text, true) : Enum.ToObject(type, value);
			}
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}
}
