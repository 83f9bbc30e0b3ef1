/*
 * An ArrayList that reports changes to the persistent object that owns it. SetOwner records the
 * owner and field name, and the overridden mutating members call MakeDirty before delegating to
 * ArrayList. Reads pass through unchanged, and until an owner is set, changes go unreported.
 */
using System;
using System.Collections;
using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT.Offline
{
[Serializable]
internal sealed class TrackedArrayList : ArrayList, Tracking {
    private PersistenceCapable owner;
    private string field;

    /// <summary>
    /// Returns this so the call can be chained where the list is attached to a field.
    /// </summary>
    public Tracking SetOwner(PersistenceCapable persistenceCapable, string fieldName) {
        this.owner = persistenceCapable;
        this.field = fieldName;
        return this;
    }

    public PersistenceCapable GetOwner() {
        return this.owner;
    }

    public void MakeDirty() {
        // A null owner means the list is not attached to a field yet, so changes are not reported.
        if (this.owner != null) {
            this.owner.OpenAccessEnhancedMakeDirty(this.field);
        }
    }

    internal TrackedArrayList(int capacity) : base(capacity) {
    }

    public override object this[int index] {
        get {
            // Reading an element does not mark the owner dirty.
            return base[index];
        }
        set {
            // Marking happens before the base call, so the owner is flagged dirty even if the base
            // call then throws, for example on an index out of range.
            this.MakeDirty();
            base[index] = value;
        }
    }

    public override int Add(object value) {
        this.MakeDirty();
        return base.Add(value);
    }

    public override void AddRange(ICollection collection) {
        this.MakeDirty();
        base.AddRange(collection);
    }

    public override void Clear() {
        this.MakeDirty();
        base.Clear();
    }

    public override void Insert(int index, object value) {
        this.MakeDirty();
        base.Insert(index, value);
    }

    public override void InsertRange(int index, ICollection collection) {
        this.MakeDirty();
        base.InsertRange(index, collection);
    }

    public override void RemoveAt(int index) {
        this.MakeDirty();
        base.RemoveAt(index);
    }

    public override void Remove(object obj) {
        this.MakeDirty();
        base.Remove(obj);
    }

    public override void RemoveRange(int index, int count) {
        this.MakeDirty();
        base.RemoveRange(index, count);
    }

    public override void Reverse() {
        this.MakeDirty();
        base.Reverse();
    }

    public override void Reverse(int index, int count) {
        this.MakeDirty();
        base.Reverse(index, count);
    }

    public override void SetRange(int index, ICollection collection) {
        this.MakeDirty();
        base.SetRange(index, collection);
    }

    /// <summary>
    /// Sorting reorders the elements, which counts as a change to the field.
    /// </summary>
    public override void Sort() {
        this.MakeDirty();
        base.Sort();
    }

    public override void Sort(IComparer comparer) {
        this.MakeDirty();
        base.Sort(comparer);
    }

    public override void Sort(int index, int count, IComparer comparer) {
        this.MakeDirty();
        base.Sort(index, count, comparer);
    }
}
}
