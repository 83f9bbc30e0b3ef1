namespace OpenAccess {

    /// <summary>
    /// The settings a transaction begins with; they cannot change while it is active.
    /// </summary>
    public interface ITransactionProperties {

        TransactionMode Concurrency {
            get;
            set;
        }

        bool RetainValues {
            get;
            set;
        }

        bool RestoreValues {
            get;
            set;
        }

        bool RefreshReadObjectsInNewTransaction {
            get;
            set;
        }
    }
}
