namespace Ixdalor
{
    /// <summary>
    /// Error codes common to Mobage REST based API.
    /// </summary>
    public enum CommonAPIError
    {
        /// <summary>
        /// The session is invalid. This may occur because the session has timed out. This value generally applies
        /// to requests to login based API.
        /// </summary>
        InvalidSession = 20001,

        /// <summary>
        /// A required parameter on the endpoint is missing.
        /// </summary>
        MethodMissingArgument = 20002,

        /// <summary>
        /// One of the parameters is invalid.
        /// </summary>
        MethodInvalidArgument = 20003,

        /// <summary>
        /// The request is not implemented.
        /// </summary>
        MethodNotImplemented = 20004,

        /// <summary>
        /// The request is not supported.
        /// </summary>
        MethodNotSupported = 20005,
    }
}
