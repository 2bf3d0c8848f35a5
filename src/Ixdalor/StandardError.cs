namespace Ixdalor
{
    /// <summary>
    /// Error codes the SDK reports itself, before or without an answer from the server. They use the
    /// 10000 range.
    /// </summary>
    public enum StandardError
    {
    }
}
