/*
 * Opens and manages a database connection for the runtime and supplies the helpers that
 * persistence uses around it. DatabaseAdapter builds a single persistence manager factory on first
 * use. It merges explicitly set properties with configuration properties, loads the backend driver
 * assembly and collects mapping metadata from enhanced assemblies. It then hands out object
 * scopes, counting them to mark the database active, idle or closed. The externalizers and
 * SerializationHelper turn blobs and object graphs into byte arrays, writing persistent references
 * as object ids. ExtentImpl, FetchPlanImpl, FilteringClosure and MessageAdapter are thin wrappers
 * that forward to the underlying persistence manager or output sink.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;
using OpenAccess.SPI;
using OpenAccess.Config;
using OpenAccess.Config.Sql;
using OpenAccess.Config.References;
using java.util;
using OpenAccess.SPI.Util;
using ArrayList = System.Collections.ArrayList;

namespace OpenAccess.RT {
    /// <summary>
    /// Owns the lazily created persistence manager factory for one connection URL or connection id.
    /// It also tracks every object scope it has handed out, so that closing and timeouts can act on
    /// them.
    /// </summary>
    public class DatabaseAdapter : IDatabaseAdapter {
        private Database database;
        private string url;
        private string connectionId;

        private ConfigManager configManager;
        private XmlElement configOverride;

        /// <summary>
        /// Null until the first call that needs the factory; IsOpened reports exactly this, and
        /// Close sets it back to null.
        /// </summary>
        private PersistenceManagerFactory pmf = null;
        /// <summary>
        /// Properties set through SetProperty before the factory exists; they take precedence over
        /// configuration values when the factory is built.
        /// </summary>
        private Properties pmfProps = new Properties();
        /// <summary>
        /// Only Close(true) sets this, after which SetProperty, ConnectionTimeout changes and
        /// factory creation throw ObjectDisposedException.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// -1 means no timeout handling when the last scope closes, 0 closes the adapter then, and
        /// a positive value only marks the database inactive; Close resets it to -1.
        /// </summary>
        private long timeout = -1;
        /// <summary>
        /// Adapter-wide defaults applied to every new scope when it is created, so later changes
        /// affect only scopes created afterwards.
        /// </summary>
        private TransactionProperties txnProps = new TransactionProperties();

        //the following two attributes are to reduce reengineering/caching overhead if the connectionstring 
        //is not equivalent to the one passed by the api
        private string user = null;
        private int passwdHash = 0;

        /// <summary>
        /// Scopes registered by GetObjectScope and not yet deregistered; guarded by the
        /// synchronized Register, Deregister and Close methods.
        /// </summary>
        private ArrayList openScopes = new ArrayList();

        /// <summary>
        /// The URL is parsed here to record the credentials it carries, so that
        /// GetObjectScope(username, password) can later reject conflicting credentials.
        /// </summary>
        internal DatabaseAdapter(string url, string _connectionId, ConfigManager _configManager) {
            this.url = url;
            this.connectionId = _connectionId;
            this.configManager = _configManager;

            if (configManager != null)
                this.configOverride = configManager.ConfigOverride;
            else
                this.configOverride = null;

            ConnectionString cs = new ConnectionString(url);
            // With integrated security no user is recorded and passwdHash stays 0, so
            // CheckUserPassword lets any API credentials pass until the first GetObjectScope call
            // with credentials records them.
            if (!cs.IntegratedSecurity) {
                user = cs.User;
                passwdHash = cs.Password.GetHashCode();
            }
        }

        /// <summary>
        /// Set after construction; Database, RegisterObjectScope and DeregisterObjectScope pass
        /// this value on, so it must be set before scopes are created.
        /// </summary>
        internal void SetDatabase(Database _db) {
            database = _db;
        }

        #region IDatabaseAdapterExtension Members

        internal string GetProperty(string key) {
            return pmfProps.getProperty(key);
        }

        /// <summary>
        /// Properties can only change while the factory is closed, because it reads pmfProps once,
        /// at creation.
        /// </summary>
        internal void SetProperty(string key, string value) {
            CheckNotDisposed();
            if (pmf != null)
                throw BindingSupportImpl.Instance.invalidOperation("The Database has already been opened");
            pmfProps.setProperty(key, value);
        }

        #endregion

        /// <summary>
        /// Gets the meta data, contained in calling and referenced assemblies
        /// </summary>
        private com.valvirel.core.metadata.parser.JdoRoot[] GetPersistentClassesConfig(OpenAccess.Config.ConfigManager configManager, ArrayList jdoRootsArrayList) {
            //we want be able to get meta data without the config file, if an .NET Assemblies uses OpenAccess 
            //instancedata enhancer and only makes a simple backend.AddDatabase without further config 
            System.Reflection.Assembly a = System.Reflection.Assembly.GetEntryAssembly();
            // The entry assembly is scanned first so that an application using enhanced classes
            // works without naming itself in the config file; GetEntryAssembly can return null,
            // for example when hosted from unmanaged code.
            if (a != null && ConfigCollector.IsEnhanced(a, true)) {
                ConfigCollector cc = new ConfigCollector(a, a);
                OpenAccess.RT.Metadata.ConfigBuilder cb = new OpenAccess.RT.Metadata.ConfigBuilder(a.FullName);
                cc.Collect(cb, null, false);
                // Inserting at index 0 puts assembly-derived roots ahead of the roots already in
                // the list that came from mapping XML.
                jdoRootsArrayList.Insert(0, cb.Root);
            }

            //we do also want to get metadata(persistent classes) from assemblies which were specified inside the config file
            ReferenceData[] r = configManager.GetReferences();

            // Console logging of references requires both settings; GetProperty reads pmfProps,
            // which already holds the merged configuration values at this point.
            bool log = GetProperty("valvirel.logging.logEvents") == "all" && GetProperty("valvirel.logging.logEventsToSysOut") == "true";

            if (log) {
                System.Console.WriteLine("Used Config References:");
                for (int i = 0; i < r.Length; i++) {
                    System.Console.WriteLine(i + " :  " + r[i].AssemblyName);
                    System.Console.WriteLine("    Assembly=  " + r[i].Assembly.GetName());
                    System.Console.WriteLine("    ConfigFile=" + r[i].ConfigSource);
                }
            }

            //iterate over referenced assemblies specied in config file
            for (int i = 0; i < r.Length; i++) {
                System.Reflection.Assembly asm1 = r[i].Assembly;
                // The entry assembly is skipped here so its metadata is not collected twice when
                // the config file also references it.
                if (ConfigCollector.IsEnhanced(asm1, true) && !asm1.Equals(a)) {
                    ConfigCollector cc = new ConfigCollector(asm1, asm1);
                    OpenAccess.RT.Metadata.ConfigBuilder cb = new OpenAccess.RT.Metadata.ConfigBuilder(asm1.FullName);
                    cc.Collect(cb, null, false);
                    jdoRootsArrayList.Insert(0, cb.Root);
                }
            }

            // Because each root is inserted at the front, the final order is the last config
            // reference first, then earlier references, then the entry assembly, then mapping-XML
            // roots. With references R1 and R2 and one XML root X, that gives [R2, R1, entry, X].
            com.valvirel.core.metadata.parser.JdoRoot[] mappingXmlNodes = (com.valvirel.core.metadata.parser.JdoRoot[])jdoRootsArrayList.ToArray(typeof(com.valvirel.core.metadata.parser.JdoRoot));
            return mappingXmlNodes;
        }

        /// <summary>
        /// This method lazily creates a PersistenceManagerFactory if it is not already present.
        /// An already present PersistenceManagerFactory is therefore not altered.
        /// </summary>
        private void AssertPersistenceManagerFactory(string usr, string password) {
            CheckNotDisposed();

            if (pmf != null)
                return;

            // The finally block drops the config manager whether or not building the properties
            // succeeds. A retry after a failure therefore creates a fresh runtime config manager
            // instead of reusing one.
            try {
                // Without a config manager from the constructor, one is created from the
                // connection id and the stored override.
                if (configManager == null)
                    configManager = Backends.CreateRuntimeConfigManager(this.ConnectionId, configOverride, null);

                ArrayList metadataObjects = new ArrayList();
                Properties configProps = GetConfigProperties(configManager, this.url, usr, password, ConnectionId, metadataObjects);

                // Config values fill only keys that are still missing, so a value set through
                // SetProperty overrides the same key from configuration.
                Enumeration keys = configProps.keys();
                while (keys.hasMoreElements()) {
                    string key = (string)keys.nextElement();
                    if (pmfProps.getProperty(key) == null)
                        pmfProps.setProperty(key, configProps.getProperty(key));
                }

                // Must support lockTimeOut feature
                string lockTimeOutValue = pmfProps.getProperty("valvirel.lockTimeout");
                // A lockTimeout setting is folded into the valvirel.properties string unless that
                // string already names LOCK_TIMEOUT. If valvirel.properties is absent, the C#
                // concatenation treats null as empty and yields ";LOCK_TIMEOUT=" followed by the
                // value.
                if (lockTimeOutValue != null) {
                    string valvirelPropertiesValue = pmfProps.getProperty("valvirel.properties");
                    if (valvirelPropertiesValue != null && valvirelPropertiesValue.IndexOf("LOCK_TIMEOUT=") > -1)
                        pmfProps.put("valvirel.properties", valvirelPropertiesValue);
                    else
                        pmfProps.put("valvirel.properties", valvirelPropertiesValue + ";LOCK_TIMEOUT=" + lockTimeOutValue);
                }

                //don't load persistent classes if config reveng is active
                if (connectionId != null || url.IndexOf(";ConnectOnly=true") < 0) {
                    // Persistent class metadata is skipped only when there is no connection id and
                    // the URL contains ";ConnectOnly=true"; in every other case the roots go into
                    // the factory properties under "roots".
                    com.valvirel.core.metadata.parser.JdoRoot[] roots = GetPersistentClassesConfig(configManager, metadataObjects);
                    pmfProps.put("roots", roots);
                }
            } finally {
                configManager = null;
            }

            // The driver assembly is loaded from the merged ConnectionURL before the factory is
            // requested, and the ignore-cache option is forced on regardless of configuration.
            LoadDriver(pmfProps);
            pmfProps.put("OpenAccess.RT.option.IgnoreCache", "true");
            pmf = Helper.getPersistenceManagerFactory(pmfProps);
        }

        /// <summary>
        /// With a connection id, properties and mapping XML come from the config manager, and the
        /// XML is parsed into roots appended to jdoRootsArrayList. Without one, defaults are
        /// derived from the URL, and the URL plus any non-null user and password become connection
        /// options.
        /// </summary>
        internal static Properties GetConfigProperties(ConfigManager configManager, string _url, string user, string password, string connectionId, System.Collections.ArrayList jdoRootsArrayList) {
            Properties configProps = null;
            if (connectionId != null) {
                System.Collections.ArrayList mappingXmlNodes = new System.Collections.ArrayList();
                System.Collections.ArrayList mappingSources = new System.Collections.ArrayList();
                configProps = configManager.GetGenieConfigProps(user, password, mappingXmlNodes, mappingSources);
                ConvertMappingXmlNodes2JdoRoots(mappingXmlNodes, mappingSources, jdoRootsArrayList);
            } else {
                // In this branch no mapping roots are added, so jdoRootsArrayList is left as
                // passed.
                configProps = new Properties();
                ConfigManager.SetDefaultGenieProperties(configProps, new ConnectionString(_url));
                configProps.put("OpenAccess.RT.option.ConnectionURL", _url);
                if (user != null)
                    configProps.put("OpenAccess.RT.option.ConnectionUserName", user);
                if (password != null)
                    configProps.put("OpenAccess.RT.option.ConnectionPassword", password);
            }
            return configProps;
        }

        /// <summary>
        /// mappingXmlNodes and mappingSources are parallel lists: the i-th source string becomes
        /// the name of the root parsed from the i-th node, so the sources list must be at least as
        /// long.
        /// </summary>
        internal static void ConvertMappingXmlNodes2JdoRoots(System.Collections.ArrayList mappingXmlNodes, System.Collections.ArrayList mappingSources, System.Collections.ArrayList jdoRootsArrayList) {
            com.valvirel.core.metadata.parser.MetaDataParser parser = new com.valvirel.core.metadata.parser.MetaDataParser();
            int i = 0;
            foreach (XmlNode xmlNode in mappingXmlNodes) {
                com.valvirel.core.metadata.parser.JdoRoot root = parser.parse(xmlNode);
                root.name = (string)mappingSources[i++];
                jdoRootsArrayList.Add(root);
            }
        }

        /// <summary>
        /// Reads the driver type from the ConnectionURL property, so that property must be present
        /// in props.
        /// </summary>
        internal static void LoadDriver(java.util.Properties props) {
            ConnectionString cs = new ConnectionString(props.getProperty("OpenAccess.RT.option.ConnectionURL"));
            LoadAssembly(cs);
        }

        /// <summary>
        /// Registers an assembly for the corresponding backend. The assembly name of each backend
        /// started with "OpenAccess" and was suffixed by the type of backend, e.g. for MS-SQL backend 
        /// the name of the associated assembly was "OpenAccess.MSSQLServer". 
        /// </summary>
        /// <param name="cs">A connection string.</param>        
        public static void LoadAssembly(ConnectionString cs) {
            // Only the three listed drivers are accepted; each loads the matching backend assembly
            // using the version taken from this assembly's type.
            switch (cs.Driver) {
                case DriverEnumeration.SQLServer:
                    AssemblyHelper.LoadWithVersionFromType("OpenAccess.MSSQLServer", typeof(DatabaseAdapter));
                    break;
                case DriverEnumeration.ADONET: AssemblyHelper.LoadWithVersionFromType("OpenAccess.Adonet", typeof(DatabaseAdapter)); break;
                case DriverEnumeration.Oracle: AssemblyHelper.LoadWithVersionFromType("OpenAccess.Oracle", typeof(DatabaseAdapter)); break;
                // Any other driver value fails here, which also stops factory creation in
                // AssertPersistenceManagerFactory.
                default: throw new System.Exception("invalid driver");
            }
        }
        /// <summary>
        /// Check if a firstUser and password are valid. Throws an Exception if not. 
        /// </summary>
        /// <remarks>
        /// This method checks 3 cases:
        /// - no user present in the Database Url userinfo
        /// -- passes
        /// - user present in the Database Url userinfo and user or password given to GetObjectScope()
        /// -- generates an exception if the users differ or if the passwords differ
        /// - user present in the Database Url userinfo and neither user nor password given to GetObjectScope()
        /// -- passes
        /// </remarks>
        internal static void CheckUserPassword(string apiUser, string apiPassword, string firstUser, int passwdHash) {

            // An empty or missing stored user means the connection string imposes no credentials,
            // so any API values pass.
            if (firstUser == null || firstUser.Length == 0) {
                return; //no user and password constraints in connectionstring
            }

            //firstUser is present and user or password is present as parameter
            if (apiUser != null || apiPassword != null) {
                // A null password hashes as 0, matching the 0 stored for a connection string
                // password that was never recorded. For example, stored user "a" with passwdHash 0
                // accepts ("a", null) but rejects ("b", null).
                int ph = apiPassword == null ? 0 : apiPassword.GetHashCode();
                // String != compares by value in C#, so only differing user text or differing
                // password hashes throw.
                if (firstUser != apiUser || passwdHash != ph) {
                    throw BindingSupportImpl.Instance.authentication("User/Password specified in config connection or database url and as GetObjectScope() parameter. You may only specify it at one position.", null);
                }
            }
        }

        public string ConnectionURL { get { return url; } }
        public string ConnectionId { get { return connectionId; } }
        public Database Database { get { return database; } }

        /// <summary>
        /// Changing the timeout is refused while scopes are open, because DeregisterObjectScope
        /// reads it when the last scope closes; assigning the current value is always allowed.
        /// </summary>
        public long ConnectionTimeout {
            get { return timeout; }
            set {
                CheckNotDisposed();
                // The equality check comes before the open-scope check, so re-setting the same
                // value succeeds even with scopes open.
                if (timeout == value)
                    return;
                CheckNoOpenObjectScopes();
                timeout = value;
            }
        }

        /// <summary>
        /// The class id the model gives the persistent type t; opens the database when it is not
        /// open yet.
        /// </summary>
        public int GetClassId(Type t) {
            // Opens the factory without credentials if needed, so the class id comes from the
            // model built from the collected metadata.
            AssertPersistenceManagerFactory(null, null);
            return ((com.valvirel.core.jdo.PersistenceManagerFactoryBase)pmf).getClassID(ClassHelper.FromType(t));
        }

        /// <summary>
        /// True from the first successful factory creation until Close.
        /// </summary>
        public bool IsOpened {
            get { return pmf != null; }
        }

        /// <summary>
        /// Creates the factory without credentials if needed, wraps a new persistence manager in a
        /// scope and registers it before applying the default transaction properties.
        /// </summary>
        public IObjectScope GetObjectScope() {
            AssertPersistenceManagerFactory(null, null);
            ObjectScope os = new ObjectScope(((com.valvirel.spi.ExtendedPersistenceManager)pmf.getPersistenceManager()), database);
            RegisterObjectScope(os);
            // Applies the adapter-wide defaults so each scope starts from the current
            // DefaultTransactionProperties.
            txnProps.CopyTo(os.TransactionProperties);
            return os;
        }
        public IObjectScope GetObjectScope(string username, string password) {
            // Credentials are checked against those recorded from the URL or from an earlier call
            // before anything is opened.
            CheckUserPassword(username, password, user, passwdHash);
            // When no user is recorded yet, the first caller's credentials become the reference
            // that later calls must match.
            if (user == null || user.Length == 0) {
                user = username;
                passwdHash = password == null ? 0 : password.GetHashCode();
            }
            // These credentials only reach factory creation if the factory does not exist yet; an
            // existing factory is reused unchanged and gets the credentials per persistence
            // manager.
            AssertPersistenceManagerFactory(username, password);
            ObjectScope os = new ObjectScope(((com.valvirel.spi.ExtendedPersistenceManager)pmf.getPersistenceManager(username, password)), database);
            RegisterObjectScope(os);
            txnProps.CopyTo(os.TransactionProperties);
            return os;
        }

        internal com.valvirel.core.jdo.ValvirelPersistenceManagerFactory GetImpl() {
            return (com.valvirel.core.jdo.ValvirelPersistenceManagerFactory)pmf;
        }

        /// <summary>
        /// Synchronized on the adapter, as are Register and Deregister, so the scope list is not
        /// changed concurrently while it is drained.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Close(bool rollbackTransactions) {
            this.configManager = null;

            // A never-opened adapter returns early, so Close(true) on it does not mark it
            // disposed.
            if (pmf == null)
                return;
            // The loop always handles the first entry. Scopes whose persistence manager is already
            // closed are removed directly, and the others are disposed, optionally after rolling
            // back an active transaction.
            while (openScopes.Count > 0) {
                ObjectScope os = (ObjectScope)openScopes[0];
                if (rollbackTransactions && os.Transaction.IsActive)
                    os.Transaction.Rollback();
                if (os.ExtendedPersistenceManager.isClosed())
                    openScopes.RemoveAt(0);
                else
                    os.Dispose();
            }

            if (pmf != null)
                pmf.close();
            pmf = null;
            pmfProps.clear();
            openScopes.Clear();
            // Only Close(true) disposes the adapter; after Close(false) the next request builds a
            // new factory. By then configManager is null, so a new runtime config manager is
            // created from the connection id.
            this.disposed = rollbackTransactions;
            timeout = -1;
        }

        /// <summary>
        /// Called when a scope goes away. With timeout 5 and one open scope, removing it marks the
        /// database inactive; with timeout 0 the adapter closes itself; with -1 nothing else
        /// happens.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        internal void DeregisterObjectScope(ObjectScope os) {
            openScopes.Remove(os);
            // The return keeps the positive-timeout case from also reaching the close branch.
            if (timeout > 0 && openScopes.Count == 0) {
                Database.SetActive(database, false);
                return;
            }
            if (timeout == 0 && openScopes.Count == 0) {
                Close(false);
            }
        }

        /// <summary>
        /// Marks the database active only on the transition from zero to one open scope.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        internal void RegisterObjectScope(ObjectScope os) {
            openScopes.Add(os);
            if (openScopes.Count == 1) {
                Database.SetActive(database, true);
            }
        }

        #region IDatabaseAdapterExtension Members

        /// <summary>
        /// Creates a blob tied to the scope's persistence manager with no initial bytes; the scope
        /// must be an ObjectScope, or the cast throws.
        /// </summary>
        public com.valvirel.spi.BlobAdapter MakeBlob(IObjectScope os, short flags) {
            com.valvirel.spi.ExtendedPersistenceManager pm = ((ObjectScope)os).ExtendedPersistenceManager;
            return new OpenAccess.RT.tracked.BlobImp((PersistenceManager)pm, null);
        }

        #endregion

        /// <summary>
        /// Guard used by every operation that would change or open the adapter.
        /// </summary>
        private void CheckNotDisposed() {
            if (disposed)
                throw new ObjectDisposedException("Database has been disposed.");
        }

        /// <summary>
        /// Used where changing a setting would be inconsistent with scopes already created under
        /// the old value.
        /// </summary>
        private void CheckNoOpenObjectScopes() {
            if (openScopes.Count > 0)
                throw new InvalidOperationException("There are open object scopes.");
        }

        #region IDatabaseAdapter Members

        /// <summary>
        /// Returns the shared instance itself, so changes made through it apply to every scope
        /// created afterwards.
        /// </summary>
        public ITransactionProperties DefaultTransactionProperties {
            get {
                return txnProps;
            }
        }
        #endregion

    }

    /// <summary>
    /// Implements the IAssemblyProvider by loading an assembly by name; returns null if it is not found
    /// </summary>
    class UserAssemblyLoader : IAssemblyProvider {
        #region IAssemblyProvider Members

        /// <summary>
        /// Only a missing file is turned into a null result; other load failures still propagate to
        /// the caller.
        /// </summary>
        public System.Reflection.Assembly Load(string assemblyName) {
            System.Reflection.Assembly asm = null;
            try {
                asm = AssemblyHelper.Load(assemblyName);
            } catch (FileNotFoundException) { }
            return asm;
        }

        #endregion
    }

    #region Externalizer

    /// <summary>
    /// Stores an OpenAccess.Blob as the raw byte array held by its implementation and rebuilds the
    /// Blob from those bytes on load.
    /// </summary>
    public class DotNetBlobExternalizer : com.valvirel.core.jdo.externalizer.Externalizer {
        public static String SHORT_NAME = "BLOB_EXTERNALIZER";

        public object toExternalForm(object pm, object o) {
            if (o == null) return null;
            try {
                // The blob's implementation must be a BlobImp; any other type throws
                // InvalidCastException, which the handler below rewraps.
                OpenAccess.RT.tracked.BlobImp blob = (OpenAccess.RT.tracked.BlobImp)((OpenAccess.Blob)o).GetImplementation();
                return blob.getValues();
            } catch (OpenAccessException) {
                // Library exceptions pass through unchanged, and any other exception becomes a
                // fatal error carrying the original exception text.
                throw;
            } catch (System.Exception x) {
                throw BindingSupportImpl.Instance.fatal(x.ToString());
            }
        }

        public object fromExternalForm(object pm, object o) {
            if (o == null) return o;
            try {
                // The stored value must be a byte array; the new BlobImp is bound to the
                // persistence manager doing the load.
                return new OpenAccess.Blob(new OpenAccess.RT.tracked.BlobImp((PersistenceManager)pm, (byte[])o), false);
            } catch (OpenAccessException) {
                throw;
            } catch (System.Exception x) {
                throw BindingSupportImpl.Instance.fatal(x.ToString());
            }
        }

        /// <summary>
        /// Both externalizers declare byte[] as their stored type.
        /// </summary>
        public OpenAccess.Reflect.Class getExternalType() {
            return ClassHelper.FromType(typeof(byte[]));
        }
    }

    /// <summary>
    /// Stores arbitrary .NET objects as binary-serialized byte arrays, writing persistent objects
    /// inside them as references by id.
    /// </summary>
    public class DotNetSerializedExternalizer : com.valvirel.core.jdo.externalizer.Externalizer {
        public static String SHORT_NAME = "DOTNET_SERIALIZED";

        public object toExternalForm(object pm, object o) {
            if (o == null) return null;
            try {
                // A fresh helper per call, with no reference list, so nothing is collected during
                // this serialization.
                return new SerializationHelper((PersistenceManager)pm).serializeObject(o, null);
            } catch (OpenAccessException) {
                throw;
            } catch (System.Exception x) {
                throw BindingSupportImpl.Instance.fatal(x.ToString());
            }
        }

        /// <summary>
        /// Null stays null; any other value must be a byte array, or deserializeObject raises an
        /// internal error that passes through as an OpenAccessException.
        /// </summary>
        public object fromExternalForm(object pm, object o) {
            if (o == null) return o;
            try {
                return new SerializationHelper((PersistenceManager)pm).deserializeObject(o);
            } catch (OpenAccessException) {
                throw;
            } catch (System.Exception x) {
                throw BindingSupportImpl.Instance.fatal(x.ToString());
            }
        }

        public OpenAccess.Reflect.Class getExternalType() {
            return ClassHelper.FromType(typeof(byte[]));
        }
    }

    [Serializable]
    sealed partial class SerializedObjectId {
        /// <summary>
        /// The object id kept only in its string form, so it can be serialized without the id type
        /// itself.
        /// </summary>
        string id;
        internal SerializedObjectId(object oid) {
            this.id = oid.ToString();
        }
    }

    /// <summary>
    /// Acts as its own surrogate selector. Persistent objects inside a serialized graph are written
    /// as their object id and resolved back through the persistence manager on load, so the rest of
    /// the graph is serialized normally.
    /// </summary>
    class SerializationHelper : System.Runtime.Serialization.ISurrogateSelector, System.Runtime.Serialization.ISerializationSurrogate {
        PersistenceManager pm;
        System.Runtime.Serialization.ISurrogateSelector nextSelector = null;
        /// <summary>
        /// When set, transient persistent-capable objects are made persistent before serialization
        /// so they have an id to write.
        /// </summary>
        bool implicitAssign = false;
        /// <summary>
        /// When set, ids are written as SerializedObjectId strings instead of ValvirelOid
        /// instances; SetObjectData must read with the same setting.
        /// </summary>
        bool serializeOidString = false;
        /// <summary>
        /// Non-null only during a serializeObject call that passed a list; GetObjectData adds each
        /// persistent object written by id.
        /// </summary>
        System.Collections.ArrayList collectedrefs = null;

        internal SerializationHelper(PersistenceManager _pm) {
            this.pm = _pm;
        }

        #region ISurrogateSelector Members

        /// <summary>
        /// Only reference types implementing PersistenceCapable are handled here; every other type
        /// is offered to the chained selector, and null is returned when there is none.
        /// </summary>
        public System.Runtime.Serialization.ISerializationSurrogate GetSurrogate(Type t, System.Runtime.Serialization.StreamingContext context, out System.Runtime.Serialization.ISurrogateSelector selector) {
            if (typeof(OpenAccess.SPI.dataobjects.PersistenceCapable).IsAssignableFrom(t) && !t.IsValueType) {
                selector = this;
                return this;
            }
            if (nextSelector != null)
                return nextSelector.GetSurrogate(t, context, out selector);
            selector = null;
            return null;
        }

        public System.Runtime.Serialization.ISurrogateSelector GetNextSelector() {
            return nextSelector;
        }

        /// <summary>
        /// Appends the selector at the end of the chain by recursing down it; only a direct attempt
        /// to chain this instance to itself is rejected.
        /// </summary>
        public void ChainSelector(System.Runtime.Serialization.ISurrogateSelector selector) {
            if (selector == this) {
                throw BindingSupportImpl.Instance.@internal("Illegal operation: ISurrogateSelector chain has cycles");
            }
            if (nextSelector == null)
                nextSelector = selector;
            else
                nextSelector.ChainSelector(selector);
        }

        #endregion

        #region ISerializationSurrogate Members

        /// <summary>
        /// Writes only an "id" entry, so none of the persistent object's fields enter the stream.
        /// </summary>
        public void GetObjectData(object obj, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            if (implicitAssign) {
                pm.makePersistent(obj);
            }
            // A transient object has no id, and "id" is then written as null, which reads back as
            // a null reference.
            object oid = Helper.getObjectId(obj);

            if (oid != null) {
                // The string wrapper replaces the id before it is stored, and only objects that
                // have an id are collected.
                if (serializeOidString)
                    oid = new SerializedObjectId(oid);
                info.AddValue("id", oid);
                if (collectedrefs != null) {
                    collectedrefs.Add(obj);
                }
            } else
                info.AddValue("id", null);
        }

        /// <summary>
        /// Returns the object loaded by id instead of the instance the formatter created, so the
        /// deserialized graph points at managed persistent objects.
        /// </summary>
        public object SetObjectData(object obj, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context, System.Runtime.Serialization.ISurrogateSelector selector) {
            // The expected id type must match the mode used when writing, or GetValue cannot
            // convert the stored value.
            Type tp = serializeOidString ? typeof(SerializedObjectId) : typeof(com.valvirel.core.jdo.ValvirelOid);
            object id = info.GetValue("id", tp);
            // A null id means the reference was transient when written, so null is returned.
            if (id == null)
                return null;
            if (serializeOidString)
                id = ((SerializedObjectId)id).Id;
            return pm.getObjectById(id, false);
        }

        #endregion

        #region Serialization and Deserialization of Object-Networks

        /// <summary>
        /// The helper is installed as the formatter's surrogate selector before serializing, so
        /// persistent objects anywhere in the graph are caught.
        /// </summary>
        void serializeNetwork(object obj, System.IO.Stream stream) {
            System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // Serialization and permission failures are mapped to runtime errors naming the root
            // object's type.
            formatter.SurrogateSelector = this;
            try {
                try {
                    formatter.Serialize(stream, obj);
                } catch (System.Runtime.Serialization.SerializationException) {
                    throw BindingSupportImpl.Instance.runtime("Unable to serialize object network of data member of type " + obj.GetType().FullName + ".");
                } catch (System.Security.SecurityException) {
                    throw BindingSupportImpl.Instance.runtime("SecurityPermissionFlag.SerializationFormatter not set.");
                }
            } finally {
                // The collection list is released after every serialization, even a failing one,
                // so a caller's list is filled by only one call.
                collectedrefs = null;
            }
        }

        /// <summary>
        /// Returns the graph as a byte array; a passed list is cleared first and then receives the
        /// persistent objects referenced in the graph.
        /// </summary>
        internal object serializeObject(object obj, System.Collections.ArrayList l) {
            if (l != null) {
                l.Clear();
                collectedrefs = l;
            }
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            serializeNetwork(obj, stream);
            return stream.ToArray();
        }

        /// <summary>
        /// Accepts only byte arrays; any other type raises an internal error.
        /// </summary>
        internal object deserializeObject(object serializedObject) {
            if (serializedObject == null) {
                return null;
            }
            System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            formatter.SurrogateSelector = this;
            System.IO.Stream stream;
            if (serializedObject is Byte[]) {
                stream = new System.IO.MemoryStream((byte[])serializedObject);
            } else {
                throw BindingSupportImpl.Instance.@internal("Unknown serialization type " + serializedObject.GetType().FullName + ".");
            }
            try {
                // An empty byte array deserializes to null rather than raising a serialization
                // error.
                if (stream.Length == 0)
                    return null;
                return formatter.Deserialize(stream);
            } catch (System.Runtime.Serialization.SerializationException) {
                throw BindingSupportImpl.Instance.runtime("Unable to deserialize object network.");
            } catch (System.Security.SecurityException) {
                throw BindingSupportImpl.Instance.runtime("SecurityPermissionFlag.SerializationFormatter not set.");
            } finally {
                // The memory stream is closed whether deserialization succeeds, returns early or
                // fails.
                stream.Close();
            }
        }

        #endregion
    }
    #endregion

    #region ExtentImpl
    /// <summary>
    /// An extent over every persistent instance of one type in a scope; nothing is queried until
    /// enumeration begins.
    /// </summary>
    sealed class ExtentImpl : IExtent, System.Collections.IEnumerable {
        ObjectScope os;
        Type myType;

        /// <summary>
        /// Builds a query over the type with random access enabled; each call creates a new query.
        /// </summary>
        internal static com.valvirel.core.jdo.ValvirelQuery MakeQuery(ObjectScope os, Type type) {
            com.valvirel.core.jdo.ValvirelQuery q = null;
            q = (com.valvirel.core.jdo.ValvirelQuery)os.ExtendedPersistenceManager.newQuery(ClassHelper.FromType(type));
            q.setRandomAccess(true);

            return q;
        }

        internal ExtentImpl(ObjectScope os, Type type) {
            this.os = os;
            this.myType = type;
        }

        internal ObjectScope ObjectScope {
            get { return os; }
        }

        /// <summary>
        /// Both enumerators run a fresh query, so each enumeration reflects the database at that
        /// moment.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.
        GetEnumerator() {
            return new QueryResult(MakeQuery(os, myType), true);
        }

        #region IExtent Members

        public IDBObjectEnumerator GetEnumerator() {
            return new QueryResult(MakeQuery(os, myType), true);
        }

        public Type Type { get { return myType; } }

        #endregion
    }
    #endregion

    #region FetchPlanImpl
    /// <summary>
    /// Every property and group operation reads or writes the fetch plan of the wrapped persistence
    /// manager, so this object holds no plan state of its own.
    /// </summary>
    sealed class FetchPlanImpl : OpenAccess.FetchPlan {

        private com.valvirel.spi.ExtendedPersistenceManager del;

        internal FetchPlanImpl(com.valvirel.spi.ExtendedPersistenceManager del) {
            this.del = del;
            // Because the setters forward, constructing this wrapper sets the persistence
            // manager's plan to depth 3 and fetch size 0.
            MaxDepth = 3;
            Limit = 0;
        }

        #region FetchPlan Members

        public override OpenAccess.FetchPlan Add(string groupName) {
            ((PersistenceManager)del).getFetchPlan().addGroup(groupName);
            return this;
        }
        public override OpenAccess.FetchPlan Remove(string groupName) {
            ((PersistenceManager)del).getFetchPlan().removeGroup(groupName);
            return this;
        }
        public override OpenAccess.FetchPlan Set(string groupName) {
            ((PersistenceManager)del).getFetchPlan().setGroup(groupName);
            return this;
        }
        public override OpenAccess.FetchPlan Set(string[] groupNames) {
            ((PersistenceManager)del).getFetchPlan().setGroups(groupNames);
            return this;
        }
        public override OpenAccess.FetchPlan Clear() {
            ((PersistenceManager)del).getFetchPlan().clearGroups();
            return this;
        }
        /// <summary>
        /// Copies the group set into an array sized from size(), in the set's iteration order.
        /// </summary>
        public override string[] GetGroupNames() {
            java.util.Set gs = ((PersistenceManager)del).getFetchPlan().getGroups();
            int s = gs.size();
            string[] groupNames = new String[s];
            java.util.Iterator iter = gs.iterator();
            for (int i = 0; i < s; i++)
                groupNames[i] = (String)iter.next();
            return groupNames;
        }
        public override int Limit {
            get { return ((PersistenceManager)del).getFetchPlan().getFetchSize(); }
            set { ((PersistenceManager)del).getFetchPlan().setFetchSize(value); }
        }
        public override int MaxDepth {
            get { return ((PersistenceManager)del).getFetchPlan().getMaxFetchDepth(); }
            set { ((PersistenceManager)del).getFetchPlan().setMaxFetchDepth(value); }
        }
        #endregion
    }

    #endregion

    #region FilteringClosure
    /// <summary>
    /// Computes the objects reachable from a set of root objects under a fetch group; Calculate
    /// must run before any enumeration, count or copy.
    /// </summary>
    class FilteringClosure : IFilteringClosure {

        String fetchGroup = null;
        java.util.ArrayList roots = null;
        java.util.Collection closure = null;

        /// <summary>
        /// The names "Deep", "Depend" and "Default" map to internal group names, and any other
        /// string is used unchanged as a group name.
        /// </summary>
        internal FilteringClosure(string _fetchGroup) {
            if (_fetchGroup == "Deep")
                this.fetchGroup = "_jdoref";
            else if (_fetchGroup == "Depend")
                this.fetchGroup = "_jdodep";
            else if (_fetchGroup == "Default")
                this.fetchGroup = "default";
            else
                this.fetchGroup = _fetchGroup;
        }


        /// <summary>
        /// Enumerates the reachable closure computed by Calculate, not the roots alone.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator() {
            check();
            return new IteratorWrapper(closure.iterator());
        }

        public System.Collections.IEnumerator GetRoots() {
            check();
            return new IteratorWrapper(roots.iterator());
        }

        public int GetCount() {
            check();
            return closure.size();
        }

        public bool IsSynchronized() {
            return false;
        }

        public Object GetSyncRoot() {
            return this;
        }

        /// <summary>
        /// Copies the closure from index onward and nulls the rest of the array.
        /// </summary>
        public void CopyTo(System.Array arr, int index) {
            check();
            if (arr == null)
                throw new ArgumentNullException();
            if (index < 0)
                throw new ArgumentOutOfRangeException();
            // For example, with an array of length 5, index 1 and a closure of 3, the space is 4.
            // Elements 1 to 3 are filled and element 4 is set to null.
            int arrSpace = arr.Length - index;
            // Zero space throws even when the closure is empty, so index must be below the array
            // length.
            if (arrSpace <= 0 || arrSpace < closure.size())
                throw new ArgumentException();
            object[] arr2 = closure.toArray();
            foreach (Object obj in arr2) {
                arr.SetValue(obj, index++);
            }
            while (index < arr.Length) {
                arr.SetValue(null, index++);
            }
        }

        /// <summary>
        /// Reads all roots from the enumerator first, replacing any earlier roots and closure. Each
        /// call recomputes both, and it returns this for chaining.
        /// </summary>
        public IFilteringClosure Calculate(System.Collections.IEnumerator e) {
            this.roots = new java.util.ArrayList();
            while (e.MoveNext()) {
                roots.add(e.Current);
            }
            if (roots.size() > 0) {
                // The persistence manager of the first root is used for the whole traversal, and
                // every root must be persistence-capable for the cast to succeed.
                OpenAccess.SPI.dataobjects.PersistenceCapable pc = (OpenAccess.SPI.dataobjects.PersistenceCapable)roots.get(0);
                com.valvirel.core.jdo.ValvirelPersistenceManagerImp pm = ((com.valvirel.core.jdo.PMProxy)pc.OpenAccessEnhancedGetPersistenceManager()).getRealPMNoCheck();
                closure = pm.valvirelCollectReachable(roots, fetchGroup);
            } else {
                // With no roots the closure is an empty list, so later calls work and report a
                // count of 0.
                closure = new java.util.ArrayList();
            }
            return this;
        }

        /// <summary>
        /// A null closure means Calculate has not run yet.
        /// </summary>
        private void check() {
            if (closure == null)
                throw BindingSupportImpl.Instance.invalidOperation("Calculate() has to be called before");
        }
    }
    #endregion

    #region MessageAdapter
    /// <summary>
    /// Forwards tool messages to an output adapter given at construction; a null adapter fails on
    /// the first message.
    /// </summary>
    sealed class MessageAdapter : com.valvirel.core.jdo.tools.ant.MessageOutput {
        private IOutputAdapter forward;

        internal MessageAdapter(IOutputAdapter l) {
            this.forward = l;
        }
        #region MessageOutput Members

        /// <summary>
        /// Plain log messages and info messages both go to LogInfo.
        /// </summary>
        public void log(string s) {
            forward.LogInfo(s);
        }

        public void logInfo(string s) {
            forward.LogInfo(s);
        }

        public void logWarning(string s) {
            forward.LogWarning(s);
        }

        public void logError(string s) {
            forward.LogError(s);
        }
        #endregion
    }
    #endregion

}
