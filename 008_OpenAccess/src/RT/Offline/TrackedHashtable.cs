/*
 * A Hashtable that both stages entries lazily and reports changes to its owning persistent object.
 * AddTmp fills staging arrays without marking anything dirty, and Init flushes them into the
 * table. Reads call Init, while writes call MakeDirty, which flushes first and then notifies the
 * owner. Serialization writes the staging arrays as they stand, together with the owner and field,
 * so pending entries survive a round trip.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT.Offline
{
[Serializable]
internal sealed class TrackedHashtable : Hashtable, Tracking {
    private PersistenceCapable owner;
    private string field;
    private object[] tmpKeys;
    private object[] tmpValues;
    /// <summary>
    /// Equals the constructor's capacity until the first AddTmp, then the number of staged pairs.
    /// </summary>
    private int tmpCount;

    internal void AddTmp(object key, object value) {
        if (this.tmpKeys == null) {
            // The capacity given at construction limits how many pairs can be staged before a
            // flush.
            this.tmpKeys = new object[this.tmpCount];
            this.tmpValues = new object[this.tmpCount];
            this.tmpCount = 0;
        }
        this.tmpKeys[this.tmpCount] = key;
        this.tmpValues[this.tmpCount] = value;
        this.tmpCount++;
    }

    private void Init() {
        if (this.tmpKeys == null) {
            return;
        }
        object[] keys = this.tmpKeys;
        this.tmpKeys = null;
        for (int i = 0; i < this.tmpCount; ++i) {
            base.Add(keys[i], this.tmpValues[i]);
        }
        this.tmpValues = null;
    }

    public Tracking SetOwner(PersistenceCapable persistenceCapable, string fieldName) {
        this.owner = persistenceCapable;
        this.field = fieldName;
        return this;
    }

    public PersistenceCapable GetOwner() {
        return this.owner;
    }

    public void MakeDirty() {
        // Flushing before the notification means any write that follows lands on a table already
        // holding the staged pairs, so a later flush cannot collide with keys written directly.
        this.Init();
        if (this.owner != null) {
            this.owner.OpenAccessEnhancedMakeDirty(this.field);
        }
    }

    internal TrackedHashtable(int capacity) : base(capacity) {
        this.tmpCount = capacity;
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context) {
        // The staging fields are stored without a flush, so the copy keeps any pending pairs.
        base.GetObjectData(info, context);
        info.AddValue("owner", this.owner);
        info.AddValue("field", this.field);
        info.AddValue("tmpKeys", this.tmpKeys);
        info.AddValue("tmpValues", this.tmpValues);
        info.AddValue("tmpCount", this.tmpCount);
    }

    internal TrackedHashtable(SerializationInfo info, StreamingContext context) : base(info, context) {
        // Expects the streaming context to carry a ContainerSerializationHelper. The stored owner
        // is passed through its Translate before use, while the field name and staging arrays are
        // read back directly.
        ContainerSerializationHelper helper = (ContainerSerializationHelper)context.Context;
        this.field = (string)info.GetValue("field", typeof(string));
        object storedOwner = info.GetValue("owner", typeof(PersistenceCapable));
        this.owner = (PersistenceCapable)helper.Translate(storedOwner);
        this.tmpKeys = (object[])info.GetValue("tmpKeys", typeof(object[]));
        this.tmpValues = (object[])info.GetValue("tmpValues", typeof(object[]));
        this.tmpCount = (int)info.GetValue("tmpCount", typeof(int));
    }

    public override object this[object key] {
        get {
            this.Init();
            return base[key];
        }
        set {
            // Writes go through MakeDirty, which flushes staged pairs and notifies the owner. The
            // getter above only flushes.
            this.MakeDirty();
            base[key] = value;
        }
    }

    public override void Add(object key, object value) {
        this.MakeDirty();
        base.Add(key, value);
    }

    public override void Clear() {
        this.MakeDirty();
        base.Clear();
    }

    public override void Remove(object key) {
        this.MakeDirty();
        base.Remove(key);
    }

    public override int Count {
        get {
            this.Init();
            return base.Count;
        }
    }

    public override ICollection Keys {
        get {
            this.Init();
            return base.Keys;
        }
    }

    public override ICollection Values {
        get {
            this.Init();
            return base.Values;
        }
    }

    public override IDictionaryEnumerator GetEnumerator() {
        this.Init();
        return base.GetEnumerator();
    }

    public override object Clone() {
        this.Init();
        return base.Clone();
    }

    public override bool Contains(object key) {
        this.Init();
        return base.Contains(key);
    }

    public override bool ContainsKey(object key) {
        this.Init();
        return base.ContainsKey(key);
    }

    public override bool ContainsValue(object value) {
        this.Init();
        return base.ContainsValue(value);
    }

    public override void CopyTo(Array array, int arrayIndex) {
        this.Init();
        base.CopyTo(array, arrayIndex);
    }
}
}
