/*
 * Keeps an ArrayList-backed collection field of a persistent owner in step with the persistence
 * layer. Each mutating call changes the list and reports the owner's field as dirty to the state
 * manager. Depending on the mapping, it also updates the inverse side through SCOInverseUtil. The
 * mode is fixed at construction in @managed: 1 for a managed master side, 2 for a managed
 * many-to-many, and 0 for no inverse work. Most java.util methods route into the .NET overrides,
 * so that logic sits in one place per operation. originalData is the baseline that
 * getCollectionDiff compares against.
 */
using com.valvirel.core.jdo.sco;


namespace OpenAccess.RT.tracked
{
  using System.Collections;
  using OpenAccess.SPI.dataobjects;
  using com.valvirel.core.common;
  using com.valvirel.core.jdo;
  using com.valvirel.core.jdo.sco;
  using java.util;
	
	[System.Serializable]
    [com.ms.vjsharp.cor.JavaInterfaces("3;OpenAccess/RT/tracked/TrackedDotnetCollection;com/valvirel/core/jdo/sco/ValvirelManagedSCOCollection;java/util/Collection;")]
	public sealed class TrackedJDOGenieArrayList : System.Collections.ArrayList, TrackedDotnetCollection, com.valvirel.core.jdo.sco.ValvirelManagedSCOCollection, java.util.Collection
	{
		/// <summary>
		/// The owner is passed to every inverse call and to makeDirty. makeTransient sets it to
		/// null.
		/// </summary>
		[System.NonSerialized, com.ms.vjsharp.cor.JavaFlags(130)]
		private OpenAccess.SPI.dataobjects.PersistenceCapable owner;
		[System.NonSerialized, com.ms.vjsharp.cor.JavaFlags(146)]
		private readonly int @managed;
		/// <summary>
		/// The inverse field number from the metadata, passed to every SCOInverseUtil call.
		/// </summary>
		[System.NonSerialized, com.ms.vjsharp.cor.JavaFlags(146)]
		private readonly int inverseFieldNo;
		[System.NonSerialized, com.ms.vjsharp.cor.JavaFlags(146)]
		private readonly com.valvirel.core.common.ValvirelFieldMetaData fmd;
		/// <summary>
		/// This is null after makeTransient or release, which makes makeDirty a no-op.
		/// </summary>
		[System.NonSerialized, com.ms.vjsharp.cor.JavaFlags(130)]
		private com.valvirel.core.jdo.ValvirelStateManager stateManager;

        /// <summary>
        /// Holds the elements as loaded, or as of the last reset. Diffs are computed against it.
        /// </summary>
        [System.NonSerialized, com.ms.vjsharp.cor.JavaFlags(130)]
		private System.Object[] originalData;

        /// <summary>
        /// Becomes true once reset has run, so that a new owner's diff uses originalData instead of
        /// null.
        /// </summary>
        [System.NonSerialized, com.ms.vjsharp.cor.JavaFlags(130)]
		private System.Boolean beenReset;

        /// <summary>
        /// Set by invalidateOriginalData. It makes getCollectionDiff ignore originalData entirely.
        /// </summary>
        [System.NonSerialized, com.ms.vjsharp.cor.JavaFlags(130)]
													private bool originalDataIsInvalid = false;

