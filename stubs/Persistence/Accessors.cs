// Stand-in for the maker's entity framework Valvavel.Core.Persistence (outside code, not part of this project):
// the accessors for entities (table rows), query entities (named selects) and actions (named commands). Each works
// on the context of the innermost open EntityContextScope.
using System.Collections.Generic;
using System.Linq;
using Valvavel.Core.Persistence.SqlQuery;

namespace Valvavel.Core.Persistence
{
	public class EntityAccessor<T> : IEntityAccessor<T>
	{
		/// <summary>A new entity; it is inserted by the next completed transaction.</summary>
		public T New()
		{
			return EntityContextScope.Current.New<T>();
		}

		public IList<T> LoadEntities()
		{
			return EntityContextScope.Current.LoadEntities<T>(null);
		}

		public bool TryLoadEntity(EntityQuery query, out T entity)
		{
			entity = EntityContextScope.Current.LoadEntities<T>(query.WherePhrase.Terms).FirstOrDefault();
			return entity != null;
		}

		/// <summary>The entity is deleted by the next completed transaction.</summary>
		public void Delete(T entity)
		{
			var data = EntityData.Of(entity);
			data.Context.Delete(data);
		}
	}

	public class QueryEntityAccessor<T>
	{
		/// <summary>The first row of the select, or null when it gives none.</summary>
		public T LoadEntity(ISqlParameterCollection parameters, ISelectInfo select)
		{
			return LoadEntities(parameters, select).FirstOrDefault();
		}

		public IList<T> LoadEntities(ISqlParameterCollection parameters, ISelectInfo select)
		{
			return EntityContextScope.Current.LoadQueryEntities<T>(parameters, select);
		}

		public bool TryLoadEntity(ISqlParameterCollection parameters, ISelectInfo select, out T entity)
		{
			entity = LoadEntity(parameters, select);
			return entity != null;
		}
	}

	public class ActionAccessor<T> where T : IAction
	{
		/// <summary>Runs the named command; returns the number of rows changed.</summary>
		public int Execute(ICommandInfo command, ISqlParameterCollection parameters)
		{
			return EntityContextScope.Current.Execute(command, parameters);
		}
	}
}
