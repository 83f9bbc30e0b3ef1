/*
 * Finds a persistent object's disconnected state manager by passing the shared query instance to
 * the object and reading back whatever that call left in found. Callers are serialized by the lock
 * because found is shared.
 */
using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT
{
    internal sealed class SMQuery : DisconnectedStateManager 
    {
        private static SMQuery query;

        static SMQuery () 
        {
            PersistentClassesRegistry.registerAuthorizedStateManagerClass (ClassHelper.FromType(typeof(SMQuery)));
            query = new SMQuery ();
        }

        internal static DisconnectedStateManager _getSM(PersistenceCapable pc) 
        {
            DisconnectedStateManager result;
            lock (query) 
            {
                pc.OpenAccessEnhancedReplaceStateManager (query); 
                if (query.found == null) 
                {
                    // Nothing was found, so the object gets null rather than keeping the query
                    // instance as its manager.
                    pc.OpenAccessEnhancedReplaceStateManager (null);
                }
                result = query.found;
                // Reset so the next caller never sees a stale result.
                query.found = null;
            }
            return result;
        }

        internal DisconnectedStateManager found;    // Temporary result container.
            
        public StateManager replacingStateManager(PersistenceCapable pc,
                                                  StateManager sm) 
        {
            return sm;
        }

        public SMQuery() {}
    }
}
