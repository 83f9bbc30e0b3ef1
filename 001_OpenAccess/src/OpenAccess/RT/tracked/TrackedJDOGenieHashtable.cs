/*
 * Keeps a persistent object's map field in a System.Collections.Hashtable that also implements
 * java.util.Map, so that changes can be reported to the owner's state manager. The indexer setter,
 * Add, Remove, Clear, put and putAll call makeDirty, which passes the owner and the field's
 * managed number to the state manager whenever one is attached. A separate beforeMap holds the
 * baseline contents, and getMapDiff hands that baseline to MapDiffUtil together with the live
 * table. reset moves the baseline to the current contents. The key, value and entry views are
 * read-only array snapshots built by the nested wrapper, iterator and entry types.
 */
namespace OpenAccess.RT.tracked {
using System;
using java.io;
using System.Collections;
using System.Runtime.Serialization;

using java.util;
using com.valvirel.core.common;
using com.valvirel.core.jdo.sco;
using com.valvirel.core.jdo;
using com.valvirel.core.common.query;
using com.valvirel.core.metadata;
using OpenAccess.SPI.dataobjects;
using com.ms.vjsharp.lang;
using com.ms.vjsharp.cor;


[Serializable(), com.ms.vjsharp.cor.JavaInterfaces("3;java/util/Map;com/valvirel/core/jdo/sco/ValvirelSCOMap;OpenAccess/RT/tracked/TrackedDotnetCollection;")]
public sealed class TrackedJDOGenieHashtable  : System.Collections.Hashtable , java.util.Map, com.valvirel.core.jdo.sco.ValvirelSCOMap, TrackedDotnetCollection
{
    /// <summary>
    /// makeTransient clears the owner and the state manager together, and while stateManager is
    /// null makeDirty does nothing.
    /// </summary>
    [com.ms.vjsharp.cor.JavaFlags(130), NonSerialized()]
    private OpenAccess.SPI.dataobjects.PersistenceCapable owner;
    [com.ms.vjsharp.cor.JavaFlags(130), NonSerialized()]
    private com.valvirel.core.jdo.ValvirelStateManager stateManager;
    /// <summary>
    /// Supplies the managed field number passed to the state manager, and is handed to MapDiffUtil
    /// at construction.
    /// </summary>
    [com.ms.vjsharp.cor.JavaFlags(146), NonSerialized()]
    private readonly com.valvirel.core.common.ValvirelFieldMetaData fmd;
    [com.ms.vjsharp.cor.JavaFlags(130), NonSerialized()]
    private com.valvirel.core.jdo.sco.MapDiffUtil diffUtil;
    /// <summary>
    /// Baseline contents for getMapDiff. It is filled only for an owner that is not new, or always
    /// when built from MapData, and reset replaces it.
    /// </summary>
    [com.ms.vjsharp.cor.JavaFlags(130), NonSerialized()]
    private java.util.Map beforeMap = new java.util.HashMap();
    /// <summary>
    /// Set by invalidateOriginalData and never cleared in this class; once it is true, getMapDiff
    /// ignores beforeMap.
    /// </summary>
    [com.ms.vjsharp.cor.JavaFlags(130), NonSerialized()]
    private bool originalDataIsInvalid = false;

    /// <summary>
    /// Shared setup for the public constructors. stateManager is left unset here, so filling the
    /// table during construction does not mark the owner dirty.
    /// </summary>
    private TrackedJDOGenieHashtable(OpenAccess.SPI.dataobjects.PersistenceCapable  owner, com.valvirel.core.common.ValvirelFieldMetaData  fmd) : base()
{
        this.owner = owner;
        this.fmd = fmd;
        this.diffUtil = new com.valvirel.core.jdo.sco.MapDiffUtil(fmd);
}
    
public TrackedJDOGenieHashtable(OpenAccess.SPI.dataobjects.PersistenceCapable  owner, com.valvirel.core.jdo.ValvirelStateManager  stateManager, com.valvirel.core.common.ValvirelFieldMetaData  fmd, java.util.Map  beforeMap) : this(owner, fmd)
{
        // A new owner keeps an empty baseline, so getMapDiff compares every entry against nothing.
        if(!owner.OpenAccessEnhancedIsNew()) {
            this.beforeMap.putAll(beforeMap);
        }
        // Here beforeMap is the parameter, not the field. putAll calls makeDirty, which does
        // nothing yet because stateManager is only assigned on the next line.
        putAll(beforeMap);    
        this.stateManager = stateManager;
    }
    
public TrackedJDOGenieHashtable(OpenAccess.SPI.dataobjects.PersistenceCapable  owner, com.valvirel.core.jdo.ValvirelStateManager  stateManager, com.valvirel.core.common.ValvirelFieldMetaData  fmd, System.Collections.IDictionary  beforeMap) : this(owner, fmd)
{
        System.Collections.IDictionaryEnumerator en = beforeMap.GetEnumerator();
        while (en.MoveNext()) {
            if(!owner.OpenAccessEnhancedIsNew()) {
                this.beforeMap.put(en.Key, en.Value);
            }
                // Writes through base to skip the overridden setter, so the initial load never
                // calls makeDirty.
                base[en.Key] = en.Value; 
        }
        this.stateManager = stateManager;
    }

/// <summary>
/// Unlike the other two constructors, this one fills the baseline whether or not the owner is new.
/// </summary>
public TrackedJDOGenieHashtable(OpenAccess.SPI.dataobjects.PersistenceCapable  owner, com.valvirel.core.jdo.ValvirelStateManager  stateManager, com.valvirel.core.common.ValvirelFieldMetaData  fmd, com.valvirel.core.jdo.sco.MapData  mapData) : this(owner, fmd)
{
        int entryCount = mapData.entryCount;
        object[] keys = mapData.keys;
        object[] values = mapData.values;

        // Only the first entryCount slots of the key and value arrays are read, and any extra
        // slots are ignored.
        for (int i = 0; i < entryCount; i++) {
            this.beforeMap.put(keys[i], values[i]);
        }
            // beforeMap here is the field just filled, so the table starts out equal to the
            // baseline.
            putAll(beforeMap);
        this.stateManager = stateManager;
    }

