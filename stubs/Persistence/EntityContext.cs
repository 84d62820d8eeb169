// Stand-in for the maker's entity framework Valvavel.Core.Persistence (outside code, not part of this project):
// a database context over System.Data.SQLite. It holds the file and password of its SQLite provider, opens the
// file at first use and keeps it open until it is disposed or its provider settings change (opening an encrypted
// file costs a key derivation), creates missing tables on opening, runs the named selects and commands of its
// context definition, and keeps the pending inserts, updates and deletes of its entities until a completed
// transaction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using System.Text.RegularExpressions;
using Valvavel.Core.Persistence.Runtime;
using Valvavel.Core.Persistence.SqlQuery;

namespace Valvavel.Core.Persistence
{
	internal sealed class EntityContext : IEntityContext, IDatabaseProvider
	{
		private static readonly Regex ParameterPattern = new Regex(@"@([A-Za-z_][A-Za-z0-9_]*)");

		private readonly object _sync = new object();
		private readonly List<EntityData> _pending = new List<EntityData>();
		private string _database;
		private string _password;
		private SQLiteConnection _connection;
		private SQLiteTransaction _transaction;
		private int _transactions;
		private bool _aborted;

		internal EntityContext(ContextDefinition definition)
		{
			Definition = definition;
		}

		internal ContextDefinition Definition { get; }

		public IDatabaseProvider GetProviderInstance(string name)
		{
			if (!string.Equals(name, "SQLite", StringComparison.OrdinalIgnoreCase))
			{
				throw new NotSupportedException("Unbekannter Datenbank-Provider: " + name);
			}
			return this;
		}

		public string this[DatabaseParameter parameter]
		{
			set
			{
				lock (_sync)
				{
					if (parameter == DatabaseParameter.Database) _database = value;
					else _password = value;
					Close();
				}
			}
		}

		public void Dispose()
		{
			lock (_sync)
			{
				_pending.Clear();
				_transaction?.Dispose();
				_transaction = null;
				_transactions = 0;
				Close();
			}
		}

		#region Scopes and transactions

		internal void BeginTransaction()
		{
			lock (_sync)
			{
				if (_transactions == 0)
				{
					_aborted = false;
					_transaction = Connection.BeginTransaction();
				}
				_transactions++;
			}
		}

		internal void EndTransaction(bool completed)
		{
			lock (_sync)
			{
				_aborted |= !completed;
				if (_transactions == 0 || --_transactions > 0)
				{
					return;
				}
				var transaction = _transaction;
				_transaction = null;
				try
				{
					if (_aborted)
					{
						_pending.Clear();
						transaction.Rollback();
					}
					else
					{
						Flush(transaction);
						transaction.Commit();
					}
				}
				catch
				{
					_pending.Clear();
					try { transaction.Rollback(); } catch (Exception) { }
					throw;
				}
				finally
				{
					transaction.Dispose();
				}
			}
		}

		internal void Register(EntityData data)
		{
			lock (_sync)
			{
				if (!_pending.Contains(data)) _pending.Add(data);
			}
		}

		internal void Delete(EntityData data)
		{
			lock (_sync)
			{
				if (data.State == EntityData.DataState.New)
				{
					_pending.Remove(data);
					data.State = EntityData.DataState.Gone;
				}
				else if (data.State == EntityData.DataState.Loaded)
				{
					data.State = EntityData.DataState.Deleted;
					Register(data);
				}
			}
		}

		#endregion

		#region Reading and writing

		internal T New<T>()
		{
			var entity = EntityData.CreateEntity<T>(this, Definition.Table(typeof(T)), null, 0);
			Register(EntityData.Of(entity));
			return entity;
		}

		/// <summary>Rows of T's table whose columns equal the values of the terms (all rows without terms).</summary>
		internal List<T> LoadEntities<T>(TermCollection terms)
		{
			var table = Definition.Table(typeof(T));
			var parameters = new List<SqlParameter>();
			var where = new List<string>();
			foreach (var term in terms?.Items ?? Enumerable.Empty<(FieldInfo Field, CompareOperator Operator, object Value)>())
			{
				var column = table.Column(term.Field.PropertyName) ?? throw new InvalidOperationException($"Die Tabelle {table.Name} hat keine Spalte {term.Field.PropertyName}.");
				var name = "w" + where.Count;
				where.Add(term.Value == null ? TableMap.Quote(column.Name) + " IS NULL" : TableMap.Quote(column.Name) + " = @" + name);
				parameters.Add(new SqlParameter(new ParameterInfo(name), term.Value));
			}
			var sql = $"SELECT rowid AS \"rowid\", {string.Join(", ", table.Columns.Select(c => TableMap.Quote(c.Name)))} FROM {TableMap.Quote(table.Name)}"
				+ (where.Count > 0 ? " WHERE " + string.Join(" AND ", where) : "");
			return Query(sql, parameters).Select(row => EntityData.CreateEntity<T>(this, table, row, (long)row["rowid"])).ToList();
		}

		internal List<T> LoadQueryEntities<T>(ISqlParameterCollection parameters, ISelectInfo select)
		{
			var sql = Definition.Select(typeof(T), ((SelectInfo)select).Name);
			return Query(sql, parameters as IEnumerable).Select(row => EntityData.CreateQueryEntity<T>(this, row)).ToList();
		}

