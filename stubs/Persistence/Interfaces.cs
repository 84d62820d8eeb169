// Stand-in for the maker's entity framework Valvavel.Core.Persistence (outside code, not part of this project):
// the interfaces that the generated entity, query entity and action classes implement or name.
using System;
using System.Collections.Generic;

namespace Valvavel.Core.Persistence
{
	/// <summary>A column of an entity or query entity (see FieldInfo).</summary>
	public interface IFieldInfo
	{
	}

	/// <summary>A named parameter of a select or command (see ParameterInfo).</summary>
	public interface IParameterInfo
	{
	}

	/// <summary>A named select of a query entity; its SQL stands in the context file.</summary>
	public interface ISelectInfo
	{
	}

	/// <summary>A named command of an action; its SQL stands in the context file.</summary>
	public interface ICommandInfo
	{
	}

	public interface IRelationInfo
	{
	}

	public interface IRelatedEntityCollection
	{
	}

	/// <summary>Identity of the data behind an entity.</summary>
	public interface IEntityHandle
	{
	}

	public interface IEntityManager<T>
	{
	}

	public interface IModifiedFlagProvider
	{
	}

	/// <summary>Base of the generated <c>IData</c> interfaces of entities; the framework implements them at run time.</summary>
	public interface IEntityData
	{
	}

	/// <summary>Base of the generated <c>IData</c> interfaces of query entities.</summary>
	public interface IQueryEntityData
	{
	}

	/// <summary>Marks a generated action class (commands run through ActionAccessor).</summary>
	public interface IAction
	{
	}

	public interface IEntityHandleProvider
	{
		IEntityHandle Handle { get; }
	}

	public interface IEntity
	{
		IEntityContext Context { get; }

		Dictionary<IRelationInfo, IRelatedEntityCollection> RelatedEntitiesCache { get; }
	}

	public interface IEntityDataHandler
	{
		IEntityData Data { get; set; }
	}

	public interface IQueryEntity
	{
		IEntityContext Context { get; }
	}

	public interface IQueryEntityDataHandler
	{
		IQueryEntityData Data { get; set; }
	}

	/// <summary>One database context (a file) as described by a context definition.</summary>
	public interface IEntityContext : IDisposable
	{
		Runtime.IDatabaseProvider GetProviderInstance(string name);
	}

	public interface ISqlParameterCollection
	{
		void Add(SqlParameter parameter);
	}

	public interface IEntityAccessor<T>
	{
		T New();

		IList<T> LoadEntities();

		void Delete(T entity);
	}
}
