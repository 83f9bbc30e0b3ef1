/*
 * A generic list field of a persistent object that reports every change to the persistence
 * runtime. Elements live in an inner List<T>. Each mutation marks the owner's field dirty through
 * the state manager and, for managed relationships, updates the other side: a one-to-many master
 * sets or clears the owner on each detail, and a many-to-many updates the inverse collection. The
 * data given at construction, or captured again by reset, is the baseline that getCollectionDiff
 * compares the current contents with. The Java-style Collection members delegate to the .NET ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace OpenAccess.RT.tracked
{

    using SCO = com.valvirel.core.jdo.sco;
    using SPIDataObjects = OpenAccess.SPI.dataobjects;

    /// <summary>
    /// Owner, state manager, metadata and baseline are not serialized, so a deserialized copy holds
    /// only the element list: makeDirty does nothing without a state manager, and managed comes
    /// back as 0, which is MANAGED_NONE.
    /// </summary>
    [Serializable]
    public sealed class TrackedJDOGenieGenericIList<T> : IList<T>,
        TrackedDotnetCollection,
        SCO.ValvirelAdvancedSCO,
        SCO.ValvirelManagedSCOCollection,
        SCO.ValvirelSCOCollection,
        SCO.ValvirelSimpleSCO,
        ICloneable,
        java.util.Collection
    {

        /// <summary>
        /// Values for managed; they decide which inverse update each mutation performs.
        /// </summary>
        public const int MANAGED_NONE = 0;
        public const int MANAGED_ONE_TO_MANY = 1;
        public const int MANAGED_MANY_TO_MANY = 2;


        /// <summary>
        /// The persistent object that holds this field; makeTransient sets it to null.
        /// </summary>
        [NonSerialized]
        private SPIDataObjects.PersistenceCapable owner;

        [NonSerialized]
        private readonly int managed;
        [NonSerialized]
        private readonly int inverseFieldNo;
        [NonSerialized]
        private readonly com.valvirel.core.common.ValvirelFieldMetaData fmd;
        [NonSerialized]
        private com.valvirel.core.jdo.ValvirelStateManager stateManager;
        /// <summary>
        /// Baseline elements from the store, or the snapshot taken by reset; for a loaded owner a
        /// null entry marks the end of the data.
        /// </summary>
        [NonSerialized]
        private Object[] originalData;
        /// <summary>
        /// Set by reset; once true, getCollectionDiff uses originalData even for a new owner
        /// instead of a null baseline.
        /// </summary>
        [NonSerialized]
        private bool beenReset;
        /// <summary>
        /// Set by invalidateOriginalData; getCollectionDiff then ignores originalData and takes the
        /// non-SCO diff path.
        /// </summary>
        [NonSerialized]
        private bool originalDataIsInvalid;

        private List<T> source;

        public TrackedJDOGenieGenericIList(SPIDataObjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, Object[] originalData)
        {
            // The inner list is built by reflection from the field's element type and then cast to
            // List<T>, so that type must be exactly T or the cast throws.
            Type elements = fmd.getElementType().ToType();
            Type listt = typeof(List<>);
            Type constructedListType = listt.MakeGenericType(elements);
            source = (List<T>)constructedListType.GetConstructor(Type.EmptyTypes).Invoke(new Object[0]);

            this.owner = owner;
            // Only a managed field gets an inverse mode, and master is checked before
            // many-to-many; a managed field that is neither is treated as unmanaged.
            if (fmd.isManaged())
            {
                if (fmd.isMaster())
                {
                    managed = MANAGED_ONE_TO_MANY;
                }
                else if (fmd.isManyToMany())
                {
                    managed = MANAGED_MANY_TO_MANY;
                }
                else
                {
                    managed = MANAGED_NONE;
                }
            }
            else
            {
                managed = MANAGED_NONE;
            }
            inverseFieldNo = fmd.getInverseFieldNo();
            this.stateManager = stateManager;
            this.fmd = fmd;
            this.originalData = originalData;
            int size = originalData == null ? 0 : originalData.Length;
            // For an owner that is already persistent, elements are copied until the first null,
            // with no null check and no inverse updates. For a new owner each element follows the
            // rules of Add, so a null throws and managed inverses are set. Example: a loaded owner
            // with {a, b, null, c} yields [a, b].
            if (!owner.OpenAccessEnhancedIsNew())
            {
                for (int i = 0; i < size; i++)
                {
                    Object el = originalData[i];
                    if (el == null)
                    {
                        break;
                    }

                    source.Add((T)el);
                }
            }
            else
            {
                switch (managed)
                {
                    case MANAGED_ONE_TO_MANY:
                        for (int i = 0; i < size; i++)
                        {
                            Object el = originalData[i];
                            if (el == null)
                            {
                                throw createNPE();
                            }

                            source.Add((T)el);
                            SCO.SCOInverseUtil.addMasterOnDetail(el, owner, inverseFieldNo);
                        }
                        break;
                    case MANAGED_MANY_TO_MANY:
                        for (int i = 0; i < size; i++)
                        {
                            Object el = originalData[i];
                            if (el == null)
                            {
                                throw createNPE();
                            }
                            source.Add((T)el);
                            SCO.SCOInverseUtil.addToOtherSideOfManyToMany(
                                el, inverseFieldNo, owner);
                        }
                        break;
                    default:
                        for (int i = 0; i < size; i++)
                        {
                            Object el = originalData[i];
                            if (el == null)
                            {
                                throw createNPE();
                            }
                            source.Add((T)el);
                        }
                        break;
                }
            }

        }

        private Exception createNPE()
        {
            return BindingSupportImpl.Instance.nullElement("Null element not allowed: "
                    + fmd.getQName());
        }

        /// <summary>
        /// Every mode adds to the inner list and marks the field dirty before touching the inverse
        /// side, so if the inverse update throws, the element stays added and the field stays
        /// dirty.
        /// </summary>
        public void Add(T o)
        {
            if (o == null)
            {
                throw createNPE();
            }

            switch (managed)
            {
                case MANAGED_ONE_TO_MANY:
                    source.Add(o);
                    makeDirty();
                    SCO.SCOInverseUtil.addMasterOnDetail(o, owner, inverseFieldNo);
                    break;
                case MANAGED_MANY_TO_MANY:
                    source.Add(o);
                    makeDirty();
                    SCO.SCOInverseUtil.addToOtherSideOfManyToMany(o, inverseFieldNo, owner);
                    break;
                default:
                    source.Add(o);
                    makeDirty();
                    break;
            }
        }



        /// <summary>
        /// Inverse links are removed for every element while the list is still intact; then the
        /// list is emptied and the field is marked dirty, even when it was already empty.
        /// </summary>
        public void Clear()
        {
            switch (managed)
            {
                case MANAGED_ONE_TO_MANY:
                    int size1 = Count;
                    for (int i = 0; i < size1; i++)
                    {
                        SCO.SCOInverseUtil.removeMasterOnDetail(
                                this[i], owner, inverseFieldNo);
                    }
                    break;
                case MANAGED_MANY_TO_MANY:
                    int size = Count;
                    for (int i = 0; i < size; i++)
                    {
                        SCO.SCOInverseUtil.removeFromOtherSideOfManyToMany(
                                this[i], inverseFieldNo, owner);
                    }
                    break;
                default:
                    break;
            }
            source.Clear();
            makeDirty();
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



        /// <summary>
        /// An index outside 0 to Count makes the inner Insert throw before the field is marked
        /// dirty or any inverse is touched.
        /// </summary>
        public void Insert(int index, T element)
        {
            if (element == null)
            {
                throw createNPE();
            }
            switch (managed)
            {
                case MANAGED_ONE_TO_MANY:
                    source.Insert(index, element);
                    makeDirty();
                    SCO.SCOInverseUtil.addMasterOnDetail(element, owner, inverseFieldNo);

                    break;
                case MANAGED_MANY_TO_MANY:
                    source.Insert(index, element);
                    makeDirty();
                    SCO.SCOInverseUtil.addToOtherSideOfManyToMany(element, inverseFieldNo, owner);

                    break;
                default:
                    source.Insert(index, element);
                    makeDirty();
                    break;
            }
        }


        /// <summary>
        /// Removes only the first equal element, found with the inner list's equality, and goes
        /// through RemoveAt so inverse links are cleared.
        /// </summary>
        public bool Remove(T o)
        {
            int index = IndexOf(o);
            if (index < 0)
                return false;
            RemoveAt(index);
            return true;
        }



        public void RemoveAt(int index)
        {

            // An index out of range throws here; a null slot is left in place and nothing is
            // marked dirty.
            Object o = source[index];
            if (o == null)
            {
                return;
            }
            source.RemoveAt(index);
            makeDirty();
            switch (managed)
            {
                case MANAGED_ONE_TO_MANY:
                    SCO.SCOInverseUtil.removeMasterOnDetail(o, owner, inverseFieldNo);
                    break;
                case MANAGED_MANY_TO_MANY:
                    SCO.SCOInverseUtil.removeFromOtherSideOfManyToMany(o, inverseFieldNo, owner);
                    break;
                default:
                    break;
            }
        }



        #region IEnumerable Members
        /// <summary>
        /// Enumerates the inner list directly, so changing this collection during enumeration
        /// throws just as it does for List&lt;T&gt;.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return source.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)source).GetEnumerator();
        }

        #endregion

        #region IList Members

        public T this[int index]
        {
            get
            {
                return source[index];
            }
            // Replacing an element unlinks the old one from the inverse side and then links the
            // new one; storing the same object again unlinks it first and then relinks it.
            set
            {
                if (value == null)
                {
                    throw createNPE();
                }
                switch (managed)
                {
                    case MANAGED_ONE_TO_MANY:
                        Object orig = source[index];
                        source[index] = value;
                        makeDirty();
                        if (orig != null)
                        {
                            SCO.SCOInverseUtil.removeMasterOnDetail(orig, owner, inverseFieldNo);
                        }
                        SCO.SCOInverseUtil.addMasterOnDetail(value, owner, inverseFieldNo);
                        break;
                    case MANAGED_MANY_TO_MANY:
                        orig = source[index];
                        source[index] = value;
                        makeDirty();
                        if (orig != null)
                        {
                            SCO.SCOInverseUtil.removeFromOtherSideOfManyToMany(
                                        orig, inverseFieldNo, owner);
                        }
                        SCO.SCOInverseUtil.addToOtherSideOfManyToMany(
                                    value, inverseFieldNo, owner);
                        break;
                    default:
                        source[index] = value;
                        makeDirty();
                        break;
                }
            }
        }



        #endregion

        #region ICollection Members


        public int Count
        {
            get { return source.Count; }
        }


        public bool IsReadOnly
        {
            get { return false; }
        }



        #endregion


        /// <summary>
        /// Adds each element through Add, so nulls throw and inverses are updated; an empty
        /// collection returns false and a non-empty one true.
        /// </summary>
        public bool addAll(java.util.Collection c)
        {
            if (c == null)
            {
                throw new java.lang.NullPointerException();
            }

            if (c.size() == 0)
            {
                return false;
            }
            for (java.util.Iterator it = c.iterator(); it.hasNext(); )
            {
                Add((T)it.next());
            }
            return true;
        }

        /// <summary>
        /// Scans backwards so that removing at i does not shift indexes still to be visited. Every
        /// element contained in c is removed, duplicates included, unlike Remove, which takes only
        /// one. The field is marked dirty once, and only if something was removed.
        /// </summary>
        public bool removeAll(java.util.Collection c)
        {
            if (c == null)
            {
                throw new java.lang.NullPointerException();
            }
            switch (managed)
            {
                case MANAGED_ONE_TO_MANY:
                    bool md = false;
                    for (int i = source.Count - 1; i >= 0; --i)
                    {
                        Object o = this[i];
                        if (c.contains(o))
                        {
                            source.RemoveAt(i);
                            SCO.SCOInverseUtil.removeMasterOnDetail(o, owner, inverseFieldNo);
                            md = true;
                        }
                    }
                    if (md)
                    {
                        makeDirty();
                    }

                    return md;
                case MANAGED_MANY_TO_MANY:
                    md = false;
                    for (int i = source.Count - 1; i >= 0; --i)
                    {
                        Object o = this[i];
                        if (c.contains(o))
                        {
                            source.RemoveAt(i);
                            SCO.SCOInverseUtil.removeFromOtherSideOfManyToMany(
                                o, inverseFieldNo, owner);
                            md = true;
                        }
                    }
                    if (md)
                    {
                        makeDirty();
                    }
                    return md;
                default:
                    md = false;
                    for (int i = source.Count - 1; i >= 0; --i)
                    {
                        Object o = this[i];
                        if (c.contains(o))
                        {
                            source.RemoveAt(i);
                            md = true;
                        }
                    }
                    if (md)
                    {
                        makeDirty();
                    }
                    return md;
            }
        }

        /// <summary>
        /// Mirror of removeAll: drops every element that c does not contain, walking backwards, and
        /// unlinks each one from the inverse side.
        /// </summary>
        public bool retainAll(java.util.Collection c)
        {
            if (c == null)
            {
                throw new java.lang.NullPointerException();
            }
            bool md = false;
            for (int i = source.Count - 1; i >= 0; --i)
            {
                Object o = this[i];
                if (!c.contains(o))
                {
                    md = true;
                    source.RemoveAt(i);
                    switch (managed)
                    {
                        case MANAGED_ONE_TO_MANY:
                            SCO.SCOInverseUtil.removeMasterOnDetail(o, owner, inverseFieldNo);
                            break;
                        case MANAGED_MANY_TO_MANY:
                            SCO.SCOInverseUtil.removeFromOtherSideOfManyToMany(o, inverseFieldNo, owner);
                            break;
                    }

                }
            }
            if (md)
            {
                makeDirty();
            }
            return md;
        }



        /// <summary>
        /// Casts to T first, so an object of another type throws instead of returning false.
        /// </summary>
        public bool contains(Object o)
        {
            return Contains((T)o);
        }



        public bool add(Object o)
        {
            Add((T)o);
            return true;
        }



        /// <summary>
        /// Same as Remove, except the argument is cast to T first, so an object of another type
        /// throws InvalidCastException.
        /// </summary>
        public bool remove(Object o)
        {
            int index = source.IndexOf((T)o);
            if (index == -1)
            {
                return false;
            }
            RemoveAt(index);
            return true;
        }



        /// <summary>
        /// Stops at the first element that is not contained; an empty argument returns true.
        /// </summary>
        public bool containsAll(java.util.Collection col)
        {
            if (col == null)
            {
                throw new java.lang.NullPointerException();
            }
            bool contained = true;
            for (java.util.Iterator it = col.iterator(); it.hasNext(); )
            {
                if (!Contains((T)it.next()))
                {
                    contained = false;
                    break;
                }
            }
            return contained;
        }



        public bool isEmpty()
        {
            return Count == 0;
        }



        public int size()
        {
            return Count;
        }



        /// <summary>
        /// Copies into a new Object array of size Count, so getCollectionDiff and reset each get a
        /// separate snapshot.
        /// </summary>
        public Object[] toArray()
        {
            Object[] array = new Object[Count];
            int i = 0;
            for (IEnumerator<T> it = GetEnumerator(); it.MoveNext(); )
            {
                array[i++] = it.Current;
            }
            return array;
        }



        /// <summary>
        /// Only the parameterless toArray is supported; this overload always throws.
        /// </summary>
        public Object[] toArray(Object[] o)
        {
            throw BindingSupportImpl.Instance.unsupportedOperation("");
        }



        public java.util.Iterator iterator()
        {
            return new IEnumeratorWrapper((IEnumerator)this.GetEnumerator());
        }



        public void clear()
        {
            Clear();
        }

        /// <summary>
        /// A new owner that has not been reset has no stored baseline, so null is passed as the
        /// original data; otherwise the diff runs against originalData. Ordered fields use the
        /// ordered diff and the others the unordered one, both over a fresh array of the current
        /// elements.
        /// </summary>
        public com.valvirel.core.common.CollectionDiff getCollectionDiff(com.valvirel.core.common.PersistenceContext pm)
        {
            if (originalDataIsInvalid)
            {
                return SCO.CollectionDiffUtil.getNonSCOCollectionDiff(this, pm, fmd);
            }
            Object[] arrayData = toArray();
            if (fmd.isOrdered())
            {
                return SCO.CollectionDiffUtil.getOrderedCollectionDiff(
                    fmd, pm, arrayData, arrayData.Length,
                    (owner.OpenAccessEnhancedIsNew() && !beenReset) ? null : originalData);
            }
            else
            {
                return SCO.CollectionDiffUtil.getUnorderedCollectionDiff(
                    fmd, pm, arrayData, arrayData.Length,
                    (owner.OpenAccessEnhancedIsNew() && !beenReset) ? null : originalData);
            }
        }

        public void invalidateOriginalData()
        {
            this.originalDataIsInvalid = true;
        }

        public Object getOwner()
        {
            return owner;
        }

        /// <summary>
        /// Detaches the list from its owner and state manager, so later makeDirty calls do nothing.
        /// </summary>
        public void makeTransient()
        {
            owner = null;
            stateManager = null;
        }

        /// <summary>
        /// Reports the change to the state manager using the field's managed number; does nothing
        /// once detached.
        /// </summary>
        public void makeDirty()
        {
            if (stateManager != null)
            {
                stateManager.makeDirty(owner, fmd.getManagedFieldNo());
            }
        }

        /// <summary>
        /// Takes the current contents as the new baseline and marks the list as reset, so even a
        /// new owner is diffed against this snapshot.
        /// </summary>
        public void reset()
        {
            beenReset = true;
            originalData = toArray();
        }

        /// <summary>
        /// Changes only this list and marks it dirty, with no null check and no inverse update,
        /// unlike Add.
        /// </summary>
        public void manyToManyAdd(Object o)
        {
            source.Add((T)o);
            makeDirty();
        }

        /// <summary>
        /// Removes the first equal element without any inverse update; an absent element is ignored
        /// and nothing is marked dirty.
        /// </summary>
        public void manyToManyRemove(Object o)
        {
            int index = IndexOf((T)o);
            if (index < 0)
            {
                return;
            }
            source.RemoveAt(index);
            makeDirty();
        }

        public bool isOrdered()
        {
            return fmd.isOrdered();
        }

        /// <summary>
        /// Reuses the caller's values array when it is long enough, so slots past valueCount may
        /// keep old contents; otherwise allocates an array of exactly Count. Example: with 3
        /// elements and an existing array of 5, slots 0 to 2 are overwritten and valueCount becomes
        /// 3.
        /// </summary>
        public SCO.CollectionData fillCollectionData(SCO.CollectionData collectionData)
        {

            int size = source.Count;
            collectionData.valueCount = size;
            Object[] values;
            Object[] existing = collectionData.values;
            if (existing == null || existing.Length < size)
            {
                values = new Object[size];
            }
            else
            {
                values = existing;
            }
            for (int i = 0; i < size; ++i)
            {
                values[i] = this[i];
            }
            collectionData.values = values;
            return collectionData;
        }

        public Object Clone()
        {
            return null;
        }

        /// <summary>
        /// Each SCO interface declares its own MemberwiseClone, and all of them return the shallow
        /// object copy, so a clone shares the inner list with this instance.
        /// </summary>
        Object TrackedDotnetCollection.MemberwiseClone()
        {
            return MemberwiseClone();
        }

        Object SCO.ValvirelAdvancedSCO.MemberwiseClone()
        {
            return MemberwiseClone();
        }

        Object SCO.ValvirelSimpleSCO.MemberwiseClone()
        {
            return MemberwiseClone();
        }

        Object SCO.ValvirelSCOCollection.MemberwiseClone()
        {
            return MemberwiseClone();
        }

        Object SCO.ValvirelManagedSCOCollection.MemberwiseClone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Returns the whole list as the inserted elements.
        /// </summary>
        public java.util.Collection getInserted(com.valvirel.core.common.PersistenceContext sm)
        {
            return this;
        }

        public void providedData(Object data)
        {
        }

        /// <summary>
        /// Releasing is the same as making the list transient.
        /// </summary>
        public void release()
        {
            makeTransient();
        }
    }
}
