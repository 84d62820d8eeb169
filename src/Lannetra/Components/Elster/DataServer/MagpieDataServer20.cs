/*
 * Holds a single process-wide data server: CreateInstance builds it under a lock, setting the
 * application ID and data path before initialization, Instance returns it, and ReleaseInstance
 * disposes and clears it. EnqueueTaxCases passes work to the DataTools20 handed to the base
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using static Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations;

namespace Lannetra.Components.Elster.DataServer
{
	[ComVisible(false)]
	public sealed class MagpieDataServer20: MagpieDataServer, IDataServer20
	{
		private MagpieDataServer20(DataTools dataTools, string applicationId, string dataPath): base(dataTools)
		{
			Initialize(applicationId, dataPath);
		}

		public static IDataServer20 Instance
		{
			get
			{
				// Throws until CreateInstance has run, and again after ReleaseInstance.
				if (_instance == null)
				{
					throw new InvalidOperationException();
				}
				
				return _instance;
			}
		}

		public void EnqueueTaxCases(IEnumerable<Guid> globalIds)
		{
			((DataTools20)Tools).EnqueueTaxCases(globalIds);
		}

		public static IDataServer20 CreateInstance(string applicationId, string dataPath)
		{
			lock (Mutex)
			{
				// Later calls return the existing instance and ignore their arguments.
				return _instance ?? (_instance = new MagpieDataServer20(new DataTools20(), applicationId, dataPath));
			}
		}

		public static void ReleaseInstance()
		{
			lock (Mutex)
			{
				_instance.Dispose();
				_instance = null;
			}
		}

		private void Initialize(string applicationId, string dataPath)
		{
			// Both parameters are set before the parameterless Initialize runs; their out results
			// are discarded.
			SetParam(ParamIdentifier.AppID, applicationId, out _, out _);
			SetParam(ParamIdentifier.DataPath, dataPath, out _, out _);

			Initialize();
		}

		private static IDataServer20 _instance;
		private static readonly object Mutex = new object();
	}
}
