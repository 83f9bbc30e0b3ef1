using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using OpenAccess.RT;
using OpenAccess.RT.Design;

namespace OpenAccess {
	/// <summary>
	/// Exposes a view of a collection of persistent objects for data binding in Windows Forms.  
	/// </summary>
	/// <remarks>
	/// <para>Although it is subclassed from the .NET BindingSource class you should not use any of the BindingSource's DataSource, 
	/// DataMember, Filter and Sort properties.  The BindingSource API has several ways to set the DataSource, but 
	/// the API does not provide any mechanism to alert the BindingSource when the default/current DataSource/DataMember
	/// is changed.</para>
	/// <para>An ObjectView is not linked directly to the persistent object data -- any changes to objects in the data 
	/// are not reflected until the ObjectView is refreshed.  In fact, in a detached application when the objects
	/// have come from a remote source, the ObjectView does not even have a way to enforce refreshing.</para>
	/// </remarks>
	[ToolboxItem(typeof(ObjectViewToolboxItem))]
	[DefaultProperty("ObjectProvider")]
	[DefaultEvent("CurrentChanged")]
	[Designer("OpenAccess.RT.Design.ObjectViewDesigner", "System.ComponentModel.Design.IDesigner")]
	[Description("Provides data-bound controls with a view of persistent objects.")]
	public class ObjectView : System.Windows.Forms.BindingSource, OpenAccess.RT.IModifiable, OpenAccess.RT.IFinishNotification {
		/// <summary>
		/// Caches item property descriptors per type; passed to PropertyDescriptorHelper on every
		/// GetItemProperties call.
		/// </summary>
		private Hashtable type2Properties = new Hashtable();
		/// <summary>
		/// Stored as an int bit set; the PersistenceBehavior property maps it back to the enum and
		/// folds unknown combinations to none.
		/// </summary>
		private int persistenceBehavior = (int) ObjectView.PersistenceBehaviorValues.markForAddAndDelete;
		private System.Type rootType;
		private IList objectSource;
		private ObjectProvider objectprovider;
		/// <summary>
		/// The row a bound control started with AddNew but has not yet committed or cancelled; it
		/// sits one past the end of the backing list and is counted by Count.
		/// </summary>
		private EditableObjectWrapper currentInsertion;
		private EventHandler refreshHandler = null;
		private object tag = null;
		private bool allowUpdates = true;
		private bool obeyTxn = true;
		private bool allowListChanges = true;
		/// <summary>
		/// A single Reset argument reused for every refresh notification, so PerformRefresh
		/// allocates nothing.
		/// </summary>
		private ListChangedEventArgs resetEvent = new ListChangedEventArgs(ListChangedType.Reset, -1);

		/// <summary>
		/// An enumeration used to define the persistence behaviors of an <see cref="ObjectView"/>.
		/// </summary>
		/// <remarks>
		/// Not only must the ObjectProvider be set or the SetObjectSource method invoked, but there are also
		/// options that determine whether new objects added to the source or marked for deletion will also 
		/// be marked for adding to or deletion from the provider context.
		/// </remarks>
		public enum PersistenceBehaviorValues : int {
			/// <summary>
			/// Flags: bit 0 marks new objects for adding to the context, bit 1 marks removed
			/// objects for deletion; 3 does both.
			/// </summary>
			none = (0),
			markForAdd = (1),
			markForDelete = (1 << 1),
			markForAddAndDelete = (markForAdd | markForDelete),
		};

		/// <summary>
		/// Creates a new instance of ObjectView.  
		/// </summary>
		public ObjectView() {
			// The handler is created up front so the ObjectProvider setter can unsubscribe the
			// same delegate instance it subscribed.
			refreshHandler = new EventHandler(this.PerformRefresh);
		}

		/// <summary>
		/// Creates a new instance of ObjectView, adding it to the specified container. 
		/// </summary>
		/// <param name="container">An IContainer that represents the container for the BindingSource.</param>
		public ObjectView(IContainer container) {
			container.Add(this);
			refreshHandler = new EventHandler(this.PerformRefresh);
		}

