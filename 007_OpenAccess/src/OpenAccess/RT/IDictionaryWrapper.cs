/*
 * Exposes a .NET IDictionary through the java.util.Map interface by forwarding each call to the
 * wrapped dictionary, so reads and writes through the wrapper act on that same dictionary. For
 * iteration, entrySet hands out an EntrySetWrapper that keeps a reference to the owning wrapper.
 * Its iterator enumerates the owner's dictionary with a MapEntryIterator, which builds on
 * IEnumeratorWrapper and wraps each enumerated element in a MapEntry exposing its key and value.
 * The entry set's size and emptiness are read from the owner on every call, so they follow the
 * dictionary's current contents.
 */
using System.Collections;
using System;
using java.util;
using System.ComponentModel;
using java.io;
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;
namespace OpenAccess.RT
{
  [JavaInterfaces("1;java/util/Map;")]
  [CLSCompliant(false)]
  public class IDictionaryWrapper : Map
  {
    /// <summary>
    /// The dictionary every Map call goes to; entry sets and their iterators reach it through
    /// owner.del.
    /// </summary>
    private IDictionary del;
    public IDictionaryWrapper(System.Collections.IDictionary del) 
    {
      this.del = del;
    }

    public virtual void clear() 
    {
      del.Clear();
    }

    public virtual bool  containsKey(object key) 
    {
      // IDictionary.Contains tests keys, which is what Map.containsKey asks for.
      return del.Contains(key);
    }

    public virtual bool  containsValue(Object val) 
    {
      throw new java.lang.RuntimeException("not implemented yet!");
    }

    public virtual Set  entrySet() 
    {
      // A new view is built on each call; it stores only the owner, so it reflects whatever the
      // dictionary holds when it is used.
      Set result = new IDictionaryWrapper.EntrySetWrapper(this);
      return result;
    }

    public override bool Equals(object o) 
    {
      // Compares the wrapped dictionary with o, or with the dictionary wrapped by o if o is a wrapper.
      if (o is IDictionaryWrapper)
        return del.Equals(((IDictionaryWrapper)o).del);
      return del.Equals(o);
    }

    public virtual object  get(object key) 
    {
      // The result comes straight from the wrapped dictionary's indexer, so a missing key is
      // handled however that dictionary handles it.
      return del[key];
    }

    public override int GetHashCode() 
    {
      Object da = del;
      // The hash code is derived from the wrapped dictionary, which keeps it consistent with
      // Equals comparing the wrapped dictionaries.
      return ((da is System.String)?StringImpl.hashCode((System.String)da):ObjectImpl.hashCode(da));
    }

    public virtual bool  isEmpty() 
    {
      return del.Count == 0?true:false;
    }

    public virtual Set  keySet() 
    {
      throw new java.lang.RuntimeException("not implemented yet!");
    }

    public virtual Object put(object key, object value) 
    {
      // An existing mapping, even one to null, is removed before the new value is added.
      object o = del[key];
      // IDictionary.Add rejects a key that is already present, hence the removal first; the value
      // read above is returned, e.g. put("a", 2) on {a:1} returns 1 and leaves {a:2}.
      if ( del.Contains(key) )
      {
        del.Remove(key);
      } 
      del.Add(key, value);
      return o;
    }
	
    public virtual void putAll(Map m) 
    {
      throw new java.lang.RuntimeException("not implemented yet!");
    }

    public virtual object remove(object key) 
    {
      // The old value is read before removal so it can be returned as Map.remove requires; for an
      // absent key the result is whatever the indexer yields.
      object o = del[key];
      del.Remove(key);
      return o;
    }

    public virtual int size() 
    {
      return del.Count;
    }

    public virtual Collection values() 
    {
      throw new java.lang.RuntimeException("not implemented yet!");
    }

