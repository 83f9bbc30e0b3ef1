/*
 * Keeps a persistent object's collection field in a System.Collections.Queue that also implements
 * java.util.Collection, and reports each change to the owner's state manager through makeDirty.
 * When the field metadata marks the field as managed, the managed code picks which SCOInverseUtil
 * call runs as elements are added or removed. A Queue cannot remove an arbitrary element in place,
 * so such operations copy the contents to an ArrayList, edit the copy and refill the queue through
 * base.Enqueue. originalData holds the baseline that getCollectionDiff passes to
 * CollectionDiffUtil, and reset replaces it with a fresh snapshot.
 */
namespace OpenAccess.RT.tracked {
using System;
using java.io;
using System.Collections;

using java.util;
using com.valvirel.core.common;
using com.valvirel.core.jdo.sco;
using com.valvirel.core.jdo;
using com.valvirel.core.common.query;
using com.valvirel.core.metadata;
using OpenAccess.SPI.dataobjects;
using com.ms.vjsharp.lang;
using com.ms.vjsharp.cor;


[Serializable(), JavaInterfaces("3;com/valvirel/core/jdo/sco/ValvirelManagedSCOCollection;OpenAccess/RT/tracked/TrackedDotnetCollection;java/util/Collection;")]
public sealed class TrackedJDOGenieQueue : System.Collections.Queue, com.valvirel.core.jdo.sco.ValvirelManagedSCOCollection, TrackedDotnetCollection, java.util.Collection
{
[com.ms.vjsharp.cor.JavaFlags(130), NonSerialized()]
    private OpenAccess.SPI.dataobjects.PersistenceCapable owner;
/// <summary>
/// Set to 1 when the managed field is the master side, 2 when it is many-to-many, and 0 otherwise;
/// every mutator branches on this value.
/// </summary>
[com.ms.vjsharp.cor.JavaFlags(146), NonSerialized()]
    private readonly int managed;
[com.ms.vjsharp.cor.JavaFlags(146), NonSerialized()]
    private readonly int inverseFieldNo;
[com.ms.vjsharp.cor.JavaFlags(146), NonSerialized()]
    private readonly com.valvirel.core.common.ValvirelFieldMetaData fmd;
[com.ms.vjsharp.cor.JavaFlags(130), NonSerialized()]
    private com.valvirel.core.jdo.ValvirelStateManager stateManager;
/// <summary>
/// Baseline array as given to the constructor or taken by reset. getCollectionDiff passes it on
/// only when the owner is not new or reset has run.
/// </summary>
[com.ms.vjsharp.cor.JavaFlags(130), NonSerialized()]
    private object[] originalData;
[com.ms.vjsharp.cor.JavaFlags(130), NonSerialized()]
    private bool beenReset = false;
[com.ms.vjsharp.cor.JavaFlags(130), NonSerialized()]
    private bool originalDataIsInvalid = false;

    public TrackedJDOGenieQueue(OpenAccess.SPI.dataobjects.PersistenceCapable  owner, com.valvirel.core.jdo.ValvirelStateManager  stateManager, com.valvirel.core.common.ValvirelFieldMetaData  fmd, object[]  originalData)
{
    int size;
    
        this.owner = owner;
        // Example: a managed field with isMaster false and isManyToMany true gets managed = 2,
        // while an unmanaged field gets 0 without either question being asked.
        if(fmd.isManaged()) {
            if(fmd.isMaster()) {
                this.managed = 1;
            }
            else
                if(fmd.isManyToMany()) {
                    this.managed = 2;
                }
                else {
                    this.managed = 0;
                }
        } else {
            this.managed = 0;
        }
        this.inverseFieldNo = fmd.getInverseFieldNo();
        this.stateManager = stateManager;
        this.fmd = fmd;
        this.originalData = originalData;
        if(originalData != null)
            size = originalData.Length;
        else
            size = 0;
        // Only a new owner's initial elements go through the inverse calls; for an existing owner
        // they are just loaded. base.Enqueue is used throughout because stateManager is already
        // set, and the overridden Enqueue would mark the owner dirty.
        if(owner.OpenAccessEnhancedIsNew())
        {
            switch(managed)
            {
            case 1:
                for(int i = 0; i < size; i++)
                {
                    object o = originalData[i];
                    
                    base.Enqueue(o);
                    SCOInverseUtil.addMasterOnDetail(o, owner, inverseFieldNo);
                }
    
                break;
    
            case 2:
                for(int i = 0; i < size; i++)
                {
                    object o = originalData[i];
                    
                    base.Enqueue(o);
                    SCOInverseUtil.addToOtherSideOfManyToMany(o, inverseFieldNo, owner);
                }
    
                break;
    
            default:
                for(int i = 0; i < size; i++)
                {
                    object o = originalData[i];
    
                    base.Enqueue(o);
                }
    
                break;
            }
        } else
        {
            for(int i = 0; i < size; i++)
            {
                object o = originalData[i];
    
                base.Enqueue(o);
            }
        }
    }
    
    