    /// <summary>
    /// Only the setter is overridden; reads use Hashtable's getter, which returns null for a
    /// missing key.
    /// </summary>
    public override object this[object key]
    {
        set {
        base[key] = value;
        makeDirty();
        }
    }
    public override void Add(object key, object value) 
    {
        base.Add(key, value);
        makeDirty(); 
    }

    public override void Clear()
    {
        // Count is read before clearing, so clearing an already empty table does not mark the
        // owner dirty.
        int size=Count;
        base.Clear();
        if (size != 0) {
            makeDirty();
        }
    }


    /// <summary>
    /// Hashtable's serialization constructor restores only the entries. Owner, state manager and
    /// metadata stay unset, so makeDirty on a deserialized table does nothing.
    /// </summary>
    [com.ms.vjsharp.cor.JavaFlags(4)]
    public TrackedJDOGenieHashtable(SerializationInfo  info, StreamingContext  ctx) : base(info, ctx)
{
    }

    /// <summary>
    /// Marks the owner dirty even when the key was absent and nothing was removed.
    /// </summary>
    public override void Remove(object key)
    {
        base.Remove(key);
        makeDirty(); 
    }

    public int size()
    {
        int size = Count;
        return size;
    }

    public bool isEmpty()
    {
        bool @bool = Count==0;
        return @bool;
    }

    public bool containsKey(object  key)
    {
        bool @bool = ContainsKey(key);
        return @bool;
    }

    public bool containsValue(object  value)
    {
        bool @bool = ContainsValue(value);
        return @bool;
    }

    /// <summary>
    /// A missing key gives null, the same result as a key mapped to null.
    /// </summary>
    public object @get(object  key)
    {
        if (key==null) throw new java.lang.NullPointerException("this Map does not support null-keys");
        object @object = this[key];
        return @object;
    }

    /// <summary>
    /// Returns the previous value, or null if the key was absent; the write goes through the
    /// overridden indexer, which marks the owner dirty.
    /// </summary>
    public object put(object  key, object  value)
    {
        if (key==null) throw new java.lang.NullPointerException("this Map does not support null-keys");
        object @object = this[key];
        this[key]=value;
        object _object = @object;
        return _object;
    }

    /// <summary>
    /// Reads the old value before removing it; Remove marks the owner dirty whether or not the key
    /// existed.
    /// </summary>
    public object @remove(object  key)
    {
        if (key==null) throw new java.lang.NullPointerException("this Map does not support null-keys");
        object @object = this[key];
        Remove(key);
        object _object = @object;
        return _object;
    }

    /// <summary>
    /// An empty source returns before anything is marked dirty. Otherwise makeDirty runs once up
    /// front and entries are written through base, so a large map costs a single call. A null key
    /// throws partway through and leaves the entries written before it in place.
    /// </summary>
    public void putAll(java.util.Map  t)
    {
        if (t.size()==0) return;
        makeDirty();
        java.util.Iterator @_i = t.entrySet().iterator();
        while (@_i.hasNext()) {
            java.util.Map.Entry @me = (java.util.Map.Entry) @_i.next();
            if (@me.getKey()==null)     throw new java.lang.NullPointerException("this Map does not support null-keys");
            base[@me.getKey()] = @me.getValue();
        }
    }

    public void clear()
    {
        Clear();
    }
    

