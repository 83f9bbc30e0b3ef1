/*
 * A Hashtable that accepts entries into staging arrays through AddTmp and only inserts them into
 * the table on first use. Init moves the staged pairs in with base.Add. Each overridden read,
 * write, enumeration and serialization member calls Init first, so these members see the staged
 * entries as ordinary contents.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

namespace OpenAccess.RT.Offline
{
[Serializable]
internal sealed class LazyHashtable : Hashtable {
    private object[] tmpKeys = null;
    private object[] tmpValues = null;
    /// <summary>
    /// Holds the constructor's capacity until the first AddTmp, then counts the staged pairs.
    /// </summary>
    private int tmpCount;

    public void AddTmp(object key, object value) {
        // The first call sizes both arrays to the capacity given at construction, so at most that
        // many pairs can be staged before a flush.
        if (tmpKeys == null) {
            tmpKeys = new object[tmpCount];
            tmpValues = new object[tmpCount];
            tmpCount = 0;
        }
        tmpKeys[tmpCount] = key;
        tmpValues[tmpCount] = value;
        tmpCount++;
    }

    private void Init() {
        if (tmpKeys == null) {
            return;
        }
        object[] keys = tmpKeys;
        // Clearing tmpKeys before the loop marks the batch as consumed, so later calls return at
        // once. A duplicate key makes base.Add throw ArgumentException partway through the flush.
        tmpKeys = null;
        for (int i = 0; i < tmpCount; ++i) {
            base.Add(keys[i], tmpValues[i]);
        }
        tmpValues = null;
    }

    internal LazyHashtable(int capacity) : base(capacity) {
        tmpCount = capacity;
    }

    /// <summary>
    /// Restores the table from serialized data. The staging fields keep their defaults, so nothing
    /// is pending afterwards.
    /// </summary>
    private LazyHashtable(SerializationInfo info, StreamingContext context) : base(info, context) {
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context) {
        // Flushes first so that staged pairs are part of the serialized table.
        this.Init();
        base.GetObjectData(info, context);
    }

    public override object this[object key] {
        get {
            this.Init();
            return base[key];
        }
        set {
            this.Init();
            base[key] = value;
        }
    }

    public override void Add(object key, object value) {
        this.Init();
        base.Add(key, value);
    }

    public override void Clear() {
        this.Init();
        base.Clear();
    }

    public override void Remove(object key) {
        this.Init();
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
