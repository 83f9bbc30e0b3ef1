namespace OpenAccess {

    /// <summary>
    /// Implemented by a persistent class to be called back by the runtime: after its fields are
    /// loaded, before it is stored, and before it is removed from the scope.
    /// </summary>
    public interface IInstanceCallbacks {

        void PostLoad();

        void PreStore();

        void PreRemove(IObjectScope objectScope);
    }
}
