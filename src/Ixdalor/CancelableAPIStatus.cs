namespace Ixdalor
{
    /// <summary>
    /// The CancelableAPIStatus are either generic API responses that mean the individual methods in the API are
    /// successful, they return some unexpected error or are generated when an ongoing API request is canceled.
    /// </summary>
    public enum CancelableAPIStatus
    {
        /// <summary>
        /// The individual method of the API is successful.
        /// </summary>
        CancelableAPIStatusSuccess = 0,

        /// <summary>
        /// The individual method of the API encounters an unknown and thus unexpected error such as a server side
        /// error.
        /// </summary>
        CancelableAPIStatusError = 1,

        /// <summary>
        /// Indicates whether the request was canceled without the request returning a status, such as when the
        /// network is unavailable.
        /// </summary>
        CancelableAPIStatusCancel = 2,
    }
}
