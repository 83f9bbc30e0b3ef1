/*
 * Presents a list of persistent objects to data-bound controls through IBindingList and
 * ITypedList. The list either comes from SetObjectSource, which wraps an object or collection with
 * its object context, or is fetched lazily from an ObjectProvider the first time any list member
 * is used; in design mode a placeholder list with one sample instance is built instead. AddNew
 * keeps a new object in a pending wrapper that appears as an extra last row until Commit adds it
 * to the source or Cancel drops it. Add, Insert, Remove and Commit also mark objects in the object
 * context according to PersistenceBehavior, and every change raises ListChanged. Whether controls
 * may edit, add or remove rows depends on the flags and on the context's transaction being active.
 */
using System;
using System.Collections;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;	

using OpenAccess.SPI;
using OpenAccess.RT.Design;

namespace OpenAccess
{
	[Designer("OpenAccess.RT.Design.ObjectViewDesigner", "System.ComponentModel.Design.IDesigner")]	
	[ToolboxItem(typeof(OpenAccess.RT.Design.ObjectViewToolboxItem))]
	[DefaultProperty("ObjectProvider")]
	public class ObjectView : MarshalByValueComponent, 
							  ITypedList, 
							  IBindingList,
							  IList,
							  ISupportInitialize,
							  RT.IModifiable,
							  RT.IFinishNotification
	{				
		/// <summary>
		/// Either the wrapper built by SetObjectSource, the provider's Objects list or the designer
		/// placeholder; null means the list is fetched again on the next access.
		/// </summary>
		private IList objectSource = null;
		private Type rootType = null;
		private bool allowUpdates = true;
		private bool obeyTxn = true;
		private bool allowListChanges = true;
		private ListChangedEventHandler onListChanged = null;
		/// <summary>
		/// The row created by AddNew that is not yet in objectSource; while set it counts as the
		/// last row in Count and the indexer.
		/// </summary>
		private OpenAccess.RT.EditableObjectWrapper currentInsertion = null;
		private ObjectProvider objectprovider = null;
		/// <summary>
		/// Cache handed to PropertyDescriptorHelper when bound controls ask for the item
		/// properties.
		/// </summary>
		private Hashtable type2Properties = new Hashtable();
		/// <summary>
		/// Reused for every refresh, since a Reset event carries no data that changes.
		/// </summary>
		private ListChangedEventArgs resetEvent = new ListChangedEventArgs(ListChangedType.Reset , -1 );
		/// <summary>
		/// Kept as a field so the same delegate can be unsubscribed from the provider's Refreshed
		/// event.
		/// </summary>
		EventHandler refreshHandler;

		public ObjectView()
		{
			refreshHandler = new EventHandler(PerformRefresh);
		}

		public ObjectView(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			refreshHandler = new EventHandler(PerformRefresh);
		}

		public ObjectView(IObjectContext context, IList list, Type basetype)
		{
			rootType = basetype;
			SetObjectSource(context, list);
		}

		public ObjectView(IObjectContext context, System.Collections.IEnumerable list, Type type)
		{
			rootType = type;
			SetObjectSource(context, list);
		}

		public ObjectView(IObjectContext context, Object persistentObject, Type basetype)
		{
			rootType = basetype;
			SetObjectSource(context, persistentObject);
		}

		protected override void Dispose(bool disposing)
		{			
			if (disposing)
			{
				// The source is disposed only when no provider is set, that is when it was created
				// by SetObjectSource or the designer placeholder; a provider's list is left alone.
				if(objectprovider == null && objectSource != null) 
				{
					IDisposable disp = objectSource as IDisposable;
					if (disp != null) 
					{
						disp.Dispose();
					}
					objectSource = null;
				}				
			}
			
			base.Dispose(disposing);
		}

		#region ISupportInitialize Members

		public void BeginInit()
		{
		}
		
		public void EndInit()
		{
		}
	
		#endregion

		/// <summary>
		/// Flag values: markForAddAndDelete is 3, so both bit tests in Add, Insert and MyRemove
		/// succeed.
		/// </summary>
		public enum PersistenceBehaviorValues {none=0, markForAdd=1, markForDelete=2, markForAddAndDelete=markForAdd|markForDelete};
		
		int persistenceBehavior = (int)PersistenceBehaviorValues.markForAddAndDelete;

		
		/// <summary>
		/// The base type of the objects to be displayed.
		/// </summary>
		[DescriptionAttribute("The base type of the objects to be displayed.")]
			[Category("Data")]
		[TypeConverter(typeof(OpenAccess.RT.PersclassTypeConverter))]
		public System.Type RootType
		{
			get { return rootType; } 
			set
			{
				// At design time the type is looked up again by full name, falling back to the
				// passed type when the lookup throws, including when value is null.
				if	(DesignMode)
				{
					try
					{
						string s = value.FullName;
						rootType = OpenAccess.RT.PersistentClassesProvider.Find(s);
					}
					catch	(Exception)
					{
						rootType = value;
					}
					if	(objectSource != null)
					{
						// Dropping the source makes GetMyObjectList build a new placeholder for
						// the new type, and PropertyDescriptorChanged tells bound controls to read
						// the columns again.
						objectSource = null;
						OnListChanged(new ListChangedEventArgs(ListChangedType.PropertyDescriptorChanged, 0));
					}
				}
				else
					rootType = value;
			}
		}

		public string GetRootType()
		{
			if (rootType == null) 
				return "";
			else
				return rootType.FullName; 
		}

		public void SetRootType(string fullClassName)
		{
			if	(DesignMode)
				rootType = OpenAccess.RT.PersistentClassesProvider.Find(fullClassName);
			else
			{
				// Outside design mode the name is resolved through ClassHelper.forName instead of
				// the persistent classes list.
				rootType = ClassForName(fullClassName);
			}
		}




		//
		// Datasource methods
		//
		public void SetObjectSource(IObjectContext context, IList list)
		{
			SetObjectSource(context, (object)list);
		}

		public void SetObjectSource(IObjectContext context, System.Collections.IEnumerable list)
		{
			// Extents are wrapped directly; any other enumerable is passed on as its enumerator.
			if (list != null && Backends.IsExtent(list))
				SetObjectSource(context, (object)list);
			else
				SetObjectSource(context, list.GetEnumerator());
		}

		public void SetObjectSource(IObjectContext context, object anObject)
		{
			// Setting a source directly replaces any provider, so later lookups of the list and
			// context use the wrapper.
			objectprovider = null;
			objectSource = new RT.ObjectListWrapper(context, anObject, rootType);
			this.refreshHandler = new EventHandler(PerformRefresh);
			PropagateSourceChange();
		}

		private void PropagateSourceChange()
		{
		}

		/// <summary>
		/// The component that provides the objects to view.
		/// </summary>
		[Description("The component that provides the objects to view.")]
			[Category("Data")]
		public ObjectProvider ObjectProvider
		{
			get
			{
				return objectprovider;
			}
			set
			{
				// The old provider is unsubscribed first so its refreshes no longer reset this
				// view.
				if (objectprovider != value)
				{
					if (objectprovider != null)
						objectprovider.Refreshed -= refreshHandler;
					if (!DesignMode)
						objectSource = null;
					objectprovider = value;
					if (objectprovider != null)
						objectprovider.Refreshed += refreshHandler;
					if (!DesignMode)
						PropagateSourceChange();
				}
			}
		}

		private IObjectContext GetObjectContextExc()
		{
			IObjectContext ret = ObjectContext;
			if(ret != null) 
				return ret;
			else
				throw new OpenAccessException("No object context available.", true);
		}

		private IObjectContext ObjectContext 
		{ 
			get {
				// The provider's context wins; the wrapper's context is used only when there is no
				// provider or it has no context.
				IObjectContext ret = objectprovider != null ? objectprovider.Context : null;
				if(ret == null) {
					RT.ObjectListWrapper ole = objectSource as RT.ObjectListWrapper;
					if(ole != null) 
						ret = ole.Context;
				}
				return ret;
			} 
		}

		/// <summary>
		/// Controls if a control like a datagrid will allow editing of cells.
		/// </summary>
		[Description("Controls if a control like a datagrid will allow editing of cells.")]
			[Category("Data")]
		[Browsable(true)]
		[DefaultValue(true)]
		public bool AllowUpdates
		{
			// Even with the flag set, updates are refused while TxnAllowsModification is false.
			get { return allowUpdates && TxnAllowsModification; }
			set { allowUpdates = value; }
		}

		/// <summary>
		/// Controls if new objects will also be marked for adding to the context or marked for deletion from the context.
		/// </summary>
		[Description("Controls if new objects will also be marked for adding to the context or marked for deletion from the context.")]
			[Category("Data")]
		[Browsable(true), DefaultValue(PersistenceBehaviorValues.markForAddAndDelete)]
			public PersistenceBehaviorValues PersistenceBehavior
		{
			get { 
				// An int value outside the four enum values reads back as none.
				switch(persistenceBehavior)
				{
					case (int)PersistenceBehaviorValues.none: return PersistenceBehaviorValues.none; 
					case (int)PersistenceBehaviorValues.markForAdd: return PersistenceBehaviorValues.markForAdd; 
					case (int)PersistenceBehaviorValues.markForDelete: return PersistenceBehaviorValues.markForDelete; 
					case (int)PersistenceBehaviorValues.markForAddAndDelete: return PersistenceBehaviorValues.markForAddAndDelete;
				}
			return PersistenceBehaviorValues.none;
			}
			set { 
				switch(value)
				{
					case PersistenceBehaviorValues.none: persistenceBehavior = (int)PersistenceBehaviorValues.none; break;
					case PersistenceBehaviorValues.markForAdd: persistenceBehavior = (int)PersistenceBehaviorValues.markForAdd; break;
					case PersistenceBehaviorValues.markForDelete: persistenceBehavior = (int)PersistenceBehaviorValues.markForDelete; break;
					case PersistenceBehaviorValues.markForAddAndDelete: persistenceBehavior = (int)PersistenceBehaviorValues.markForAddAndDelete; break;
				}
			}
		}

		/// <summary>
		/// Controls if a control like a datagrid will allow add/remove of rows.
		/// </summary>
		[Description("Controls if a control like a datagrid will allow add/remove of rows.")]
			[Category("Data")]
		[Browsable(true)]
		[DefaultValue(true)]
		public bool AllowListChanges
		{
			get { return allowListChanges; }
			set { allowListChanges = value; }
		}

		
		private ObjectProvider GetMyObjectProvider()
		{
			return objectprovider;
		}

		private void Initialize4Designer()
		{
			System.Collections.IList list = null;
			// An existing placeholder is kept when its first item already has the root type;
			// otherwise a new one is built.
			if	(
				 objectSource == null ||
				 objectSource.Count == 0 ||
				objectSource[0].GetType() != rootType
				)
			{	
				list = new ArrayList();
			}
			else 
				return;
			if	(list != null)
			{
				if	(rootType != null)
				{
					object item = null;
					// The sample item comes from a static parameterless GetSingleton method if
					// there is one, else from a public parameterless constructor; without either
					// the list stays empty.
					MethodInfo mi = rootType.GetMethod("GetSingleton", new Type[0]);
					if (mi != null)
						item = mi.Invoke(null, new object[0]);
					else
					{
						ConstructorInfo ci = rootType.GetConstructor(Type.EmptyTypes);
						if (ci != null)
							item = ci.Invoke(null);
					}
					if	(item != null)
						list.Add(new OpenAccess.RT.DontBindThis(item));
				}
				objectSource = new RT.ObjectListWrapper(null, list);
			}
		}

		private IList GetMyObjectList()
		{
			if (objectSource == null)
			{
				if	(DesignMode)
				{
					Initialize4Designer();
				}
				else
				{
					GetMyObjectProvider();
					// With no provider the result stays null, so every caller must handle a null
					// list.
					if (objectprovider != null)
					{
						objectSource = objectprovider.Objects;
						if (objectSource != null)
							PropagateSourceChange();
					}
				}
			}
			return objectSource;
		}

		#region ITypedList Members

		PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			return RT.PropertyDescriptorHelper.GetItemProperties(listAccessors, rootType, type2Properties, this.DesignMode, (RT.IModifiable)this);
		}

