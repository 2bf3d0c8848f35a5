namespace Ixdalor
{
    /// <summary>
    /// The SimpleAPIStatus are either generic API responses that mean the individual methods in the API are
    /// successful or they return some unexpected error. Unlike CancelableAPIStatus these API calls cannot be
    /// canceled in the current implementation.
    /// </summary>
    public enum SimpleAPIStatus
    {
        /// <summary>
        /// The individual method of the API is successful.
        /// </summary>
        SimpleAPIStatusSuccess = 0,

        /// <summary>
        /// The individual method of the API encounters an unknown and thus unexpected error such as a server side
        /// error.
        /// </summary>
        SimpleAPIStatusError = 1,
    }
}
