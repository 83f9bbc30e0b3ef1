namespace OpenAccess {

    /// <summary>
    /// An OQL or SQL query of an object scope.
    /// </summary>
    public interface IQuery {

        IQueryResult Execute();

        IQueryResult Execute(params object[] args);

        void Compile();

        bool ForwardsOnly {
            get;
            set;
        }

        bool IgnoreUncommitted {
            get;
            set;
        }

        int MaxResultCount {
            get;
            set;
        }

        /// <summary>
        /// The query text sent to the backend.
        /// </summary>
        string BackendQuery {
            get;
        }

        string Expression {
            get;
        }

        /// <summary>
        /// Sets the number of results fetched at a time.
        /// </summary>
        IQuery Prefetch(int number);
    }
}
