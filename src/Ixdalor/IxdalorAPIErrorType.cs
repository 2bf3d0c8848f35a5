namespace Ixdalor
{
    /// <summary>
    /// The kinds of error an API call can report, each by the first code of its range: the HTTP,
    /// standard, common API, analytics and bank errors.
    /// </summary>
    public enum IxdalorAPIErrorType
    {
        HTTP = 400,
        Standard = 10001,
        CommonAPI = 20001,
        AnalyticsServer = 30001,
        Bank = 40001,
    }
}