		/// <summary>
		/// Constructor for an ObjectView initialized with a list.
		/// </summary>
		/// <param name="context">
		/// the ObjectContext in which the persistent objects live or null, if there is no ObjectContext;
		/// the ObjectContext is only necessary to be able to automatically mark
		/// new objects for addition or objects marked for deletion for removal.
		/// </param>
		/// <param name="list">a java.util.List of Pojo objects</param>
		/// <param name="basetype">the base type of all objects in the list that will be add/inserted in this object view</param>
		public ObjectView(IObjectContext context, IList list, System.Type basetype) {
			rootType = basetype;
			SetObjectSource(context, list);
		}

		/// <summary>
		/// Constructor for an ObjectView initialized with an IEnumerable collection.
		/// </summary>
		/// <param name="context">
		/// the ObjectContext is only necessary to be able to automatically mark
		/// new objects for addition or objects marked for deletion for removal.
		/// </param>
		/// <param name="list">an enumerable collection of Pojo objects</param>
		/// <param name="type">the type of all objects in the collection that will be add/inserted in this object view (can be null if all objects are of same type)</param>
		public ObjectView(IObjectContext context, IEnumerable list, System.Type type) {
			rootType = type;
			SetObjectSource(context, list);
		}
		/// <summary>
		/// Constructor for an ObjectView initialized with a single object.
		/// </summary>
		/// <param name="context">
		/// the ObjectContext is only necessary to be able to automatically mark
		/// new objects for addition or objects marked for deletion for removal.
		/// </param>
		/// <param name="persistentObject">a persistent object</param>
		/// <param name="basetype">the base type of all objects in the view(can be null if objects are of same type)</param>
		public ObjectView(IObjectContext context, object persistentObject, System.Type basetype) {
			rootType = basetype;
			SetObjectSource(context, persistentObject);
		}