    /// <summary>
    /// Keys are copied into a fixed array, so later changes to the table do not show in this set
    /// and the set cannot change the table.
    /// </summary>
    public java.util.Set keySet()
    {
        java.util.Set @set = new TrackedJDOGenieHashtable.UnmodifiableICollectionWrapper(Keys);
        return @set;
    }

    public java.util.Collection values()
    {
        // Same snapshot approach as keySet. Equal values are all kept, because the wrapper's size
        // is just the array length.
        java.util.Collection collection = new TrackedJDOGenieHashtable.UnmodifiableICollectionWrapper(Values);
        return collection;
    }

    public java.util.Set entrySet()
    {
        // The MapEntryImpl array built by MakeICollection is already a System.Array, so the
        // wrapper uses it without a second copy.
        java.util.Set @set = new TrackedJDOGenieHashtable.UnmodifiableICollectionWrapper(MakeICollection(this));
        return @set;
    }
    
    /// <summary>
    /// Fills an array of MapEntryImpl in the dictionary's enumeration order; each entry holds the
    /// key and value as they were at this moment.
    /// </summary>
    private static System.Collections.ICollection MakeICollection(System.Collections.IDictionary  dict) 
    {
                      int size = dict.Count;
            
                      if(size<0)
                          throw new java.lang.NegativeArraySizeException();
            
                      TrackedJDOGenieHashtable.MapEntryImpl[]  arr = new TrackedJDOGenieHashtable.MapEntryImpl[size];
                      IDictionaryEnumerator en = dict.GetEnumerator();
                      int pos = 0;
                      while(en.MoveNext()) 
                          arr[pos++] = new MapEntryImpl(en.Key, en.Value);
            
                      return arr;
    }

    public object getOwner() {
      object @object = owner;
        return @object;
    }

    /// <summary>
    /// After this call makeDirty does nothing and getOwner returns null.
    /// </summary>
    public void makeTransient() {
      owner = null;
      stateManager = null;
    }

    /// <summary>
    /// Without a state manager nothing is reported. That is the case during construction, after
    /// deserialization, and after makeTransient or release.
    /// </summary>
    public void makeDirty() {
      if (this.stateManager != null) {
            this.stateManager.makeDirty(owner, fmd.getManagedFieldNo());
      }
    }

    /// <summary>
    /// Replaces the baseline with the current contents, so the next getMapDiff compares against the
    /// state at this call.
    /// </summary>
    public void reset() {
      beforeMap.clear();
      beforeMap.putAll((java.util.Map)this);
    }
    
    /// <summary>
    /// Marks the owner dirty only for a non-null argument, and returns the argument unchanged.
    /// </summary>
    private object checkModified(object obj) 
    {
        if (obj != null) {
            makeDirty();
        }
        object @object = obj;
        return @object;
    }
    
    public com.valvirel.core.common.MapDiff getMapDiff(com.valvirel.core.common.PersistenceContext  pm) 
    
{
      com.valvirel.core.common.MapDiff mapDiff;
      // With a valid baseline, the live table is compared with beforeMap. Otherwise MapDiffUtil
      // gets null as the baseline and the result's status is set to 1.
      if (!originalDataIsInvalid)
      {
            mapDiff = this.diffUtil.getDiff(this, beforeMap, pm, false);
    
    }
      else
      {
        com.valvirel.core.common.MapDiff built;
        built = this.diffUtil.getDiff(this, null, pm, false);
        built.status = 1;
        mapDiff = built;
      }
      return mapDiff;
    }

    public void invalidateOriginalData() {
      originalDataIsInvalid = true;
   }

    /// <summary>
    /// Reuses the caller's key and value arrays when each already has at least size slots, and
    /// otherwise allocates new ones. For example, arrays of length 8 with 3 entries are kept: slots
    /// 0 to 2 are overwritten and slots 3 to 7 keep their old contents. Entry order follows
    /// entrySet, which is the Hashtable's enumeration order.
    /// </summary>
    public com.valvirel.core.jdo.sco.MapData fillMapData(com.valvirel.core.jdo.sco.MapData  mapData) 
    
{
      int size = this.size();
      mapData.entryCount = size;
      object[]  keys = mapData.keys;
      object[]  values = mapData.values;
      if (keys == null || keys.Length < size)
          keys = new object[size];
      if (values == null || values.Length < size)
          values = new object[size];
      int i = 0;
      java.util.Iterator iter_i = entrySet().iterator();
      while(iter_i.hasNext()) 
        {
              java.util.Map.Entry entry = (java.util.Map.Entry)iter_i.next();
              keys[i] = entry.getKey();
              values[i++] = entry.getValue();
      }
      mapData.keys = keys;
      mapData.values = values;
      return mapData;
    }

    public object MemberwiseClone()
    {
    object @object = null;
    return @object;
}

