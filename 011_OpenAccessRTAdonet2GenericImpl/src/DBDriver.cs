using System;
using System.Collections;
using System.Data;
using System.Reflection;
using System.Threading;
using OpenAccess.Config.Sql;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
	/// <summary>The IDriver implementation for ADO.net 2.0</summary>
    public class DBDriver : OpenAccess.RT.sql.Driver
    { 
        /// <summary>
        /// Returns the exception rather than throwing it, so callers write throw
        /// DBDriver.NotImplemented(...) and the compiler sees that the method does not fall through
        /// without a value.
        /// </summary>
        internal static Exception NotImplemented (String s)
        { return new DBDriverException ("Not implemented yet: " + s); }

        internal static Exception NotSupported (String s)
        { return new DBDriverException ("Not supported: " + s); }


        /// <summary>
        /// The static initializer runs Initialize once, when the type is first used, and registers
        /// one instance with DriverManager.
        /// </summary>
        private static bool isRegistered = Initialize ();
        private static Hashtable URL2ADOFactory;

        private static bool Initialize ()
        {
            // Set before constructing the driver below, because the constructor throws while this
            // is still false.
            isRegistered = true;
            URL2ADOFactory = new Hashtable ();
            OpenAccess.RT.sql.DriverManager.registerDriver (new DBDriver ());
            return true;
        }

        public DBDriver ()
        {
            if (!isRegistered)
                throw new InvalidOperationException ();
        }

        /// <summary>
        /// Keys are matched case-sensitively. An unknown or empty key returns null.
        /// </summary>
        private static string GetFactoryName (string backend)
        {
            switch (backend)
            {
                case "mssql":
                    return "OpenAccess.RT.Adonet2Generic.Impl.Sql2005Factory";
                case "oracle":
                    return "OpenAccess.RT.Adonet2Generic.Impl.OracleFactory";
                case "mysql":
                    return "OpenAccess.RT.Adonet2Generic.Impl.MySqlFactory";
                case "odp":
                    return "OpenAccess.RT.Adonet2Generic.Impl.OracleODPFactory";
	            case "oleSql2005":
					return "OpenAccess.RT.Adonet2Generic.Impl.OleSql2005Factory";
                case "ole":
					return "OpenAccess.RT.Adonet2Generic.Impl.GenericOleFactory";
            }
            return null;
        }

        /// <summary>
        /// Returns null both when no type of that name exists in this assembly and when
        /// constructing or casting it throws.
        /// </summary>
        private static IADOFactory CreateFactory (string factoryName)
        {
            try
            {
                Assembly curAssembly = typeof(OpenAccess.RT.Adonet2Generic.Impl.DBDriver).Assembly;
                return (IADOFactory) curAssembly.CreateInstance (factoryName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// An explicit Factory wins over Backend, and "" + turns a null Backend into an empty key.
        /// Factories that load are cached per key for all driver instances, while failures are not
        /// cached and are retried on each call. With err false an unknown key returns null instead
        /// of throwing.
        /// </summary>
        private IADOFactory GetFactory (ConnectionString cs, bool err)
        {
            string key = cs.Factory;
            if (key == null)
                key = "" + cs.Backend;

            IADOFactory factory = (IADOFactory) URL2ADOFactory [key];

            if (factory == null)
            {
                string factoryName = GetFactoryName (key);
                if (factoryName != null)
                    factory = CreateFactory (factoryName);

                if (factory != null)
                    URL2ADOFactory [key] = factory;

                else if (err)
                    throw new DBDriverException ("Database driver installation problem: Cannot use factory for " + key + ".");
            }

            return factory;
        }



        /// <summary>Returns true to indicate that ADO.Net 2.0 has batch behavior.</summary>
        /// <returns>true</returns>
        public bool getADOBatchBehavior()
        {
            return true;
        }


        /// <summary>Returns the physical connection string from the given logical connection string.
        /// This method is intended for OpenAccess Runtime only.</summary>
        /// <param name="logical">the logical connection string</param>
        /// <param name="props">additional properties</param>
        /// <returns>The physical connection string</returns>
        public string getPhysicalConnectionString(string logical, java.util.Properties props)
        {
            ConnectionString literal = new ConnectionString(logical);
            IADOFactory factory = GetFactory(literal, true);
            string physical = factory.MapConnectionString(literal);

            return physical;
        }


        /// <summary>
        /// Returns <code>true</code> to indicate that ADO.NET is JDBC compliant.
        /// </summary>
        /// <returns><code>true</code></returns>
        public bool jdbcCompliant () { return true; }


        /// <summary>
        /// Returns <code>true</code> if the given url is acceptable by one of the installed
        /// factories.
        /// </summary>
        /// <param name="url">The url to check for acceptance.</param>
        /// <returns>true if the url is accepted.</returns>
        public bool acceptsURL (String url)
        {
            ConnectionString cs = new ConnectionString (url);
            return GetFactory (cs, false) != null;
        }


        /// <summary>
        /// Method not implemented.
        /// </summary>
        public sql.DriverPropertyInfo[] getPropertyInfo (String url, java.util.Properties info)
        {
            throw new sql.SQLException ("getPropertyInfo not implemented.");
        }


        /// <summary>
        /// Returns a driver version.
        /// </summary>
        /// <returns>The minor version, currently returns 0.</returns>
        public int getMinorVersion () { return 0; }


        /// <summary>
        /// Returns a driver version.
        /// </summary>
        /// <returns>The major version, currently returns 1.</returns>
        public int getMajorVersion () { return 1; }


        /// <summary>
        /// Establishes a connection to the database specified in <code>url</code>.<par />
        /// Uses the given factory to complete all needed steps to establish the connection.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <param name="driverProps">The driver properties.</param>
        /// <returns>Returns a connection to the database specified in <code>url</code>.</returns>
        public OpenAccess.RT.sql.Connection connect (String url, java.util.Properties driverProps)
        {
            if (url == null)
                throw new ArgumentNullException ("url");
            if (driverProps == null)
                throw new ArgumentNullException ("driverProps");

            ConnectionString cs = new ConnectionString (url);

            // User and password from driverProps override any given in the URL.
            if (driverProps.get ("user") != null)
                cs.User = (string) driverProps.get ("user");

            if (driverProps.get ("password") != null)
                cs.Password = (string) driverProps.get ("password");

            // Tracing follows the trace property only when it is present: "ado" turns it on and
            // any other value turns it off. The setting is read once below for this call.
            if (driverProps.get ("trace") != null)
                Trace.Enabled = driverProps.get ("trace").Equals ("ado");

            bool tracing = Trace.Enabled;

            IDbConnection conn = null;
            IADOFactory factory = GetFactory (cs, true);

            ThreadPriority oldPriority;
            
            try
            {
                conn = factory.CreateConnection (cs);
                oldPriority = Thread.CurrentThread.Priority;
                try
                {
                    // We don't want a thread switch when we are 
                    // opening a connection.
                    Thread.CurrentThread.Priority = ThreadPriority.Highest;
                    // Opens are serialized per factory, and that factory is the cached instance
                    // shared by every connection with the same key.
                    lock (factory)
                    {
                        conn.Open ();
                    }
                }
                finally
                {
                    // Restores the priority even when Open throws.
                    Thread.CurrentThread.Priority = oldPriority;
                }
               
                if (tracing)
                    Trace.WriteLine (conn, null, 13, null);

                // Database "db1" and user "app" give "db1:app".
                string desc = cs.Database + ":" + cs.User;
                
                // This is done to enable vendors to do special things 
                // to the connection--based on for example which proerties
                // are given in the driverProps.
                return factory.PrepareConnection (conn, driverProps, desc);
            }
            catch (ThreadInterruptedException ex)
            {
                // An interrupt becomes a plain SQLException and bypasses the dispose and vendor
                // mapping below.
                throw new OpenAccess.RT.sql.SQLException (ex.Message);
            }
            catch (Exception ex)
            {
                Trace.WriteLine (conn, 13, ex);

                // conn is null when CreateConnection itself threw. A failure in PrepareConnection
                // also lands here, so the opened connection is disposed, and dispose errors are
                // swallowed so that ex is the error passed on.
                if (conn != null)
                {
                    try
                    {
                        conn.Dispose ();
                    }
                    catch (Exception)
                    {
                        // Don't need to do anything when the connection fails to dispose
                    }
                }
                // The factory decides which exception to throw for ex.
                throw factory.MapException (ex);
            }
        }
    }
}