		protected override void Dispose(bool disposing) {
			// The backing list is disposed only when this view built it through SetObjectSource; a
			// list supplied by an ObjectProvider is left to the provider.
			if (disposing && objectprovider == null && objectSource != null) {
				IDisposable id = objectSource as IDisposable;
				if (id != null) {
					id.Dispose();
				}
				objectSource = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets the type of persistent objects to be viewed by this object view
		/// </summary>
		[Category("Data")]
		[TypeConverter(typeof(PersclassTypeConverter))]
		[Description("The base type of the objects to be displayed.")]
		public System.Type RootType {
			get {
				return this.rootType;
			}
			set {
				// In the designer the type is resolved again through PersistentClassesProvider so
				// it matches the designer's class set; if the lookup throws, the given type is
				// kept.
				if (DesignMode) {
					try {
						string fullName = value.FullName;
						rootType = PersistentClassesProvider.Find(fullName);
					}
					catch(Exception) {
						rootType = value;
					}
					// Dropping the designer's sample list makes GetMyObjectList rebuild it for the
					// new type, and PropertyDescriptorChanged makes bound controls fetch the new
					// columns.
					if (objectSource != null) {
						objectSource = null;
						OnListChanged(new ListChangedEventArgs(ListChangedType.PropertyDescriptorChanged, 0));
					}
				}
				else {
					rootType = value;
				}
			}
		}

		/// <summary>
		/// Returns the full class name of the currently set root type;
		/// </summary>
		/// <returns>an empty string for a non set root type and the full class name otherwise</returns>
		public string GetRootType () {
			if (rootType == null) {
				return "";
			}
			return rootType.FullName;
		}
		/// <summary>
		/// Allows to set the class the OV manages by a class name instead of an actual type
		/// </summary>
		/// <param name="fullClassName">the full name of the class</param>
		public void SetRootType (String fullClassName) {
			if (DesignMode) {
				rootType = PersistentClassesProvider.Find(fullClassName);
			}
			else {
				rootType = ClassForName(fullClassName);
			}
		}

		/// <summary>
		/// Establishes the backing set of objects for the ObjectView.
		/// </summary>
		/// <param name="context">the ObjectContext</param>
		/// <param name="list">a Java List of persistent objects</param>
		public void SetObjectSource(IObjectContext context, IList list) {
			SetObjectSource(context, (object) list);
		}

		/// <summary>
		/// Establishes the backing set of objects for the ObjectView.
		/// </summary>
		/// <param name="context">the ObjectContext</param>
		/// <param name="list">a Java enumerable of persistent objects</param>
		public void SetObjectSource(IObjectContext context, IEnumerable list) {
			// Extents are kept whole because AddNew and the binder need their list behaviour;
			// anything else is wrapped through its enumerator. A null list reaches
			// list.GetEnumerator() and throws.
			if (list != null && OpenAccess.SPI.Backends.IsExtent(list)) {
				// in this case it is an extent, set object source to the extent
				// because we need the full functionality the extent provides using AddNew() with the data binder for example
				SetObjectSource(context, (object) list);
			}
			else {
				// else set the object source to the enumerator
				SetObjectSource(context, (object) list.GetEnumerator());
			}
		}

		/// <summary>
		/// Establishes the backing set of objects for the ObjectView.
		/// </summary>
		/// <param name="context">the ObjectContext</param>
		/// <param name="anObject">a Java List of persistent objects</param>
		public void SetObjectSource(IObjectContext context, Object anObject) {
			// Clearing the provider first makes ObjectContext fall back to the wrapper's context,
			// and lets Dispose treat the new source as owned by this view.
			objectprovider = null;
			objectSource = new ObjectListWrapper(context, anObject, rootType);
			refreshHandler = new System.EventHandler(this.PerformRefresh);
			PropagateSourceChange();
		}

		/// <summary>
		/// Marks the current object source as changed which triggers an internal update of the object source.
		/// </summary>
		private void PropagateSourceChange() {
			// Sets the base class's DataSource directly, because the override of DataSource here
			// only accepts null.
			base.DataSource = objectSource;
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
		}


		/// <summary>
		/// To bind object lists to the view use the SetObjectSource methods instead of this property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Data")]
		[Description("The DataSource property is deprecated for ObjectViews and must be null/(none).")]
		public new object DataSource {
			get {
				return null;
			}
			set {
				if (value != null) {
					throw new System.NotSupportedException("The ObjectView cannot use the DataSource property, use SetObjectSource methods instead.");
				}
			}
		}
		/// <summary>
		/// The ObjectView does not support data member property because there is only one object source which is set with the SetObjectSource methods.
		/// </summary>
		/// <exception cref="System.NotSupportedException">thrown when a non-empty value is set</exception>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Data")]
		[Description("The DataMember property is deprecated for ObjectViews and must be empty.")]
		public new string DataMember {
			get {
				return null;
			}
			set {
				if (value != null && value.Length > 0) {
					throw new System.NotSupportedException("The ObjectView does not use the DataMember property.");
				}
			}
		}
		/// <summary>
		/// The ObjectView does not use the filter property
		/// </summary>
		/// <exception cref="System.NotSupportedException">thrown when a non-empty value is set</exception>
		[Category("Data")]
		[Browsable(false)]
		[Description("The Filter property is deprecated for ObjectViews and must be empty.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string Filter {
			get {
				return null;
			}
			set {
				if (value != null && value.Length > 0) {
					throw new System.NotSupportedException("The ObjectView does not use the Filter property.");
				}
			}
		}
		/// <summary>
		/// The ObjectView does not support the sort property.
		/// </summary>
		/// <exception cref="System.NotSupportedException">thrown when a non-empty value is set</exception>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Data")]
		[Description("The Sort property is deprecated for ObjectViews and must be empty.")]
		public new string Sort {
			get {
				return null;
			}
			set {
				if (value != null && value.Length > 0) {
					throw new System.NotSupportedException("The ObjectView does not use the Sort property.");
				}
			}
		}
		/// <summary>
		/// Assigns an ObjectProvider to the ObjectView.  
		/// </summary>
		[Category("Data")]
		[Description("The component that provides the objects to view.")]
		public ObjectProvider ObjectProvider {
			get {
				return objectprovider;
			}
			set {
				// Assigning the same provider again does nothing, so the Refreshed handler is
				// never subscribed twice.
				if ((object) objectprovider == (object) value) {
					return;
				}
				if (objectprovider != null) {
					objectprovider.Refreshed -= refreshHandler;
				}
				// At run time the cached list is dropped so the next access loads it from the new
				// provider; in the designer the sample list is kept.
				if (!DesignMode) {
					objectSource = null;
				}
				objectprovider = value;
				if (objectprovider != null) {
					objectprovider.Refreshed += refreshHandler;
				}
				if (!DesignMode) {
					PropagateSourceChange();
				}
			}
		}

		private IObjectContext GetObjectContextExc() {
			IObjectContext result = ObjectContext;
			if (result == null) {
				throw new OpenAccessException("No object context available.", true);
			}
			return result;
		}


		private IObjectContext ObjectContext {
			get {
				// The provider's context wins; the context captured by SetObjectSource is used
				// only when there is no provider or it has no context.
				IObjectContext result = (objectprovider != null) ? objectprovider.Context : null;
				if (result == null) {
					ObjectListWrapper wrapper = objectSource as ObjectListWrapper;
					if (wrapper != null) {
						result = wrapper.Context;
					}
				}
				return result;
			}
		}


		/// <summary>
		/// The property determines if changes are allowed to be made through the service, such as by a data grid.
		/// If true, bound user interface elements allow edits of bound data fields.
		/// </summary>
		[Browsable(true)]
		[Category("Data")]
		[Description("Controls if a control like a datagrid will allow editing of cells.")]
		[DefaultValue(true)]
		public bool AllowUpdates {
			// Edits are refused outside an active transaction even when allowUpdates is true; see
			// TxnAllowsModification.
			get { return allowUpdates && this.TxnAllowsModification; }
			set { allowUpdates = value; }
		}

		/// <summary>
		/// The persistence behavior for this view determines if new objects and those marked for deletion will be marked automatically
		/// for addition or deletion from the context, respectively
		/// </summary>
		[Browsable(true)]
		[Category("Data")]
		[Description("Controls if new objects will also be marked for adding to the context or marked for deletion from the context.")]
		[DefaultValue(PersistenceBehaviorValues.markForAddAndDelete)]
		public PersistenceBehaviorValues PersistenceBehavior {
			get {
				// Any stored value outside the four defined combinations reads back as none.
				switch (persistenceBehavior) {
					case ((int) PersistenceBehaviorValues.none) : return PersistenceBehaviorValues.none;
					case ((int) PersistenceBehaviorValues.markForAdd) : return PersistenceBehaviorValues.markForAdd;
					case ((int) PersistenceBehaviorValues.markForDelete) : return PersistenceBehaviorValues.markForDelete;
					case ((int) PersistenceBehaviorValues.markForAddAndDelete) : return PersistenceBehaviorValues.markForAddAndDelete;
				}
				return PersistenceBehaviorValues.none;
			}
			set {
				PersistenceBehaviorValues wasValue = value;
				switch(wasValue) {
					case PersistenceBehaviorValues.none : { persistenceBehavior = (int) PersistenceBehaviorValues.none; break; }
					case PersistenceBehaviorValues.markForAdd : { persistenceBehavior = (int) PersistenceBehaviorValues.markForAdd; break; }
					case PersistenceBehaviorValues.markForDelete : { persistenceBehavior = (int) PersistenceBehaviorValues.markForDelete ; break; }
					case PersistenceBehaviorValues.markForAddAndDelete : { persistenceBehavior = (int) PersistenceBehaviorValues.markForAddAndDelete; break; }

					default: { persistenceBehavior = (int) PersistenceBehaviorValues.none; break; }
				}
			}
		}
		/// <summary>
		/// Controls if a control like a datagrid will allow add/remove of rows.
		/// </summary>
		[Browsable(true)]
		[Category("Data")]
		[Description("Controls if a control like a datagrid will allow add/remove of rows.")]
		[DefaultValue(true)]
		public bool AllowListChanges {
			get { return allowListChanges; }
			set { allowListChanges = value; }
		}

		private ObjectProvider GetMyObjectProvider() {
			return objectprovider;
		}
			
		private void Initialize4Designer() {
			IList list = null;
			// A new sample list is built when there is no list, it is empty, or its first item is
			// not exactly rootType; a subclass instance counts as a mismatch.
			if (objectSource == null || objectSource.Count == 0 || objectSource[0].GetType() != rootType) {
				list = new ArrayList();
			}
			if (list != null) {
				if (rootType != null) {
					object dummy = null;
					// A public static parameterless GetSingleton is preferred; the public
					// parameterless constructor is the fallback. With neither, the sample list
					// stays empty.
					MethodInfo m = rootType.GetMethod("GetSingleton", new System.Type[0]);
					if (m != null) {
						dummy = m.Invoke(null, new object[0]);
					}
					else {
						ConstructorInfo c = rootType.GetConstructor(System.Type.EmptyTypes);
						if (c != null) {
							dummy = c.Invoke(null);
						}
					}
					if (dummy != null) {
						// The sample instance is wrapped in DontBindThis so designer column
						// discovery can use it.
						list.Add(new DontBindThis(dummy));
					}
				}
				objectSource = new ObjectListWrapper(null, list);
			}
		}
		
		private IList GetMyObjectList() {
			if (objectSource == null) {
				if (this.DesignMode) {
					Initialize4Designer();
				}
				else {
					// Loads lazily from the provider on first access; if the provider returns
					// null, the next access asks it again.
					GetMyObjectProvider();
					if (objectprovider != null) {
						objectSource = objectprovider.Objects;
						if (objectSource != null) {
							PropagateSourceChange();
						}
					}
				}
			}
			return objectSource;
		}

		public override PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) {
			return PropertyDescriptorHelper.GetItemProperties(listAccessors,rootType,type2Properties,DesignMode,this);
		}

		public override string GetListName(PropertyDescriptor[] listAccessors) {
			return PropertyDescriptorHelper.GetListName(listAccessors);
		}

		public override bool IsReadOnly {
			get {
				bool result = false;
				IList list = GetMyObjectList();
				if (list != null) {
					result = list.IsReadOnly;
				}
				return result;
			}
		}

		public override object this[int index] {
			get {
				IList list = GetMyObjectList();
				if (list == null) {
					return null;
				}
				// Index Count (list size) is the pending AddNew row; e.g. with 3 stored items,
				// index 3 returns currentInsertion.
				if (currentInsertion != null && index == list.Count) {
					return currentInsertion;
				}
				object o = list[index];
				return o;
			}
			set {
				IList list = GetMyObjectList();
				if (list == null || index > list.Count) {
					throw new System.ArgumentOutOfRangeException("index");
				}
				throw new System.InvalidOperationException("Cannot set object at index in ObjectView.");
			}
		}

		public override void RemoveAt(int index) {
			int count = Count;
			if (index < 0 || index >= count) {
				throw new System.ArgumentOutOfRangeException("index");
			}
			object o;
			// The pending row is always the last index; removing it cancels the insertion instead
			// of touching the list or the context.
			if (currentInsertion != null && index == count - 1) {
				o = currentInsertion;
			}
			else {
				IList list = GetMyObjectList();
				o = list[index];
			}
			MyRemove(o, index);
		}

		public override void Insert(int index, object persistentObject) {
			// The object is added to the context before the list insert, so without a context this
			// throws and the list stays unchanged.
			if ((persistenceBehavior & (int) PersistenceBehaviorValues.markForAdd) != 0) {
				GetObjectContextExc().Add(persistentObject);
			}
			IList list = GetMyObjectList();
			if (list != null) {
				list.Insert(index, persistentObject);
				OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
			}
		}

		public override void Remove(object persistentObject) {
			int index;
			if (currentInsertion != null && persistentObject == currentInsertion) {
				index = Count - 1;
			}
			else {
				// IndexOf returns -1 when the object is not in the list, and MyRemove then does
				// nothing.
				index = IndexOf(persistentObject);
			}
			MyRemove(persistentObject, index);
		}

		private void MyRemove(object persObj, int index) {
			if (index < 0) {
				return;
			}
			if (persObj != null && persObj == currentInsertion) {
				((IFinishNotification) this).Cancel(currentInsertion);
				return;
			}
			if (objectSource != null) {
				Object mine = persObj;
				// Rows handed out by AddNew are wrappers; the wrapped value is what the list and
				// the context hold.
				if (mine is EditableObjectWrapper) {
					mine = ((EditableObjectWrapper) mine).Value;
				}
				// As with Add and Insert, a missing context throws before the list is changed.
				if ((persistenceBehavior & (int) PersistenceBehaviorValues.markForDelete) != 0) {
					GetObjectContextExc().Remove(mine);
				}
				objectSource.Remove(mine);
			}
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}

		public override bool Contains(object persistentObject) {
			IList list = GetMyObjectList();
			return (list != null && list.Contains(persistentObject));
		}

		public override void Clear() {
			IList list = GetMyObjectList();
			if (list != null) {
				list.Clear();
				OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
			}
		}

		public override int IndexOf(object persistentObject) {
			IList list = GetMyObjectList();
			return (list == null ? -1 : list.IndexOf(persistentObject));
		}

		public override int Add(object persistentObject) {
			IList list = GetMyObjectList();
			if (list == null) {
				return -1;
			}
			// As with Insert, a missing context throws before the list is changed.
			if ((persistenceBehavior & (int) PersistenceBehaviorValues.markForAdd) != 0) {
				GetObjectContextExc().Add(persistentObject);
			}
			int result = list.Add(persistentObject);
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, result));
			return result;
		}

