/*
 * Wraps a System.Collections.Stack as a tracked collection field of a persistent owner. Every
 * change marks the owner's field dirty through the state manager. When the field metadata marks
 * the relation as master/detail or many-to-many, each added or removed element also has its
 * inverse side updated through SCOInverseUtil. Set-style removals copy the stack to an ArrayList,
 * edit it there and push it back, so the surviving elements keep their order. originalData is the
 * baseline for getCollectionDiff: reset replaces it with the current contents, and
 * invalidateOriginalData makes the diff ignore it. makeTransient or release detaches the owner and
 * state manager, after which changes are no longer reported.
 */
namespace OpenAccess.RT.tracked;

using System;
using System.Collections;
using OpenAccess.SPI.dataobjects;
using com.valvirel.core.common;
using com.valvirel.core.jdo;
using com.valvirel.core.jdo.sco;

/// <summary>
/// Tracked (sco) Stack implementation. All SCO implementations must be serializable so
/// that they work in distributed environments such as J2EE client apps.
/// </summary>
[Serializable()]
public sealed class TrackedJDOGenieStack : System.Collections.Stack, TrackedDotnetCollection, ValvirelManagedSCOCollection, java.util.Collection
{
    /// <summary>
    /// Chosen once from fmd in the constructor. MASTER and M_TO_M make each mutator also update the
    /// inverse side, while NOT_MANAGED only marks the field dirty.
    /// </summary>
    private const int NOT_MANAGED = 0;
    private const int MASTER = 1;
    private const int M_TO_M = 2;

    [NonSerialized()]
    private PersistenceCapable owner;

    /// <summary>
    /// How inverse fields are maintained
    /// </summary>
    [NonSerialized()]
    private readonly int managed;

    /// <summary>
    /// owner's field no of inverse field
    /// </summary>
    [NonSerialized()]
    private readonly int inverseFieldNo;

    /// <summary>
    /// Owner's fmd for this field
    /// </summary>
    [NonSerialized()]
    private readonly ValvirelFieldMetaData fmd;

    /// <summary>
    /// Cleared by makeTransient; while it is null, makeDirty reports nothing.
    /// </summary>
    [NonSerialized()]
    private ValvirelStateManager stateManager;

    /// <summary>
    /// Copy of array when object was first loaded or last time a flush to the db took
    /// place.
    /// </summary>
    [NonSerialized()]
    private Object[] originalData;

    /// <summary>
    /// Set by reset so that getCollectionDiff uses originalData even while the owner is still new.
    /// </summary>
    [NonSerialized()]
    private bool beenReset;

    [NonSerialized()]
    private bool originalDataIsInvalid = false;

    public TrackedJDOGenieStack(
            PersistenceCapable owner,
            ValvirelStateManager stateManager,
            ValvirelFieldMetaData fmd,
            Object[] originalData
    )
    {
        this.owner = owner;
        // A field counts as managed only if fmd says so and it is master or many-to-many; any
        // other managed kind falls back to NOT_MANAGED.
        if (fmd.isManaged()) {
            if (fmd.isMaster()) {
                this.managed = MASTER;
            }
            else if (fmd.isManyToMany()) {
                this.managed = M_TO_M;
            }
            else {
                this.managed = NOT_MANAGED;
            }
        }
        else {
            this.managed = NOT_MANAGED;
        }
        this.inverseFieldNo = fmd.getInverseFieldNo();
        this.stateManager = stateManager;
        this.fmd = fmd;
        this.originalData = originalData;
        // A null originalData is treated as empty, so the stack starts with no elements.
        int size = (originalData != null) ? originalData.Length : 0;

        // Note if owner is new we are responsible for setting up all inverse relationships

        if (owner.OpenAccessEnhancedIsNew()) {
            switch(managed) {
            case MASTER:
                for (int i = size-1 ; i >= 0 ; --i){
                    Object e = originalData[i];
                    base.Push( e );
                    SCOInverseUtil.addMasterOnDetail(e, owner, inverseFieldNo);
                }
                break;
            case M_TO_M:
                for (int i = size-1 ; i >= 0 ; --i){
                    Object e = originalData[i];
                    base.Push( e );
                    SCOInverseUtil.addToOtherSideOfManyToMany(e, inverseFieldNo, owner);
                }
                break;
            default:
                for (int i = size-1 ; i >= 0 ; --i){
                    Object e = originalData[i];
                    base.Push( e );
                }
                break;
            }
        }
        else {
                for (int i = size-1 ; i >= 0 ; --i){
                    Object e = originalData[i];
                    base.Push( e );
                }
        }
    }

