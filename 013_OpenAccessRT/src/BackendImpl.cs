/*
 * Supplies the runtime backend: BackendImpl hands out a Database linked to a DatabaseAdapter, plus
 * schema, config, parser and binding helpers. DatabaseAdapter holds the connection settings. On
 * the first GetObjectScope call it builds a persistence manager factory from config properties,
 * mapping roots and enhanced assemblies, after loading the driver assembly named by the connection
 * string. It tracks each open ObjectScope: the first registration marks the Database active, and
 * the last deregistration marks it inactive or closes the adapter, depending on ConnectionTimeout.
 * DotNetBlobExternalizer converts blobs to and from stored byte arrays, and UserAssemblyLoader
 * loads assemblies by name, returning null when the file is missing.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using OpenAccess.SPI;
using OpenAccess.RT.Metadata;
using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT
{

    /// <summary>
    /// Backend entry point with no state of its own: each call returns a new object, except
    /// BindingSupport, which returns the shared BindingSupportImpl instance.
    /// </summary>
    public class BackendImpl : IBackend
    {
        public Database GetDatabase(String url, String connectionId, OpenAccess.Config.ConfigManager configManager)
        {
            // The adapter and the Database refer to each other, so the adapter is created first
            // and gets its Database afterwards through SetDatabase; every scope the adapter
            // creates is given that Database.
            DatabaseAdapter dba = new DatabaseAdapter(url, connectionId, configManager);
            Database db = new Database(dba);
            dba.SetDatabase(db);
            return db;
        }

        public ISchemaAdapter GetSchemaAdapter()
        {
            return new GenieSchemaAdapter();
        }

        public IConfigBuilder GetConfigBuilder()
        {
            return new OpenAccess.RT.Metadata.ConfigBuilder();
        }

        public com.valvirel.spi.BindingSupportIfc BindingSupport
        {
            get
            {
                return BindingSupportImpl.Instance;
            }
        }

        public IObjectId MakeObjectId(Object oid)
        {
            // A plain cast, so a non-null value that is not an IObjectId throws
            // InvalidCastException; Cast2IObjectId instead maps null to null and reports other
            // types as an illegal argument.
            return (IObjectId)oid;
        }

        public void OnExit()
        {
        }

        public com.valvirel.spi.ClassMetaData GetOfflineClassMetaData(PersistenceCapable pc)
        {
            throw BindingSupport.notImplemented("GetOfflineClassMetaData");
        }

        public IObjectId Cast2IObjectId(Object o)
        {
            if (o == null)
            {
                return null;
            }
            if (o is IObjectId)
            {
                return (IObjectId)o;
            }
            throw BindingSupport.illegalArgument("not an object id");
        }

        public object CreateParser(object o)
        {
            return new OQLQueryParser(o);
        }

        public bool IsExtent(object o)
        {
            return false;
        }

        public string VerifyLicense()
        {
            // The license manager is reset before it is fetched, and its license string is
            // returned.
            com.valvirel.core.jdo.license.LicenseManager.reset();
            com.valvirel.core.jdo.license.LicenseManager lm = com.valvirel.core.jdo.license.LicenseManager.get();
            return lm.getLicense();
        }

    }

    /// <summary>
    /// Per-database state behind a Database: the URL or connection id, the properties for the
    /// persistence manager factory, default transaction properties and the list of open scopes. pmf
    /// stays null until the first scope is requested and becomes null again after Close, and
    /// properties can only be changed while it is null.
    /// </summary>
    public class DatabaseAdapter : IDatabaseAdapter
    {


        private PersistenceManagerFactory pmf;
        private Database database;
        private String url;
        private String connectionId;
        private java.util.Properties pmfProps = new java.util.Properties();
        private bool disposed;
        private String user;
        /// <summary>
        /// Only a hash of the configured password is kept, never the password itself;
        /// CheckUserPassword compares it with the hash of a password passed to GetObjectScope, and
        /// a missing password counts as hash 0.
        /// </summary>
        private int passwdHash;
        /// <summary>
        /// -1 means no timeout has been set. When the last scope closes, DeregisterObjectScope
        /// keeps the factory and marks the database inactive for a positive value, and closes the
        /// adapter for 0.
        /// </summary>
        private long timeout = -1;
        private TransactionProperties txnProps = new TransactionProperties();
        /// <summary>
        /// Scopes currently open through this adapter; changes are made while holding the lock on
        /// the adapter, and Close drains the list.
        /// </summary>
        private ArrayList openScopes = new ArrayList();
        private OpenAccess.Config.ConfigManager configManager;
        /// <summary>
        /// Taken from the config manager at construction so it is still available after
        /// configManager is cleared; it is passed on if a runtime config manager has to be created
        /// later.
        /// </summary>
        private XmlElement configOverride;

        internal DatabaseAdapter(String url, String _connectionId,
                                 OpenAccess.Config.ConfigManager _configManager)
        {
            this.url = url;
            this.connectionId = _connectionId;
            this.configManager = _configManager;
            if (configManager != null)
            {
                configOverride = configManager.ConfigOverride;
            }
            else
            {
                configOverride = null; 
            }
            Config.Sql.ConnectionString urlHelper = new Config.Sql.ConnectionString(url);
            // With integrated security no user or password hash is recorded, so user stays null
            // and CheckUserPassword later accepts any credentials given to GetObjectScope.
            if (!urlHelper.IntegratedSecurity)
            {
                user = urlHelper.User;
                passwdHash = urlHelper.Password.GetHashCode();
            }
        }

        internal void SetDatabase(Database _db)
        {
            database = _db;
        }

        internal String GetProperty(String key)
        {
            return pmfProps.getProperty(key);
        }

        internal void SetProperty(String key, String value)
        {
            CheckNotDisposed();
            // Once the factory exists these properties have already been used to build it, so any
            // later change is rejected.
            if (pmf != null)
            {
                throw BindingSupportImpl.Instance.invalidOperation("The Database has already been opened");
            }
            pmfProps.setProperty(key, value);
        }


        /// <summary>
        /// Adds the mapping roots of enhanced assemblies to the list and returns the whole list as
        /// an array. Each root is inserted at position 0. Assembly roots therefore come before the
        /// roots already in the list, which were parsed from mapping XML, and the last referenced
        /// assembly processed ends up first, ahead of the entry assembly.
        /// </summary>
        private com.valvirel.core.metadata.parser.JdoRoot[] GetPersistentClassesConfig(OpenAccess.Config.ConfigManager configManager, ArrayList jdoRootsArrayList)
        {
            Assembly ea = Assembly.GetEntryAssembly();
            if (ea != null)
            {
                // check if entry assembly is a enhanced assembly
                if (OpenAccess.SPI.ConfigCollector.IsEnhanced(ea, true))
                {
                    OpenAccess.SPI.ConfigCollector cc = new OpenAccess.SPI.ConfigCollector(ea, ea);
                    OpenAccess.RT.Metadata.ConfigBuilder cb = new OpenAccess.RT.Metadata.ConfigBuilder(ea.FullName);
                    cc.Collect(cb, null, false);
                    jdoRootsArrayList.Insert(0, cb.Root);
                }
            }


            OpenAccess.Config.References.ReferenceData[] references = configManager.GetReferences();


            // The list of references is printed only when events are logged as all and logging to
            // standard output is turned on.
            bool isDebug = GetProperty("valvirel.logging.logEvents") == "all"
                && GetProperty("valvirel.logging.logEventsToSysOut") == "true";


            if (isDebug)
            {
                Console.WriteLine("Used Config References:");
                for (int i = 0; i < references.Length; i++)
                {
                    Console.WriteLine(i + " :  " + references[i].AssemblyName);
                    Console.WriteLine("    Assembly=  " + references[i].Assembly.GetName());
                    Console.WriteLine("    ConfigFile=" + references[i].ConfigSource);
                }
            }

            for (int i = 0; i < references.Length; i++)
            {
                Assembly a = references[i].Assembly;
                // The entry assembly was already collected above, so it is skipped here and its
                // root is not added twice.
                if (OpenAccess.SPI.ConfigCollector.IsEnhanced(a, true) && !a.Equals(ea))
                {
                    OpenAccess.SPI.ConfigCollector cc = new OpenAccess.SPI.ConfigCollector(a, a);
                    OpenAccess.RT.Metadata.ConfigBuilder cb = new OpenAccess.RT.Metadata.ConfigBuilder(a.FullName);
                    cc.Collect(cb, null, false);
                    jdoRootsArrayList.Insert(0, cb.Root);
                }
            }


            com.valvirel.core.metadata.parser.JdoRoot[] roots = (com.valvirel.core.metadata.parser.JdoRoot[])jdoRootsArrayList.ToArray(typeof(com.valvirel.core.metadata.parser.JdoRoot));
            return roots;
        }

        /// <summary>
        /// Builds the factory the first time it is needed and returns at once afterwards. Values
        /// set through SetProperty win over config values, because config entries are copied only
        /// for keys that are still missing. The finally block drops the config manager even when
        /// building fails, so a later attempt creates a runtime config manager from the connection
        /// id and the saved override.
        /// </summary>
        private void AssertPersistenceManagerFactory(String usr, String password)
        {
            CheckNotDisposed();
            if (pmf != null)
            {
                return;
            }

            try
            {
                ArrayList jdoRootsArrayList = new ArrayList();

                if (configManager == null)
                {
                    configManager = OpenAccess.SPI.Backends.CreateRuntimeConfigManager(ConnectionId, configOverride, null);
                }

                java.util.Properties localConfigProps = GetConfigProperties(configManager, url, usr, password, ConnectionId, jdoRootsArrayList);

                java.util.Enumeration keys = localConfigProps.keys();

                while (keys.hasMoreElements())
                {
                    String key = (String)keys.nextElement();
                    if (this.pmfProps.getProperty(key) == null)
                    {
                        this.pmfProps.setProperty(key, localConfigProps.getProperty(key));
                    }
                }

                // A lock timeout is passed on as a LOCK_TIMEOUT entry appended to the
                // semicolon-separated properties string, unless that string already has one. If no
                // properties string was set, the null concatenates as empty, so a timeout of 30
                // gives ;LOCK_TIMEOUT=30.
                String lockTimeout = pmfProps.getProperty("valvirel.lockTimeout");
                if (lockTimeout != null)
                {
                    String ver_props = this.pmfProps.getProperty("valvirel.properties");
                    if ((ver_props != null) && (ver_props.IndexOf("LOCK_TIMEOUT=") > -1))
                    {
                        pmfProps.put("valvirel.properties", ver_props);
                    }
                    else
                    {
                        pmfProps.put("valvirel.properties", ver_props + ";LOCK_TIMEOUT=" + lockTimeout);
                    }
                }


                // Class metadata is skipped only for a URL-only connection whose URL contains
                // ;ConnectOnly=true; every other case collects roots from mapping XML and enhanced
                // assemblies.
                if (!(ConnectionId == null && url.IndexOf(";ConnectOnly=true") >= 0))
                {
                    com.valvirel.core.metadata.parser.JdoRoot[] roots = GetPersistentClassesConfig(configManager, jdoRootsArrayList);
                    pmfProps.put("roots", roots);
                }
            }
            finally
            {
                this.configManager = null;
            }


            // Loads the driver assembly named by the connection URL property before the factory is
            // created from these properties.
            LoadDriver(pmfProps);

            pmfProps.put("OpenAccess.RT.option.IgnoreCache", "true");
            pmf = Helper.getPersistenceManagerFactory(pmfProps);
        }

        /// <summary>
        /// With a connection id, the properties and mapping XML come from the config manager, and
        /// the mapping nodes are parsed into roots appended to jdoRootsArrayList. Without one,
        /// default properties are derived from the URL, the URL, user and password are stored
        /// directly, and the roots list is left unchanged.
        /// </summary>
        internal static java.util.Properties GetConfigProperties(OpenAccess.Config.ConfigManager configManager, String _url, String user, String password, String connectionId, ArrayList jdoRootsArrayList)
        {


            java.util.Properties connectionProps = null;
            if (connectionId != null)
            {
                ArrayList mappingXmlNodes = new ArrayList();
                ArrayList mappingSources = new ArrayList();
                connectionProps = configManager.GetGenieConfigProps(user, password, mappingXmlNodes, mappingSources);
                ConvertMappingXmlNodes2JdoRoots(mappingXmlNodes, mappingSources, jdoRootsArrayList);
            }
            else
            {
                connectionProps = new java.util.Properties();
                OpenAccess.Config.ConfigManager.SetDefaultGenieProperties(connectionProps, new OpenAccess.Config.Sql.ConnectionString(_url));
                connectionProps.put("OpenAccess.RT.option.ConnectionURL", _url);
                if (user != null)
                {
                    connectionProps.put("OpenAccess.RT.option.ConnectionUserName", user);
                }
                if (password != null)
                {
                    connectionProps.put("OpenAccess.RT.option.ConnectionPassword", password);
                }
            }
            return connectionProps;
        }

        internal static void ConvertMappingXmlNodes2JdoRoots(ArrayList mappingXmlNodes, ArrayList mappingSources, ArrayList jdoRootsArrayList)
        {
            com.valvirel.core.metadata.parser.MetaDataParser mdp = new com.valvirel.core.metadata.parser.MetaDataParser();

            // mappingSources is read in step with mappingXmlNodes, so the two lists must share
            // their order and hold at least as many sources as nodes; each parsed root is named
            // after its source.
            int i = 0;
            foreach (XmlNode node in mappingXmlNodes)
            {
                global::com.valvirel.core.metadata.parser.JdoRoot vip = mdp.parse(node);
                vip.name = (String)mappingSources[i++];
                jdoRootsArrayList.Add(vip);
            }
        }


        /// <summary>
        /// Reads the connection URL back from the properties, so GetConfigProperties or the config
        /// must have supplied it.
        /// </summary>
        internal static void LoadDriver(java.util.Properties props)
        {
            OpenAccess.Config.Sql.ConnectionString cs
                = new OpenAccess.Config.Sql.ConnectionString(props.getProperty("OpenAccess.RT.option.ConnectionURL"));
            LoadAssembly(cs);
        }

        public static void LoadAssembly(OpenAccess.Config.Sql.ConnectionString cs)
        {
            // Each of the three supported drivers maps to one provider assembly; any other driver
            // value throws.
            switch (cs.Driver)
            {
                case OpenAccess.Config.Sql.DriverEnumeration.Mssql:
                    OpenAccess.SPI.Util.AssemblyHelper.LoadWithVersionFromType("OpenAccess.MSSQLServer.20", typeof(DatabaseAdapter));
                    return;
                case OpenAccess.Config.Sql.DriverEnumeration.AdoNet:
                    OpenAccess.SPI.Util.AssemblyHelper.LoadWithVersionFromType("OpenAccess.Adonet2.20", typeof(DatabaseAdapter));
                    return;
                case OpenAccess.Config.Sql.DriverEnumeration.Oracle:
                    OpenAccess.SPI.Util.AssemblyHelper.LoadWithVersionFromType("OpenAccess.Oracle.20", typeof(DatabaseAdapter));
                    return;
                default:
                    throw new Exception("invalid driver");
            }
        }

        /// <summary>
        /// Credentials may be given in the config or URL, or as GetObjectScope arguments, but not
        /// in both with different values. With no recorded first user anything passes, and if both
        /// arguments are null the configured values apply. Otherwise the user must match exactly
        /// and the password hash must equal the stored one, with null hashing to 0. Example:
        /// configured user a with password p; a call with (a, p) passes, a call with (b, p) throws.
        /// </summary>
        internal static void CheckUserPassword(String apiUser, String apiPassword, String firstUser, int passwdHash)
        {
            if (firstUser == null || firstUser.Length == 0)
            {
                return;
            }
            if (apiUser != null || apiPassword != null)
            {
                int currPasswdHash = (apiPassword == null) ? 0 : apiPassword.GetHashCode();
                if (!firstUser.Equals(apiUser) || passwdHash != currPasswdHash)
                {
                    throw BindingSupportImpl.Instance.authentication("User/Password specified in config connection " +
                        "or database url and as GetObjectScope() parameter. You may only specify it at one position.", null);
                }
            }
        }

        //----------------------------
        // IDatabaseAdapter interface
        //----------------------------

        /*
         * The connection URL of the physical database.
         */
        public String ConnectionURL
        {
            get
            {
                return url;
            }
        }


        /*
         * Specifies the ID of the OpenAccess connection to be used with this DatabaseAdapter.
         */
        public String ConnectionId
        {
            get
            {
                return connectionId;
            }
        }

        public Database Database
        {
            get
            {
                return database;
            }
        }


        /*
         * The connectionTimeout specifies the default period of time in seconds the
         * cache should remain open after the connection is closed.
         */
        public long ConnectionTimeout
        {
            get
            {
                return timeout;
            }
            set
            {
                CheckNotDisposed();
                // Setting the current value again is always allowed; a different value requires
                // that no scopes are open, because DeregisterObjectScope reads it when the last
                // scope closes.
                if (timeout == value)
                {
                    return;
                }
                CheckNoOpenObjectScopes();
                timeout = value;
            }
        }


        public bool IsOpened
        {
            get
            {
                // The adapter counts as opened once the factory exists, which happens on the first
                // GetObjectScope and not at construction.
                return pmf != null;
            }
        }

        /*
         * Get a new object scope with the settings used when the connection
         * was opened.
         */
        public OpenAccess.IObjectScope GetObjectScope()
        {
            // Makes sure the factory exists, wraps a new persistence manager in a scope, and
            // registers the scope so the first one marks the Database active. It then applies the
            // adapter's default transaction properties to the scope.
            AssertPersistenceManagerFactory(null, null);
            ObjectScope os = new ObjectScope((com.valvirel.spi.ExtendedPersistenceManager)pmf.getPersistenceManager(), database);
            RegisterObjectScope(os);
            txnProps.CopyTo(os.TransactionProperties);
            return os;
        }

        /*
         * Get a new object scope overriding the username and password used when the connection
         * was opened.
         */
        public OpenAccess.IObjectScope GetObjectScope(String username, String password)
        {
            // If no credentials were configured, the first caller to pass some fixes them, and
            // later calls with different credentials fail CheckUserPassword. The factory is built
            // with these credentials only if it does not exist yet.
            CheckUserPassword(username, password, this.user, this.passwdHash);
            if (user == null || user.Length == 0)
            {
                user = username;
                passwdHash = (password == null) ? 0 : password.GetHashCode();
            }
            AssertPersistenceManagerFactory(username, password);
            ObjectScope os = new ObjectScope((com.valvirel.spi.ExtendedPersistenceManager)pmf.getPersistenceManager(username, password), database);
            RegisterObjectScope(os);
            txnProps.CopyTo(os.TransactionProperties);
            return os;
        }

        /// <summary>
        /// Cast to the concrete factory type; null before the first scope is requested and after
        /// Close.
        /// </summary>
        internal com.valvirel.core.jdo.ValvirelPersistenceManagerFactory GetImpl()
        {
            return (com.valvirel.core.jdo.ValvirelPersistenceManagerFactory)pmf;
        }

        /*
         * Close the database. All caches are cleared. Any remaining open object scopes will be force
         * closed.
         */
        public void Close(bool rollbackTransactions)
        {
            lock (this)
            {
                this.configManager = null;
                if (pmf == null)
                {
                    return;
                }
                // An already closed scope is removed here. An open scope is disposed instead and
                // index 0 is checked again, so the loop ends only once every scope has left the
                // list.
                while (openScopes.Count > 0)
                {
                    ObjectScope os = (ObjectScope)openScopes[0];
                    if (rollbackTransactions && os.Transaction.IsActive)
                    {
                        os.Transaction.Rollback();
                    }
                    if(!((PersistenceManager)os.ExtendedPersistenceManager).isClosed())
                      os.Dispose();
                    else
                       openScopes.RemoveAt(0) ;
                }
                if (pmf != null)
                    pmf.close();
                pmf = null;
                pmfProps.clear();
                openScopes.Clear();
                // Closing with rollback leaves the adapter disposed, so later SetProperty calls,
                // timeout changes and scope requests throw ObjectDisposedException. Closing
                // without rollback lets the factory be rebuilt on the next GetObjectScope. The
                // timeout goes back to unset in both cases.
                disposed = rollbackTransactions;
                timeout = -1;
            }
        }

        internal void DeregisterObjectScope(ObjectScope os)
        {
            lock (this)
            {
                openScopes.Remove(os);
                // When the last scope leaves, a positive timeout only marks the Database inactive
                // and keeps the factory, a timeout of 0 closes the adapter without rollback, and
                // the default -1 does nothing.
                if (timeout > 0 && openScopes.Count == 0)
                {
                    Database.SetActive(database, false);
                }
                else
                {
                    if (timeout == 0 && openScopes.Count == 0)
                    {
                        Close(false);
                    }
                }
            }
        }

        internal void RegisterObjectScope(ObjectScope os)
        {
            lock (this)
            {
                openScopes.Add(os);
                // Only the step from zero to one open scope marks the Database active.
                if (openScopes.Count == 1)
                {
                    Database.SetActive(database, true);
                }
            }
        }

        public com.valvirel.spi.BlobAdapter MakeBlob(IObjectScope os, short flags)
        {                  
            com.valvirel.spi.ExtendedPersistenceManager pm = ((ObjectScope)os).ExtendedPersistenceManager;
            // os must be an ObjectScope; the new blob has no data yet and is bound to that scope's
            // persistence manager.
            return new OpenAccess.RT.tracked.BlobImp((PersistenceManager)pm, null);
        }

        private void CheckNotDisposed()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("Database has been disposed.");
            }
        }

        private void CheckNoOpenObjectScopes()
        {
            if (openScopes.Count > 0)
            {
                throw new InvalidOperationException("There are open object scopes.");
            }
        }

        public ITransactionProperties DefaultTransactionProperties
        {
            get { return txnProps; }
        }

    }


    /// <summary>
    /// Returns null instead of throwing when the assembly file cannot be found; other load errors
    /// still propagate.
    /// </summary>
    internal class UserAssemblyLoader : IAssemblyProvider
    {
        public System.Reflection.Assembly Load(string assemblyName)
        {
            Assembly a = null;
            try
            {
                a = OpenAccess.SPI.Util.AssemblyHelper.Load(assemblyName);
            }
            catch (System.IO.FileNotFoundException)
            {
                // empty on purpose
            }
            return a;
        }
    }
    
    
    /// <summary>
    /// Converts between Blob field values and the byte arrays that are stored. Null maps to null
    /// both ways and OpenAccess exceptions pass through. Any other failure, such as a value of the
    /// wrong type, is rethrown as a fatal error that carries the original exception text.
    /// </summary>
    public class DotNetBlobExternalizer : com.valvirel.core.jdo.externalizer.Externalizer
    {
        public static String SHORT_NAME = "BLOB_EXTERNALIZER";
        
        public Object toExternalForm(Object pm, Object o)
        {
            if (o == null)
            {
                return null;
            }
            try
            {
                // The value must be an OpenAccess.Blob whose implementation is a BlobImp, and its
                // stored values become the external form.
                return ((OpenAccess.RT.tracked.BlobImp)((OpenAccess.AbstractBlob)(OpenAccess.Blob)o).GetImplementation()).getValues();
            }
            catch (OpenAccess.OpenAccessException)
            {
                throw;
            }
            catch (Exception x)
            {
                throw BindingSupportImpl.Instance.fatal(x.ToString());
            }
        }

        public Object fromExternalForm(Object pm, Object o)
        {
            if (o == null)
            {
                return o;
            }
            try
            {
                // pm must be a PersistenceManager and o a byte array; the bytes are wrapped in a
                // new BlobImp bound to pm.
                return new OpenAccess.Blob(new OpenAccess.RT.tracked.BlobImp((PersistenceManager)pm, (byte []) o), false);
            }
            catch (OpenAccess.OpenAccessException)
            {
                throw;
            }
            catch (Exception x)
            {
                throw BindingSupportImpl.Instance.fatal(x.ToString());
            }
        }

        public OpenAccess.Reflect.Class getExternalType()
        {
            // Tells the externalizer framework that the stored type is a byte array.
            return OpenAccess.RT.Metadata.ClassHelper.FromType(typeof(byte[]));
        }
    
    }

}
