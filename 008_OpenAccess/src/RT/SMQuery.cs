/*
 * Finds the DisconnectedStateManager attached to an enhanced object by installing one shared
 * SMQuery instance as its state manager and reading what that instance leaves in found.
 */
namespace OpenAccess.RT
{
    internal sealed class SMQuery : DisconnectedStateManager
    {
        static SMQuery()
        {
            // Registered as an authorized state manager class before the shared instance is
            // created.
            PersistentClassesRegistry.registerAuthorizedStateManagerClass (ClassHelper.FromType(typeof(SMQuery)));
            query = new SMQuery();
        }
        private static SMQuery query;
        internal DisconnectedStateManager found = null;
        internal static DisconnectedStateManager _getSM(SPI.dataobjects.PersistenceCapable pc)
        {
            DisconnectedStateManager res;
            // The lock serializes use of the single shared instance and its found field.
            lock (query)
            {
                pc.OpenAccessEnhancedReplaceStateManager(query);
                // When nothing is found, the object's state manager is set to null.
                if (query.found == null) pc.OpenAccessEnhancedReplaceStateManager(null);
                res = query.found;
                query.found = null;
                return res;
            }
        }
        #region StateManager Members

        public SPI.dataobjects.StateManager replacingStateManager(SPI.dataobjects.PersistenceCapable pc, SPI.dataobjects.StateManager sm)
        {
            return sm;
        }

        #endregion
    }
}