		/// <summary>
		/// Elements are loaded with base.Add, so building the list never marks the owner dirty.
		/// </summary>
		public TrackedJDOGenieArrayList(OpenAccess.SPI.dataobjects.PersistenceCapable owner, com.valvirel.core.jdo.ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, object[] originalData) : base()
		{
			this.owner = owner;
			// A managed field that is neither master nor many-to-many gets mode 0, the same as an
			// unmanaged field.
			if (fmd.isManaged())
			{
				if (fmd.isMaster())
				{
					this.@managed = 1;
				}
				else
				{
					if (fmd.isManyToMany())
					{
						this.@managed = 2;
					}
					else
					{
						this.@managed = 0;
					}
				}
			}
			else
			{
				this.@managed = 0;
			}
			this.inverseFieldNo = fmd.getInverseFieldNo();
			this.stateManager = stateManager;
			this.fmd = fmd;
			this.originalData = originalData;
			// A null originalData yields an empty list.
			int len = ((originalData != null) ? originalData.Length : 0);
            
			// An owner that is not new gets its elements without any inverse update. Only a new
			// owner pushes each element to the inverse side.
			if (!owner.OpenAccessEnhancedIsNew())
			{
				for (int i = 0; i < len; i++)
				{
					object element = originalData[i];
					base.Add(element);
				}
			}
			else
			{
				switch (this.@managed)
				{
					case 1:
					{
						for (int i = 0; i < len; i++)
						{
							object element = originalData[i];
							base.Add(element);
							com.valvirel.core.jdo.sco.SCOInverseUtil.addMasterOnDetail(element, owner, this.inverseFieldNo);
						}
						break;
					}
					case 2:
					{
						for (int i = 0; i < len; i++)
						{
							object element = originalData[i];
							base.Add(element);
							com.valvirel.core.jdo.sco.SCOInverseUtil.addToOtherSideOfManyToMany(element, this.inverseFieldNo, owner);
						}
						break;
					}
					default:
					{
						for (int i = 0; i < len; i++)
						{
							object element = originalData[i];
							base.Add(element);
						}
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Only the setter is overridden, so reading this[index] inside it uses ArrayList's getter.
		/// </summary>
		public override object this[int index]
		{
		    set
			{
				object origElement;
				switch (this.@managed)
				{
					case 1:
					{
						// The replaced element is read before the swap so its inverse link can be
						// removed afterwards. A null old slot skips the removal, but the new value
						// is always linked.
						origElement = this[index];
						base[index] = value;
						this.makeDirty();
						if (origElement != null)
						{
							com.valvirel.core.jdo.sco.SCOInverseUtil.removeMasterOnDetail(origElement, owner, this.inverseFieldNo);
						}
						com.valvirel.core.jdo.sco.SCOInverseUtil.addMasterOnDetail(value, owner, this.inverseFieldNo);
						return ;
					}
					case 2:
					{
						origElement = this[index];
						base[index] = value;
						this.makeDirty();
						if (origElement != null)
						{
							com.valvirel.core.jdo.sco.SCOInverseUtil.removeFromOtherSideOfManyToMany(origElement, this.inverseFieldNo, owner);
						}
						com.valvirel.core.jdo.sco.SCOInverseUtil.addToOtherSideOfManyToMany(value, this.inverseFieldNo, owner);
						return ;
					}
					default:
					{
						base[index] = value;
						this.makeDirty();
						return ;
					}
				}
			}
		}
		/// <summary>
		/// Returns the index from ArrayList.Add. In managed modes the inverse update runs after
		/// makeDirty.
		/// </summary>
		public override int Add(object o)
		{
			int result;
			switch (@managed)
			{
				case 1:
				{
					result = base.Add(o);
					this.makeDirty();
					com.valvirel.core.jdo.sco.SCOInverseUtil.addMasterOnDetail(o, owner, this.inverseFieldNo);
					break;
				}
				case 2:
				{
					result = base.Add(o);
					this.makeDirty();
					com.valvirel.core.jdo.sco.SCOInverseUtil.addToOtherSideOfManyToMany(o, this.inverseFieldNo, owner);
					break;
				}
				default:
				{
					result = base.Add(o);
					this.makeDirty();
					break;
				}
			}
			return result;
		}
		/// <summary>
		/// Managed modes add one element at a time so each element gets its inverse update, then
		/// mark the owner dirty once. Mode 0 hands the whole collection to ArrayList.AddRange.
		/// </summary>
		public override void AddRange(System.Collections.ICollection col)
		{
			System.Collections.IEnumerator e;
			switch (@managed)
			{
				case 1:
				{
					e = col.GetEnumerator();
					object element;
					while (e.MoveNext())
					{
						element = (object)e.Current;
						base.Add(element);
						com.valvirel.core.jdo.sco.SCOInverseUtil.addMasterOnDetail(element, owner, this.inverseFieldNo);
					}
					this.makeDirty();
					return ;
				}
				case 2:
				{
					e = col.GetEnumerator();
					object element;
					while (e.MoveNext())
					{
						element = (object)e.Current;
						base.Add(element);
						com.valvirel.core.jdo.sco.SCOInverseUtil.addToOtherSideOfManyToMany(element, this.inverseFieldNo, owner);
					}
					this.makeDirty();
					return ;
				}
				default:
				{
					base.AddRange(col);
					this.makeDirty();
					return ;
				}
			}
		}
		public override void Clear()
		{
			int sz;
			switch (@managed)
			{
				case 1:
				{
					// Inverse links are removed while the elements are still in the list.
					// base.Clear and makeDirty then run for every mode.
					sz = base.Count;
					for (int i = 0; i < sz; i++)
					{
						object element = this[i];
						com.valvirel.core.jdo.sco.SCOInverseUtil.removeMasterOnDetail(element, owner, this.inverseFieldNo);
					}
					break;
				}
				case 2:
				{
					sz = base.Count;
					for (int i = 0; i < sz; i++)
					{
						object element = this[i];
						com.valvirel.core.jdo.sco.SCOInverseUtil.removeFromOtherSideOfManyToMany(element, this.inverseFieldNo, owner);
					}
					break;
				}
			}
			base.Clear();
			this.makeDirty();
		}
		/// <summary>
		/// Marks the owner dirty before returning ArrayList's range view.
		/// </summary>
		public override System.Collections.ArrayList GetRange(int index, int count)
		{
			this.makeDirty();
			System.Collections.ArrayList result = base.GetRange(index, count);
			return result;
		}
		public override void Insert(int index, System.Object element)
		{
			switch (this.@managed)
			{
				case 1:
				{
					base.Insert(index, element);
					this.makeDirty();
					com.valvirel.core.jdo.sco.SCOInverseUtil.addMasterOnDetail(element, owner, this.inverseFieldNo);
					return ;
				}
				case 2:
				{
					base.Insert(index, element);
					this.makeDirty();
					com.valvirel.core.jdo.sco.SCOInverseUtil.addToOtherSideOfManyToMany(element, this.inverseFieldNo, owner);
					return ;
				}
				default:
				{
					base.Insert(index, element);
					this.makeDirty();
					return ;
				}
			}
		}
		public override void InsertRange(int index, System.Collections.ICollection col)
		{
			System.Collections.IEnumerator e;
			switch (@managed)
			{
				case 1:
				{
					e = col.GetEnumerator();
					while (e.MoveNext())
					{
						object element = (object)e.Current;
						// index++ keeps the source order. Inserting {x, y} at 2 places x at 2 and
						// y at 3, and each element gets its own inverse update.
						int pos = index++;
						base.Insert(pos, element);
						com.valvirel.core.jdo.sco.SCOInverseUtil.addMasterOnDetail(element, owner, this.inverseFieldNo);
					}
					this.makeDirty();
					return ;
				}
				case 2:
				{
					e = col.GetEnumerator();
					while (e.MoveNext())
					{
						object element = (object)e.Current;
						int pos = index++;
						base.Insert(pos, element);
						com.valvirel.core.jdo.sco.SCOInverseUtil.addToOtherSideOfManyToMany(element, this.inverseFieldNo, owner);
					}
					this.makeDirty();
					return ;
				}
				default:
				{
					base.InsertRange(index, col);
					this.makeDirty();
					return ;
				}
			}
		}
		/// <summary>
		/// Removes only the first match found by IndexOf. It goes through RemoveAt, so the inverse
		/// side is updated. An absent element is ignored without marking the owner dirty.
		/// </summary>
		public override void Remove(object o)
		{
			int index = this.IndexOf(o);
			if (index < 0)
			{
				// Element not present.
				return ;
			}
			this.RemoveAt(index);
		}
		public override void RemoveAt(int index)
		{
			// The element is captured before removal because the inverse update still needs it
			// after it has left the list.
			object obj = this[index];
			base.RemoveAt(index);
			this.makeDirty();
			switch (this.@managed)
			{
				case 1:
				{
					com.valvirel.core.jdo.sco.SCOInverseUtil.removeMasterOnDetail(obj, owner, this.inverseFieldNo);
					return ;
				}
				case 2:
				{
					com.valvirel.core.jdo.sco.SCOInverseUtil.removeFromOtherSideOfManyToMany(obj, this.inverseFieldNo, owner);
					return ;
				}
			}
		}
		public override void RemoveRange(int index, int count)
		{
			switch (this.@managed)
			{
				case 1:
				{
					// Elements index through index+count-1 are unlinked from the inverse side
					// before ArrayList removes them.
					for (int i = 0; i < count; i++)
					{
						object obj = this[(index + i)];
						com.valvirel.core.jdo.sco.SCOInverseUtil.removeMasterOnDetail(obj, owner, this.inverseFieldNo);
					}
					break;
				}
				case 2:
				{
					for (int i = 0; i < count; i++)
					{
						object obj = this[(index + i)];
						com.valvirel.core.jdo.sco.SCOInverseUtil.removeFromOtherSideOfManyToMany(obj, this.inverseFieldNo, owner);
					}
					break;
				}
			}
			base.RemoveRange(index, count);
			this.makeDirty();
		}
        /// <summary>
        /// Reordering calls only mark the owner dirty. Membership is unchanged, so no inverse work
        /// is done.
        /// </summary>
        public override void Reverse()
		{
			base.Reverse();
			this.makeDirty();
		}
		public override void Reverse(int index, int count)
		{
			base.Reverse(index, count);
			this.makeDirty();
		}
		public override void Sort()
		{
			base.Sort();
			this.makeDirty();
		}
		public override void Sort(System.Collections.IComparer comp)
		{
			base.Sort(comp);
			this.makeDirty();
		}
		public override void Sort(int index, int count, System.Collections.IComparer comp)
		{
			base.Sort(index, count, comp);
			this.makeDirty();
		}
		/// <summary>
		/// A null argument throws, and an empty collection returns false without marking dirty.
		/// Otherwise the elements go through AddRange, which handles inverse updates and dirtiness.
		/// </summary>
		public override bool addAll(java.util.Collection c)
		{
			if (c == null)
			{
				throw new java.lang.NullPointerException();
			}
			if (c.size() == 0)
			{
				return false;
			}
			this.AddRange((object[])c.toArray());
			return true;
		}
		public override bool removeAll(java.util.Collection c)
		{
			if (c == null)
			{
				throw new java.lang.NullPointerException();
			}
			switch (@managed)
			{
				case 1:
				{
					bool changed = false;
					// The loop walks backwards so base.RemoveAt never shifts an index not yet
					// visited. With [a, b, a] and c = {a}: i = 2 removes a, i = 1 keeps b, i = 0
					// removes a, leaving [b]. Every occurrence is removed, unlike with remove.
					for (int i = base.Count - 1; i >= 0; i += -1)
					{
						object obj = this[i];
						if (c.contains(obj))
						{
							base.RemoveAt(i);
							com.valvirel.core.jdo.sco.SCOInverseUtil.removeMasterOnDetail(obj, owner, this.inverseFieldNo);
							changed = true;
						}
					}
					if (changed)
					{
						this.makeDirty();
					}
					return changed;
				}
				case 2:
				{
					bool changed = false;
					for (int i = base.Count - 1; i >= 0; i += -1)
					{
						object obj = this[i];
						if (c.contains(obj))
						{
							base.RemoveAt(i);
							com.valvirel.core.jdo.sco.SCOInverseUtil.removeFromOtherSideOfManyToMany(obj, this.inverseFieldNo, owner);
							changed = true;
						}
					}
					if (changed)
					{
						this.makeDirty();
					}
					return changed;
				}
				default:
				{
					bool changed = false;
					for (int i = base.Count - 1; i >= 0; i += -1)
					{
						object obj = this[i];
						if (c.contains(obj))
						{
							base.RemoveAt(i);
							changed = true;
						}
					}
					if (changed)
					{
						this.makeDirty();
					}
					return changed;
				}
			}
		}
		public override bool retainAll(java.util.Collection c)
		{
			if (c == null)
			{
				throw new java.lang.NullPointerException();
			}
			bool changed = false;
			// This is the same backward walk as removeAll, but it drops the elements c lacks. The
			// inverse removal runs per dropped element, and dirtiness is set once at the end.
			for (int i = base.Count - 1; i >= 0; i += -1)
			{
				object obj = this[i];
				if (!c.contains(obj))
				{
					changed = true;
					base.RemoveAt(i);
					switch (@managed)
					{
						case 1:
						{
							com.valvirel.core.jdo.sco.SCOInverseUtil.removeMasterOnDetail(obj, owner, this.inverseFieldNo);
							break;
						}
						case 2:
						{
							com.valvirel.core.jdo.sco.SCOInverseUtil.removeFromOtherSideOfManyToMany(obj, this.inverseFieldNo, owner);
							break;
						}
					}
				}
			}
			if (changed)
			{
				this.makeDirty();
			}
			return changed;
		}
		public override bool contains(object o)
		{
			bool result = this.Contains(o);
			return result;
		}
		public override bool add(object o)
		{
			this.Add(o);
			return true;
		}
		/// <summary>
		/// Returns whether a first match was found. Removal goes through RemoveAt for inverse and
		/// dirty handling.
		/// </summary>
		public override bool remove(object o)
		{
			int index = base.IndexOf(o);
			if (index == -1)
			{
				return false;
			}
			this.RemoveAt(index);
			return true;
		}
		public override bool containsAll(java.util.Collection col)
		{
			if (col == null)
			{
				throw new java.lang.NullPointerException();
			}
			bool result = true;
			java.util.Iterator it = col.iterator();
			while (it.hasNext())
			{
				if (!this.Contains((object)it.next()))
				{
					result = false;
					break;
				}
			}
			return result;
		}
		public override bool isEmpty()
		{
			return Count == 0;
		}
		public override int size()
		{
			return Count;
		}
		public override object[] toArray()
		{
			object[] objs = this.ToArray();
			return objs;
		}
		/// <summary>
		/// The typed-array overload is not supported and always throws.
		/// </summary>
		public override object[] toArray(object[] o)
		{
			throw com.valvirel.core.common.BindingSupportImpl.getInstance().unsupportedOperation("");
		}
		public override java.util.Iterator iterator()
		{
			// Adapts the ArrayList enumerator to a java.util.Iterator.
			java.util.Iterator result = new IEnumeratorWrapper(this.GetEnumerator());
			return result;
		}
		public override void clear()
		{
			this.Clear();
		}
        
		public override com.valvirel.core.common.CollectionDiff getCollectionDiff(com.valvirel.core.common.PersistenceContext pm)
		{
			// After invalidateOriginalData, the diff is computed without originalData.
			if (originalDataIsInvalid)
			{
				return CollectionDiffUtil.getNonSCOCollectionDiff(this,pm,fmd);
			}
			object[] current = this.toArray();
			// For a new owner that has never been reset, null is passed in place of originalData.
			// Otherwise the snapshot is used. The field metadata chooses between the ordered and
			// unordered diff.
			return fmd.isOrdered() ? CollectionDiffUtil.getOrderedCollectionDiff(fmd,pm,current,current.Length,(owner.OpenAccessEnhancedIsNew() && !beenReset)? null : originalData) : CollectionDiffUtil.getUnorderedCollectionDiff(fmd,pm,current,current.Length,(owner.OpenAccessEnhancedIsNew() && !beenReset)? null : originalData);
		}
		public override void invalidateOriginalData()
		{
			originalDataIsInvalid = true;
		}
		public override System.Object getOwner()
		{
			return owner;
		}
		public override void makeTransient()
		{
            // After this, makeDirty does nothing, and inverse calls receive a null owner.
            owner = null;
            stateManager = null;
		}

        public override void makeDirty()
		{
			if (stateManager != null)
			{
				// Reports this field to the state manager, by its managed field number, as changed
				// on the owner.
				stateManager.makeDirty(owner, this.fmd.getManagedFieldNo());
			}
		}
		public override void reset()
		{
			this.beenReset = true;
			// Takes a fresh snapshot of the current contents as the new baseline for
			// getCollectionDiff.
			this.originalData = this.toArray();
		}
		/// <summary>
		/// Changes only this list and never calls SCOInverseUtil, unlike Add.
		/// </summary>
		public override void manyToManyAdd(System.Object o)
		{
			base.Add(o);
			this.makeDirty();
		}
		public override void manyToManyRemove(System.Object o)
		{
			// Removes the first match only. An absent element leaves dirtiness untouched.
			int index = this.IndexOf(o);
			if (index < 0)
			{
				// Element not present.
				return ;
			}
			base.RemoveAt(index);
			this.makeDirty();
		}
		public override bool isOrdered()
		{
			return fmd.isOrdered();
		}
		public override com.valvirel.core.jdo.sco.CollectionData fillCollectionData(com.valvirel.core.jdo.sco.CollectionData collectionData)
		{
			int count = base.Count;
			collectionData.valueCount = count;
			object[] data = collectionData.values;
			// The values array is reused when it already has count slots. For example, with length
			// 10 and count 4 the array is kept, slots 0..3 are written and 4..9 keep old entries,
			// so valueCount is what marks the valid part. A null or shorter array is replaced.
			if (data == null || data.Length < count)
			{
				data = new object[count];
			}
			for (int i = 0; i < count; i++)
			{
				data[i] = this[i];
			}
			collectionData.values = data;
			return collectionData;
		}
		public new System.Object MemberwiseClone() 
		{
			return null;
		}
		public override java.util.Collection getInserted(com.valvirel.core.common.PersistenceContext sm)
		{
			// Reports the whole list as the inserted collection.
			return this;
		}
		public override void providedData(System.Object data)
		{
		}
		public override void release()
		{
			// Release is the same as makeTransient.
			this.makeTransient();
		}
	}
}
