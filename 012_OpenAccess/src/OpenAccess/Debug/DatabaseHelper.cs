/*
 * Static debugging helpers that reach through a Database to the persistence manager factory behind
 * its adapter, to count open managers, clear the connection pool, evict cached instances and read
 * or write adapter properties. Every helper that takes a Database casts db.Adapter to
 * DatabaseAdapter, so a Database with another adapter type fails with InvalidCastException. The
 * EditorBrowsable attribute hides the class from editor completion.
 */
using System;

using OpenAccess.RT;

using com.valvirel.core.jdo;
using java.util;

namespace OpenAccess.Debug {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class DatabaseHelper {
        public static bool IsPoetInitialized {
            get {
                return false;
            }
        }


        public static void SetConfiguration(string key, string value) {
            throw new Exception("SetConfiguration not implemented");
        }

        public static string GetConfiguration(string key) {
            throw new Exception("GetConfiguration not implemented");
        }



        /// <summary>
        /// Returns the number of connections that are currently in use.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <returns>The number of current connections.</returns>
        public static int GetConnectionCount(Database db) {
            // Returns -1 when the adapter has no factory and 0 when the factory has no manager
            // list. Otherwise it counts the managers whose isClosed is false: with three managers,
            // one of them closed, the result is 2.
            PersistenceManagerFactoryBase impl = (PersistenceManagerFactoryBase)((DatabaseAdapter)db.Adapter).GetImpl();
            if (impl == null) { return -1;}
            java.util.List pms = impl.getPersistenceManagers();
            if (pms == null) return 0;
            int count = 0;
            java.util.Iterator iter = pms.iterator();
            while (iter.hasNext()) {
                PersistenceManager pm = (PersistenceManager)iter.next();
                if (!pm.isClosed()) count++;
            }
            return count;
        }

        public static java.util.Properties GetBackendProperties(Database db) {
            throw new Exception("GetBackendProperties not implemented");
        }

        public static void ClearConnectionPool(Database db) {
            PersistenceManagerFactoryBase impl = (PersistenceManagerFactoryBase)((DatabaseAdapter)db.Adapter).GetImpl();
            // Hands null as the argument to the factory's clearConnectionPool.
            impl.clearConnectionPool(null);
        }

        public static void SetProperty(Database db, string key, string value) {
            ((DatabaseAdapter)db.Adapter).SetProperty(key, value);
        }

        public static string GetProperty(Database db, string key) {
            return ((DatabaseAdapter)db.Adapter).GetProperty(key);
        }
        /// <summary>
        /// The Type is turned into a reflection Class before eviction, with true as the second
        /// argument; with no factory the call does nothing.
        /// </summary>
        public static void EvictFromCache(Database db, System.Type typ) { 
            PersistenceManagerFactoryBase factory = (PersistenceManagerFactoryBase)((DatabaseAdapter)db.Adapter).GetImpl();
            if(factory!=null)
                factory.evictAll(ClassHelper.FromType(typ), true);
        }
    }
}
