namespace Ixdalor
{
    /// <summary>
    /// The steps of a bank transaction, from creation to its end.
    /// </summary>
    public enum TransactionState
    {
        New = 0,
        Authorized = 1,
        Open = 2,
        Closed = 3,
        Canceled = 4,
        Error = 5,
        Unknown = 6,
    }
}