    public override void Clear()
    {
        int size;
        // For managed fields each element is popped one at a time so its inverse link can be
        // removed. base.Clear then empties the stack in the unmanaged case as well.
        switch(managed) {
        case MASTER:
            size = Count;
            for (int i=0 ; i<size ; ++i) {
                SCOInverseUtil.removeMasterOnDetail(base.Pop(), owner, inverseFieldNo);
            }
            break;
        case M_TO_M:
            size = Count;
            for (int i=0 ; i<size ; ++i) {
                SCOInverseUtil.removeFromOtherSideOfManyToMany(
                    base.Pop(), inverseFieldNo, owner
                );
            }
            break;
        }
        base.Clear();
        makeDirty();
    }

    public override Object Pop()
    {
        Object e;
        // base.Pop throws on an empty stack before anything is marked dirty or unlinked.
        switch(managed) {
        case MASTER:
            e = base.Pop();
            makeDirty();
            SCOInverseUtil.removeMasterOnDetail(e, owner, inverseFieldNo);
            break;
        case M_TO_M:
            e = base.Pop();
            makeDirty();
            SCOInverseUtil.removeFromOtherSideOfManyToMany(e, inverseFieldNo, owner);
            break;
        default:
            e = base.Pop();
            makeDirty();
            break;
        }
        return e;
    }

    public override void Push(Object o)
    {
        switch(managed) {
        case MASTER:
            base.Push(o);
            makeDirty();
            SCOInverseUtil.addMasterOnDetail(o, owner, inverseFieldNo);
            break;
        case M_TO_M:
            base.Push(o);
            makeDirty();
            SCOInverseUtil.addToOtherSideOfManyToMany(o, inverseFieldNo, owner);
            break;
        default:
            base.Push(o);
            makeDirty();
            break;
        }
    }

    public bool addAll(java.util.Collection c)
    {
        if (c == null) {
            throw new java.lang.NullPointerException();
        }
        // An empty collection returns false without marking the field dirty.
        if (c.size() == 0) return false;
        Object[] oa = c.toArray();
        // Pushing from the last array element down leaves the collection's first element on top,
        // matching the constructor's ordering. Going through Push keeps inverse maintenance and
        // dirty marking.
        for (int i = c.size()-1; i >= 0; --i) {
            Push(oa[i]);
        }
        return true;
    }

    public bool removeAll(java.util.Collection c)
    {
        if (c == null) {
            throw new java.lang.NullPointerException();
        }
        // The stack is copied top first into an ArrayList, edited there, and rebuilt by pushing
        // from the end so order is kept. Every matching occurrence, including duplicates, is
        // removed and unlinked once.
        ArrayList al = new ArrayList();
        al.AddRange(this);
        bool changed = false;
        for (int i = al.Count-1; i >= 0; --i) {
            Object o = al[i];
            if (c.contains(o)) {
                al.RemoveAt(i);
                changed = true;
                switch(managed) {
                case MASTER:
                    SCOInverseUtil.removeMasterOnDetail(o, owner, inverseFieldNo);
                    break;
                case M_TO_M:
                    SCOInverseUtil.removeFromOtherSideOfManyToMany(
                        o, inverseFieldNo, owner
                    );
                    break;
                }
            }
        }
        // The field is marked dirty and the stack rebuilt only when something was removed.
        if (changed) {
            makeDirty();
            base.Clear();
            for (int i=al.Count-1; i >= 0; --i) {
                base.Push(al[i]);
            }
        }
        return changed;
    }

    public bool retainAll(java.util.Collection c)
    {
        if (c == null) {
            throw new java.lang.NullPointerException();
        }
        // Uses the same copy, edit and rebuild scheme as removeAll, dropping elements that c does
        // not contain. An empty c removes and unlinks everything.
        ArrayList al = new ArrayList();
        al.AddRange(this);
        bool changed = false;
        for (int i = al.Count-1; i >= 0; --i) {
            Object o = al[i];
            if ( ! c.contains(o)) {
                changed = true;
                al.RemoveAt(i);
                switch(managed) {
                case MASTER:
                    SCOInverseUtil.removeMasterOnDetail(o, owner, inverseFieldNo);
                    break;
                case M_TO_M:
                    SCOInverseUtil.removeFromOtherSideOfManyToMany(
                        o, inverseFieldNo, owner
                    );
                    break;
                }
            }
        }
        if (changed) {
            makeDirty();
            base.Clear();
            for (int i = al.Count-1 ; i >= 0 ; --i) {
                base.Push(al[i]);
            }
        }
        return changed;
    }

    public bool contains(Object o)
    {
        return Contains(o);
    }

    public bool add(Object o)
    {
        Push (o);
        return true;
    }

    public bool remove(Object o)
    {
        // ArrayList.Remove drops only the first match, which is the topmost occurrence, and the
        // count comparison detects whether anything was removed. The inverse link is removed once,
        // after the rebuild.
        ArrayList al = new ArrayList();
        al.AddRange(this);
        al.Remove(o);
        if (al.Count != this.Count){
            makeDirty();
            base.Clear();
            for (int i=al.Count-1; i >= 0; --i) {
                base.Push(al[i]);
            }
            switch(managed) {
            case MASTER:
                SCOInverseUtil.removeMasterOnDetail(o, owner, inverseFieldNo);
                break;
            case M_TO_M:
                SCOInverseUtil.removeFromOtherSideOfManyToMany(
                    o, inverseFieldNo, owner
                );
                break;
            }
            return true;
        }
        return false;
    }