    public override void Clear()
    {
      // For managed fields each element is dequeued in turn so its inverse call can run. The final
      // base.Clear then empties the queue, and the owner is marked dirty even when the queue was
      // already empty.
      if (@managed==1){
        int count = this.Count;
        for(int i = 0; i < count; i++)
                       SCOInverseUtil.removeMasterOnDetail(base.Dequeue(), owner, inverseFieldNo);
      }
      else if (@managed==2) {
                       int count = this.Count;
                       for(int i = 0; i < count; i++)
                           SCOInverseUtil.removeFromOtherSideOfManyToMany(base.Dequeue(), inverseFieldNo, owner);
        }
      base.Clear();
      makeDirty();
    }

    /// <summary>
    /// On an empty queue base.Dequeue throws InvalidOperationException before makeDirty or any
    /// inverse call runs. Otherwise the owner is marked dirty before the inverse call.
    /// </summary>
    public override object Dequeue()
    {
      object @object;
      if(@managed==1){
        @object = base.Dequeue();
       makeDirty();
      SCOInverseUtil.removeMasterOnDetail(@object, owner, inverseFieldNo);
      return @object;
      }
      else if (@managed==2) {
        @object = base.Dequeue();
      makeDirty();
      SCOInverseUtil.removeFromOtherSideOfManyToMany(@object, inverseFieldNo, owner);
      return @object;
      }
      else {
      @object = base.Dequeue();
      makeDirty();
      return @object;
      }
    }

    public override void Enqueue(object o)
    {
      if (@managed==1){
        base.Enqueue(o);
        makeDirty();
        SCOInverseUtil.addMasterOnDetail(o, owner, inverseFieldNo);
      }
      else if (@managed==2) {
        base.Enqueue(o);
        makeDirty();
        SCOInverseUtil.addToOtherSideOfManyToMany(o, inverseFieldNo, owner);
      }
        else
      {
          base.Enqueue(o);
          makeDirty();
      }
    }

    /// <summary>
    /// Every element goes through Enqueue, so each one marks the owner dirty and makes its own
    /// inverse call. An empty source returns false and changes nothing.
    /// </summary>
    public bool addAll(java.util.Collection c)
    {
        if (c==null) throw new java.lang.NullPointerException();
        if (c.size()==0 ) return false;
        java.util.Iterator iter = c.iterator();
        while(iter.hasNext())
                Enqueue(iter.next());
        return true;
    }
    
    public bool removeAll(java.util.Collection c)
    {
      if (c==null) throw new java.lang.NullPointerException();
      
      System.Collections.ArrayList shitty = new System.Collections.ArrayList();
      shitty.AddRange(this);
      bool changed = false;
      
      // Walking backwards keeps RemoveAt from shifting indexes not yet visited. Example: the queue
      // [a, b, a] with c = {a} leaves [b], makes two inverse removal calls for a, and returns
      // true.
      for(int j = (shitty.Count-1); j >=0; j--)
      {
        object @object = shitty[j];
        if (c.contains(@object))
        {
          shitty.RemoveAt(j);
          changed = true;
          if (managed==1) SCOInverseUtil.removeMasterOnDetail(@object, owner, inverseFieldNo);
          else if (managed==2) SCOInverseUtil.removeFromOtherSideOfManyToMany(@object, inverseFieldNo, owner);
        }
      }
    
      // The queue is rebuilt through base.Enqueue in its original order, so the kept elements get
      // no inverse calls and makeDirty runs once.
      if (changed)
    {
      makeDirty();
      base.Clear();
      for (int k = 0; k < shitty.Count; k++)
      base.Enqueue(shitty[k]);
    }
      return changed;
  }

