namespace Ixdalor
{
    /// <summary>
    /// The steps of a bank transaction, from creation to its end.
    /// </summary>
    public enum TransactionState
    {
    }
}
