/*
 * Wraps a List<T>, rejects null elements, and marks its owner dirty on each change through
 * OpenAccessEnhancedMakeDirty with the field name from SetOwner. Removal by value goes through
 * IndexOf and RemoveAt, so only a removal that actually happens is reported. Serialization writes
 * the whole inner list, the owner and the field. On deserialization only the owner passes through
 * the ContainerSerializationHelper from the streaming context; the list comes back as stored.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;
using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT.Offline
{
	/// <summary>
	/// A generic list that marks its owner dirty whenever it is changed.
	/// </summary>
  [Serializable]
  sealed class TrackedGenericIList<T> : 
    IList<T>, ICloneable, Tracking, ISerializable, IDeserializationCallback, System.Collections.ICollection
  {
    [NonSerialized]
    private OpenAccess.SPI.dataobjects.PersistenceCapable owner;
		
    [NonSerialized]
    private System.String field;

    /// <summary>
    /// Holds the elements; GetObjectData writes owner, field and source explicitly despite
    /// NonSerialized.
    /// </summary>
    [NonSerialized]
    private List<T> source;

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
      if (owner != null)
      {
        owner.OpenAccessEnhancedMakeDirty(field);
      }
    }

    #region ISerializable Member
    [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)]
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("source", source);
      info.AddValue("owner", owner);
      info.AddValue("field", field);
    }

    [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)]
    internal TrackedGenericIList(SerializationInfo info, StreamingContext context) 
    {
      // The streaming context must carry a ContainerSerializationHelper, or this cast throws.
      ContainerSerializationHelper cser = (ContainerSerializationHelper)context.Context;
      object src = info.GetValue("source", typeof(List<T>));
      this.source = (List<T>)src;
      field = (string)info.GetValue("field", typeof(string));
      System.Type pcType = typeof(OpenAccess.SPI.dataobjects.PersistenceCapable);
      owner = (OpenAccess.SPI.dataobjects.PersistenceCapable)cser.Translate(info.GetValue("owner", pcType));
    }
    #endregion

    #region IDeserializationCallback Member
    void IDeserializationCallback.OnDeserialization(Object sender)
    {
    }
    #endregion

    /// <summary>
    /// Copies data into a new list, so later changes to the array are not seen; null elements in
    /// data are not rejected here.
    /// </summary>
    internal TrackedGenericIList(T[] data)
    {
      // probably not necessary to copy the array, but let's be save
      source = new List<T>(data);
    }
    internal TrackedGenericIList(int len)
    {
      source = new List<T>(len);
    }

    /// <summary>
    /// The message carries the field name, identifying which persistent field received the null.
    /// </summary>
    Exception createNPE()
    {
      return new Exception("Null element not allowed: " + field);
    }

    #region IList<T> Member

    public void Add(T o) 
    {
      // For a value type T, o == null is always false, so the check only applies to reference
      // types.
      if(o == null)
        throw createNPE();

      MakeDirty();
      source.Add (o);
    }

    public void Clear()
    {
      MakeDirty();

      source.Clear();
    }

    public bool Contains(T element)
    {
      return source.Contains(element);
    }

    public void CopyTo(T[] array, int index)
    {
      source.CopyTo(array, index);
    }

    public int IndexOf(T element)
    {
      return source.IndexOf(element);
    }

    public void Insert(int index, T element)
    {
      if (element == null) 
        throw createNPE();

      MakeDirty();
      source.Insert(index, element);
    }

    /// <summary>
    /// IndexOf uses the list's equality, so the first equal element is removed; a miss returns
    /// false without marking the owner dirty.
    /// </summary>
    public bool Remove(T o)
    {
      int idx = IndexOf(o);
      if(idx < 0)
        return false;
      RemoveAt(idx);
      return true;
    }

    public void RemoveAt(int index)
    {
      T o = source[index];
        
      // A null element is removed like any other, and the owner is marked dirty.
      MakeDirty();
			source.RemoveAt(index);
		}

    #endregion

    #region IEnumerable<T> Member

    public IEnumerator<T> GetEnumerator()
    {
      return source.GetEnumerator();
    }

    #endregion

    #region IEnumerable Member

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return source.GetEnumerator ();
    }

    #endregion

    #region IList<T> Member

    public T this[int index]
    {
      get
      {
        return source[index];
      }
      set
      {
        if (value == null) 
          throw createNPE();

        // Unlike Add and Insert, the element is stored before the owner is marked dirty, so an
        // index out of range throws without dirtying the owner.
        this.source[index] = value;
        this.MakeDirty();
      }
    }

    #endregion

    #region ICollection<T> Member

    public int Count
    {
      get
      {
        return source.Count;
      }
    }

    public bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    #endregion
    /// <summary>
    /// After this, changes are no longer reported, since MakeDirty skips a null owner.
    /// </summary>
    public void makeTransient()
    {
      owner = null;
    }
    #region ICloneable Member

    public object Clone() 
    {
			return null;
		}

    #endregion

    #region ICollection Member

    public void CopyTo(Array arr, System.Int32 o)
    {
      // The temporary array holds the elements; they are copied to arr starting at index o.
      T[] temp = new T[this.source.Count];
      this.source.CopyTo(temp, 0);
      Array.Copy(temp, 0, arr, o, temp.Length);
    }

    public bool IsSynchronized
    {
      get
      {
        return false;
      }
    }

    public object SyncRoot
    {
      get
      {
        return this;
      }
    }

    #endregion
  }
}
