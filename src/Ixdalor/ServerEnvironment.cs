namespace Ixdalor
{
    /// <summary>
    /// The ServerEnvironment enum determines which environment to send SSO API requests to
    /// </summary>
    public enum ServerEnvironment
    {
        /// <summary>
        /// Production server
        /// </summary>
        Production = 0,
        /// <summary>
        /// Testing server
        /// </summary>
        Sandbox = 1,
    }
}
