using System;
using System.Collections;
using System.ComponentModel;
using OpenAccess.RT;
using OpenAccess.Exceptions;
using OpenAccess.RT.Design;
using OpenAccess.Util;
using System.Reflection;

namespace OpenAccess
{
	/// <summary>
	/// Component for simple databinding without the need of a dedicated ObjectContextProvider.
	/// Use as a stand-alone component when you have user interfaces in one class only and
	/// when the deletion of a component before the end of the disposal phase of the form is
	/// guaranteed.
	/// Empty ObjectProvider component can be statically cast-able for inheritance purpose.
	/// </summary>
	[Designer("OpenAccess.RT.Design.ObjectProviderDesigner", "System.ComponentModel.Design.IDesigner")] 
    [ToolboxItem(typeof(ObjectProviderToolboxItem))] 
    [Description("Provides persistent objects automatically for the ObjectView.")]
    public class ObjectProvider : System.ComponentModel.Component, ISupportInitialize
	{

		#region BaseMethods
		public ObjectProvider(System.ComponentModel.IContainer container) {
			// Required for Windows.Forms Class Composition Designer support 
			container.Add(this);
			parent_components = container;
			InitializeComponent();
		}


		public ObjectProvider()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) 
			{
				// The rollback runs before the context is released, so uncommitted changes of an
				// owned transaction are discarded rather than left open.
				if (objectContext != null && useImplicitTransaction && objectContext.Transaction.IsActive)
				{
					objectContext.Transaction.Rollback();
				}
				if (myObjectSet != null) 
				{
					myObjectSet.Dispose();
				}
				if (objectContext != null) 
				{
					// Only a private context this provider opened itself is disposed; shared,
					// master-owned and explicitly set contexts belong to someone else.
					if (UsePrivateObjectContext && !hasExplicitScope && objectContext is IDisposable) 
					{
						((IDisposable)objectContext).Dispose();
					}
					objectContext = null;
				}
				if(components != null)
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		#region Members
		private System.ComponentModel.Container components;
		IContainer parent_components = null;
		IObjectContext objectContext = null;	// lazy init
		bool hasExplicitScope = false;
		MethodInfo scopeHelper = null;		// lazy init
		MethodInfo scopeHelperPrivate = null; // lazy init
		MethodInfo containerHelper = null;		// lazy init
        MethodInfo containerHelperPrivate = null; // lazy init
		Type baseType = null;
		OpenAccess.RT.ObjectListWrapper myObjectSet = null;  // contains the objects provided by this component
		string oqlStatement = null;
		string fetchGroup = null;
		ObjectProvider masterOP = null;
		string requestName = null;	// contains the name of the request method if managed directly without an ObjectContextProvider
		MethodInfo webMethod = null;	// contains the webmethod if managed directly without an ObjectContextProvider
		object webserviceInstance = null;  // the WebService class. used with request.
        private bool usePrivateObjectContext = true; // true: use a private ObjectContext
        private bool useImplicitTransaction = true; // false: assume the database transaction is managed and eventually committed by someone else.
		string helperType = "";
		ResultMethodType resType = ResultMethodType.Query;
		string resName = "";
		int prefetchValue = 30;
		#endregion

		/// <summary>
		/// The way the set of objects is provided.
		/// </summary>
		public enum ResultMethodType
		{
			/// <summary>
			/// Items are manually added to component with AddNewItem.
			/// </summary>
			Manual,
			/// <summary>
			/// Items are added by a query.
			/// </summary>
			Query,
			/// <summary>
			/// Items are added by a method call.
			/// </summary>
			Request
		}

		///<summary>
		///Fires when data is available for manual access if a request was issued.
		///This event is used internally by designed user interfaces.
		///</summary>
		[Category("Client")]
		[Description("Fires when a request has finished and data is available.")]
		public event EventHandler Refreshed
		{
			add {rf += value;} 
			remove {rf -= value;}
		}

		#region Methods for property retrieval
		[Category("Data")]
		[Description("The type name of a generated ObjectContextProvider class.")]
		[Browsable(true)]
		/// <summary>
		/// The type name of a ClassHelper or ContainerHelper or ObjectContextProvider.
		/// Sample: dbnet.dbXXX.XXXHelper. (ClassHelper)
		/// </summary>
		public string ObjectContextProviderTypeName
		{
			get {
				return helperType;
			}
            set {
                string oldHelperType = helperType;
				if (DesignMode) 
				{
					helperType = value;
				}
				else 
				{
					helperType = value;
				}
                // A changed helper type drops the cached context so the next access opens one from
                // the new helper.
                if (!oldHelperType.Equals(helperType)) {
                    objectContext = null;
                    scopeHelper = null;
                    scopeHelperPrivate = null;
                    containerHelper = null;
                    containerHelperPrivate = null;
                }
			}
		}

		[DesignOnly(true)]
		[Browsable(false)]
		[Obsolete("Obsolete; use ObjectContextProviderTypeName instead")]
		public string HelperTypeName {
			get {
				return ObjectContextProviderTypeName;
			}
			set {
				ObjectContextProviderTypeName = value;
			}
		}
		
		private void InitUseImplicitTransaction() {
			if (DesignMode) {
				return;
			}
			// Only runs when this provider sits in a parent container with at least one other
			// component and no context was set explicitly through SetObjectContext.
			if (!hasExplicitScope && parent_components!=null && parent_components.Components.Count > 1) 
			{
				// check for other nmodObjectProvider components that is
				// a) managed and 
				// b) uses the same object scope (indicated by same helper type & !usePrivateObjectContext) 
				Type OPType = typeof(ObjectProvider);
				ArrayList otherList = new ArrayList();
				int shareCount = 0;
				ObjectProvider helper = null;
				foreach (object o in parent_components.Components) {
					if (o.GetType().FullName == OPType.FullName) {
						ObjectProvider op = (ObjectProvider) o;
						// Only providers placed before this one in the container are examined, so
						// the first non-private provider with the same helper type becomes the
						// master and later ones follow it.
						if (op == this) break; // we need to store a previous OP as master.
						if (!op.usePrivateObjectContext && op.ObjectContextProviderTypeName.Equals(this.ObjectContextProviderTypeName)) {
                            if (helper == null) {
                                helper = op;
                            }
							shareCount ++;
						}
					}
				}
				if (shareCount == 0) {
					// there are no other non-private op; this must me the master. keep true.
					useImplicitTransaction = true;
				} else {
					// A private provider always owns its transaction and has no master, even when
					// shared providers with the same helper type exist.
					if (!this.usePrivateObjectContext) { // if this is a non-private one, set master
						// there are other op that share this object scope; this one must not commit.
						useImplicitTransaction = false;
						// The master is the first earlier non-private provider with the same
						// helper type; the ObjectContext getter then takes its context instead of
						// opening a new one.
						masterOP = helper;
					} else {
						useImplicitTransaction = true;
						masterOP = null;
					}
				}
			}
		}
		
		
		private void InitializeHelper(bool reset) {
			if (helperType == null || helperType.Length == 0) {
				throw new ArgumentNullException("ObjectProvider: No helper type specified.");
			} else {
				if (!reset) {
					// Without reset, a helper already resolved by an earlier call is reused
					// instead of being looked up again.
					if (scopeHelper != null || containerHelper != null) {
						return;
					}
				}
				Type clsHelper = ClassesProvider.GetClassForName(helperType);
				if (clsHelper != null) 
				{
					// A helper that does not implement IObjectContainerProvider is treated as an
					// object scope helper; otherwise as an object container helper.
					if (clsHelper.GetInterface("OpenAccess.Util.IObjectContainerProvider") == null) {
						// ObjectScope helper generated
						scopeHelper = clsHelper.GetMethod("ObjectScope");
						scopeHelperPrivate = clsHelper.GetMethod("GetNewObjectScope");
						// for private scope, the "GetNewObjectScope();" is optional
						if (scopeHelper == null) {
							throw new MissingMethodException("ObjectProvider: Helper type has no ObjectScope method.");
						}
					} else {
						// ObjectContainer helper generated
						containerHelper = clsHelper.GetMethod("ObjectContainer");
						containerHelperPrivate = clsHelper.GetMethod("GetNewObjectContainer");
						// for private scope, the "GetNewObjectContainer();" is optional
					}
				}
				else 
				{
					throw new TypeLoadException("ObjectProvider: Helper type "+helperType+" not found.");
				}
			}
		}


		private void InitializeRequest(bool reset) {
			webserviceInstance = null;
			// RequestName holds "Type.Method"; the setter accepts only values whose last dot is
			// neither first nor last, so both parts are non-empty here.
			int lastDot = RequestName.LastIndexOf('.');
			string serviceName = RequestName.Substring(0,lastDot);
			string methodName = RequestName.Substring(lastDot+1);
			Type clsService = ClassesProvider.GetClassForName(serviceName);
			if (clsService != null) 
			{
				if (clsService!=null) 
				{
                    webMethod = clsService.GetMethod(methodName);
                    if (webMethod == null) {
						throw new MissingMethodException("ObjectProvider: '"+serviceName+"' has no method '"+methodName+"'");
					}
					// Instance web methods need an object to be called on, so one is built through
					// the public parameterless constructor.
					if (!webMethod.IsStatic) {
                        ConstructorInfo ctorService = clsService.GetConstructor(new Type[] {});
                        if (ctorService == null || (webserviceInstance = ctorService.Invoke(new object[] {})) == null) {
							throw new TypeLoadException("ObjectProvider: WebService "+serviceName+" does not have a public no args ctor.");
						}
					}
				} 
				else 
				{
					throw new TypeLoadException("ObjectProvider: Request name "+serviceName+" is not a WebService.");
				}
			}
			else 
			{
				throw new TypeLoadException("ObjectProvider: Request name "+serviceName+" not found.");
			}
		}


		IObjectContext ObjectContext {
			get {
				try {
					if (this.DesignMode) {
						return objectContext;
					}
					if (objectContext == null) {
						// cache objectContext for performance reasons
						if (!useImplicitTransaction && masterOP != null) {
							objectContext = masterOP.ObjectContext;
						} else {
							InitializeHelper(false);
							if (scopeHelper != null) {
								IObjectScope os = (IObjectScope) scopeHelper.Invoke(null,null);
								objectContext = os;
								// The shared scope from ObjectScope is fetched first because,
								// without a GetNewObjectScope helper, the private scope is derived
								// from its Database.
								if (usePrivateObjectContext) { 
									// (re)set the objectContext since it will be disposed
									if (scopeHelperPrivate != null) {
										// called as static secondary helper
										objectContext = (IObjectScope)scopeHelperPrivate.Invoke(null,null);
									} else {
										// called as non-static method of primary object context
										objectContext = os.Database.GetObjectScope();
									}
								}
							} else if (containerHelper != null) {
								ObjectContainer oc=null;
								// The private container helper is optional; without it the shared
								// container is used even when a private context was asked for.
								if (usePrivateObjectContext && containerHelperPrivate != null) {
									oc = (ObjectContainer)containerHelperPrivate.Invoke(null,null);
								} else {
									oc = (ObjectContainer)containerHelper.Invoke(null,null);
								}
								FillContainer(oc);
								objectContext = oc;
							}
							// Begin runs only for contexts this provider owns; followers and
							// explicit contexts leave the transaction to whoever manages it.
							if (objectContext != null && useImplicitTransaction) {
								objectContext.Transaction.Begin();
							}
						}
					}
					return objectContext;
				} catch (TargetInvocationException ex) {
					// Reflection wraps exceptions thrown by the helper methods, so the inner
					// exception is rethrown to surface the real cause.
					if (ex.InnerException != null) throw ex.InnerException;
					else throw;
				}
			}
			// Setting the context starts a transaction only when this provider manages its own
			// transactions.
			set {
				objectContext = value;
				if (objectContext != null && useImplicitTransaction) {
					objectContext.Transaction.Begin();
				}
			}
		}
		
		/// <summary>
		/// Call this method to set an explicit ObjectScope instance.
		/// If an object scope is set and useImplicitTransaction is not
		/// set to true, ensure that objectContext.Transaction.Begin() is
		/// called before any data manipulation. Same applies for ObjectContainer.
		/// </summary>
		/// <param name="context">The object scope used by this instance</param>
		public void SetObjectContext(IObjectContext context) {
			// the given class is responsible for committing/rolling back the context
			if (context != null) {
				// An explicit context belongs to the caller, so this provider neither begins,
				// commits nor disposes it.
				useImplicitTransaction = false;
				hasExplicitScope = true;
			}
			objectContext = context;
		}
		
		private void FillContainer(ObjectContainer oc) {
			if (oc == null) {
				return;
			}
			// A container that already has a list under ResultName is left as it is, so repeated
			// calls do not load the same data twice.
			System.Collections.IList existingList = oc.NamedList(resName);
			if (existingList == null) {
				// there is no such list (name), so fill it
				// must call Apply since dotnet code and db client share code!!
				ObjectContainer.ChangeSet list = null;
                if (resType == ResultMethodType.Query) {
					IFillerMethod f = new FillerMethodOQLQuery(OQLStatement);
					IFillerObjectCollector fc = null;
					FillInstruction fi = new FillInstruction(ResultName, f, fc);
					FillInstructionData fd = FillInstruction.Serialize(fi);
					list = oc.DBConnection.Load(fd);
				} else if (resType == ResultMethodType.Request) {
					// the results of the web method call need to be integrated
					if (RequestName==null || RequestName.Length == 0) {
						throw new ArgumentNullException("ObjectProvider: No request name specified.");
					}
					if (webMethod == null) {
						InitializeRequest(false);
					}
					object resobj = webMethod.Invoke(webserviceInstance,new object[] {});
					list = new ObjectContainer.ChangeSet(resobj);
				}
				if (list != null) {
					// The loaded change set must go through Apply, which integrates it into the
					// container.
					oc.Apply(list);
				}
			}
		}


		[Category("Data")]
		[Browsable(true)]
		[DefaultValue(true)]
		[Description("If this provider uses the shared ObjectContext of the ObjectContextProvider or a private.")]
		/// <summary>
		/// If set to true then the component will use a private instance of the object scope. False means the component/control will be bound 
		/// to the same object scope as the ObjectContextProvider.
		/// </summary>
		public bool UsePrivateObjectContext {
			get {
				return usePrivateObjectContext;
			}
			set {
				// Switching between private and shared mode drops the cached context so the next
				// access opens the right kind.
				if (usePrivateObjectContext != value) {
					objectContext = null;
				}
				usePrivateObjectContext = value;
				// Changing the sharing mode can change which provider is the master, so the
				// transaction ownership is recomputed.
				InitUseImplicitTransaction();
			}
		}

		[Browsable(true)]
		[Category("Data")]
		[Description("The base type of the objects to be provided.")]
		[TypeConverter(typeof(OpenAccess.RT.PersclassTypeConverter))]
		/// <summary>
		/// The base type of the objects to be provided.
		/// Sample: dbnet.dbXXX.Employee
		/// </summary>
		public Type BaseType 
		{
			get 
			{
				return baseType;
			}
			set 
			{
				if (DesignMode) 
				{
					try 
					{
						// In design mode the type is looked up among persistent classes by full
						// name; if the lookup throws, the given type is kept.
						string name = value.FullName;
						baseType = OpenAccess.RT.PersistentClassesProvider.Find(name);
					} 
					catch (Exception)
					{
						baseType = value;
					}
				} 
				else 
				{
					baseType = value;
				}
			}
		}

		[Category("Data")]
		[Browsable(true)]
		[Description("The method the set of objects will be provided.")]
		[DefaultValue(ResultMethodType.Query)]
		/// <summary>
		/// Returns the result method type. Manual, Query, Request (web service)
		/// </summary>
		public ResultMethodType ResultMethod 
		{
			get 
			{
				return resType;
			}
			set 
			{
				resType = value;
			}
		}

		[Category("Data")]
		[Browsable(false)]
		[Description("The select statement used by query/filter.")]
		/// <summary>
		/// Contains an OQL statement if the persistent objects are obtained by a query.
		/// </summary>
		public string OQLStatement 
		{
			get 
			{
				return oqlStatement;
			}
			set 
			{
				oqlStatement = value;
			}
		}

		[Category("Data")]
		[Browsable(false)]
		[Description("The name of a webmethod that provide container data.")]
		[DefaultValue(null)]
		/// <summary>
		/// The full name (Type.Method) of the web method that provides the container data.
		/// </summary>
		public string RequestName 
		{
			get{ return requestName; }
			set
			{
				// check whether the given value makes sense as the name of the webmethod
				if (value == null || value.Length == 0)
				{
					requestName = value;
					return;
				}
				int last;
				int first;
				first = last = value.LastIndexOf('.');
				// Values with no dot, a leading dot or a trailing dot are ignored and the previous
				// name stays; for example "Svc.GetItems" is accepted, "GetItems" is not.
				if (first > 0 && first < value.Length-1)
				{
					requestName = value;
				}
			}
		}

		[Category("Data")]
		[Browsable(true)]
		[Description("A name for the result to identify it.")]
		[DefaultValue("")]
		/// <summary>
		///The name of this object provider. Inside an application, there can exist more than one object provider for each 
		///ObjectContextProvider component.
		/// </summary>
		public string ResultName 
		{
			get 
			{
				return resName;
			}
			set 
			{
				resName = value;
			}
		}

		[Category("Data")]
		[Browsable(false)]
		[Description("The fetch group to use.")]
		[DefaultValue(null)]
		/// <summary>
		/// The FetchGroup applied to the Query in the container helper.
		/// </summary>
		public string FetchGroup
		{
			get
			{
				return fetchGroup;
			}
			set
			{
				fetchGroup = value;
			}
		}

		[Category("Data")]
		[Browsable(false)]
		[Description("The number of objects that should be prefetched from the database server.")]
		[DefaultValue(30)]
		public int PrefetchValue
		{
			get
			{
				return prefetchValue;
			}
			set
			{
				prefetchValue = value;
			}
		}
		#endregion

		#region Data retrieval methods (private)
		void InitializeDataSource(bool refresh) 
		{
			if (DesignMode) return;
			// No data source is built without a base type or a context; Objects then stays null.
			if (baseType == null || ObjectContext == null)
			{
				return;
			}
			// For an object scope only the Query result method builds a list here; other result
			// methods leave the set unchanged.
			if (ObjectContext is IObjectScope) {
				IObjectScope os = (IObjectScope)ObjectContext;
				if (resType == ResultMethodType.Query) {
					if (oqlStatement!=null && oqlStatement.Length>0) {
						IQuery qu = os.GetOqlQuery(oqlStatement);
						IQueryResult qr = qu.Execute();
						if (myObjectSet != null) {
							myObjectSet.ResetSource(qr, baseType);
						} else {
							myObjectSet = new ObjectListWrapper(os,(IList)qr);
						}
					} else {
						// oql query result is null ==> there exist no source objects.
						if (myObjectSet != null) {
							// An empty statement yields an empty list rather than null, so bound
							// views still have a source.
							myObjectSet.ResetSource(new System.Collections.ArrayList(), baseType);
						} else {
							myObjectSet = new ObjectListWrapper(os,new System.Collections.ArrayList());
						}
					}
				}
			} else if (ObjectContext is ObjectContainer) {
                ObjectContainer oc = (ObjectContainer)ObjectContext;
                IList qr = oc.NamedList(resName);
				// A container must already hold the list named by ResultName; FillContainer
				// creates it when the context is opened.
				if (qr == null) 
				{
					throw new ArgumentException("The container does not have a named list '"+resName+"' as stated in ObjectProvider.ResultName.");
				} 
				else 
				{
					if (myObjectSet != null) {
						myObjectSet.ResetSource(qr, baseType);
					} else {
						myObjectSet = new ObjectListWrapper(oc, qr);
					}
				}
			}
		}

        IList GetObjectSet() {
            if (myObjectSet == null) {
				InitializeDataSource(false);
			}
			return myObjectSet;
		}

        [Category("Data")]
        [Browsable(false)]
        [Description("The manually specified objects.")]
        public object ObjectSource
		{
			set 
			{
				// Setting a source switches to manual mode, so later refreshes keep these objects
				// instead of querying again.
				ResultMethod = ResultMethodType.Manual;
				if (value != null) 
				{
					if (myObjectSet != null) 
					{
						myObjectSet.ResetSource(value,baseType);
					} 
					else 
					{
						// The raw field is used so that assigning a manual source never opens a
						// context or starts a transaction.
						myObjectSet = new ObjectListWrapper(objectContext, value, baseType);
					}
					Refresh();
				} 
				else 
				{
					// A null source releases the current list; Objects may then rebuild it on next
					// access.
					ReleaseList();
				}
			}
		}

		public IList Objects
		{
			get
			{
				return GetObjectSet();
			}
		}

		/// <summary>
		/// The IObjectScope or ObjectContainer in use.
		/// This property can be null after enlisting.
		/// </summary>
		[Browsable(false)]
		public IObjectContext Context
		{
			get
			{
				return ObjectContext;
			}
		}
		#endregion

		#region Management Methods

		public void SaveAll() 
		{
			if (ObjectContext != null) 
			{
				try {
					// Checkpoint commits while keeping the transaction open; where it is
					// unsupported, commit and immediately begin again to keep the same state.
					objectContext.Transaction.Checkpoint();
				} catch (UnsupportedException) {
					objectContext.Transaction.Commit();
					objectContext.Transaction.Begin();
				}
			}
		}

		public void CancelAll() 
		{
			if (ObjectContext != null) 
			{
				ObjectContext.Transaction.Rollback();
                // After a rollback a container is discarded, so the next access creates and fills
                // a fresh one; a scope simply begins a new transaction.
                if (ObjectContext is ObjectContainer) {
                    objectContext = null;
                } else {
                    ObjectContext.Transaction.Begin();
                }
			}
			// Refresh runs even without a context so listeners still get the Refreshed event.
			Refresh();
		}

		private void ReleaseList() 
		{
			if (myObjectSet != null) 
			{
				myObjectSet.Dispose();
			}
			myObjectSet = null;
		}

		private void ResetList() 
		{
			// Manual sets are never rebuilt on refresh; for other methods the existing wrapper is
			// re-sourced so bindings keep the same list object.
			if (resType != ResultMethodType.Manual) {
                if (myObjectSet != null) {
                    InitializeDataSource(true);
                } else {
                    GetObjectSet();
                }
            }
		}

        ///<summary>
        ///Refreshes the component by performing a query to the persistency engine and replacing internal data source.
        ///This affects user interfaces directly.
        ///The cursor is placed on the first item.
        ///</summary>
        public void Refresh() 
		{
			ResetList();
			if (rf != null) 
			{
				rf(this, new EventArgs());
			}
		}
		
		#endregion

		internal object GetService1(Type service) 
		{
			return base.GetService(service);
		}

		#region properties
		private object tag;
		private EventHandler rf;

		[Category("Data")]
		[Description("User-defined data associated with the object.")]
		[Bindable(true)]
		[Localizable(false)]
		[TypeConverter(typeof(StringConverter))]
		[DefaultValue(null)]
		public object Tag
		{
			get 
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}
		#endregion


		#region ISupportInitialize Members

		void ISupportInitialize.BeginInit()
		{
			// do nothing
		}

		void ISupportInitialize.EndInit()
		{
		}

		#endregion


    }
}