		public override bool IsFixedSize {
			get {
				bool result = false;
				IList list = GetMyObjectList();
				if (list != null) {
					result = list.IsFixedSize;
				}
				return result;
			}
		}

		[Browsable(false)]
		public override bool IsSynchronized {
			get {
				return false;
			}
		}
		
		[Browsable(false)]
		public override int Count {
			get {
				IList list = GetMyObjectList();
				int result = 0;
				if (list != null) {
					result = list.Count;
					// One extra row is reported while an AddNew is pending, so grids show the new
					// line before it is committed.
					if (currentInsertion != null) {
						result++;
					}
				}
				return result;
			}
		}

		[Browsable(false)]
		public override void CopyTo(Array array, int index) {
			IList list = GetMyObjectList();
			if (list != null) {
				list.CopyTo(array, index);
			}
		}

		[Browsable(false)]
		public override object SyncRoot {
			get {
				return GetMyObjectList();
			}
		}

		public override System.Collections.IEnumerator GetEnumerator() {
			IList list = GetMyObjectList();
			if (list != null) {
				return list.GetEnumerator();
			}
			return (new object[0]).GetEnumerator();
		}

		[Browsable(false)]
		public override bool AllowEdit {
			get { 
				bool result = AllowUpdates && !IsReadOnly;
				return result;
			}
		}
		
