/*
 * Provides one process-wide IElsterDataServer20 that is built with a DataTools20 helper and
 * configured with an application ID and a data path. CreateInstance must run before Instance is
 * read. ReleaseInstance disposes the server and clears it, so a later CreateInstance builds a
 * fresh one. Both of these methods run under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Tallatix.Elster.DataServer.Contrib
{
    [ComVisible(false)]
    public sealed class DataServer20 : DataServer, IElsterDataServer20
    {
        private static readonly object Mutex = new object();

        private static IElsterDataServer20 _instance;
        private DataServer20(DataTools dataTools, string applicationId, string dataPath)
            : base(dataTools)
        {
            Initialize(applicationId, dataPath);
        }

        /// <summary>
        /// Throws InvalidOperationException before the first CreateInstance and again after
        /// ReleaseInstance.
        /// </summary>
        public static IElsterDataServer20 Instance
        {
            get
            {
                if (_instance == null)
                    throw new InvalidOperationException();
                return _instance;
            }
        }

        /// <summary>
        /// Relies on Tools being the DataTools20 that CreateInstance passes to the private
        /// constructor, which is the only way this class is built.
        /// </summary>
        public void EnqueueTaxCases(IEnumerable<Guid> globalIds)
        {
            ((DataTools20) Tools).EnqueueTaxCases(globalIds);
        }

        /// <summary>
        /// Only the first call uses its arguments. While an instance exists, later calls return it
        /// unchanged, even if they pass a different application ID or data path.
        /// </summary>
        public static IElsterDataServer20 CreateInstance(string applicationId, string dataPath)
        {
            lock (Mutex)
            {
                return _instance ?? (_instance = new DataServer20(new DataTools20(), applicationId, dataPath));
            }
        }

        /// <summary>
        /// Expects a live instance from CreateInstance. Clearing the field after Dispose lets the
        /// next CreateInstance construct a new server.
        /// </summary>
        public static void ReleaseInstance()
        {
            lock (Mutex)
            {
                _instance.Dispose();
                _instance = null;
            }
        }

        /// <summary>
        /// AppID and then DataPath are set on the server before the base Initialize runs.
        /// </summary>
        private void Initialize(string applicationId, string dataPath)
        {
            ErrorCode errorCode;
            string errorMessage;
            SetParam(ParamIdentifier.AppID, applicationId, out errorCode, out errorMessage);
            SetParam(ParamIdentifier.DataPath, dataPath, out errorCode, out errorMessage);
            Initialize();
        }
    }
}
