namespace OpenAccess.RT {
  using System;

  using java.io;

  using odbc =  OpenAccess.Reflect;

  /// <summary>
  /// A session contract modelled on the JDO PersistenceManager. It covers object lifecycle,
  /// identity lookups, queries, extents and its one transaction.
  /// </summary>
  [System.CLSCompliant(false)]
  public interface PersistenceManager {


        bool isClosed();

    void close();


        /// <summary>
        /// Each manager has one transaction object. begin and commit go through it.
        /// </summary>
        Transaction currentTransaction();


        void evict(object pc);


        void evictAll(object[] pcs);
        void evictAll(java.util.Collection pcs);
        void evictAll();


        void refresh(object pc);
        void refreshAll(object[] pcs);
        void refreshAll(java.util.Collection pcs);
        void refreshAll();
        /// <summary>
        /// This overload takes the exception to act on instead of a list of instances.
        /// </summary>
        void refreshAll(JDOException jdoe);

        /** Erstellt eine neue "leere" Query-Instanz.
    */
        Query newQuery();


        Query newQuery(object compiled);


        Query newQuery(string query);


    /// <summary>
    /// language is expected to be one of the Query constants, such as JDOQL or SQL.
    /// </summary>
    Query newQuery(string language, object query);
    

    /** Erstellt eine neue
        Query-Instanz mit dem Extent der übergebenen Klasse als Wirkungsbereich.
        */
        Query newQuery(odbc.Class cls);


    /** Erstellt eine neue
    Query-Instanz mit dem übergebenen Extent als Wirkungsbereich.
        */
        Query newQuery(Extent cln);


    /** Erstellt eine neue
        Query-Instanz für die übergebene Klasse mit der übergebenen Collection
        als Wirkungsbereich.
        */
        Query newQuery(odbc.Class cls, java.util.Collection cln);


        /** Erstellt eine neue
        Query-Instanz mit dem Extent der übergebenen Klasse als Wirkungsbereich
        und dem angegebenen Filter.
        */
        Query newQuery(odbc.Class cls, string filter);


        /** Erstellt eine neue
        Query-Instanz für die übergebene Klasse mit der übergebenen Collection
        als Wirkungsbereich und dem angegebenen Filter.
        */
        Query newQuery(odbc.Class cls, java.util.Collection cln, string filter);


    /*
    * Erstellt eine neue Query-Instanz mit dem übergebenen Extent als
    * Wirkungsbereich und dem angegebenen Filter.
    */
        Query newQuery(Extent cln, string filter);


    /*
      * Erstellt eine neue Query-Instanz anhand der Named-Query-Metadaten
      * der übergebenen Klasse.
    */
        Query newNamedQuery(odbc.Class cls, string queryName);



    /*
        * Erstellt einen Extent über die übergebene Klasse.
    */
        Extent getExtent(odbc.Class persistenceCapableClass, bool subclasses);


        /*
      * Erstellt einen Extent über die übergebene Klasse.
    */
        Extent getExtent(odbc.Class persistenceCapableClass);


        /// <summary>
        /// When validate is true, the caller asks that the instance be checked against the
        /// datastore instead of being taken from the cache alone.
        /// </summary>
        object getObjectById(object oid, bool validate);


        /* Liefert eine persistente Instanz mit übergebener OID.
    */
        object getObjectById(odbc.Class cls, object key);


        object getObjectById(object oid);


        object getObjectId(object pc);


        /*
      * @see javax.jdo.PersistenceManager
      */
        object getTransactionalObjectId(object pc);


        /// <summary>
        /// key is the string form of an object id for pcClass.
        /// </summary>
        object newObjectIdInstance(odbc.Class pcClass, string key);


        java.util.Collection getObjectsById(java.util.Collection oids, bool validate);


        java.util.Collection getObjectsById(java.util.Collection oids);


        object[] getObjectsById(object[] oids, bool validate);


        object[] getObjectsById(object[] oids);


        /*
      * @see javax.jdo.PersistenceManager
      */
        object makePersistent(object pc);


        object[] makePersistentAll(object[] pcs);


        java.util.Collection makePersistentAll(java.util.Collection pcs);


        void deletePersistent(object pc);


        void deletePersistentAll(object[] pcs);


        void deletePersistentAll(java.util.Collection pcs);



        void makeTransient(object pc);


        void makeTransientAll(object[] pcs);
        void makeTransientAll(java.util.Collection pcs);


        void makeTransactional(object pc);


        void makeTransactionalAll(object[] pcs);
        void makeTransactionalAll(java.util.Collection pcs);


        void makeNontransactional(object pc);


        void makeNontransactionalAll(object[] pcs);


        void makeNontransactionalAll(java.util.Collection pcs);



        void retrieve(object pc);


        void retrieveAll(java.util.Collection pcs);


        /// <summary>
        /// When DFGOnly is true, only the default fetch group fields are requested.
        /// </summary>
        void retrieveAll(java.util.Collection pcs, bool DFGOnly);


        void retrieveAll(object[] pcs);


        void retrieveAll(object[] pcs, bool DFGOnly);


        /* Ein Objekt, das vom Client aus gesetzt bzw. bei Bedarf
        ausgelesen werden kann.
    */
        void setUserObject(object o);


        object getUserObject();


        PersistenceManagerFactory getPersistenceManagerFactory();


        odbc.Class getObjectIdClass(odbc.Class cls);


        void setMultithreaded(bool flag);


        bool getMultithreaded();


        void setIgnoreCache(bool flag);


        bool getIgnoreCache();


        /// <summary>
        /// Detached copies are separate from the managed instances. attachCopy brings changes back,
        /// and makeTransactional controls whether the result joins the transaction.
        /// </summary>
        object detachCopy(object pc);
        java.util.Collection detachCopyAll(java.util.Collection pcs);
        object[] detachCopyAll(object[] pcs);


        object attachCopy(object pc, bool makeTransactional);
        java.util.Collection attachCopyAll(java.util.Collection pcs, bool makeTransactional);
        object[] attachCopyAll(object[] pcs, bool makeTransactional);


        /// <summary>
        /// Keyed user objects, separate from the single object set by setUserObject.
        /// </summary>
        object putUserObject(object key, object val);
        object getUserObject(object key);
        object removeUserObject(object key);


        /* Schreibt alle Änderungen in die Datenbank, ohne transaction.commit()
        auszulösen.
    */
        void flush();


        void checkConsistency();


        FetchPlan getFetchPlan();


        /* Neue Instanz des angegebenen Typs.
    */
        object newInstance(odbc.Class pcClass);


        OpenAccess.SPI.datastore.Sequence getSequence(string name);


        OpenAccess.SPI.datastore.JDOConnection getDataStoreConnection();

        /// <summary>
        /// Registers a listener for lifecycle events of the given classes.
        /// </summary>
        void addInstanceLifecycleListener(
              OpenAccess.SPI.listener.InstanceLifecycleListener listener, 
              odbc.Class[] classes);

        void removeInstanceLifecycleListener(
              OpenAccess.SPI.listener.InstanceLifecycleListener listener);
  }
}