		/// <summary>
		/// Determines if a control like a datagrid let the user add new items or not.
		/// </summary>
		[Browsable(true)]
		[Category("Data")]
		[Description("Indicates if a control like a datagrid new items to be added.")]
		public override bool AllowNew {
			get {
				// Adding also requires that rows can be removed, because a pending new row can be
				// cancelled, and rootType must be instantiable.
				bool result = AllowRemove && AllowUpdates && rootType != null && !rootType.IsAbstract;
				return result;
			}
		}
		
		public override bool AllowRemove {
			get {
				bool result = allowListChanges && !IsFixedSize && !IsReadOnly;
				if (result) {
					result = TxnAllowsModification;
				}
				return result;
			}
		}

		public override bool SupportsChangeNotification {
			get {
				return true;
			}
		}

		public override bool SupportsSearching {
			get {
				return false;
			}
		}

		public override bool SupportsSorting {
			get {
				return false;
			}
		}
		
		/// <summary>
		/// Invoked by the UI controls for adding a new object to the list.
		/// </summary>
		/// <returns>new EditableObjectWrapper wrapping the instance that is created</returns>
		public override Object AddNew() {
			if (rootType == null) {
				return null;
			}
			Object o = NewRootTypeInstance();
			// The new row's index is the current list size, i.e. one past the last stored item;
			// with no list it is 0.
			int index = 0;
			// The object is not added to the list or the context here; that happens in Commit, and
			// Cancel discards it.
			currentInsertion = new EditableObjectWrapper(o,this);
			if (objectSource != null) {
				index = objectSource.Count;
			}
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
			return currentInsertion;
		}