    public bool containsAll(java.util.Collection col)
    {
        if (col == null) {
            throw new java.lang.NullPointerException();
        }
        // An empty col yields true; the loop stops at the first missing element.
        bool b = true;
        java.util.Iterator itr = col.iterator();
        while(itr.hasNext()){
            if(!Contains(itr.next())){
                b = false;
                break;
            }
        }
        return b;
    }

    public bool isEmpty()
    {
        return ((this.Count!=0)?false:true);
    }

    public int size()
    {
        return Count;
    }

    public object[] toArray()
    {
        return ToArray();
    }

    public object[] toArray(object[] o)
    {
        throw BindingSupportImpl.getInstance().unsupportedOperation("");
    }

    public java.util.Iterator iterator()
    {
        return new IEnumeratorWrapper(this.GetEnumerator());
    }

    public void clear()
    {
        Clear();
    }

    public CollectionDiff getCollectionDiff(PersistenceContext pm)
    {
        // Once invalidateOriginalData has run, the diff is computed without the baseline.
        if (originalDataIsInvalid) {
            return CollectionDiffUtil.getNonSCOCollectionDiff(this, pm, fmd);
        }
        Object[] c = toArray();
        // For a new owner that has never been reset, null is passed in place of originalData, so
        // the contents given at construction are not used as the baseline.
        if (fmd.isOrdered()) {
            return CollectionDiffUtil.getOrderedCollectionDiff(
                fmd, pm, c, c.Length, (!owner.OpenAccessEnhancedIsNew() || beenReset)? originalData : null
            );
        }
        else {
            return CollectionDiffUtil.getUnorderedCollectionDiff(
                fmd, pm, c, c.Length, (!owner.OpenAccessEnhancedIsNew() || beenReset) ? originalData : null
            );
        }
    }

    public void invalidateOriginalData()
    {
        originalDataIsInvalid = true;
    }

    /// <summary>
    /// Get the persistence capable object that owns this SCO.
    /// </summary>
    public Object getOwner()
    {
        return owner;
    }

    /// <summary>
    /// Called by JDO runtime when this collection becomes transient.
    /// </summary>
    public void makeTransient()
    {
        // With stateManager null, later changes are not reported by makeDirty.
        owner = null;
        stateManager = null;
    }

    /// <summary>
    /// Called to record that something has been modified.
    /// </summary>
    public void makeDirty()
    {
        if (stateManager != null) {
            // The owner's managed field number tells the state manager which field changed.
            stateManager.makeDirty(owner, fmd.getManagedFieldNo());
        }
    }

    /// <summary>
    /// Called by JDO runtime to reset the original state of this SCO. This is
    /// usually called after the SCO data has been flushed to the DB.
    /// </summary>
    public void reset()
    {
        beenReset = true;
        // toArray returns elements top first, the same order the constructor expects of
        // originalData, so the new baseline matches the current contents.
        originalData = toArray();
    }

    public void manyToManyAdd(Object o)
    {
        // Adds the element without any SCOInverseUtil call, unlike Push, so only this collection
        // changes.
        base.Push(o);
        makeDirty();
    }

    public void manyToManyRemove(Object o)
    {
        ArrayList al = new ArrayList();
        al.AddRange(this);
        // IndexOf finds the topmost occurrence, and only that one is removed. Nothing is marked
        // dirty if o is absent.
        int i = al.IndexOf(o);
        if (i >= 0) {
            al.RemoveAt(i);
            base.Clear();
            for (i = al.Count-1; i >= 0; --i) {
                base.Push(al[i]);
            }
            makeDirty();
        }
    }

    /// <summary>
    /// Returns true is this ValvirelManagedSCOCollection instance has an inherent ordering.
    /// </summary>
    public bool isOrdered()
    {
        return fmd.isOrdered();
    }

    public CollectionData fillCollectionData(CollectionData collectionData
    )
    {
        int count = base.Count;
        collectionData.valueCount = count;
        Object[] cvals = this.ToArray();
        Object[] values = collectionData.values;
        // The caller's values array is reused when it is long enough, and slots past count are
        // left untouched, so valueCount rather than values.Length gives the size. Values are
        // stored top first.
        if (values == null || values.Length < count) {
            values = new Object[count];
        }
        for (int i = 0; i < count; ++i) {
            values[i] = (Object)cvals[i];
        }
        collectionData.values = values;
        return collectionData;
    }

    public new object MemberwiseClone()
    {
        return null;
    }

    public java.util.Collection getInserted(PersistenceContext sm)
    {
        return this;
    }

    public void providedData(Object data)
    {
    }

    public void release()
    {
        // Does the same as makeTransient: it detaches the owner and the state manager.
        makeTransient();
    }

}
