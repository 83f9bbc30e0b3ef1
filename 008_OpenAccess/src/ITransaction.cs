using System.Collections;

namespace OpenAccess {

    /// <summary>
    /// The transaction of an object context.
    /// </summary>
    public interface ITransaction {

        void Begin();

        void Commit();

        void Rollback();

        void Checkpoint();

        /// <summary>
        /// Writes the pending changes to the database without ending the transaction.
        /// </summary>
        void Flush();

        bool IsActive {
            get;
        }

        /// <summary>
        /// The nesting level: 0 when no transaction is active.
        /// </summary>
        int Level {
            get;
        }

        bool IsDirty {
            get;
        }

        IList DirtyObjects {
            get;
        }

        void Lock(object targetObject, LockMode mode);
    }
}