    /// <summary>
    /// Mirror of removeAll: elements not found in c are dropped, each with its own inverse removal
    /// call.
    /// </summary>
    public bool retainAll(java.util.Collection c)
    {
      if (c==null) throw new java.lang.NullPointerException();
      
      System.Collections.ArrayList shitty = new System.Collections.ArrayList();
      shitty.AddRange(this);
      bool changed = false;
      
      for(int j = (shitty.Count-1); j >=0; j--)
      {
        object @object = shitty[j];
        if (!c.contains(@object))
        {
          changed = true;
          shitty.RemoveAt(j);
          if (managed==1) SCOInverseUtil.removeMasterOnDetail(@object, owner, inverseFieldNo);
          else if (managed==2) SCOInverseUtil.removeFromOtherSideOfManyToMany(@object, inverseFieldNo, owner);
        }
      }
    
      if (changed)
      {
      makeDirty();
      base.Clear();
      for (int k = 0; k < shitty.Count; k++)
      base.Enqueue(shitty[k]);
      }
      return changed;
    }
    
    public bool contains(object o)
    { 
        // Compares by Equals over a copied ArrayList of the contents.
        return(new System.Collections.ArrayList(this)).Contains(o);
    }
    public bool add(Object o)
    {
        Enqueue(o);
        return true;
    }
    /// <summary>
    /// ArrayList.Remove drops only the first equal element, and a change in count shows whether
    /// anything was removed. The inverse call receives the argument o rather than the stored
    /// element.
    /// </summary>
    public bool remove(Object o)
    {
        System.Collections.ArrayList shitty = new System.Collections.ArrayList();
        shitty.AddRange(this);
        shitty.Remove(o);
        if (shitty.Count!=Count)
        {
        makeDirty();
        base.Clear();
        for (int i = 0; i < shitty.Count; i++)
          base.Enqueue(shitty[i]);
        
        //maintain inverse fields
        if (managed== 1) SCOInverseUtil.removeMasterOnDetail(o, owner, inverseFieldNo);
        if (managed== 2) SCOInverseUtil.removeFromOtherSideOfManyToMany(o, inverseFieldNo, owner);
        
        return true;
        }
        return false;
    }

    /// <summary>
    /// Stops at the first element of col that is not found; an empty col gives true.
    /// </summary>
    public bool containsAll(java.util.Collection col)
    {
        if(col == null)
        throw new java.lang.NullPointerException();
      
      System.Collections.ArrayList elements = new System.Collections.ArrayList();
      elements.AddRange(this);
      bool allContained = true;
      java.util.Iterator iterator = col.iterator();
      while(iterator.hasNext()) 
      {
          if(!elements.Contains(iterator.next()))
          {
              allContained = false;
              break;
          }
      }

      return allContained;
      
    }

    public bool isEmpty()
    {
        bool @bool = Count==0;
        return @bool;
    }

    public int size()
    {
        int size = Count;
        return size;
    }

    public object[] toArray() {
            object[] array;
            array = (object[])ToArray();
            return array;
    }

    /// <summary>
    /// Always throws the unsupported-operation error from BindingSupportImpl.
    /// </summary>
    public object[] toArray(object[] o)
    {
      throw com.valvirel.core.common.BindingSupportImpl.getInstance().unsupportedOperation("");
    }
    public Iterator iterator() 
    {
      Iterator iter = new IEnumeratorWrapper(base.GetEnumerator());
      return iter;
    }
    
    public void clear()
    {
        Clear();
    }
    
