using Lannetra.Components.ElsterInterfaces.V2;

namespace Lannetra.Components.ElsterAccess
{
    /// <summary>
    /// Communication class between elster interface and eric api.
    /// </summary>
    /// <seealso cref="IProcessResult"/>
    public class ProcessResult : IProcessResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessResult"/> class.
        /// </summary>
        public ProcessResult()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessResult"/> class with additional data for the class properties.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="errorText">Error text.</param>
        /// <param name="serverResult">Server result data.</param>
        /// <param name="serverAnswer">Server answer.</param>
        public ProcessResult(int errorCode, string errorText, object serverResult, object serverAnswer)
        {
            // The code is the raw Eric code as int; by the checks in the operation above,
            // EricFehlerCode.Successful marks success.
            ErrorCode = errorCode;
            ErrorText = errorText;
            // These hold deserialised objects or null when the text was missing or could not be
            // read, so callers must check for null.
            ServerResult = serverResult;
            // The answer has the same shape as the server result.
            ServerAnswer = serverAnswer;
        }

        /// <summary>
        /// Gets the error code of the eric wrapper.
        /// </summary>
        public int ErrorCode { get; private set; }

        /// <summary>
        /// Gets the error text of the eric wrapper.
        /// </summary>
        public string ErrorText { get; private set; }

        /// <summary>
        /// Gets the eric object server data.
        /// </summary>
        public object ServerResult { get; private set; }

        /// <summary>
        /// Gets the answer data.
        /// </summary>
        public object ServerAnswer { get; private set; }
    }
}
