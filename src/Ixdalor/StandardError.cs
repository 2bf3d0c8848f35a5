namespace Ixdalor
{
    /// <summary>
    /// Error codes the SDK reports itself, before or without an answer from the server. They use the
    /// 10000 range.
    /// </summary>
    public enum StandardError
    {
        NetworkUnavailable = 10001,
        RequestTimedOut = 10002,
        InvalidResponse = 10003,
        NotLoggedIn = 10004,
        InvalidArgument = 10005,
        RequestCanceled = 10006,
        Unknown = 10007,
    }
}