    /// <summary>
    /// Returns the map itself, so every current entry is offered as inserted.
    /// </summary>
    public java.util.Map getInserted(com.valvirel.core.common.PersistenceContext  sm) {
      java.util.Map map=this;
      return map;
    }

    public void providedData(object  data) {
    }

    /// <summary>
    /// Same effect as makeTransient.
    /// </summary>
    public void release() {
      makeTransient();
     }
    
    [com.ms.vjsharp.cor.JavaFlags(4227073)]
    public override string ToString()
    {
    string @string = ObjectImpl.jloToString(this);
        return @string;
}
    
    /// <summary>
    /// Read-only java.util.Set over a fixed array. An incoming System.Array is used as it is, and
    /// any other collection is copied with CopyTo. Size is the array length, and iteration goes
    /// through ArrayIterator.
    /// </summary>
    [com.ms.vjsharp.cor.JavaFlags(56)]
    public sealed class UnmodifiableICollectionWrapper  : java.util.AbstractSet {
        
[com.ms.vjsharp.cor.JavaFlags(0)]
        public System.Array arr;

[com.ms.vjsharp.cor.JavaFlags(0)]
        public UnmodifiableICollectionWrapper(System.Collections.ICollection col) {
          if (col is System.Array)
              arr = (System.Array)col;
          else
          {
              int size = col.Count;

              if (size < 0)
                  throw new java.lang.NegativeArraySizeException();
              arr = new object[size];
              col.CopyTo((System.Array)arr, 0);
          }
        }
        
        public override java.util.Iterator iterator() {
          java.util.Iterator i = new ArrayIterator(arr);
          return i;
        }
        
        public override int size() {
          int len = arr.Length;
          return len;
        }      
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;"), com.ms.vjsharp.cor.JavaFlags(4227077)]
        public override object MemberwiseClone()
{
      ObjectImpl.clone(this);
      object @object = base.MemberwiseClone();
            return @object;
}
        [com.ms.vjsharp.cor.JavaFlags(56)]
        [com.ms.vjsharp.cor.JavaInterfaces("1;java/util/Iterator;")]
        public sealed class ArrayIterator  : java.util.Iterator {
            
[com.ms.vjsharp.cor.JavaFlags(0)]
            public System.Array arr;
    
    
[com.ms.vjsharp.cor.JavaFlags(0)]
            public int pos = 0;
    
    
[com.ms.vjsharp.cor.JavaFlags(0)]
            public ArrayIterator(System.Array arr) {
      this.arr = arr;
            }
        
            public bool hasNext() {
      bool @bool = pos < arr.Length;
                return @bool;
    }
        
            public object next() {
      // pos is advanced after the read. Calling next past the end fails in the array access, so
      // callers check hasNext first.
      object @object = ((System.Collections.IList)arr)[pos++];
                return @object;
    }
        
            public void @remove() {
      throw new java.lang.UnsupportedOperationException();
            }
            [com.ms.vjsharp.cor.JavaFlags(4227077)]
            [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
            public object MemberwiseClone()
            {
      ObjectImpl.clone(this);
      object @object = base.MemberwiseClone();
                return @object;
}
            [com.ms.vjsharp.cor.JavaFlags(4227073)]
            public override string ToString()
            {
      string @string = ObjectImpl.jloToString(this);
                return @string;
}
        }    
    }
    
    /// <summary>
    /// Key/value pair captured when an entry snapshot is built; setValue throws, so an entry cannot
    /// write back to the table.
    /// </summary>
    [com.ms.vjsharp.cor.JavaFlags(40)]
    [com.ms.vjsharp.cor.JavaInterfaces("1;java/util/Map+Entry;")]
    public class MapEntryImpl  : java.util.Map.Entry {
        
[com.ms.vjsharp.cor.JavaFlags(0)]
        public object key;


[com.ms.vjsharp.cor.JavaFlags(0)]
        public object value;


[com.ms.vjsharp.cor.JavaFlags(0)]
        public MapEntryImpl(object key, object value) {
      this.key = key;
            this.value = value;
        }
        
        public virtual object getKey() {
      object @object = key;
            return @object;
    }
        
        public virtual object getValue() {
      object @object = value;
            return @object;
    }
        
        public virtual object setValue(object o) {
      throw new java.lang.UnsupportedOperationException();
        }
        [com.ms.vjsharp.cor.JavaFlags(4227077)]
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
        public virtual object MemberwiseClone()
        {
      ObjectImpl.clone(this);
      object @object = base.MemberwiseClone();
            return @object;
}
        [com.ms.vjsharp.cor.JavaFlags(4227073)]
        public override string ToString()
        {
      string @string = ObjectImpl.jloToString(this);
            return @string;
}
    }

}
}//end of namespace OpenAccess.RT.tracked