		private object NewRootTypeInstance () {
			// Non-public parameterless constructors are accepted too; a type with none makes ctor
			// null and the Invoke throws.
			ConstructorInfo ctor = rootType.GetConstructor (BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new System.Type[0], null);
			return ctor.Invoke(new System.Type[0]);
		}

		public override bool IsSorted {
			get {
				throw new NotSupportedException("IsSorted");
			}
		}

		public override ListSortDirection SortDirection {
			get {
				throw new NotSupportedException("SortDirection");
			}
		}

		public override PropertyDescriptor SortProperty {
			get {
				throw new NotSupportedException("SortProperty");
			}
		}

		public override void ApplySort(PropertyDescriptor property, ListSortDirection direction) {
			throw new NotSupportedException("ApplySort");
		}

		public override int Find(PropertyDescriptor property, object key) {
			throw new NotSupportedException("Find");
		}

		public override void RemoveSort() {
			throw new NotSupportedException("RemoveSort");
		}

		
		void OpenAccess.RT.IFinishNotification.Cancel(object o) {
			// Only the pending row can be cancelled; any other object is ignored.
			if (o == currentInsertion) {
				currentInsertion = null;
				// Reported at the index the pending row had, which is the list size.
				int index = objectSource.Count;
				OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
			}
		}

