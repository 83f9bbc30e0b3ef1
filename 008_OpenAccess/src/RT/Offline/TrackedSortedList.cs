/*
 * A SortedList that stages entries lazily and reports changes to its owning persistent object.
 * AddTmp fills staging arrays sized from the current Capacity without marking anything dirty.
 * Reads flush the staged pairs through Init, and writes go through MakeDirty, which flushes and
 * then notifies the owner. The serialized form is a flat key/value array plus the owner and field,
 * rebuilt through a ContainerSerializationHelper.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT.Offline
{
[Serializable]
internal sealed class TrackedSortedList : SortedList, Tracking, IDeserializationCallback {
    private PersistenceCapable owner;
    private string field;
    private object[] tmpKeys;
    private object[] tmpValues;
    /// <summary>
    /// Number of staged pairs. It starts at zero and is reset to zero when the staging arrays are
    /// allocated.
    /// </summary>
    private int tmpCount;

    internal void AddTmp(object key, object value) {
        if (this.tmpKeys == null) {
            // Sized from Capacity when the first pair is staged, so at most that many pairs can be
            // staged before a flush.
            this.tmpKeys = new object[this.Capacity];
            this.tmpValues = new object[this.Capacity];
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
        // Cleared before the loop so Init runs once per batch. base.Add places each pair by the
        // comparer and throws on a duplicate key.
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
        // Flushes before notifying, so later writes apply on top of the staged pairs.
        this.Init();
        if (this.owner != null) {
            this.owner.OpenAccessEnhancedMakeDirty(this.field);
        }
    }

    internal TrackedSortedList(IComparer comparer, int capacity) : base(comparer, capacity) {
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context) {
        info.AddValue("owner", this.owner);
        info.AddValue("field", this.field);
        // Count flushes staged pairs first. Keys and values alternate, so {a:1, b:2} is written as
        // [a, 1, b, 2], an array twice Count long.
        object[] data = new object[this.Count << 1];
        IDictionaryEnumerator enumerator = this.GetEnumerator();
        int n = 0;
        while (enumerator.MoveNext()) {
            data[n++] = enumerator.Key;
            data[n++] = enumerator.Value;
        }
        info.AddValue("data", data);
    }

    internal TrackedSortedList(SerializationInfo info, StreamingContext context) : base(0) {
        ContainerSerializationHelper helper = (ContainerSerializationHelper)context.Context;
        object[] data = (object[])info.GetValue("data", typeof(object[]));
        int n = data.Length;
        // Walks the flat array from the end in pairs, value first and then key: [a, 1, b, 2]
        // restores b:2 and then a:1, each translated through the helper.
        while (n > 0) {
            --n;
            object value = helper.Translate(data[n]);
            --n;
            object key = helper.Translate(data[n]);
            // The indexer replaces the value on a repeated key instead of throwing. The owner is
            // still null here, so MakeDirty sends no notification while entries are restored.
            this[key] = value;
        }
        this.field = (string)info.GetValue("field", typeof(string));
        // The owner is assigned only after all entries are back, which keeps the restore from
        // marking the field dirty.
        this.owner = (PersistenceCapable)helper.Translate(info.GetValue("owner", typeof(PersistenceCapable)));
    }

    void IDeserializationCallback.OnDeserialization(object sender) {
    }

    public override object this[object key] {
        get {
            this.Init();
            return base[key];
        }
        set {
            // Writes flush and notify, while the getter above only flushes.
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

    /// <summary>
    /// Index-based changes also flush first, so the index counts the staged pairs.
    /// </summary>
    public override void RemoveAt(int index) {
        this.MakeDirty();
        base.RemoveAt(index);
    }

    public override void SetByIndex(int index, object value) {
        this.MakeDirty();
        base.SetByIndex(index, value);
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

    public override object GetByIndex(int index) {
        this.Init();
        return base.GetByIndex(index);
    }

    public override object GetKey(int index) {
        this.Init();
        return base.GetKey(index);
    }

    public override IList GetKeyList() {
        this.Init();
        return base.GetKeyList();
    }

    public override IList GetValueList() {
        this.Init();
        return base.GetValueList();
    }

    public override int IndexOfKey(object key) {
        this.Init();
        return base.IndexOfKey(key);
    }

    public override int IndexOfValue(object value) {
        this.Init();
        return base.IndexOfValue(value);
    }

    public override void TrimToSize() {
        this.Init();
        base.TrimToSize();
    }
}
}
