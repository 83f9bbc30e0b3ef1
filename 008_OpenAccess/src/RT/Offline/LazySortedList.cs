/*
 * A SortedList form of the staging idea: AddTmp collects key/value pairs in arrays, and Init
 * inserts them with base.Add the first time an overridden member is used. Because insertion goes
 * through SortedList.Add, staged pairs end up in comparer order whatever order they were staged
 * in. A duplicate key throws ArgumentException at flush time, not at AddTmp.
 */
using System;
using System.Collections;

namespace OpenAccess.RT.Offline
{
[Serializable]
internal sealed class LazySortedList : SortedList {
    private object[] tmpKeys = null;
    private object[] tmpValues = null;
    /// <summary>
    /// Holds the constructor's capacity until the first AddTmp allocates the arrays, then becomes
    /// the number of staged pairs.
    /// </summary>
    private int tmpCount;

    public void AddTmp(object key, object value) {
        if (tmpKeys == null) {
            // The arrays get exactly the constructor's capacity. Staging more pairs than that
            // before a flush runs past the end of the arrays.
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
        // Nulling tmpKeys first makes Init a one-time step per batch. tmpValues is released after
        // the copy.
        tmpKeys = null;
        for (int i = 0; i < tmpCount; ++i) {
            base.Add(keys[i], tmpValues[i]);
        }
        tmpValues = null;
    }

    /// <summary>
    /// The comparer decides the sort order for both staged entries and entries added directly.
    /// </summary>
    internal LazySortedList(IComparer comparer, int capacity) : base(comparer, capacity) {
        tmpCount = capacity;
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

    /// <summary>
    /// Index-based members flush first, so positions count the staged pairs. For example, with two
    /// staged keys and none added directly, RemoveAt(1) removes the larger key under the comparer.
    /// </summary>
    public override void RemoveAt(int index) {
        this.Init();
        base.RemoveAt(index);
    }

    public override void SetByIndex(int index, object value) {
        this.Init();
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

    /// <summary>
    /// The search runs after the flush, so a staged key is found like any other key.
    /// </summary>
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