		internal int Execute(ICommandInfo command, ISqlParameterCollection parameters)
		{
			var sql = Definition.Command(((CommandInfo)command).Name);
			lock (_sync)
			{
				if (_transaction != null) Flush(_transaction);
				using (var sqlCommand = CreateCommand(sql, parameters as IEnumerable))
				{
					return sqlCommand.ExecuteNonQuery();
				}
			}
		}

		private List<Dictionary<string, object>> Query(string sql, IEnumerable parameters)
		{
			lock (_sync)
			{
				// inside a transaction the reads see its pending changes
				if (_transaction != null) Flush(_transaction);
				var rows = new List<Dictionary<string, object>>();
				using (var command = CreateCommand(sql, parameters))
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
						for (var i = 0; i < reader.FieldCount; i++)
						{
							row[reader.GetName(i)] = reader.GetValue(i);
						}
						rows.Add(row);
					}
				}
				return rows;
			}
		}

		/// <summary>Writes the pending changes in the order they were made.</summary>
		private void Flush(SQLiteTransaction transaction)
		{
			var pending = _pending.ToList();
			_pending.Clear();
			foreach (var data in pending)
			{
				var table = data.Table;
				var where = " WHERE rowid = " + data.RowId;
				switch (data.State)
				{
					case EntityData.DataState.New:
						var columns = table.Columns.Where(c => !(c.AutoKey && IsNullOrZero(data[c.Name]))).ToList();
						var insert = columns.Count == 0 ? $"INSERT INTO {TableMap.Quote(table.Name)} DEFAULT VALUES"
							: $"INSERT INTO {TableMap.Quote(table.Name)} ({string.Join(", ", columns.Select(c => TableMap.Quote(c.Name)))}) VALUES ({string.Join(", ", columns.Select((c, i) => "@p" + i))})";
						Write(transaction, insert, columns.Select(c => data[c.Name]));
						using (var command = CreateCommand("SELECT last_insert_rowid()", null))
						{
							data.RowId = (long)command.ExecuteScalar();
						}
						foreach (var key in table.Columns.Where(c => c.AutoKey && IsNullOrZero(data[c.Name])))
						{
							var property = data.DataType.GetProperty(key.Name);
							data[key.Name] = EntityData.ToProperty(data.RowId, property?.PropertyType ?? typeof(long));
						}
						data.State = EntityData.DataState.Loaded;
						data.Dirty.Clear();
						break;
					case EntityData.DataState.Loaded when data.Dirty.Count > 0:
						var changed = table.Columns.Where(c => data.Dirty.Contains(c.Name)).ToList();
						Write(transaction, $"UPDATE {TableMap.Quote(table.Name)} SET {string.Join(", ", changed.Select((c, i) => TableMap.Quote(c.Name) + " = @p" + i))}" + where,
							changed.Select(c => data[c.Name]));
						data.Dirty.Clear();
						break;
					case EntityData.DataState.Deleted:
						Write(transaction, $"DELETE FROM {TableMap.Quote(table.Name)}" + where, Enumerable.Empty<object>());
						data.State = EntityData.DataState.Gone;
						break;
				}
			}
		}

		private void Write(SQLiteTransaction transaction, string sql, IEnumerable<object> values)
		{
			using (var command = _connection.CreateCommand())
			{
				command.CommandText = sql;
				command.Transaction = transaction;
				var i = 0;
				foreach (var value in values)
				{
					command.Parameters.AddWithValue("@p" + i++, EntityData.ToDatabase(value));
				}
				command.ExecuteNonQuery();
			}
		}

		/// <summary>A command whose @NAME parameters are bound from the given ones (ignoring case; missing ones are NULL).</summary>
		private SQLiteCommand CreateCommand(string sql, IEnumerable parameters)
		{
			var given = parameters?.Cast<SqlParameter>().ToList() ?? new List<SqlParameter>();
			var command = Connection.CreateCommand();
			command.CommandText = sql;
			command.Transaction = _transaction;
			foreach (Match match in ParameterPattern.Matches(sql))
			{
				if (command.Parameters.Contains(match.Value)) continue;
				var parameter = given.LastOrDefault(p => string.Equals(p.Name.TrimStart('@'), match.Groups[1].Value, StringComparison.OrdinalIgnoreCase));
				command.Parameters.AddWithValue(match.Value, EntityData.ToDatabase(parameter?.Value));
			}
			return command;
		}

		private static bool IsNullOrZero(object value)
		{
			return value == null || Convert.ToInt64(value) == 0;
		}

		#endregion

		#region Connection

		private SQLiteConnection Connection
		{
			get
			{
				if (_connection == null)
				{
					if (string.IsNullOrEmpty(_database))
					{
						throw new InvalidOperationException($"Für den Kontext '{Definition.Name}' ist keine Datenbank gesetzt.");
					}
					var builder = new DbConnectionStringBuilder { ["Data Source"] = _database };
					if (!string.IsNullOrEmpty(_password)) builder["Password"] = _password;
					var connection = new SQLiteConnection(builder.ConnectionString);
					connection.Open();
					try
					{
						foreach (var table in Definition.Tables)
						{
							using (var command = connection.CreateCommand())
							{
								command.CommandText = table.CreateSql();
								command.ExecuteNonQuery();
							}
						}
					}
					catch
					{
						connection.Dispose();
						throw;
					}
					_connection = connection;
				}
				return _connection;
			}
		}

		private void Close()
		{
			_connection?.Dispose();
			_connection = null;
		}

		#endregion
	}
}
