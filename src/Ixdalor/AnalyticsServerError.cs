namespace Ixdalor
{
    /// <summary>
    /// Error codes related to the Analytics API when connection to the server is successful.
    /// </summary>
    public enum AnalyticsServerError
    {
        /// <summary>
        /// The response from the server was invalid.
        /// </summary>
        InvalidResponse = 30001,

        /// <summary>
        /// The event was rejected by the server.
        /// </summary>
        EventRejected = 30002,

        /// <summary>
        /// Event size exceeds the maximum of 32 KB.
        /// </summary>
        EventSizeTooLarge = 30003,

        /// <summary>
        /// Event property size exceeds the maximum of 1 KB.
        /// </summary>
        EventPropertySizeTooLarge = 30004,

        /// <summary>
        /// The event contains an invalid array.
        /// </summary>
        EventContainsInvalidArray = 30005,
    }
}
