namespace Ixdalor
{
    /// <summary>
    /// HTTP status codes that the server answered with, reported as error codes.
    /// </summary>
    public enum HTTPError
    {
        BadRequest = 400,
        Unauthorized = 401,
        Forbidden = 403,
        NotFound = 404,
        RequestTimeout = 408,
        InternalServerError = 500,
        ServiceUnavailable = 503,
    }
}