    /// <summary>
    /// With invalid original data the diff is built from the current contents alone. Otherwise the
    /// ordered or unordered variant is chosen from the metadata, and the baseline is null for a new
    /// owner that has never been reset, so all current elements are compared against nothing.
    /// </summary>
    public com.valvirel.core.common.CollectionDiff getCollectionDiff(com.valvirel.core.common.PersistenceContext  pm) 
    {
        com.valvirel.core.common.CollectionDiff collectionDiff;
        if (originalDataIsInvalid){
            collectionDiff = com.valvirel.core.jdo.sco.CollectionDiffUtil.getNonSCOCollectionDiff(this, pm, fmd);
        }
        else
        {
        object[] collection_Sco = toArray();
        int collectionSize = collection_Sco.Length;


        collectionDiff = (this.fmd.isOrdered()) ? com.valvirel.core.jdo.sco.CollectionDiffUtil.getOrderedCollectionDiff(fmd, pm, collection_Sco, collectionSize, !owner.OpenAccessEnhancedIsNew() || beenReset ? originalData : null):com.valvirel.core.jdo.sco.CollectionDiffUtil.getUnorderedCollectionDiff(fmd, pm, collection_Sco, collectionSize, !owner.OpenAccessEnhancedIsNew() || beenReset ? originalData : null);
        }
        return collectionDiff;
    }


    public void invalidateOriginalData()
    {
        originalDataIsInvalid = true;
     }
    
    public object getOwner() {
    object @object = owner;
    return @object;
    }

    public void makeTransient() {
      owner = null;
      stateManager = null;
    }

    public void makeDirty()
    {
      if (this.stateManager != null) {
        this.stateManager.makeDirty(this.owner, this.fmd.getManagedFieldNo());
      }

    }


    /// <summary>
    /// Takes the snapshot in dequeue order; originalDataIsInvalid is not cleared here.
    /// </summary>
    public void reset()
    {
      beenReset = true;
      originalData = toArray();
    }
    
    /// <summary>
    /// Adds without any inverse call and only marks the owner dirty.
    /// </summary>
    public void manyToManyAdd(object o) {
      base.Enqueue(o);
        makeDirty();
    }
    
    /// <summary>
    /// Removes only the first equal element, with no inverse call. If no element is found it
    /// returns without marking the owner dirty.
    /// </summary>
    public void manyToManyRemove(object o) {
      System.Collections.ArrayList shitty = new System.Collections.ArrayList();
      shitty.AddRange(this);
      int index = shitty.IndexOf(o);
      if (index<0) return;

        shitty.RemoveAt(index);

      base.Clear();
      for(index=0; index < shitty.Count; index++)
               base.Enqueue(shitty[index]);
      makeDirty();
    }

    public bool isOrdered()
    {
      bool @bool = fmd.isOrdered();
        return @bool;
    }

    /// <summary>
    /// Reuses the caller's values array when it has room for all elements, and otherwise allocates
    /// one of the exact size. In a reused array, slots beyond valueCount keep their old contents.
    /// </summary>
    public com.valvirel.core.jdo.sco.CollectionData fillCollectionData(com.valvirel.core.jdo.sco.CollectionData  collectionData) 
    {
      int size = base.Count;
        collectionData.valueCount = size;
        object[] original = toArray();
        object[]  values = collectionData.values;
          if(values == null || values.Length < size)
              values = new object[size];
    for(int i = 0; i < size; i++)
            values[i] = original[i];
    collectionData.values = values;


    return collectionData;
    }


    public object MemberwiseClone()
{
    object @object = null;
    return @object;
    }

    /// <summary>
    /// Returns the queue itself as the inserted elements.
    /// </summary>
    public java.util.Collection getInserted(com.valvirel.core.common.PersistenceContext  sm) 
    {
    java.util.Collection @collection = this;
      return @collection;
    }


    public void providedData(object  data) {
    }


    public void release() {
      makeTransient();
    }
    
    [com.ms.vjsharp.cor.JavaFlags(4227073)]
    public override string ToString()
    {
    string @string = ObjectImpl.jloToString(this);
        return @string;
    }
}
}//end of namespace OpenAccess.RT.tracked
