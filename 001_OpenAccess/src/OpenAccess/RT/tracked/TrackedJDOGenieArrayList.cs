namespace OpenAccess.RT.tracked
{
	using System;
	using System.Collections;
	using com.valvirel.core.jdo.sco;
	using com.valvirel.core.jdo;
	using com.valvirel.core.common;
	using java.util;
	
	/// <seealso cref="TrackedJDOGenieArrayListFactory">
	/// </seealso>
	/// <seealso cref="System.Collections.ArrayList">
	/// </seealso>
	[Serializable]
	public sealed class TrackedJDOGenieArrayList : System.Collections.ArrayList, com.valvirel.core.jdo.sco.ValvirelManagedSCOCollection, TrackedDotnetCollection, java.util.Collection
	{
		/// <summary>
		/// Link kind, fixed at construction: NONE only marks dirty, MASTER also sets or clears the
		/// master on each detail, and MANY_TO_MANY also updates the other side's collection.
		/// </summary>
		private const int SCOCollectionType_NONE = 0;
		private const int SCOCollectionType_MASTER = 1;
		private const int SCOCollectionType_MANY_TO_MANY = 2;
		
		[NonSerialized]
		private OpenAccess.SPI.dataobjects.PersistenceCapable owner;
		[NonSerialized]
		private readonly int managed;
		[NonSerialized]
		private readonly int inverseFieldNo;
		[NonSerialized]
		private readonly com.valvirel.core.common.ValvirelFieldMetaData fmd;
		// Access to both of these needs to be syncrhonized with access to the collection to avoid race conditions.
		[NonSerialized]
		private ValvirelStateManager stateManager;
		[NonSerialized]
		private System.Object[] originalData;
		[NonSerialized]
		private bool beenReset = false;
		[NonSerialized]
		private bool originalDataIsInvalid = false;
		
		public TrackedJDOGenieArrayList(OpenAccess.SPI.dataobjects.PersistenceCapable owner, ValvirelStateManager stateManager, com.valvirel.core.common.ValvirelFieldMetaData fmd, System.Object[] originalData)
		{
			this.owner = owner;
			
			// A field counts as managed only when it is master or many-to-many; any other managed
			// field is treated as NONE.
			if (!fmd.isManaged())
				this.managed = SCOCollectionType_NONE;
			else if (fmd.isMaster())
				this.managed = SCOCollectionType_MASTER;
			else if (fmd.isManyToMany())
				this.managed = SCOCollectionType_MANY_TO_MANY;
			else
				this.managed = SCOCollectionType_NONE;
			
			this.inverseFieldNo = fmd.getInverseFieldNo();
			
			this.stateManager = stateManager;
			this.fmd = fmd;
			this.originalData = originalData;
			
			int len = (originalData != null ? originalData.Length : 0);
			// Elements of an already persisted owner are copied without touching the inverse side,
			// because those links already exist in the store. For a new owner the other side is
			// set up here.
			if (!owner.OpenAccessEnhancedIsNew())
			{
				for (int i = 0; i < len; i++)
				{
					base.Add(originalData[i]);
				}
			}
			else
			{
				switch (managed)
				{
					
					case SCOCollectionType_MASTER: 
						for (int i = 0; i < len; i++)
						{
							System.Object o = originalData[i];
							base.Add(o);
							SCOInverseUtil.addMasterOnDetail(o, owner, inverseFieldNo);
						}
						break;
					
					case SCOCollectionType_MANY_TO_MANY: 
						for (int i = 0; i < len; i++)
						{
							System.Object o = originalData[i];
							base.Add(o);
							SCOInverseUtil.addToOtherSideOfManyToMany(o, inverseFieldNo, owner);
						}
						break;
					
					default: 
						for (int i = 0; i < len; i++)
						{
							base.Add(originalData[i]);
						}
						break;
					
				}
			}
		}
		
		/// <summary> This method is the heart of the SCO and needs to ensure that whenever a
		/// change is made to the underlying collection the collection is marked
		/// as dirty. Also it needs to ensure that when a master collection changes
		/// the children are also updated.
		/// </summary>
		public override System.Object this[int index]
		{
			// NOTE: We need to implement this to get the C#/.NET SCO fix to work.
			set
			{
				System.Object oldValue;
				switch (managed)
				{
					
					case SCOCollectionType_MASTER: 
						// The old element is read before it is overwritten, so that its inverse
						// link can be removed after the new value is stored.
						oldValue = this[index];
						base[index] = value;
						this.makeDirty();
						// A null slot has no other side to detach, but the new value is always
						// attached, even when it is null.
						if (oldValue != null)
						{
							SCOInverseUtil.removeMasterOnDetail(oldValue, owner, inverseFieldNo);
						}
						SCOInverseUtil.addMasterOnDetail(value, owner, inverseFieldNo);
						break;
					
					case SCOCollectionType_MANY_TO_MANY: 
						oldValue = this[index];
						base[index] = value;
						this.makeDirty();
						if (oldValue != null)
						{
							SCOInverseUtil.removeFromOtherSideOfManyToMany(oldValue, inverseFieldNo, owner);
						}
						SCOInverseUtil.addToOtherSideOfManyToMany(value, inverseFieldNo, owner);
						break;
					
					default: 
						base[index] = value;
						this.makeDirty();
						break;
					
				}
			}
			
		}

		/// <summary>*********** JAVA COLLECTION METHODS ***********
		/// Overridden implementations of some of the ArrayList-methods
		/// These need to ensure managed arrays are marked dirty as well as changing the collection.
		/// Implemented all write-methods and just in case a few others
		/// </summary>
		public override int Add(System.Object o)
		{
			int rval;
			switch (managed)
			{
				
				case SCOCollectionType_MASTER: 
					rval = base.Add(o);
					this.makeDirty();
					SCOInverseUtil.addMasterOnDetail(o, owner, inverseFieldNo);
					break;
				
				case SCOCollectionType_MANY_TO_MANY: 
					rval = base.Add(o);
					this.makeDirty();
					SCOInverseUtil.addToOtherSideOfManyToMany(o, inverseFieldNo, owner);
					break;
				
				default: 
					rval = base.Add(o);
					this.makeDirty();
					break;
				
			}
			
			return rval;
		}
		
		public override void  AddRange(System.Collections.ICollection col)
		{
			switch (managed)
			{
				
				case SCOCollectionType_MASTER: 
					// The elements are added one at a time so that each one gets its inverse link;
					// the owner is marked dirty once at the end.
					System.Collections.IEnumerator iter = col.GetEnumerator();
					while (iter.MoveNext())
					{
						System.Object o = iter.Current;
						base.Add(o);
						SCOInverseUtil.addMasterOnDetail(o, owner, inverseFieldNo);
					}
					this.makeDirty();
					break;
				
				case SCOCollectionType_MANY_TO_MANY: 
					iter = col.GetEnumerator();
					while (iter.MoveNext())
					{
						System.Object o = iter.Current;
						base.Add(o);
						SCOInverseUtil.addToOtherSideOfManyToMany(o, inverseFieldNo, owner);
					}
					this.makeDirty();
					break;
				
				default: 
					base.AddRange(col);
					this.makeDirty();
					break;
				
			}
		}
		
		public override void  Clear()
		{
			switch (managed)
			{
				
				case SCOCollectionType_MASTER: 
					// Inverse links are removed while the elements are still in the list; after
					// base.Clear() they can no longer be reached.
					int len = this.Count;
					for (int i = 0; i < len; i++)
					{
						SCOInverseUtil.removeMasterOnDetail(this[i], owner, inverseFieldNo);
					}
					break;
				
				case SCOCollectionType_MANY_TO_MANY: 
					len = this.Count;
					for (int i = 0; i < len; i++)
					{
						SCOInverseUtil.removeFromOtherSideOfManyToMany(this[i], inverseFieldNo, owner);
					}
					break;
				
				default: 
					break;
				
			}
			
			base.Clear();
			makeDirty();
		}
		
		public override System.Collections.ArrayList GetRange(int index, int count)
		{
			// makeDirty here in case the base class just hands off a range to
			// a constructor.
			this.makeDirty();
			return base.GetRange(index, count);
		}
		
		public override void  Insert(int index, System.Object element)
		{
			switch (managed)
			{
				
				case SCOCollectionType_MASTER: 
					base.Insert(index, element);
					this.makeDirty();
					SCOInverseUtil.addMasterOnDetail(element, owner, inverseFieldNo);
					break;
				
				case SCOCollectionType_MANY_TO_MANY: 
					base.Insert(index, element);
					this.makeDirty();
					SCOInverseUtil.addToOtherSideOfManyToMany(element, inverseFieldNo, owner);
					break;
				
				default: 
					base.Insert(index, element);
					this.makeDirty();
					break;
				
			}
		}
		public override void  InsertRange(int index, System.Collections.ICollection col)
		{
			switch (managed)
			{
				
				case SCOCollectionType_MASTER: 
					System.Collections.IEnumerator iter = col.GetEnumerator();
					while (iter.MoveNext())
					{
						System.Object o = iter.Current;
						// index is advanced after each insert so the inserted elements keep their
						// order from col.
						base.Insert(index++, o);
						SCOInverseUtil.addMasterOnDetail(o, owner, inverseFieldNo);
					}
					this.makeDirty();
					break;
				
				
				case SCOCollectionType_MANY_TO_MANY: 
					iter = col.GetEnumerator();
					while (iter.MoveNext())
					{
						System.Object o = iter.Current;
						base.Insert(index++, o);
						SCOInverseUtil.addToOtherSideOfManyToMany(o, inverseFieldNo, owner);
					}
					this.makeDirty();
					break;
				
				default: 
					base.InsertRange(index, col);
					this.makeDirty();
					break;
				
			}
		}
		
		public override void  Remove(System.Object o)
		{
			int index = IndexOf(o);
			if (index < 0)
			{
				return;
			}
			// Delegates to RemoveAt so that removal from either side follows a single path for
			// dirty marking and the inverse side.
			RemoveAt(index);
		}
		
		public override void  RemoveAt(int index)
		{
			// The element is read before removal because the inverse update needs it once it has
			// left the list.
			System.Object o = base[index];
			base.RemoveAt(index);
			this.makeDirty();
			switch (managed)
			{
				
				case SCOCollectionType_MASTER: 
					SCOInverseUtil.removeMasterOnDetail(o, owner, inverseFieldNo);
					break;
				
				
				case SCOCollectionType_MANY_TO_MANY: 
					SCOInverseUtil.removeFromOtherSideOfManyToMany(o, inverseFieldNo, owner);
					break;
				
				default: 
					break;
				
			}
		}
		
		public override void  RemoveRange(int index, int count)
		{
			switch (managed)
			{
				
				case SCOCollectionType_MASTER: 
					// Inverse links for the whole range are detached before base.RemoveRange
					// deletes the elements.
					for (int i = 0; i < count; i++)
					{
						SCOInverseUtil.removeMasterOnDetail(this[index + i], owner, inverseFieldNo);
					}
					break;
				
				case SCOCollectionType_MANY_TO_MANY: 
					for (int i = 0; i < count; i++)
					{
						SCOInverseUtil.removeFromOtherSideOfManyToMany(this[index + i], inverseFieldNo, owner);
					}
					break;
				
				default: 
					break;
				
			}
			
			base.RemoveRange(index, count);
			this.makeDirty();
		}
		
		public override void  Reverse()
		{
			base.Reverse();
			this.makeDirty();
		}
		
		public override void  Reverse(int index, int count)
		{
			base.Reverse(index, count);
			this.makeDirty();
		}
		
		public override void  SetRange(int index, System.Collections.ICollection col)
		{
			switch (managed)
			{
				
				case SCOCollectionType_MASTER: 
				case SCOCollectionType_MANY_TO_MANY: 
					// we need to do something when we remove the old values an when we add
					// the new ones. So we cannot use the base method but must do it
					// manually ourselves like this.
					
					if (col == null)
						throw new System.ArgumentNullException("col");
					
					System.Collections.IEnumerator iter = col.GetEnumerator();
					while (iter.MoveNext())
					{
						// Goes through the indexer so that each replaced element is detached and
						// each new one attached; the indexer marks the owner dirty.
						this[index++] = iter.Current;
					}
					break;
				
				default: 
					base.SetRange(index, col);
					this.makeDirty();
					break;
				
			}
		}
		
		public override void  Sort()
		{
			base.Sort();
			this.makeDirty();
		}
		public override void  Sort(System.Collections.IComparer comp)
		{
			base.Sort(comp);
			this.makeDirty();
		}
		
		public override void  Sort(int index, int count, System.Collections.IComparer comp)
		{
			base.Sort(index, count, comp);
			this.makeDirty();
		}
		
		// java.util.Collection implementations:
		// all write methods are also overridden in the class ArrayList and marked with the @Override
		// javadoc annotation. The overridden sharpen implementations do NOT delegate to the overriden
		// methods. These java.util.Collection implementations DO delegate and changes to these will
		// also have to be done for the correpsonding ArrayList method!!!
		
		/// <summary> Javadoc of java.util.Collection:
		/// Adds all of the elements in the specified collection to this collection
		/// (optional operation). The behavior of this operation is unspecified if
		/// the specified collection is modified while the operation is in
		/// progress. (This implies that the behavior of this call is undefined if
		/// the specified collection is this collection, and this collection is
		/// nonempty.)
		/// </summary>
		/// <param name="c">elements to be added to this collection.
		/// </param>
		/// <returns> <tt>true</tt> if this collection changed as a result of the call.
		/// 
		/// </returns>
		/// <throws>  NullPointerException if the specified collection contains one or </throws>
		/// <summary> more null elements and this collection does not support
		/// null elements, or if the specified collection is null.
		/// </summary>
		/// <throws>  UnsupportedOperationException if the <tt>addAll</tt> method is not </throws>
		/// <summary>supported by this collection.
		/// 
		/// </summary>
		/// <seealso cref="#add(Object)">
		/// </seealso>
		public bool addAll(Collection c)
		{
			if (c == null)
				throw new java.lang.NullPointerException();
			// An empty argument changes nothing, so false is returned and the owner is not marked
			// dirty.
			if (c.size() == 0)
				return false;
			// Do not implement this with no-overriden methods, because of repeated makeDirty.
			// One could implement these here through invocation of the overriden
			// ArrayList-methods (no this.), but there we'll get bad makeDirty, since the ArrayList
			// will assume it is the real owner of the data, although we pass in a copy of the original
			// data to its constructor
			AddRange((System.Collections.ICollection) (System.Object[]) c.toArray());
			return true;
		}
		
		/// <summary> Javadoc of java.util.Collection:
		/// Removes all this collection's elements that are also contained in the
		/// specified collection (optional operation). After this call returns,
		/// this collection will contain no elements in common with the specified
		/// collection.
		/// </summary>
		/// <param name="c">elements to be removed from this collection.
		/// </param>
		/// <returns> <tt>true</tt> if this collection changed as a result of the call.
		/// 
		/// </returns>
		/// <throws>  UnsupportedOperationException if the <tt>removeAll</tt> method </throws>
		/// <summary> is not supported by this Collection.
		/// </summary>
		/// <throws>  NullPointerException if the specified collection contains one </throws>
		/// <summary> or more null elements and this collection does not support
		/// null elements (optional), or if the specified collection is null.
		/// </summary>
		/// <seealso cref="#remove(Object)">
		/// </seealso>
		/// <seealso cref="#contains(Object)">
		/// </seealso>
		public bool removeAll(Collection c)
		{
			if (c == null)
				throw new java.lang.NullPointerException();
			if (managed == SCOCollectionType_MASTER)
			{
				bool result = false;
				
				// Walks backwards so removing at i does not shift the elements still to be
				// checked; duplicates are removed one by one.
				for (int i = base.Count - 1; i >= 0; i--)
				{
					System.Object o = this[i];
					if (c.contains(o))
					{
						base.RemoveAt(i);
						SCOInverseUtil.removeMasterOnDetail(o, owner, inverseFieldNo);
						result = true;
					}
				}
				// The owner is marked dirty only when at least one element was actually removed.
				if (result)
					this.makeDirty();
				return result;
			}
			else if (managed == SCOCollectionType_MANY_TO_MANY)
			{
				bool result = false;
				
				for (int i = base.Count - 1; i >= 0; i--)
				{
					System.Object o = this[i];
					if (c.contains(o))
					{
						base.RemoveAt(i);
						SCOInverseUtil.removeFromOtherSideOfManyToMany(o, inverseFieldNo, owner);
						result = true;
					}
				}
				if (result)
					this.makeDirty();
				return result;
			}
			else
			{
				bool result = false;
				
				for (int i = base.Count - 1; i >= 0; i--)
				{
					System.Object o = this[i];
					if (c.contains(o))
					{
						base.RemoveAt(i);
						result = true;
					}
				}
				if (result)
					this.makeDirty();
				return result;
			}
		}
		
		/// <summary> Javadoc of java.util.Collection:
		/// Retains only the elements in this collection that are contained in the
		/// specified collection (optional operation). In other words, removes
		/// from this collection all of its elements that are not contained in the
		/// specified collection.
		/// </summary>
		/// <param name="c">elements to be retained in this collection.
		/// </param>
		/// <returns> <tt>true</tt> if this collection changed as a result of the
		/// call.
		/// </returns>
		/// <throws>  UnsupportedOperationException if the <tt>retainAll</tt> method </throws>
		/// <summary> is not supported by this Collection.
		/// </summary>
		/// <throws>  NullPointerException if the specified collection contains one </throws>
		/// <summary> or more null elements and this collection does not support
		/// null elements (optional), or if the specified collection is null.
		/// </summary>
		/// <seealso cref="#remove(Object)">
		/// </seealso>
		/// <seealso cref="#contains(Object)">
		/// </seealso>
		public bool retainAll(Collection c)
		{
			if (c == null)
				throw new java.lang.NullPointerException();
			bool result = false;
			
			// Backward walk for the same reason as removeAll; elements not found in c are dropped
			// together with their inverse link.
			for (int i = base.Count - 1; i >= 0; i--)
			{
				System.Object o = this[i];
				if (!c.contains(o))
				{
					result = true;
					base.RemoveAt(i);
					
					switch (managed)
					{
						
						case SCOCollectionType_MASTER: 
							SCOInverseUtil.removeMasterOnDetail(o, owner, inverseFieldNo);
							break;
						
						case SCOCollectionType_MANY_TO_MANY: 
							SCOInverseUtil.removeFromOtherSideOfManyToMany(o, inverseFieldNo, owner);
							break;
						
						default: 
							break;
						
					}
				}
			}
			// Javadoc of java.util.Collection: Returns true if this collection changed as a result of the call.
			// That means, that a difference must occur, not just the retainAll call.
			if (result == true)
				this.makeDirty();
			return result;
		}
		/// <summary> Javadoc of java.util.Collection:
		/// Returns <tt>true</tt> if this collection contains the specified element.
		/// </summary>
		/// <param name="o">element whose presence in this collection is to be tested.
		/// </param>
		/// <returns> <tt>true</tt> if this collection contains the specified
		/// element.
		/// </returns>
		public bool contains(System.Object o)
		{
			return this.Contains(o);
		}

		/// <summary> Javadoc of java.util.Collection:
		/// Ensures that this collection contains the specified element (optional
		/// operation). Returns <tt>true</tt> if this collection changed as a
		/// result of the call. (Returns<tt>false</tt> if this collection does
		/// not permit duplicates and already contains the specified element.)<p>
		/// <p/>
		/// Collections that support this operation may place limitations on what
		/// elements may be added to this collection. In particular, some
		/// collections will refuse to add <tt>null</tt> elements, and others will
		/// impose restrictions on the type of elements that may be added.
		/// Collection classes should clearly specify in their documentation any
		/// restrictions on what elements may be added.<p>
		/// <p/>
		/// If a collection refuses to add a particular element for any reason
		/// other than that it already contains the element, it <i>must</i> throw
		/// an exception (rather than returning <tt>false</tt>). This preserves
		/// the invariant that a collection always contains the specified element
		/// after this call returns.
		/// </summary>
		/// <param name="o">element whose presence in this collection is to be ensured.
		/// </param>
		/// <returns> <tt>true</tt> if this collection changed as a result of the
		/// call.
		/// </returns>
		/// <throws>  UnsupportedOperationException if the <tt>add</tt> method is </throws>
		/// <summary> not supported by this collection.
		/// </summary>
		/// <throws>  NullPointerException if this Collection does not permit </throws>
		/// <summary> <tt>null</tt> elements.
		/// </summary>
		/// <throws>  IllegalArgumentException if the class or other aspects of the </throws>
		/// <summary> specified element prevent it from being added to this Collection.
		/// </summary>
		public bool add(System.Object o)
		{
			this.Add(o);
			// Always true, because the list allows duplicates and Add never refuses an element.
			return true;
		}

		/// <summary> Javadoc of java.util.Collection:
		/// Removes a single instance of the specified element from this
		/// collection, if it is present (optional operation). More formally,
		/// removes an element <tt>e</tt> such that <tt>(o==null ? e==null :
		/// o.equals(e))</tt>, if this collection contains one or more such
		/// elements. Returns <tt>true</tt> if this collection contained the
		/// specified element (or equivalently, if this collection changed as a
		/// result of the call).
		/// </summary>
		/// <param name="o">element to be removed from this collection, if present.
		/// </param>
		/// <returns> <tt>true</tt> if this collection changed as a result of the
		/// call.
		/// </returns>
		/// <throws>  UnsupportedOperationException if the <tt>remove</tt> method is </throws>
		/// <summary> not supported by this collection.
		/// 
		/// </summary>
		/// <seealso cref="#contains(Object)">
		/// </seealso>
		public bool remove(System.Object o)
		{
			// Only the first equal element is removed.
			int index = base.IndexOf(o);
			if (index == - 1)
				return false;
			RemoveAt(index);
			return true;
		}

		/// <summary>Returns true if this collection contains all of the elements
		/// in the specified collection.
		/// </summary>
		/// <param name="col">collection to be checked for containment in this
		/// collection.
		/// </param>
		/// <returns> true if this collection contains all of the elements in the
		/// specified collection.
		/// </returns>
		/// <throws>  NullPointerException if the specified collection is null.</throws>
		/// <seealso cref="#contains(Object)">
		/// </seealso>
		public bool containsAll(Collection col)
		{
			if (col == null)
				throw new java.lang.NullPointerException();
			bool result = true;
			Iterator it = col.iterator();
			while (it.hasNext())
			{
				if (!Contains(it.next()))
				{
					result = false;
					break;
				}
			}
			return result;
		}

		/// <summary>Returns <tt>true</tt> if this collection contains no elements.
		/// </summary>
		/// <returns> <tt>true</tt> if this collection contains no elements.
		/// </returns>
		public bool isEmpty()
		{
			return (Count == 0);
		}

		/// <summary>Returns the number of elements in this collection.  If this
		/// collection contains more than <tt>Integer.MAX_VALUE</tt> elements,
		/// returns <tt>Integer.MAX_VALUE</tt>.
		/// </summary>
		/// <returns> the number of elements in this collection.
		/// </returns>
		public int size()
		{
			return Count;
		}

		/// <summary>Returns an array containing all of the elements in this collection.
		/// If the collection makes any guarantees as to what order its elements
		/// are returned by its iterator, this method must return the elements in
		/// the same order.
		/// </summary>
		/// <returns> an array of all the elements in this collection.
		/// </returns>
		public System.Object[] toArray()
		{
			return ToArray();
		}

		/// <summary>Returns an array containing all of the elements in this
		/// collection; the runtime type of the returned array is that of the
		/// specified array.  If the collection fits in the specified array, it
		/// is returned therein.  Otherwise, a new array is allocated with the
		/// runtime type of the specified array and the size of this collection.
		/// <p></p>
		/// If the collection fits in the specified array with room to spare
		/// (i.e., the array has more elements than the collection), the element in
		/// the array immediately following the end of the collection is set to
		/// <tt>null</tt>.  (This is useful in determining the length of the
		/// collection <i>only</i> if the caller knows that the collection does
		/// not contain any <tt>null</tt> elements.)
		/// <p></p>
		/// Like the <tt>toArray</tt> method, this method acts as bridge between
		/// array-based and collection-based APIs.  It allows an existing Obj[] array
		/// to be reused under certain circumstances.  Note that if the specified
		/// array is reused, the returned array may or may not be the same as the
		/// specified array.  Whether or not the specified array is reused depends
		/// (among other things) on whether or not the collection fits into the
		/// array.
		/// <p></p>
		/// The caller of this method is free to modify the resulting array.<p>
		/// <p/>
		/// This method returns a primitive Java array. We could not implement this
		/// method WITHOUT a further parameter. It was simpler just to throw an exception here!
		/// </summary>
		/// <param name="o">the array into which the elements of this collection are
		/// to be stored, if it is big enough; otherwise, a new array of the
		/// same runtime type is allocated for this purpose.
		/// </param>
		/// <returns> a primitive Java array containing all of the elements in this collection.
		/// </returns>
		/// <throws>  NullPointerException if the array is null.</throws>
		public System.Object[] toArray(System.Object[] o)
		{
			// Not implemented since it cannot be implemented without the given array type.
			throw BindingSupportImpl.getInstance().unsupportedOperation("");
		}
		
		/// <summary>
		/// </summary>
		/// <seealso cref="#iterator()">
		/// </seealso>
		public Iterator iterator()
		{
			return new IEnumeratorWrapper((IEnumerator) this.GetEnumerator());
		}
		
		/// <summary>Removes all of the elements from this collection.
		/// 
		/// </summary>
		/// <seealso cref="Collection">
		/// </seealso>
		public void  clear()
		{
			this.Clear();
		}
		
		public CollectionDiff getCollectionDiff(PersistenceContext pm)
		{
			System.Object[] current;
			CollectionDiff diffCollection;
			// Once the original data is invalid, the diff is built from the current contents alone
			// and originalData is ignored.
			if (originalDataIsInvalid)
			{
				diffCollection = CollectionDiffUtil.getNonSCOCollectionDiff(this, pm, fmd);
			}
			else
			{
				current = this.toArray();
				if (fmd.isOrdered())
				{
					// A new owner that has never been reset passes null as the original, so every
					// current element counts as inserted. After reset() the snapshot taken there
					// is the baseline.
					diffCollection = CollectionDiffUtil.getOrderedCollectionDiff(fmd, pm, current, current.Length, 
							(owner.OpenAccessEnhancedIsNew() && !beenReset) ? null : originalData);                            
				}
				else
				{
					diffCollection = CollectionDiffUtil.getUnorderedCollectionDiff(fmd, pm, current, current.Length,
							(owner.OpenAccessEnhancedIsNew() && !beenReset) ? null : originalData);
				}
			}
			
			return diffCollection;
		}
		
		public void  invalidateOriginalData()
		{
			this.originalDataIsInvalid = true;
		}
		
		public System.Object getOwner()
		{
			return owner;
		}
		
		public void  makeTransient()
		{
			this.owner = null;
			this.stateManager = null;
		}
		
		public void  makeDirty()
		{
			// After makeTransient or release the state manager is null, and changes are no longer
			// reported.
			if (stateManager != null)
				stateManager.makeDirty(owner, fmd.getManagedFieldNo());
		}
		
		/// <summary>
		/// Makes the current contents the new baseline for the next diff, for example after a save.
		/// </summary>
		public void  reset()
		{
			this.beenReset = true;
			this.originalData = toArray();
		}
		
		/// <summary>
		/// Used when the other side of a many-to-many link changes. It uses base methods and does
		/// not call back into the inverse side, so the two sides do not update each other
		/// endlessly.
		/// </summary>
		public void  manyToManyAdd(System.Object o)
		{
			base.Add(o);
			this.makeDirty();
		}
		
		public void  manyToManyRemove(System.Object o)
		{
			int index = IndexOf(o);
			if (index < 0)
			{
				return ;
			}
			base.RemoveAt(index);
			this.makeDirty();
		}
		
		public bool isOrdered()
		{
			return fmd.isOrdered();
		}
		
		public CollectionData fillCollectionData(CollectionData collectionData)
		{
			int size = base.Count;
			collectionData.valueCount = size;
			Object[] valuesNew;
			// Try to fit the data in the port parameter
			System.Object[] valuesOld = collectionData.values;
			int length, i;
			// The caller's array is reused when it is large enough. A longer array keeps its old
			// entries past size, so valueCount rather than values.Length gives the real count.
			if (valuesOld == null || valuesOld.Length < size)
			{
				// Create a new array;
				length = size;
				if (length < 0)
				{
					throw new java.lang.NegativeArraySizeException();
				}
				valuesNew = new System.Object[length];
			}
			else
			{
				valuesNew = valuesOld;
			}
			// fill the contents of the collection (elements) in the array of persistable data
			for (i = 0; i < size; i++)
			{
				valuesNew[i] = this[i];
			}
			collectionData.values = valuesNew;
			return collectionData;
		}
		
		/// <summary>This method is under the control of the State Manager which will only call it when it knows that
		/// no other thread is accessing the collection. Therefore, the implementation doesn't need to be
		/// synchronized as it does all the work on its own thread.
		/// </summary>
		public System.Object MemberwiseClone()
		{
			return null;
		}
		
		public Collection getInserted(PersistenceContext sm)
		{
			return this;
		}
		
		public void  providedData(System.Object data)
		{
		}
		
		public void  release()
		{
			makeTransient();
		}
	}
}
