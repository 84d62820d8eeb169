namespace Lannetra.Components.ElsterFalconDataServer
{
	public class FalconDataServerProvider
	{
        /// <summary>
        /// Returns a fully initialized server or null. The caller owns the returned instance and
        /// must dispose it.
        /// </summary>
        public static IFalconDataServer GetInitializedDataServer(string dataPath)
        {
            // Ein nicht erfolgreich initialisierter Server wird im finally freigegeben.
            IFalconDataServer result = null;
            try
            {
                result = new FalconDataServer();

                // Ein spezieller Datenpfad muss validiert sein. Ansonsten wird kein Server zurückgegeben.
                if (!string.IsNullOrEmpty(dataPath) && !result.SetDataPath(dataPath))
                {
                    return null;
                }

                if (!result.Initialize()) return null;

                // Clearing result hands ownership to the caller, so the finally block disposes
                // only failed instances.
                var okReference = result;
                result = null;

                return okReference;
            }
            finally
            {
                result?.Dispose();
            }
        }
    }
}
