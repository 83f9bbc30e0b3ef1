namespace OpenAccess.RT {
    /// <summary>
    /// The string form of a serialized object id, which the persistence manager turns back into
    /// its object.
    /// </summary>
    sealed partial class SerializedObjectId {
        internal string Id {
            get { return id; }
        }
    }
}
