namespace OpenAccess.RT {
  using System;

  /// <summary>
  /// Transaction contract of a persistence manager, following javax.jdo.Transaction.
  /// </summary>
  [System.CLSCompliant(false)]
  public interface Transaction {

        /// <summary>
        /// Starts the transaction. It is ended by commit or rollback.
        /// </summary>
        void begin();

        /** Bestätigt, dass alle Änderungen der Transaktion in den Datastore
    geschrieben werden sollen.
    @see javax.jdo.Transaction
    */
        void commit();

        /// <summary>
        /// Discards the changes made in this transaction.
        /// </summary>
        void rollback();

        /**
    @see javax.jdo.Transaction#isActive()
    */
        bool isActive();


        /**
    @see javax.jdo.Transaction#getRollbackOnly()
    */
        bool getRollbackOnly();


        /**
    @see javax.jdo.Transaction#setRollbackOnly()
    */
        void setRollbackOnly();


        /**
    @see javax.jdo.Transaction#setNontransactionalRead(boolean)
    */
        void setNontransactionalRead(bool nontransactionalRead);



        /**
    @see javax.jdo.Transaction#getNontransactionalRead()
    */
        bool getNontransactionalRead();


        /**
    @see javax.jdo.Transaction#setNontransactionalWrite(boolean)
    */
        void setNontransactionalWrite(bool nontransactionalWrite);


        /**
    @see javax.jdo.Transaction#getNontransactionalWrite()
    */
        bool getNontransactionalWrite();


        /*
    @see javax.jdo.Transaction
    */
        void setRetainValues(bool retainValues);


        /*
    @see javax.jdo.Transaction
    */
        bool getRetainValues();


        /**
    @see javax.jdo.Transaction#setRestoreValues(boolean)
    */
        void setRestoreValues(bool restoreValues);


        /**
    @see javax.jdo.Transaction#getRestoreValues()
    */
        bool getRestoreValues();


        /// <summary>
        /// Selects optimistic or datastore transactions, as in JDO.
        /// </summary>
        void setOptimistic(bool optimistic);


        bool getOptimistic();


        PersistenceManager getPersistenceManager();
  }
}
