// Stand-in for the maker's entity framework Valvavel.Core.Persistence (outside code, not part of this project):
// the kernel that hands out the context manager, and the database provider settings of a context.
using System;
using System.Collections.Generic;
using System.Xml;

namespace Valvavel.Core.Persistence.Runtime
{
	public sealed class PersistenceKernel
	{
		private PersistenceKernel()
		{
		}

		public static PersistenceKernel Instance { get; } = new PersistenceKernel();

		public TService GetService<TService>()
		{
			if (typeof(TService) == typeof(IContextManager))
			{
				return (TService)(object)new ContextManager();
			}
			throw new NotSupportedException("Der Dienst " + typeof(TService).Name + " wird nicht angeboten.");
		}
	}

	public interface IEntityManagerFactory
	{
		IEntityManager<T> GetManager<T>(IEntityContext context);
	}

	public interface IContextManager
	{
		/// <summary>Reads every EntityContext element of a context definition; the result is keyed by context name.</summary>
		IDictionary<string, IEntityContext> CreateDetachedEntityContexts(XmlDocument contextDefinition);
	}

	public interface IDatabaseProvider
	{
		string this[DatabaseParameter parameter] { set; }
	}

	public enum DatabaseParameter
	{
		Database,
		Password
	}
}
