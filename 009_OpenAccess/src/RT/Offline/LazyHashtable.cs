/*
 * A Hashtable that can be filled cheaply through AddTmp with entries that go into the real table
 * only on first use. Every public read, write, enumeration, copy and serialization override calls
 * Init first. Init moves the pending entries in with Add and drops the buffers, so callers always
 * see the full contents. The capacity passed to the constructor is also the maximum number of
 * AddTmp calls before the first Init.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

namespace OpenAccess.RT.Offline
{
	/// <summary>
	/// A lazy initializing Hashtable. It will initialize its data
	/// structures first when it is accessed.
	/// This should make sure that no invariants are violated.
	/// </summary>
  [Serializable]
  sealed class LazyHashtable : Hashtable
  {
    /// <summary>
    /// Pending keys and values sit in parallel arrays; a null tmpKeys means nothing is pending.
    /// </summary>
    private object[] tmpKeys  ;
    private object[] tmpValues;
		/// <summary>
		/// Holds the constructor's capacity until the first AddTmp, and the number of pending
		/// entries after it.
		/// </summary>
		private int tmpCount;
		
		/// <summary>
		/// The first call sizes both buffers from tmpCount and resets it to zero; adding more
		/// entries than that before Init runs past the arrays.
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
        // Cleared before the loop because this.Add calls Init again, and with tmpKeys already null
        // that inner call returns at once instead of re-adding. A duplicate pending key makes Add
        // throw.
        this.tmpKeys = null;

        for (int i = 0; i < tmpCount; ++i)
        {
          this.Add(tKeys[i], this.tmpValues[i]);
        }
        this.tmpValues = null;
      }
    }
    
    internal LazyHashtable(int l) : base (l)
    { tmpCount = l; }

    private LazyHashtable(SerializationInfo info, StreamingContext context) : base (info, context)
    { }

    /// <summary>
    /// Flushing first makes the pending entries part of the serialized table.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      Init();
      base.GetObjectData(info, context);
    }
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
  }
}
