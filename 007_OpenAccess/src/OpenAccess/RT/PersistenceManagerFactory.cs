/*
 * Declares the factory side of the runtime API: a serializable interface that hands out
 * PersistenceManager instances and holds the settings around them. These settings are the
 * connection user name, password, URL and driver name, two connection factories, the mapping, and
 * default flags such as optimistic, retain values, restore values, nontransactional read and
 * write, multithreaded and ignore cache. It also exposes properties, supported options, a data
 * store cache and lifecycle listener registration for a set of classes.
 */
namespace OpenAccess.RT {
  using System;

  using java.io;


  [System.CLSCompliant(false)]
  public interface PersistenceManagerFactory : Serializable
  {
        void close();
        bool isClosed();


        PersistenceManager getPersistenceManager();


        /// <summary>
        /// Overload taking user credentials, beside the parameterless form above.
        /// </summary>
        PersistenceManager getPersistenceManager(string userid, string password);

        void setConnectionUserName(string userName);

        string getConnectionUserName();

        void setConnectionPassword(string password);

        void setConnectionURL(string URL);

        string getConnectionURL();

        void setConnectionDriverName(string driverName);

        string getConnectionDriverName();

        void setConnectionFactoryName(string connectionFactoryName);

        string getConnectionFactoryName();

        /// <summary>
        /// A connection factory can be given either by name or as an object; the second pair of
        /// accessors below holds a second factory in the same two forms.
        /// </summary>
        void setConnectionFactory(object connectionFactory);

        object getConnectionFactory();

        void setConnectionFactory2Name(string connectionFactoryName);

        string getConnectionFactory2Name();

        void setConnectionFactory2(object connectionFactory);

        object getConnectionFactory2();

        void setMultithreaded(bool flag);

        bool getMultithreaded();

        void setMapping(string mapping);

        string getMapping();

        void setOptimistic(bool flag);

        bool getOptimistic();

        void setRetainValues(bool flag);

        bool getRetainValues();

        void setRestoreValues(bool restoreValues);

        bool getRestoreValues();

        void setNontransactionalRead(bool flag);

        bool getNontransactionalRead();

        void setNontransactionalWrite(bool flag);

        bool getNontransactionalWrite();

        void setIgnoreCache(bool flag);

        bool getIgnoreCache();


        java.util.Properties getProperties();


        java.util.Collection supportedOptions();


    OpenAccess.SPI.datastore.DataStoreCache getDataStoreCache();

    
    void addInstanceLifecycleListener(OpenAccess.SPI.listener.InstanceLifecycleListener listener, 
                                      OpenAccess.Reflect.Class[] classes);
    void removeInstanceLifecycleListener(OpenAccess.SPI.listener.InstanceLifecycleListener listener);

  }

}
