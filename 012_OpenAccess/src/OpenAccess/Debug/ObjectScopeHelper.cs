/*
 * Static debugging helpers that run scope and transaction operations on the persistence manager
 * behind an IObjectScope. GetPersistenceManager casts the scope to ObjectScope and takes its
 * extended manager, and every other scope method goes through it. The transaction helpers cast to
 * TransactionImpl, so only these concrete classes are accepted.
 */
using OpenAccess.RT;
using com.valvirel.core.jdo;

namespace OpenAccess.Debug {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class ObjectScopeHelper {
        internal  static PersistenceManager GetPersistenceManager(IObjectScope os)
        {
            return ((ObjectScope)os).ExtendedPersistenceManager;
        }

        public static bool IsDisposed(IObjectScope os)
        {
            return GetPersistenceManager(os).isClosed();
        }

        /// <summary>
        /// Query cancellation needs the Valvirel manager type, so the extended manager is cast
        /// again.
        /// </summary>
        public static void CancelQuery(IObjectScope os)
        {
            ((ValvirelPersistenceManager)GetPersistenceManager(os)).cancelQueryExecution();
        }

        public static void MakeTransactional(IObjectScope os, object obj)
        {
            GetPersistenceManager(os).makeTransactional(obj);
        }

        public static void MakeNontransactional(IObjectScope os, object obj)
        {
            GetPersistenceManager(os).makeNontransactional(obj);
        }

        /// <summary>
        /// False is the JDO validate flag, so the instance for the id is returned without first
        /// being checked against the database.
        /// </summary>
        public static object GetObjectByIdWithoutRetrieve(IObjectScope os, IObjectId oid)
        {
            return GetPersistenceManager(os).getObjectById(oid, false);
        }

        public static void EnableImplicitWriteLocks(ITransaction txn) {
            ((TransactionImpl)txn).EnableImplicitWriteLocks();
        }

        public static void DisableImplicitWriteLocks(ITransaction txn) {
            ((TransactionImpl)txn).DisableImplicitWriteLocks();
        }

        public static void CheckModelConsistency(IObjectScope os) {
            ((ValvirelPersistenceManager)GetPersistenceManager(os)).checkModelConsistency();
        }

    }
}
