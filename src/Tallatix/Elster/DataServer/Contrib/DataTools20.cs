/*
 * Replaces the queue of tax cases to be sent. It runs CleanupSendCasesGuidList, writes one
 * SendCasesEntity per given GUID inside a SQLite entity transaction, and then records how many
 * rows were written.
 */
using System;
using System.Collections.Generic;
using Valvavel.Core.Persistence;

namespace Tallatix.Elster.DataServer.Contrib
{
    public class DataTools20 : DataTools
    {
        public void EnqueueTaxCases(IEnumerable<Guid> globalIds)
        {
            CheckIfObjectIsDisposed();

            CleanupSendCasesGuidList();

            using (var context = new EntityContextScope(SqLiteEntityContext))
            {
                var sendCases = new EntityAccessor<SendCasesEntity>();
                var amount = 0;

                using (var tr = new EntityTransactionScope())
                {
                    foreach (var globalId in globalIds)
                    {
                        // Each GUID is stored in its default hyphenated string form. Duplicates in
                        // the input become separate rows and are counted separately. An empty
                        // sequence writes nothing and records a count of zero.
                        sendCases.New().Guid = globalId.ToString();
                        amount++;
                    }
                    tr.Complete();
                }
                SetNrOfSendCases(amount);
            }
        }
    }
}
