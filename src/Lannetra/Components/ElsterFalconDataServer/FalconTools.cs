/*
 * Stores, reads, deletes and counts certificate records keyed by tax case id. Each operation runs
 * inside an EntityContextScope on SqLiteEntityContext, so FalconDataServer must assign that
 * property during initialization before any Exec method or Count is used. Pins are encrypted with
 * ElsterEncryption when written and decrypted when read, while certificate bytes are stored as
 * given. Dispose disposes the context and clears the property.
 */
using System;
using System.Linq;
using Lannetra.Components.ElsterUtilities;
using Valvavel.Core.Persistence;
using SqlQuery = Valvavel.Core.Persistence.SqlQuery;
using VALVAVEL.Core.Diagnostics.LoggingV4;

namespace Lannetra.Components.ElsterFalconDataServer
{
    public class FalconTools
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        #region Constructors

        /// <summary>
        /// Leaves SqLiteEntityContext null; the owning FalconDataServer sets it later.
        /// </summary>
        internal FalconTools()
        {
            // Should only created by factory FalconDataServer
        }

        /// <summary>
        /// Dispose(false) does not touch the context; it only marks the instance as disposed.
        /// </summary>
        ~FalconTools()
        {
            Dispose(false);
        }

        #endregion

        #region Properties

        public IEntityContext SqLiteEntityContext { get; set; }

        public int Count
        {
            get
            {
                // Runs a fresh count query on every read; nothing is cached.
                return GetCount();
            }
        }

        #endregion

        #region Methods

        public void Dispose()
        {
            // Instance methods must not be called after the instance has been disposed.
            Dispose(true);

            // Take this object off the finalization queue and prevent finalization code 
            // for this object from executing a second time.
            GC.SuppressFinalize(this);
        }

        internal void ExecSetCertificate(Guid taxCaseId, byte[] certificate, string pin)
        {
            // The scope makes this context current for the accessors and transaction created
            // inside it.
            using (new EntityContextScope(SqLiteEntityContext))
            {
                var accessor = new EntityAccessor<CertificatesEntity>();
                // The new entity is created outside the transaction, filled inside it, and written
                // when Complete is called.
                var entity = accessor.New();

                using (var transactionScope = new EntityTransactionScope())
                {
                    entity.Guid = taxCaseId.ToString();
                    entity.Certificate = certificate;
                    // ExecGetCertificate reverses this with DecryptString.
                    entity.Pin = ElsterEncryption.EncryptString(pin);

                    transactionScope.Complete();
                }
            }
        }

        internal Tuple<byte[], string> ExecGetCertificate(Guid taxCaseId)
        {
            // Stays null when no record matches, so callers get null for an unknown id.
            Tuple<byte[], string> result = null;
            using (new EntityContextScope(SqLiteEntityContext))
            {
                var accessor = new EntityAccessor<CertificatesEntity>();

                using (var transactionScope = new EntityTransactionScope())
                {
                    var query = new SqlQuery.EntityQuery();
                    // Ids are matched as Guid.ToString() text, the same form ExecSetCertificate
                    // writes, e.g. lowercase hyphenated digits.
                    query.WherePhrase.Terms.AddCompare(CertificatesEntity.Fields.Guid, SqlQuery.CompareOperator.Equal, taxCaseId.ToString());
                    if (accessor.TryLoadEntity(query, out var entity))
                    {
                        result = new Tuple<byte[], string>(entity.Certificate,
                                                           ElsterEncryption.DecryptString(entity.Pin));
                    }
                    // Completed even when nothing was found, since the transaction only read.
                    transactionScope.Complete();
                }
            }
            return result;
        }

        internal void ExecDeleteCertificate(Guid taxCaseId)
        {
            using (new EntityContextScope(SqLiteEntityContext))
            {
                var accessor = new EntityAccessor<CertificatesEntity>();

                using (var transactionScope = new EntityTransactionScope())
                {
                    var query = new SqlQuery.EntityQuery();
                    query.WherePhrase.Terms.AddCompare(CertificatesEntity.Fields.Guid, SqlQuery.CompareOperator.Equal, taxCaseId.ToString());
                    // An unknown id is silently ignored.
                    if (accessor.TryLoadEntity(query, out var entity))
                    {
                        accessor.Delete(entity);
                    }
                    transactionScope.Complete();
                }
            }
        }

        internal void ExecClearDatabase()
        {
            using (new EntityContextScope(SqLiteEntityContext))
            {
                var accessor = new EntityAccessor<CertificatesEntity>();
                // Entities are loaded first, then every delete runs inside one transaction so
                // Complete commits them together.
                var entities = accessor.LoadEntities();
                using (var transactionScope = new EntityTransactionScope())
                {
                    foreach (var entity in entities)
                    {
                        accessor.Delete(entity);
                    }
                    transactionScope.Complete();
                }
            }
        }

        internal int GetCount()
        {
            var result = 0;
            using (new EntityContextScope(SqLiteEntityContext))
            {
                // A null result, meaning no row came back, leaves the count at 0.
                var dataObject = CertificatesCount.LoadEntityCertificatesCount();
                if (dataObject != null)
                {
                    result = dataObject.Certs;
                }
            }
            return result;
        }

        private bool _disposed;

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // Only an explicit Dispose releases the context; afterwards the property is null for
            // any later call.
            if (disposing)
            {
                if (SqLiteEntityContext != null)
                {
                    SqLiteEntityContext.Dispose();
                    SqLiteEntityContext = null;
                }
            }

            // Marking the instance disposed makes repeated Dispose calls do nothing.
            _disposed = true;
        }
        #endregion
    }
}
