using System;

using Lannetra.Components.EricWrapper;

namespace Lannetra.Components.ElsterAccess
{
    /// <summary>
    /// Base class defining basic functions of Eric.
    /// </summary>
    public class EricAccess : IDisposable
    {
        private IEricFacade _eric;

        /// <summary>
        /// Gets or sets the Eric wrapper instance.
        /// </summary>
        /// <value>The Eric.</value>
        public IEricFacade Eric
        {
            get
            {
                // The facade is created lazily on first access. After Dispose the field is null
                // again, so the next access silently creates a fresh facade.
                return _eric ?? (_eric = new EricFacade());
            }
        }

        /// <summary>
        /// Releases all resource used by this <see cref="EricAccess"/>.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Inheritable method to release all resource used by this <see cref="EricAccess"/>.
        /// </summary>
        /// <param name="disposing">True if method was invoked by <see cref="Dispose()"/>; false otherwise.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Nothing to release if Eric was never accessed; this also makes repeated Dispose
            // calls harmless.
            if (_eric == null)
            {
                return;
            }

            // The facade is managed, so it is released only on the explicit dispose path and not
            // from a finalizer.
            if (disposing)
            {
                _eric.Dispose();
                _eric = null;
            }
        }
    }
}
