/*
 * Combines lazy filling with owner tracking: AddTmp buffers entries, and Init moves them into the
 * table on first read, change or enumeration. Mutating members call MakeDirty, which flushes the
 * buffer before marking the owner dirty, so each change applies to the full table. Serialization
 * stores the table, owner, field and the still-pending buffer as they are, so the buffer survives
 * a round trip and is flushed later. The owner is translated through the
 * ContainerSerializationHelper in the streaming context.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Collections;
using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT.Offline
{
	/// <summary>
	/// A lazy initializing Hashtable that marks its owner dirty whenever it is changed.
	/// </summary>
  [System.Serializable]
  sealed class TrackedHashtable : Hashtable, Tracking
  {
    #region Tracking Member
    private OpenAccess.SPI.dataobjects.PersistenceCapable owner;
    private System.String field;
    
    private object[] tmpKeys  ;
    private object[] tmpValues;
    /// <summary>
    /// Holds the capacity passed to the constructor until the first AddTmp, then the number of
    /// pending entries.
    /// </summary>
    private int      tmpCount;
		
    /// <summary>
    /// The first call allocates buffers of tmpCount slots and resets the count; more calls than
    /// that before Init run past them.
    /// </summary>
    internal void AddTmp(object key, object value)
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
        this.tmpKeys = null;

        for (int i = 0; i < tmpCount; ++i)
        {
          // Uses base.Add rather than this.Add, which would call MakeDirty, so moving buffered
          // entries in never marks the owner dirty.
          base.Add(tKeys[i], this.tmpValues[i]);
        }
        this.tmpValues = null;
      }
    }


    public Tracking SetOwner(OpenAccess.SPI.dataobjects.PersistenceCapable o, string f)
    {
      owner = o;
      field = f;
      return this;
    }

    public OpenAccess.SPI.dataobjects.PersistenceCapable GetOwner()
    { 
      return owner; 
    }

    public void MakeDirty()
    {
      // Flushing first means a change such as Remove also sees the buffered entries.
      Init();
      if (owner != null)
      {
        owner.OpenAccessEnhancedMakeDirty(field);
      }
    }
    #endregion

    internal TrackedHashtable(int l) : base (l) 
    {
      tmpCount = l;
    }

    #region ISerializable Member
    [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // There is no Init here: the base serializes only entries already in the table, and the
      // buffers written below carry the rest.
      base.GetObjectData(info, context);
      info.AddValue("owner", this.owner);
      info.AddValue("field", this.field);
      info.AddValue("tmpKeys", this.tmpKeys);
      info.AddValue("tmpValues", this.tmpValues);
      info.AddValue("tmpCount", this.tmpCount);
    }

    [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)]
    internal TrackedHashtable(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      ContainerSerializationHelper cser = (ContainerSerializationHelper)context.Context;
      this.field = (string)info.GetValue("field", typeof(string));
      object owner = info.GetValue("owner", typeof(OpenAccess.SPI.dataobjects.PersistenceCapable));
      this.owner = (OpenAccess.SPI.dataobjects.PersistenceCapable)cser.Translate(owner);
      this.tmpKeys = (object[])info.GetValue("tmpKeys", typeof(object[]));
      this.tmpValues = (object[])info.GetValue("tmpValues", typeof(object[]));
      this.tmpCount = (int)info.GetValue("tmpCount", typeof(int));
    }
    #endregion

    public override object this[object index] 
    {
      get 
      {
        // Reads flush the buffer but do not mark the owner dirty.
        Init();
        return base[index];
      }
      set 
      {
        MakeDirty();
        base[index] = value;
      }
    }

    public override void Add(object key, object value)
    {
      MakeDirty();
      base.Add(key, value);
    }
    public override void Clear()
    {
      MakeDirty();
      base.Clear();
    }
    public override void Remove(object key)
    {
      MakeDirty();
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
