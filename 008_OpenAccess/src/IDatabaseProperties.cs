namespace OpenAccess {

    /// <summary>
    /// Properties of a database (<see cref="Database.Properties"/>).
    /// </summary>
    public interface IDatabaseProperties {

        /// <summary>
        /// How long, in milliseconds, the database stays open after its last object scope is
        /// closed; negative for ever, 0 for not at all.
        /// </summary>
        long ConnectionTimeout {
            get;
            set;
        }
    }
}
