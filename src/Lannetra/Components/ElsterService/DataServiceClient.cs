/*
 * Fetches an error explanation from a remote web service and turns the XML reply into an
 * ErrorInfo. GetErrorInfo fills the ServerUrl template with the service name and the error id. It
 * then sends a blocking GET through RequestFromServer and deserializes the body. The address is
 * fixed on first use for each instance. Any failure in the request or in parsing reaches the
 * caller as a ServiceException.
 */
namespace Lannetra.Components.ElsterService
{
   using System;
   using System.Globalization;
   using System.IO;
   using System.Net.Http;
   using System.Threading.Tasks;
   using System.Xml.Serialization;

   using Lannetra.Components.ElsterUtilities;
   using Lannetra.Components.GlobalHelper;

   using Logger = VALVAVEL.Core.Diagnostics.LoggingV4.Logger;
   using LogManager = VALVAVEL.Core.Diagnostics.LoggingV4.LogManager;

   public class DataServiceClient : IDisposable
   {
      private static readonly Logger Log = LogManager.GetCurrentClassLogger();
      /// <summary>
      /// In both templates, {0} takes the service name and {1} takes its parameter.
      /// </summary>
      private const string ServerBase = "https://ds.servicehub.example/api/v1/elsterservice/{0}/{1}";
      private const string ServerBaseDev = "https://dsdev.servicehub.example/api/v1/elsterservice/{0}/{1}";
      // The address template of the service as the installation sets it; where it is not set, the maker's hosts.
      private const string ServerBaseSetting = @"HKEY_CURRENT_USER\Software\Tallatix\Elektronische Steueranmeldung\Optionen\ElsterServiceUrl";
      private string _serverUrl;
      /// <summary>
      /// Shared by all instances and sent with every request in the x-functions-key header.
      /// </summary>
      private static string apiKey = @"YOUR_API_KEY";
      private bool _disposed;

      public DataServiceClient()
      {
      }

      public ErrorInfo GetErrorInfo(string errorId)
      {
         string response;

         try
         {
            string ident = "FehlerInfo";

            string serviceName = ident;
            string serviceParameter = errorId;

            string url = string.Format(this.ServerUrl, serviceName, serviceParameter);

            // Blocks the caller until the reply arrives. Running on the thread pool with
            // ConfigureAwait(false) means the wait does not need the calling context. Failures
            // arrive wrapped in an AggregateException.
            response = Task.Run(async () =>
            {
               return await RequestFromServer(apiKey, url).ConfigureAwait(false);
            }).Result;

            Log.Debug(response);
         }
         catch (Exception e)
         {
            // Every failure above, including timeouts and non-success status codes, is rethrown as
            // a ServiceException that keeps the original as its inner exception.
            throw new ServiceException(
               string.Format(
                  CultureInfo.InvariantCulture,
                  "Lannetra.Components.DataServiceClient: Could not access {0} with id {1}",
                  "FehlerInfo",
                  errorId),
               e);
         }

         XmlSerializer serializer = new XmlSerializer(typeof(ErrorInfo));

         using (StringReader stringReader = new StringReader(response))
         {
            try
            {
               return (ErrorInfo)serializer.Deserialize(stringReader);
            }
            catch (InvalidOperationException e)
            {
               // XmlSerializer reports bad XML as an InvalidOperationException; only its inner
               // exception, which holds the parsing detail, is passed on.
               throw new ServiceException(
                  string.Format(
                     CultureInfo.InvariantCulture,
                     "Lannetra.Components.ElsterService.DataServiceClient: Received malformed {0}",
                     "FehlerInfo"),
                  e.InnerException);
            }
         }
      }

      private string ServerUrl
      {
         get
         {
            // Chosen once per instance, so changing the setting or Options.UseDevService later does
            // not affect an existing client.
            string configured = RegUtil.GetRegString(ServerBaseSetting);
            // A non-empty registry value takes precedence over both built-in hosts, but only if no
            // address has been chosen yet. The registry is still read on every access.
            if (this._serverUrl == null && configured.Length > 0)
            {
               this._serverUrl = configured;
            }
            return this._serverUrl ?? (this._serverUrl = Options.UseDevService ? ServerBaseDev : ServerBase);
         }
      }

      private static async Task<string> RequestFromServer(string apiKey, string url)
      {
         using (HttpClient httpClient = new HttpClient())
         {
            Network.SetSecurityProtocol(false);
            Security.CheckTls12SystemSettings(false);
            // A new client is created for each call and disposed afterwards, and a request gives
            // up after 60 seconds.
            httpClient.Timeout = TimeSpan.FromSeconds(60);
            using (HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, url))
            {
               requestMessage.Headers.Add(@"x-functions-key", apiKey);
               requestMessage.Headers.Add(@"Accept", @"application/xml");

               HttpResponseMessage response = await httpClient.SendAsync(requestMessage);

               // A status outside the 2xx range throws an HttpRequestException, which GetErrorInfo
               // wraps.
               response.EnsureSuccessStatusCode();

               return await response.Content.ReadAsStringAsync();
            }
         }
      }

      ~DataServiceClient()
      {
         Dispose(false);
      }

      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// The class holds no resources; this only records that disposal happened, so repeated calls
      /// change nothing.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
         if (!_disposed)
         {
            _disposed = true;
         }
      }
   }
}
