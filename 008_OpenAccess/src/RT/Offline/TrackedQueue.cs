/*
 * A Queue that notifies its owning persistent object through MakeDirty on Enqueue and Clear. Other
 * members, including Dequeue, run unchanged from Queue.
 */
using System;
using System.Collections;
using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT.Offline
{
[Serializable]
internal sealed class TrackedQueue : Queue, Tracking {
    private PersistenceCapable owner;
    private string field;

    public Tracking SetOwner(PersistenceCapable persistenceCapable, string fieldName) {
        this.owner = persistenceCapable;
        this.field = fieldName;
        return this;
    }

    public PersistenceCapable GetOwner() {
        return this.owner;
    }

    public void MakeDirty() {
        // Until SetOwner supplies an owner, changes are not reported to any field.
        if (this.owner != null) {
            this.owner.OpenAccessEnhancedMakeDirty(this.field);
        }
    }

    internal TrackedQueue(int capacity) : base(capacity) {
    }

    public override void Enqueue(object obj) {
        this.MakeDirty();
        base.Enqueue(obj);
    }

    public override void Clear() {
        this.MakeDirty();
        base.Clear();
    }
}
}
