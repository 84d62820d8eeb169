using Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.DbDeclarations;

namespace Lannetra.Components.Elster.DataProvider
{
	/// <summary>
	/// Helpers over the data server (IDataServer, the Magpie store).
	/// </summary>
	public static class DataServerProvider
	{
		public static IDataServer GetInitializedDataServer(string dataPath)
		{
			return GetInitializedDataServer(dataPath, string.Empty);
		}

		/// <summary>
		/// A new data server on the data folder and app id (an empty one keeps the server's own), initialized;
		/// null where a parameter is refused.
		/// </summary>
		public static IDataServer GetInitializedDataServer(string dataPath, string appId)
		{
			IDataServer server = new MagpieDataServer();
			try
			{
				ElsterDbDeclarations.ErrorCode errorCode;
				string errorMessage;
				if (!string.IsNullOrEmpty(dataPath))
				{
					server.SetParam(ElsterDbDeclarations.ParamIdentifier.DataPath, dataPath, out errorCode, out errorMessage);
					if (errorCode != ElsterDbDeclarations.ErrorCode.NoError)
						return null;
				}

				if (!string.IsNullOrEmpty(appId))
				{
					server.SetParam(ElsterDbDeclarations.ParamIdentifier.AppID, appId, out errorCode, out errorMessage);
					if (errorCode != ElsterDbDeclarations.ErrorCode.NoError)
						return null;
				}

				server.Initialize();
				IDataServer result = server;
				server = null;
				return result;
			}
			finally
			{
				server?.Dispose();
			}
		}

		/// <summary>
		/// The configuration XML of the data server.
		/// </summary>
		public static string GetConfigData(IDataServer dataServer)
		{
			string guidListOut;
			string data;
			dataServer.GetData(ElsterDbDeclarations.DataProviderActionType.ActionGetDataFromConfig, string.Empty, out guidListOut, string.Empty, out data);
			return data;
		}
	}
}