		void OpenAccess.RT.IFinishNotification.Commit(object o) {
			if (o == currentInsertion) {
				
				// The context gets the object before the list, so a failing context add leaves the
				// row pending.
				if ((persistenceBehavior & (int) PersistenceBehaviorValues.markForAdd) != 0) {
					GetObjectContextExc().Add(currentInsertion.Value);
				}
				int index = objectSource.Add(currentInsertion.Value);
				currentInsertion = null;
				OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
			}
		}

		private System.Type ClassForName (string name) {
			var s = ClassHelper.forName(name);
			return s.ToType();
		}

		/// <summary>
		/// Event handler for a refresh event.
		/// </summary>
		public void PerformRefresh(object sender, EventArgs args) {
			OnListChanged(resetEvent);
		}

		public override CurrencyManager CurrencyManager {
			get {
				return base.CurrencyManager;
			}
		}

        private bool TxnAllowsModification
        {
            get
            {
                // With obeyTxn cleared, edits are always allowed regardless of transaction state.
                if (!obeyTxn)
                {
                    return true;
                }

                if(DesignMode)
                    return true;

                IObjectContext context = ObjectContext;

                // Without a context, such as a view over plain objects, editing is allowed.
                if(context == null)
                    return true;

                return context.Transaction.IsActive;
            }
        }

		public bool Modifiable {
			get {
				return TxnAllowsModification;
			}
		}
	
		[DefaultValue(null)]
		[Description("User-defined data associated with the object.")]
		[Localizable(false)]
		[Bindable(true)]
		[Category("Data")]
		[TypeConverter(typeof(StringConverter))]
		public object Tag {
			get {
				return tag;
			}
			set {
				tag = value;
			}
		}
	}
}
