namespace Ixdalor
{
    /// <summary>
    /// HTTP status codes that the server answered with, reported as error codes.
    /// </summary>
    public enum HTTPError
    {
    }
}