		string ITypedList.GetListName(PropertyDescriptor[] listAccessors) 
		{
			return RT.PropertyDescriptorHelper.GetListName(listAccessors);
		}

		#endregion

		#region IList Members

		public bool IsReadOnly
		{
			get 
			{
				bool ret = false; 
				IList l = GetMyObjectList();
				if (l != null)
					ret = l.IsReadOnly;
				return ret;
			}	
		}

		public object this[int index]
		{
			get	{
				IList l = GetMyObjectList();
				if (l == null)
					return null;
				// With the pending row set, index Count of the stored list returns it; for example
				// 3 stored objects make index 3 the pending row.
				if (currentInsertion != null && index == l.Count)
					return currentInsertion;
				object o = l[index];
				return o;
			}
			set {
				IList l = GetMyObjectList();
				// Writing by index is never allowed; only the kind of exception depends on the
				// index.
				if (l == null || index > l.Count)
					throw new ArgumentOutOfRangeException("index");
				throw new InvalidOperationException("Cannot set object at index in ObjectView.");
			}
		}

		public void RemoveAt(int index)
		{
			// Count includes the pending row, so with 3 stored objects and a pending one,
			// RemoveAt(3) removes the pending row and RemoveAt(4) throws.
			int count = Count;
			if (index < 0 || index >= count)
				throw new ArgumentOutOfRangeException("index");
			object o;
			if (currentInsertion != null && index == count - 1)
				o = currentInsertion;
			else
			{
			
				IList l = GetMyObjectList();
				o = l[index];
			}
			MyRemove(o ,index);
		}

