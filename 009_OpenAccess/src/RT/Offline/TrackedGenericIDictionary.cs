/*
 * Wraps a Dictionary<K, V> and marks its owner dirty, through OpenAccessEnhancedMakeDirty with the
 * stored field name, before each change made through the generic interfaces or the non-generic
 * indexer. Reads, key and value collections and enumeration go straight to the inner dictionary.
 * GetObjectData writes parallel key and value arrays plus owner and field. The deserialization
 * constructor rebuilds the dictionary, passing every key, value and the owner through a
 * ContainerSerializationHelper taken from the streaming context.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;

using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT.Offline
{
	/// <summary>
	/// A generic dictionary that marks its owner dirty whenever it is changed.
	/// </summary>
  [System.Serializable]
  public sealed class TrackedGenericIDictionary<K, V> :
    IDictionary<K, V>, ICloneable, Tracking, ISerializable, IDeserializationCallback, System.Collections.IDictionary
  {
    #region Tracking Member
    /// <summary>
    /// Marked NonSerialized because GetObjectData writes owner and field itself.
    /// </summary>
    [NonSerialized]
    private OpenAccess.SPI.dataobjects.PersistenceCapable owner;
    [NonSerialized]
    private System.String field;

    /// <summary>
    /// An explicit implementation, reachable only through the Tracking interface; it returns this.
    /// </summary>
    Tracking Tracking.SetOwner(OpenAccess.SPI.dataobjects.PersistenceCapable o, string f)
    {
      owner = o;
      field = f;

      return this;
    }

    [CLSCompliant(false)]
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
    #endregion

    /// <summary>
    /// The actual storage; every member delegates to it.
    /// </summary>
    [NonSerialized]
    Dictionary<K, V> source;

    #region ISerializable Member
    [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)]
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // An empty dictionary writes only "count", and the constructor then skips reading the
      // arrays.
      int count = Count;
      info.AddValue("count", count);
      if (count > 0)
      {
        K[] keyarray = new K[count];
        source.Keys.CopyTo(keyarray, 0);
        info.AddValue("dataK", keyarray);
        // Values are looked up by the copied keys, so valarray[i] always pairs with keyarray[i].
        V[] valarray = new V[count];
        for (int i = 0; i < count; ++i)
        {
          valarray[i] = source[keyarray[i]];
        }
        info.AddValue("dataV", valarray);
      }

      info.AddValue("owner", owner);
      info.AddValue("field", field);
    }

    [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)]
    internal TrackedGenericIDictionary(SerializationInfo info, StreamingContext context)
    {
      System.Type pcType = typeof(OpenAccess.SPI.dataobjects.PersistenceCapable);
      // The streaming context must carry a ContainerSerializationHelper; any other context object
      // makes this cast throw.
      ContainerSerializationHelper cser = (ContainerSerializationHelper)context.Context;

      int count = info.GetInt32("count");
      source = new Dictionary<K, V>(count);

      if (count > 0)
      {
        // The arrays are read as plain Array, and each element is translated before being cast
        // back to K or V.
        Array keys = (Array)info.GetValue("dataK", typeof(Array));
        Array vals = (Array)info.GetValue("dataV", typeof(Array));

        for (int i = 0; i < count; ++i)
        {
          object k = cser.Translate(keys.GetValue(i));
          object v = cser.Translate(vals.GetValue(i));
          source[(K)k] = (V)v;
        }
      }

      field = (string)info.GetValue("field", typeof(string));
      owner = (OpenAccess.SPI.dataobjects.PersistenceCapable)cser.Translate(info.GetValue("owner", pcType));
    }
    #endregion

    #region IDeserializationCallback Member

    void IDeserializationCallback.OnDeserialization(Object sender)
    {
      
    }

    #endregion

    #region Constructors
    /// <summary>
    /// Copies the given entries, so later changes to values neither show here nor are tracked.
    /// </summary>
    internal TrackedGenericIDictionary(IDictionary<K, V> values)
    {
      source = new Dictionary<K, V>(values);
    }
    internal TrackedGenericIDictionary(int l) 
    {
      source = new Dictionary<K, V>(l);
    }

    /// <summary>
    /// Entries are stored by index, so a repeated key keeps its last value; vs needs at least as
    /// many elements as ks.
    /// </summary>
    internal TrackedGenericIDictionary(K[] ks, V[] vs)
    {
      int count = ks.Length;
      source = new Dictionary<K, V>(count);
      for (int i = 0; i < count; ++i)
      {
        source[ks[i]] = vs[i];
      }
    }
    #endregion

    public V this[K index] 
    {
      get 
      {
        return source[index];
      } 
      set 
      {
        this.MakeDirty();
        source[index] = value;
      }
    }

    /// <summary>
    /// Dictionary's key and value collections are read-only, so no untracked change can be made
    /// through them.
    /// </summary>
    public ICollection<K> Keys 
    {
      get
      {
        return source.Keys;
      }
    }

    public ICollection<V> Values
    {
      get
      {
        return source.Values;
      }
    }

    public void Add(K key, V value)
    {
      MakeDirty();
      source.Add(key, value);
    }

    public bool ContainsKey(K key)
    {
      return source.ContainsKey(key);
    }

    /// <summary>
    /// The key is checked first, so the owner is marked dirty only when something is actually
    /// removed.
    /// </summary>
    public bool Remove(K key)
    {
      if (ContainsKey(key))
      {
        MakeDirty();
        return source.Remove(key);
      }

      return false;
    }

    public bool TryGetValue(K key, out V value)
    {
      return source.TryGetValue(key, out value);
    }

    #region IEnumerable Carrier
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return ((System.Collections.IEnumerable)source).GetEnumerator();
    }
    #endregion

    #region ICollection<KeyValuePair<K, V>> Member
    void System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<K, V>>.Add(System.Collections.Generic.KeyValuePair<K, V> o)
    {
      MakeDirty();
      source.Add(o.Key, o.Value);
    }

    public void Clear()
    {
      MakeDirty();
      source.Clear();
    }

    public bool Contains(KeyValuePair<K, V> o)
    {
      return ((ICollection<KeyValuePair<K, V>>)source).Contains(o);
    }

    public void CopyTo(KeyValuePair<K, V>[] arr, int index)
    {
      ((ICollection<KeyValuePair<K, V>>)source).CopyTo(arr, index);
    }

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
        return ((System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<K, V>>)source).IsReadOnly;
      }
    }

    bool System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<K, V>>.Remove(System.Collections.Generic.KeyValuePair<K, V> o)
    {
      // The same for pairs: dirty only when both key and value match an entry.
      if (((ICollection<KeyValuePair<K, V>>)source).Contains(o))
      {
        MakeDirty();
        return ((ICollection<KeyValuePair<K, V>>)source).Remove(o);
      }
      return false;
    }

    #endregion

    #region IEnumerable<KeyValuePair<K, V>> Member
    System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<K, V>> System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<K, V>>.GetEnumerator()
    {
      return source.GetEnumerator();
    }
    #endregion

    #region ICloneable Member
    public object Clone()
    {
      return null;
    }
    #endregion

    #region IDictionary Member

    /// <summary>
    /// The non-generic Contains, Add, Remove and CopyTo throw instead of delegating; only the
    /// non-generic indexer, Keys, Values and enumerator reach the dictionary.
    /// </summary>
    bool System.Collections.IDictionary.Contains(object o)
    {
      throw new Exception("NOT SUPPORTED");
    }

    bool System.Collections.IDictionary.IsFixedSize
    {
      get 
      {
        return false;
      }
    }

    object System.Collections.IDictionary.this[object index]
    {
      get 
      {
        // The index is cast to K, so a key of another type throws InvalidCastException, and a
        // missing key throws KeyNotFoundException from the dictionary.
        return source[(K)index];
      }
      set 
      {
        MakeDirty();
        source[(K)index] = (V)value;
      }
    }

    System.Collections.ICollection System.Collections.IDictionary.Keys
    {
      get 
      {
        return source.Keys;
      }
    }

    System.Collections.ICollection System.Collections.IDictionary.Values
    {
      get 
      {
        return source.Values;
      }
    }

    void System.Collections.IDictionary.Add(object k, object v)
    {
      throw new Exception("NOT SUPPORTED");
    }

    void System.Collections.IDictionary.Remove(object k)
    {
      throw new Exception("NOT SUPPORTED");
    }

    System.Collections.IDictionaryEnumerator System.Collections.IDictionary.GetEnumerator()
    {
      return ((System.Collections.IDictionary)this.source).GetEnumerator();
    }
    #endregion

    #region ICollection Member

    public object SyncRoot
    {
      get 
      {
        return this;
      }
    }

    public bool IsSynchronized
    {
      get 
      {
        return false;
      }
    }

    void System.Collections.ICollection.CopyTo(Array arr, int off)
    {
      throw new Exception("NOT SUPPORTED");
    }

    #endregion
  }
}
