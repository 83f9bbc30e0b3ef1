using System;

namespace OpenAccess {

    /// <summary>
    /// The context persistent objects live in: an object scope bound to a database or a
    /// disconnected object container.
    /// </summary>
    public interface IObjectContext {

        /// <summary>
        /// Makes the object (or, for an enumerator, each object it yields) persistent in this
        /// context.
        /// </summary>
        void Add(object obj);

        /// <summary>
        /// Deletes the object (or each object of an enumerator) from this context.
        /// </summary>
        void Remove(object obj);

        /// <summary>
        /// Marks the named field of the object as changed.
        /// </summary>
        void MakeDirty(object persistentObject, string fieldName);

        bool IsDirty(object persistentObject);

        bool IsRemoved(object persistentObject);

        bool IsNew(object persistentObject);

        bool IsHollow(object persistentObject);

        IObjectId GetObjectId(object persistentObject);

        object GetObjectById(IObjectId oid);

        /// <summary>
        /// Removes the object (or each object of an enumerator) from the cache of this context.
        /// </summary>
        void Evict(object persistentObject);

        ITransaction Transaction {
            get;
        }
    }
}
