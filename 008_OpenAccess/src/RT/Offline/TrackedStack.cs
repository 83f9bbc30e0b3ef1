using System;
using System.Collections;
using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT.Offline
{
/// <summary>
/// A Stack that notifies its owning persistent object through MakeDirty on Push and Clear. Other
/// members, including Pop, run unchanged from Stack.
/// </summary>
[Serializable]
internal sealed class TrackedStack : Stack, Tracking {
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

    internal TrackedStack(int capacity) : base(capacity) {
    }

    public override void Push(object obj) {
        this.MakeDirty();
        base.Push(obj);
    }

    public override void Clear() {
        this.MakeDirty();
        base.Clear();
    }
}
}
