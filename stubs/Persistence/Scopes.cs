// Stand-in for the maker's entity framework Valvavel.Core.Persistence (outside code, not part of this project):
// the ambient context scope, the unit-of-work transaction and the exception of an aborted transaction.
using System;
using System.Collections.Generic;

namespace Valvavel.Core.Persistence
{
	/// <summary>Makes a context the current one of this thread for the accessors created and used inside.</summary>
	public sealed class EntityContextScope : IDisposable
	{
		[ThreadStatic]
		private static Stack<EntityContext> _scopes;

		private readonly EntityContext _context;
		private bool _disposed;

		public EntityContextScope(IEntityContext context)
		{
			_context = (EntityContext)context ?? throw new ArgumentNullException(nameof(context), "Kein Entitätskontext (Datenbank nicht initialisiert).");
			(_scopes ??= new Stack<EntityContext>()).Push(_context);
		}

		internal static EntityContext CurrentOrNull => _scopes != null && _scopes.Count > 0 ? _scopes.Peek() : null;

		internal static EntityContext Current => CurrentOrNull ?? throw new InvalidOperationException("Kein EntityContextScope geöffnet.");

		public void Dispose()
		{
			if (_disposed)
			{
				return;
			}
			_disposed = true;
			_scopes.Pop();
		}
	}

	/// <summary>
	/// Writes the pending changes of the current context when the outermost scope ends after Complete;
	/// a scope that ends without Complete rolls the whole transaction back.
	/// </summary>
	public sealed class EntityTransactionScope : IDisposable
	{
		private readonly EntityContext _context;
		private bool _completed;
		private bool _disposed;

		public EntityTransactionScope()
		{
			_context = EntityContextScope.CurrentOrNull;
			_context?.BeginTransaction();
		}

		public void Complete()
		{
			_completed = true;
		}

		public void Dispose()
		{
			if (_disposed)
			{
				return;
			}
			_disposed = true;
			_context?.EndTransaction(_completed);
		}
	}

	public class EntityTransactionAbortedException : Exception
	{
		public EntityTransactionAbortedException(string message) : base(message)
		{
		}
	}
}