    [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;"), JavaFlags(4227077)]
    public virtual object MemberwiseClone()
    {
      ObjectImpl.clone(this);
      return base.MemberwiseClone();
    }

    [JavaFlags(4227073)]
    public override string ToString()
    {
      return ObjectImpl.jloToString(this);
    }


    /// <summary>
    /// Entry-set view over an IDictionaryWrapper; isEmpty, size and iterator are answered from the
    /// owning wrapper.
    /// </summary>
    [JavaInterfaces("1;java/util/Set;")][JavaFlags(33), Inner]
    public class EntrySetWrapper : Set
    {
      [JavaFlags(32770), EditorBrowsable(EditorBrowsableState.Never)]
      private OpenAccess.RT.IDictionaryWrapper owner;

      public virtual bool add(object o)
      {
        throw new java.lang.RuntimeException("not implemented yet!");
      }

      public virtual bool addAll(java.util.Collection c)
      {
        throw new java.lang.RuntimeException("not implemented yet!");
      }

      public virtual void clear()
      {
        throw new java.lang.RuntimeException("not implemented yet!");
      }

      public virtual bool contains(object o)
      {
        throw new java.lang.RuntimeException("not implemented yet!");
      }

      public virtual bool containsAll(java.util.Collection c)
      {
        throw new java.lang.RuntimeException("not implemented yet!");
      }

      public virtual bool isEmpty()
      {
        return owner.isEmpty();
      }

      public virtual java.util.Iterator iterator()
      {
        // Each iterator gets a fresh enumerator of the owner's dictionary, and the
        // IEnumeratorWrapper constructor already moves it to the first element; standard .NET
        // collections invalidate such an enumerator if the dictionary is changed meanwhile.
        Iterator result = new MapEntryIterator(this, owner.del.GetEnumerator());
        return result;
      }

      public virtual bool remove(object o)
      {
        throw new java.lang.RuntimeException("not implemented yet!");
      }

      public virtual bool removeAll(java.util.Collection c)
      {
        throw new java.lang.RuntimeException("not implemented yet!");
      }

      public virtual bool retainAll(java.util.Collection c)
      {
        throw new java.lang.RuntimeException("not implemented yet!");
      }

      public virtual int size()
      {
        return owner.size();
      }

      public virtual object[] toArray()
      {
        throw new java.lang.RuntimeException("not implemented yet!");
      }

      public virtual object[] toArray(object[] arr)
      {
        throw new java.lang.RuntimeException("not implemented yet!");
      }

      public EntrySetWrapper(OpenAccess.RT.IDictionaryWrapper owner)
      {
        this.owner = owner;
        if (owner == null)
          ObjectImpl.getClass(owner);
      }

      [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;"), JavaFlags(4227077)]
      public virtual object MemberwiseClone()
      {
        ObjectImpl.clone(this);
        return base.MemberwiseClone();
      }

      [JavaFlags(4227073)]
      public override string ToString()
      {
        return ObjectImpl.jloToString(this);
      }

      /// <summary>
      /// Iterator over the dictionary whose next returns MapEntry objects; hasNext and the
      /// end-of-iteration exception come from IEnumeratorWrapper.
      /// </summary>
      [Inner]
      [JavaFlags(33)]
      public class MapEntryIterator : OpenAccess.RT.IEnumeratorWrapper
      {
        [JavaFlags(32770), EditorBrowsable(EditorBrowsableState.Never)]
        private OpenAccess.RT.IDictionaryWrapper.EntrySetWrapper entrySet;

        [JavaFlags(0)]
        public MapEntryIterator(OpenAccess.RT.IDictionaryWrapper.EntrySetWrapper entrySet, System.Collections.IEnumerator en) : base(en)
        {
          this.entrySet = entrySet;
          if (entrySet == null)
            ObjectImpl.getClass(entrySet);
        }

        public override object next()
        {
          // For a dictionary enumerator the element from base.next() is a DictionaryEntry, which
          // MapEntry unpacks on demand.
          MapEntry mapEntry = new MapEntry(base.next());
          return mapEntry;
        }
      }
    }

    /// <summary>
    /// Map.Entry over one enumerated dictionary element; the raw element is kept and cast to
    /// DictionaryEntry on each access.
    /// </summary>
    [JavaInterfaces("1;java/util/Map+Entry;")][JavaFlags(41)]
    public class MapEntry : java.util.Map.Entry
    {
      [JavaFlags(0)]
      public object del;

      public MapEntry(object entry)
      {
        del = entry;
      }

      public virtual object getKey()
      {
        // The cast throws InvalidCastException if the stored element is not a DictionaryEntry.
        DictionaryEntry dictionaryEntry = (DictionaryEntry)del;
        return dictionaryEntry.Key;
      }

      public virtual object getValue()
      {
        DictionaryEntry dictionaryEntry = (DictionaryEntry)del;
        return dictionaryEntry.Value;
      }

      public virtual object setValue(object value)
      {
        throw new java.lang.RuntimeException("not implemented yet!");
      }

      [JavaThrownExceptions("1;java/lang/CloneNotSupportedException;"), JavaFlags(4227077)]
      public virtual object MemberwiseClone()
      {
        ObjectImpl.clone(this);
        return base.MemberwiseClone();
      }

      [JavaFlags(4227073)]
      public override string ToString()
      {
        return ObjectImpl.jloToString(this);
      }
    }
	
  }
}
