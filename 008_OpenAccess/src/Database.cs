using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;

namespace OpenAccess {

    /// <summary>
    /// This class represents a database. It hands out object scopes and gives access
    /// to the properties of the database.
    /// </summary>
    public class Database : IDisposable {

        /// <summary>
        /// All instance members except Properties forward to this adapter.
        /// </summary>
        private OpenAccess.SPI.IDatabaseAdapter del;

        /// <summary>
        /// Created once in the constructor with a back reference to this database.
        /// </summary>
        private IDatabaseProperties properties;

        /// <summary>
        /// Sets the active state of a database.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="value">The new active state.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void SetActive(Database db, bool value) {
            // The static registry is shared by all Database instances.
            reg.SetActive(db, value);
        }

        /// <summary>
        /// Constructs a database for the given adapter.
        /// </summary>
        /// <param name="dbAdapter">The database adapter.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [CLSCompliant(false)]
        public Database(OpenAccess.SPI.IDatabaseAdapter dbAdapter) {
            this.del = dbAdapter;
            this.properties = new DatabaseProperties(this);
        }

        /// <summary>
        /// Converts a connection id into a connection url.
        /// </summary>
        /// <param name="conId">The connection id.</param>
        /// <returns>The connection url.</returns>
        [CLSCompliant(false)]
        [Obsolete("this is not a public method!")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string ConnectionId2URL(string conId) {
            return reg.ConnectionId2URL(conId);
        }

        /// <summary>
        /// Gets the database for the given connection id.
        /// </summary>
        /// <param name="connectionId">The connection id.</param>
        /// <returns>The database.</returns>
        public static Database Get(string connectionId) {
            // Null and empty ids are rejected before the registry is consulted. This form passes
            // no configuration override.
            if (connectionId == null || connectionId.Length == 0)
                throw new ArgumentException("No connectionId given", "connectionId");
            return reg.GetDatabase(connectionId, (XmlElement) null);
        }

        /// <summary>
        /// Gets the database for the given connection id with an overriding configuration.
        /// </summary>
        /// <param name="connectionId">The connection id.</param>
        /// <param name="configOverride">The overriding configuration.</param>
        /// <returns>The database.</returns>
        public static Database Get(string connectionId, XmlElement configOverride) {
            if (connectionId == null || connectionId.Length == 0)
                throw new ArgumentException("No connectionId given", "connectionId");
            // Unlike the one-argument form, a null override is an error here rather than meaning
            // none.
            if (configOverride == null)
                throw new ArgumentException("No configOverride given", "configOverride");
            return reg.GetDatabase(connectionId, configOverride);
        }

        /// <summary>
        /// Gets the database for the given connection id with an overriding configuration
        /// and the given entry assemblies.
        /// </summary>
        /// <param name="connectionId">The connection id.</param>
        /// <param name="configOverride">The overriding configuration.</param>
        /// <param name="entryAssemblies">The entry assemblies.</param>
        /// <returns>The database.</returns>
        public static Database Get(string connectionId, XmlElement configOverride, Assembly[] entryAssemblies) {
            if (connectionId == null || connectionId.Length == 0)
                throw new ArgumentException("No connectionId given", "connectionId");
            if (configOverride == null)
                throw new ArgumentException("No configOverride given", "configOverride");
            // Only the first entry is checked for null. Later entries are passed on as given.
            if (entryAssemblies == null || entryAssemblies.Length == 0 || entryAssemblies[0] == null)
                throw new ArgumentException("No entryAssemblies given", "entryAssemblies");
            return reg.GetDatabase(connectionId, configOverride, entryAssemblies);
        }

        /// <summary>
        /// Gets a new object scope for this database.
        /// </summary>
        /// <returns>The object scope.</returns>
        public virtual IObjectScope GetObjectScope() {
            return del.GetObjectScope();
        }

        /// <summary>
        /// Gets a new object scope for this database for the given user.
        /// </summary>
        /// <param name="username">The user name.</param>
        /// <param name="password">The password.</param>
        /// <returns>The object scope.</returns>
        public virtual IObjectScope GetObjectScope(string username, string password) {
            return del.GetObjectScope(username, password);
        }

        /// <summary>
        /// Gets the connection url of this database.
        /// </summary>
        public string ConnectionURL {
            get {
                return del.ConnectionURL;
            }
        }

        /// <summary>
        /// Gets the properties of this database.
        /// </summary>
        public IDatabaseProperties Properties {
            get {
                return properties;
            }
        }

        /// <summary>
        /// Closes this database and removes it from the registry.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Dispose() {
            // Synchronized on this instance, so concurrent Dispose calls run one after another.
            // The adapter is closed first, then the registry entry is removed by connection id, or
            // by URL when the adapter has no id.
            del.Close(true);
            reg.Remove(del.ConnectionId == null ? ConnectionURL : del.ConnectionId);
        }

