/*
 * Signals that the error information service could not be reached or sent an unreadable reply. The
 * usual exception constructors are provided.
 */
namespace Lannetra.Components.ElsterService
{
   using System;
   using System.Runtime.Serialization;

   [Serializable]
   public class ServiceException : Exception
   {
      public ServiceException()
      {
      }

      public ServiceException(string message)
         : base(message)
      {
      }

      public ServiceException(string message, Exception innerException)
         : base(message, innerException)
      {
      }

      /// <summary>
      /// Rebuilds the exception from serialized data, as the Serializable pattern requires.
      /// </summary>
      protected ServiceException(SerializationInfo serializationInfo, StreamingContext streamingContext)
         : base(serializationInfo, streamingContext)
      {
      }
   }
}