		public void Insert(int index, object persistentObject)
		{
			// The context is asked first, so when there is no context GetObjectContextExc throws
			// and the list is not changed.
			if((persistenceBehavior & (int)PersistenceBehaviorValues.markForAdd) != 0)
				GetObjectContextExc().Add(persistentObject);
			IList l = GetMyObjectList();
			if (l != null)
			{
				l.Insert(index, persistentObject);
				OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));

			}
		}

		public void Remove(object persistentObject)
		{
			int index;
			// The pending row is not in the stored list, so its index is taken as the last
			// position instead of being searched.
			if (currentInsertion != null && persistentObject == currentInsertion)
				index = Count - 1;
			else
				index = IndexOf(persistentObject);
			MyRemove(persistentObject, index);
		}

		private void MyRemove(object persObj, int index)
		{
			// IndexOf returns -1 for an object not in the list, so removing it does nothing and
			// raises no event.
			if (index < 0)
				return; // We silently ignore this
			if (persObj != null && persObj == currentInsertion) {
				((RT.IFinishNotification)this).Cancel(currentInsertion);
				return;
			}
			if (objectSource != null)
			{
				object o = persObj;
				// Wrapped objects are unwrapped so the context and the stored list see the
				// persistent object itself.
				if (o is RT.EditableObjectWrapper)
					o = ((RT.EditableObjectWrapper)o).Value;
				if((persistenceBehavior & (int)PersistenceBehaviorValues.markForDelete) != 0)
					GetObjectContextExc().Remove(o);
				objectSource.Remove(o);
			}
			// ItemDeleted is raised even when there is no source to remove from.
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}

		public bool Contains(object persistentObject)
		{
			IList l = GetMyObjectList();		
			return l != null && l.Contains(persistentObject);
		}

		public void Clear()
		{
			IList l = GetMyObjectList();		
			if (l != null)
			{
				// Clearing only empties the list; no object is removed from the context, and Reset
				// makes bound controls reread all rows.
				l.Clear();
				OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
			}
		}

		public int IndexOf(object persistentObject)
		{
			IList l = GetMyObjectList();		
			if (l != null)
				return l.IndexOf(persistentObject);
			return -1;
		}

		public int Add(object persistentObject)
		{
			IList l = GetMyObjectList();		
			if (l == null)
				return -1;
			// The object is marked in the context before the list is touched, so a missing context
			// leaves the list unchanged.
			if((persistenceBehavior & (int)PersistenceBehaviorValues.markForAdd) != 0)
				GetObjectContextExc().Add(persistentObject);
			int res = l.Add(persistentObject);						
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, res));
			return res;
		}

		public bool IsFixedSize
		{
			get 
			{ 
				bool ret = false; 
				IList l = GetMyObjectList();
				if (l != null)
					ret = l.IsFixedSize;
				return ret;
			}
		}

		#endregion

		#region ICollection Members

		[Browsable(false)]
		public bool IsSynchronized
		{
			get { return false; }
		}

		[Browsable(false)]
		public int Count
		{
			get 
			{
				IList l = GetMyObjectList();
				int count = 0;
				if (l != null)
				{
					count = l.Count;
					// The pending row is counted only when a list exists.
					if (currentInsertion != null)
						count++;
				}
				return count;
			}
		}

		[Browsable(false)] 
		public void CopyTo(Array array, int index)
		{
			IList l = GetMyObjectList();
			if (l != null)
				l.CopyTo(array, index);
		}

		[Browsable(false)] 
		public object SyncRoot
		{
			// The list itself serves as the lock object and is null when there is no list.
			get { return GetMyObjectList(); }
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			// Enumeration covers only the stored list, so the pending row is not returned.
			IList l = GetMyObjectList();
			if (l != null)
				return l.GetEnumerator();
			return new object[0].GetEnumerator();
		}

		#endregion


		[Browsable(false)] 
		internal void OnListChanged(ListChangedEventArgs ev)
		{
			if (onListChanged != null)
				onListChanged(this, ev);
		}

		#region IBindingList Members

		[Browsable(false)] 
		bool IBindingList.AllowEdit
		{
			get 
			{
				bool ret = AllowUpdates && !IsReadOnly; 
				return ret;
			}
		}

		[Description("Indicates if a control like a datagrid new items to be added.")]
			[Category("Data")]
		[Browsable(true)]
		bool IBindingList.AllowNew
		{
			get 
			{ 
				// New rows need removal to be allowed as well, since a cancelled new row has to be
				// deleted again.
				bool ret = ((IBindingList)this).AllowRemove && AllowUpdates && rootType != null && !rootType.IsAbstract;
				return ret;
			}
		}

		bool IBindingList.AllowRemove
		{
			get { 
				// Fixed-size or read-only lists, or a false AllowListChanges, disallow add and
				// remove before the transaction is checked.
				bool ret = allowListChanges && !(IsFixedSize || IsReadOnly);
				if (ret)
					ret = TxnAllowsModification;
				return ret;
			}
		}

		bool IBindingList.SupportsChangeNotification
		{
			get { return true; }
		}

		bool IBindingList.SupportsSearching
		{
			get { return false; }
		}

		bool IBindingList.SupportsSorting
		{
			get { return false; }
		}

		public event ListChangedEventHandler ListChanged
		{
			add { onListChanged += value; }
			remove { onListChanged -= value; }
		}

		object IBindingList.AddNew()
		{
			if (rootType == null)
				return null;
			// The new object is not added to the context or the list here; that happens in Commit,
			// so Cancel needs no cleanup there.
			object newObj = NewRootTypeInstance();
			// A later call replaces the pending wrapper with a new one.
			currentInsertion =  new OpenAccess.RT.EditableObjectWrapper(newObj, this);
			int position = 0;
			if (objectSource != null)
				position = objectSource.Count;
			// The position equals the stored count, which is the index the pending row gets in the
			// indexer.
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, position));
			return currentInsertion;
		}

		private Object NewRootTypeInstance()
		{
			// Any parameterless instance constructor is used, public or not, and is invoked with
			// an empty argument array.
			return rootType.GetConstructor(
					BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
					null, // binder 
					new Type[0], // constructor parameter types
					null
					).Invoke(new Type[0]);
		}

		bool IBindingList.IsSorted
		{
			get { throw new NotSupportedException("IsSorted"); }
		}

		ListSortDirection IBindingList.SortDirection
		{
			get { throw new NotSupportedException("SortDirection"); }
		}

		PropertyDescriptor IBindingList.SortProperty
		{
			get { throw new NotSupportedException("SortProperty"); }
		}

		void IBindingList.AddIndex(PropertyDescriptor property)
		{
			throw new NotSupportedException("AddIndex");
		}

		void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			throw new NotSupportedException("ApplySort");
		}

		int IBindingList.Find(PropertyDescriptor property, object key)
		{
			throw new NotSupportedException("Find");
		}

		void IBindingList.RemoveIndex(PropertyDescriptor property)
		{
			throw new NotSupportedException("RemoveIndex");
		}

		void IBindingList.RemoveSort()
		{
			throw new NotSupportedException("RemoveSort");
		}

		#endregion

		#region IFinishNotification Members

		void RT.IFinishNotification.Cancel(object o)
		{
			if (o == currentInsertion)
			{
				currentInsertion = null;
				// The stored count is the index the pending row had, so controls remove that last
				// row.
				int position = objectSource.Count;
				OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, position));
			}
		}

		void RT.IFinishNotification.Commit(object o)
		{
			if (o == currentInsertion)
			{
				// The pending object is marked for adding only now, when the edit is committed.
				if ((persistenceBehavior & (int)PersistenceBehaviorValues.markForAdd) != 0)
					GetObjectContextExc().Add(currentInsertion.Value);
				// The unwrapped object is stored and the event uses the index returned by the
				// stored list's Add.
				int position = objectSource.Add(currentInsertion.Value);
				currentInsertion = null;
				OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, position));
			}
		}

		#endregion


		private Type ClassForName(String name)
		{
			return RT.ClassHelper.forName(name).ToType();
		}
		
		/// <summary>
		/// Subscribed to the provider's Refreshed event; a Reset event makes bound controls reload
		/// every row.
		/// </summary>
		public void PerformRefresh(object sender, EventArgs args)
		{		
			OnListChanged(resetEvent);		
		}

		private bool TxnAllowsModification
		{
            get 
			{
				// Checks in order: flag, design mode, context, then the transaction; only the last
				// can deny changes.
				if(!obeyTxn) // If we should not obey the transaction state return true
					return true;
				if(DesignMode) // Return true in design mode
					return true; 
				IObjectContext ctx = ObjectContext;
				if(ctx == null) // Return true if we have no ctx.
					return true;
				return ctx.Transaction.IsActive; // We pass the question to the transaction.
			} 
		}
		               
		

		#region IModifiable Members
		
		public bool Modifiable
		{
			get { return TxnAllowsModification;  }
		}

		#endregion
		/// <summary>
		/// User-defined data associated with the object.
		/// </summary>
		[Description("User-defined data associated with the object.")]
			[Category("Data")]
		[Bindable(true),Localizable(false)]
		[TypeConverter(typeof(StringConverter))]
		[DefaultValue(null)]
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		object tag = null;
	}
}
