namespace OpenAccess {

    /// <summary>
    /// The lock <see cref="ITransaction.Lock"/> takes on an object.
    /// </summary>
    public enum LockMode {
        NONE,
        SHARED
    }
}
