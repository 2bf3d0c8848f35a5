namespace Ixdalor
{
    /// <summary>
    /// The DismissableAPIStatus are either generic API responses that mean the individual methods in the API are
    /// successful, they return some unexpected error or are generated when the webview that supports a webgame is
    /// closed.
    /// </summary>
    public enum DismissableAPIStatus
    {
        /// <summary>
        /// The individual method of the API is successful.
        /// </summary>
        DismissableAPIStatusSuccess = 0,

        /// <summary>
        /// The individual method of the API encounters an unknown and thus unexpected error such as a server side
        /// error.
        /// </summary>
        DismissableAPIStatusError = 1,

        /// <summary>
        /// Indicates whether the dialog box was dismissed. The user might have clicked outside the dialog box,
        /// pressed the back button or some other actions depending on what triggered the dialog.
        /// </summary>
        DismissableAPIStatusDismiss = 2,
    }
}
