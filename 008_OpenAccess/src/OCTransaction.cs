/*
 * Tracks a single flat transaction over an ObjectContainer with a level counter that only moves
 * between 0 and 1, since Begin refuses to run while one is open. Commit and Checkpoint first make
 * the container's complete closure persistent, and every call is forwarded to an optional AutoSync
 * transaction. IsActive answers from AutoSync when it is set, while the checks inside this class
 * always use the local level.
 */
using System;
using System.Collections;
using OpenAccess.SPI.dataobjects;

namespace OpenAccess {

    /**
     * OpenAccessJava implementation of ITransaction.
     * @version 1.0
     */
    internal sealed class OCTransaction : ITransaction {
    
        private ObjectContainer container;
        private int level;
        private ITransaction autosync;

        /// <summary>
        /// The container is used by Commit, Checkpoint and IsDirty.
        /// </summary>
        internal OCTransaction(ObjectContainer c) {
            container = c;
        }

        public ITransaction AutoSync {
            get { return autosync; }
            set { 
                // Only a non-null value is blocked while a transaction runs; clearing AutoSync to
                // null is allowed at any level.
                if(value != null) CheckNotActive(); // no change of autosync during active transactions
                autosync = value; 
            }
        }

        public void Begin() {
            CheckNotActive();
            level++;
            if (autosync != null) autosync.Begin();
        }

        public void Commit() {
            CheckActive();
            // The closure is persisted before the level drops, so if persisting throws, the
            // transaction is still active.
            container.MakeCompleteClosurePersistent();
            level--;
            if (autosync != null) autosync.Commit();
        }

        public void Rollback() {
            CheckActive();
            // The level is lowered before the AutoSync check, so without AutoSync the exception is
            // thrown with the transaction already ended.
            level--;
            if (autosync != null) autosync.Rollback();
            else throw new Exceptions.UnsupportedException("Rollback not implemented yet");
        }

        public void Checkpoint() {
            CheckActive();
            // Unlike Commit, the level stays unchanged, so the transaction stays open.
            container.MakeCompleteClosurePersistent();
            if (autosync != null) autosync.Checkpoint();
        }

        public void Flush() {
            CheckActive();
        }

        public bool IsActive {
            get {
                if (autosync != null) return autosync.IsActive;
                else return level > 0;
            }
        }

        public int Level {
            get { return level; }
        }

        public bool IsDirty {
            get { return container.IsModified; }
        }

        public System.Collections.IList DirtyObjects {
            get { throw new Exceptions.UnsupportedException("DirtyObjects: not implemented yet"); }
        }

        public void Lock(object targetObject, LockMode mode) {
            CheckActive();
            // A null target or LockMode.NONE returns quietly after the active check; any real lock
            // request is refused.
            if((targetObject != null) && (mode != LockMode.NONE))
                throw new Exceptions.LockNotGrantedException("No connection to database.", true);
        }

        internal void CheckActive() {
            if(level == 0) throw new OpenAccess.Exceptions.TransactionNotActiveException();
        }

        internal void CheckNotActive() {
            if(level!=0) throw new Exceptions.TransactionException("Transaction is already running and nested transactions are disabled.", (Exception) null , OpenAccessException.Failure.TransactionNesting);
        }
    }

}