        /// <summary>
        /// Gets the underlying database adapter.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [CLSCompliant(false)]
        public OpenAccess.SPI.IDatabaseAdapter Adapter {
            get {
                return del;
            }
        }

        /// <summary>
        /// Parses an object id of the given type from its string form.
        /// </summary>
        /// <param name="t">The persistent type.</param>
        /// <param name="oidstr">The string form of the object id.</param>
        /// <returns>The object id.</returns>
        public static IObjectId ParseObjectId(Type t, string oidstr) {
            return OpenAccess.SPI.Backends.GetGenieBackend().ObjectId(t, oidstr);
        }

        /// <summary>
        /// Gets the class id of the given type.
        /// </summary>
        /// <param name="t">The persistent type.</param>
        /// <returns>The class id.</returns>
        public int GetClassId(Type t) {
            return del.GetClassId(t);
        }

        /// <summary>
        /// Gets the context the given persistent object belongs to.
        /// </summary>
        /// <param name="persistentObject">The persistent object.</param>
        /// <returns>The object scope or the object container of the object.</returns>
        public static IObjectContext GetContext(object persistentObject) {
            OpenAccess.SPI.dataobjects.PersistenceCapable pc =
                persistentObject as OpenAccess.SPI.dataobjects.PersistenceCapable;
            // Null is tested only after the cast fails. Null gets ArgumentNullException, and any
            // other non-enhanced object gets the binding error.
            if (pc == null) {
                if (persistentObject == null)
                    throw new ArgumentNullException("persistentObject");
                throw OpenAccess.RT.BindingSupportImpl.Instance.objectNotEnhanced(persistentObject);
            }
            OpenAccess.RT.PersistenceManager pm = pc.OpenAccessEnhancedGetPersistenceManager();
            if (pm != null) {
                // An object bound to a manager yields that manager's user object, or null if that
                // object is not a scope. Objects without a manager fall through to the container
                // lookup.
                IObjectScope scope = pm.getUserObject() as IObjectScope;
                return scope;
            }
            return ObjectContainer.getObjectContainer(pc);
        }

        /// <summary>
        /// Gets the object id of the given persistent object.
        /// </summary>
        /// <param name="persistenceCapable">The persistent object.</param>
        /// <returns>The object id or null.</returns>
        public static IObjectId GetObjectId(object persistenceCapable) {
            OpenAccess.SPI.dataobjects.PersistenceCapable pc =
                persistenceCapable as OpenAccess.SPI.dataobjects.PersistenceCapable;
            if (pc != null) {
                object id = pc.OpenAccessEnhancedGetObjectId();
                // An object whose enhanced id is null yields null.
                if (id == null)
                    return null;
                IObjectId oid = id as IObjectId;
                if (oid != null)
                    return oid;
                // Ids that are not IObjectId are converted by parsing their string form for the
                // object's runtime type.
                return ParseObjectId(persistenceCapable.GetType(), id.ToString());
            }
            throw OpenAccess.RT.BindingSupportImpl.Instance.objectNotEnhanced(persistenceCapable);
        }

        /// <summary>
        /// Gets the default transaction properties of this database.
        /// </summary>
        public ITransactionProperties DefaultTransactionProperties {
            get {
                return del.DefaultTransactionProperties;
            }
        }

        /// <summary>
        /// A single static registry, shared by all Database members.
        /// </summary>
        private static DBRegistry reg = new DBRegistry();
    }
}
