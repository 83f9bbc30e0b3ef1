/*
 * A SortedList that buffers entries from AddTmp and inserts them, sorted by the comparer, only
 * when the list is first used. Each public member calls Init before delegating to SortedList,
 * including index-based ones such as GetByIndex, GetKey, IndexOfKey and SetByIndex. Positions are
 * therefore computed on the complete list. Because Init goes through Add, entries can be buffered
 * in any order, and sorting happens as they are inserted.
 */
using System;
using System.Collections;

namespace OpenAccess.RT.Offline
{
	/// <summary>
	/// A lazy initializing SortedList. It will initialize its data
	/// structures first when it is accessed.
	/// This should make sure that no invariants are violated.
	/// </summary>
  [Serializable]
  sealed class LazySortedList : SortedList
  {
    private object[] tmpKeys  ;
    private object[] tmpValues;
    /// <summary>
    /// Holds the constructor's capacity until the first AddTmp, then the number of pending entries.
    /// </summary>
    private int      tmpCount;
		
		/// <summary>
		/// The first call allocates both buffers with tmpCount slots and restarts the count at
		/// zero; more calls than that before Init index past the buffers.
		/// </summary>
		public void AddTmp(object key, object value)
    {
      if (tmpKeys == null)
      {
        tmpKeys   = new object[tmpCount];
        tmpValues = new object[tmpCount];
        tmpCount = 0;
      }
      tmpKeys  [tmpCount  ] = key  ;
      tmpValues[tmpCount++] = value;
    }

    //Let's hope that Init can not be closed in until it
    //is too late. Other way would be to put each method
    //in a try-finally.
    private void Init()
    { 
      if (tmpKeys != null)
      {
        object[] tKeys   = this.tmpKeys  ;
        // Nulling tmpKeys first makes the Init inside this.Add return at once, so the flush runs
        // only once. A pending key that is already present, or a null key, makes Add throw.
        this.tmpKeys = null;

        for (int i = 0; i < tmpCount; ++i)
        {
          this.Add(tKeys[i], this.tmpValues[i]);
        }
        this.tmpValues = null;
      }
    }
    
    /// <summary>
    /// l is both the SortedList's initial capacity and the number of slots AddTmp may fill.
    /// </summary>
    internal LazySortedList(IComparer comparer, int l) : base (comparer, l)
    { tmpCount = l; }
    public override object this[object index]
    {
      get
      {
        Init();
        return base[index];
      }
      set
      {
        Init();
        base[index] = value;
      }
    }
    public override void Add(object key, object value)
    {
      Init();
      base.Add(key, value);
    }
    public override void Clear()
    {
      Init();
      base.Clear();
    }
    public override void Remove(object key)
    {
      Init();
      base.Remove(key);
    }
    public override void RemoveAt(int pos)
    {
      Init();
      base.RemoveAt(pos);
    }
    /// <summary>
    /// Flushing first matters here because the index is a sorted position among all entries,
    /// pending ones included.
    /// </summary>
    public override void SetByIndex(int value, object key)
    {
      Init();
      base.SetByIndex(value, key);
    }

    public override int Count
    {
      get
      {
        Init();
        return base.Count;
      }
    }
    public override ICollection Keys
    {
      get
      {
        Init();
        return base.Keys;
      }
    }
    public override ICollection Values
    {
      get
      {
        Init();
        return base.Values;
      }
    }
    public override IDictionaryEnumerator GetEnumerator()
    {
      Init();
      return base.GetEnumerator();    
    }
    public override object Clone()
    {
      Init();
      return base.Clone();
    }
    public override bool Contains(object key)
    {
      Init();
      return base.Contains(key);
    }
    public override bool ContainsKey(object key)
    {
      Init();
      return base.ContainsKey(key);
    }
    public override bool ContainsValue(object value)
    {
      Init();
      return base.ContainsValue(value);
    }
    public override void CopyTo(Array array, int arrayIndex)
    {
      Init();
      base.CopyTo(array, arrayIndex);
    }
    public override object GetByIndex(int index)
    {
      Init();
      return base.GetByIndex(index);
    }
    public override object GetKey(int index)
    {
      Init();
      return base.GetKey(index);
    }
    public override IList GetKeyList()
    {
      Init();
      return base.GetKeyList();
    }
    public override IList GetValueList()
    {
      Init();
      return base.GetValueList();
    }
    public override int IndexOfKey(object key)
    {
      Init();
      return base.IndexOfKey(key);
    }
    public override int IndexOfValue(object value)
    {
      Init();
      return base.IndexOfValue(value);
    }
    public override void TrimToSize()
    {
      Init();
      base.TrimToSize();
    }
  }
}
