using System.Runtime.InteropServices;

namespace Lannetra.Components.Elster.DbUtilities
{
    /// <summary>
    /// Exceptions which are raised by Elster components
    /// </summary>
    public class ElsterException : COMException
    {
        /// <summary>
        /// Copies of the constructor arguments, so Description and Error return exactly what was
        /// passed in.
        /// </summary>
        private readonly string _message;
        private readonly int _errorCode;

        /// <summary>
        /// Initializes a new instance of the ElsterException class
        /// </summary>
        /// <param name="message">the message text</param>
        /// <param name="errorCode">the raised error code</param>
        public ElsterException(string message, int errorCode) : base(message, errorCode)
        {
            _message = message;
            _errorCode = errorCode;
        }
        /// <summary>
        /// Returns a detail description of the error
        /// </summary>
        public string Description => _message;
        /// <summary>
        /// Returns the raised error code
        /// </summary>
        public int Error => _errorCode;
    }

    /// <summary>
    /// Exceptions which are raised by Elster 'Zeitraum' components
    /// </summary>
    public class ElsterTimeRangeException : ElsterException
    {
        /// <summary>
        /// Initializes a new instance of the ElsterTimeRangeException class
        /// </summary>
        /// <param name="message">the message text</param>
        /// <param name="errorCode">the raised error code</param>
        public ElsterTimeRangeException(string message, int errorCode) : base(message, errorCode)
        {
        }
    }
}
