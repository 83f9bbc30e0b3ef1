namespace OpenAccess {

    /// <summary>
    /// The concurrency control of a transaction (<see cref="ITransactionProperties.Concurrency"/>).
    /// </summary>
    public enum TransactionMode {
        OPTIMISTIC,
        PESSIMISTIC,
        NOLOCK
    }
}
