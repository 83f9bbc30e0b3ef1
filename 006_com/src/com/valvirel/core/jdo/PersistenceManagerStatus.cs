/*
 * A sealed, serializable value holder for one persistence manager's status. The constructor copies
 * nine values into readonly fields, so nothing can change them after construction, and each getter
 * hands one back unchanged. The only derived value is isRemote, which is worked out from
 * remoteClient rather than stored.
 */
using System;
using java.io;
namespace com.valvirel.core.jdo {

    /**
     * Holds an immutable snapshot of a PersistenceManager status. This is used
     * by the remote management interface.
     */
    public sealed class PersistenceManagerStatus : Serializable {

        private readonly int id;
        private readonly long timeCreated;
        private readonly bool txActive;
        private readonly long lastTxStarted;
        private readonly long timeLastTxEnded;
        /// <summary>
        /// Only the reference is readonly: the constructor stores the caller's object as given, so
        /// changes made to that object later remain visible through getUserObject.
        /// </summary>
        private readonly Object userObject;
        private readonly String remoteClient;
        private readonly bool optimistic;
        private readonly bool open;

        /// <summary>
        /// Arguments are assigned in the same order as the fields, with no checks; passing null for
        /// remoteClient makes the snapshot report a local manager.
        /// </summary>
        public PersistenceManagerStatus(int id, long timeCreated, bool txActive, long lastTxStarted, long timeLastTxEnded, Object userObject, String remoteClient, bool optimistic, bool open) {
            this.id = id;
            this.timeCreated = timeCreated;
            this.txActive = txActive;
            this.lastTxStarted = lastTxStarted;
            this.timeLastTxEnded = timeLastTxEnded;
            this.userObject = userObject;
            this.remoteClient = remoteClient;
            this.optimistic = optimistic;
            this.open = open;
        }

        public int getId() {
            return id;
        }

        public long getTimeCreated() {
            return timeCreated;
        }

        public bool getTxActive() {
            return txActive;
        }

        public long getLastTxStarted() {
            return lastTxStarted;
        }

        public long getTimeLastTxEnded() {
            return timeLastTxEnded;
        }

        public Object getUserObject() {
            return userObject;
        }

        public String getRemoteClient() {
            return remoteClient;
        }

        public bool getOptimistic() {
            return optimistic;
        }

        /// <summary>
        /// True for any non-null remoteClient, whatever its text, so a local snapshot must pass
        /// null there.
        /// </summary>
        public bool isRemote() {
            return remoteClient != null;
        }

        public bool isOpen() {
            return open;
        }
    }
}
