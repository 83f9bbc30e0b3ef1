/*
 * A component that supplies a list of persistent objects for data binding and gets its database
 * context lazily through reflection on a helper type named by ObjectContextProviderTypeName. The
 * helper yields either a scope, through ObjectScope or GetNewObjectScope, or a container, through
 * ObjectContainer or GetNewObjectContainer. Results come from an OQL query on a scope, from a
 * named list in a container (loaded by query or by a web method), or from a manually assigned
 * source. Each result is wrapped in an ObjectListWrapper that Objects returns. When
 * UsePrivateObjectContext is set, providers in one container that share a context reuse the
 * context of the first such provider. SaveAll and CancelAll end the transaction's changes, and
 * Refresh rebuilds the list and raises Refreshed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Drawing.Design;
using System.Resources;
using OpenAccess;
using OpenAccess.RT;
using OpenAccess.RT.Design;
using OpenAccess.Util;
using OpenAccess.Exceptions;
using System.ComponentModel.Design;

namespace OpenAccess
{
	/// <summary>
	/// Summary description for ObjectProvider.
	/// </summary>
	[ToolboxItem(typeof(ObjectProviderToolboxItem)),
        Description("Provides persistent objects automatically for the ObjectView."),
        Designer("OpenAccess.RT.Design.ObjectProviderDesigner", "System.ComponentModel.Design.IDesigner")]
	public class ObjectProvider : System.ComponentModel.Component, ISupportInitialize
	{
		/// <summary>
		/// Contructor 
		/// </summary>
		/// <param name="container">The container to which this component belongs</param>
		public ObjectProvider(IContainer container)
		{
			// Required for Windows.Forms Class Composition Designer support
			container.Add(this);
            // Keeps the owning container so that InitUseImplicitTransaction can scan sibling
            // providers. The parameterless constructor leaves it null, which turns that scan off.
            this.parent_components = container;
			InitializeComponent();
		}

		/// <summary>
		/// Contructor 
		/// </summary>
        public ObjectProvider()
		{
			// Required for Windows.Forms Class Composition Designer support
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Runs only on explicit disposal. It rolls back an owned transaction, then disposes
			// the list wrapper, then a private context, then the component container.
			if( disposing )
			{
                // Only a provider that begins its own transaction rolls it back here. A provider
                // that uses a master's context or an explicitly set one leaves the transaction
                // alone. Changes made since the last SaveAll are lost.
                if (this.objectContext != null && this.useImplicitTransaction)
                {
                    if (this.objectContext.Transaction.IsActive)
                    {
                        this.objectContext.Transaction.Rollback();
                    }
                }

                // The wrapper is disposed before the context that produced its results is
                // released.
                if (this.myObjectSet != null)
                {
                    this.myObjectSet.Dispose();
                }

                if (this.objectContext != null)
                {
                    // The context is disposed only when this provider opened it privately. A
                    // shared context, or one passed to SetObjectContext, is only dereferenced.
                    if (this.UsePrivateObjectContext && !this.hasExplicitScope)
                    {
                        if (this.objectContext is IDisposable)
                        {
                            ((IDisposable)objectContext).Dispose();
                        }
                    }
                    this.objectContext = null;
                }

                if (this.components != null)
                {
				    this.components.Dispose();
                }
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
		}
		#endregion

        /// <summary>
        /// Decides whether this provider begins its own transaction or defers to an earlier sharing
        /// provider. It returns early in design mode. It also does nothing after SetObjectContext,
        /// without a parent container, or when that container holds a single component.
        /// </summary>
        private void InitUseImplicitTransaction()
        {
            if (base.DesignMode)
            {
                return;
            }

            if (!this.hasExplicitScope && this.parent_components != null && this.parent_components.Components.Count > 1)
            {
                ArrayList al = new ArrayList();
                Type t = typeof(ObjectProvider);
                int others = 0;
                ObjectProvider masterop=null;
                // Walks the components in container order and stops at this instance, so only
                // providers added earlier are counted, and the first match becomes the master.
                // Example: A, B and C all share helper H; for C the master is A and others is 2;
                // for A, others is 0.
                foreach (object o in this.parent_components.Components)
                {
                    // Compares full type names, so an instance of a subclass of ObjectProvider
                    // does not count as a match.
                    if (o.GetType().FullName == t.FullName)
                    {
                        ObjectProvider op = (ObjectProvider)o;
                        if (op == this)
                        {
                            break;
                        }
                        // Counts only earlier providers that use the shared context and name the
                        // same helper type, because private providers open their own contexts.
                        if (!op.usePrivateObjectContext)
                        if (op.ObjectContextProviderTypeName.Equals(this.ObjectContextProviderTypeName))
                        {
                            if (masterop == null)
                            {
                                masterop = op;  //find first sharing op
                            }
                            others++;
                        }
                    }
                }

                // No earlier sharing provider exists, so this one is the first and begins the
                // transaction itself.
                if (others == 0)
                {
                    this.useImplicitTransaction = true;
                    return;
                }

                // A private-context provider owns its transaction and has no master. Only a sharing
                // provider hands transaction control to the master, so the shared context is not
                // begun twice.
                if (!usePrivateObjectContext)
                {
                    this.useImplicitTransaction = false;
                    this.masterOP = masterop;
                }
                else
                {
                    this.useImplicitTransaction = true;
                    this.masterOP = null;
                }
            }

        }

        /// <summary>
        /// Resolves the helper's factory methods by reflection and caches them in the helper
        /// fields. When reset is false, an already resolved helper is reused. It throws when no
        /// type name is set or the type cannot be found.
        /// </summary>
        private void InitializeHelper(bool reset)
        {
            if (this.helperType == null || this.helperType.Length == 0)
            {
                throw new ArgumentNullException("ObjectProvider: No helper type specified.");
            }
            if (!reset)
            {
                if (this.scopeHelper != null || this.containerHelper != null)
                {
                    return;
                }
            }
            Type helperType = ClassesProvider.GetClassForName(this.helperType);
            if (helperType != null)
            {
                // A helper that does not implement IObjectContainerProvider is treated as a scope
                // source and must have ObjectScope; GetNewObjectScope is optional. For a container
                // helper both methods may be missing, and then the ObjectContext getter creates no
                // context.
                if (helperType.GetInterface("OpenAccess.Util.IObjectContainerProvider") == null)
                {
                    this.scopeHelper = helperType.GetMethod("ObjectScope");
                    this.scopeHelperPrivate = helperType.GetMethod("GetNewObjectScope");
                    if (this.scopeHelper == null)
                    {
                        throw new MissingMethodException("ObjectProvider: Helper type has no ObjectScope method.");
                    }
                }
                else
                {
                    this.containerHelper = helperType.GetMethod("ObjectContainer");
                    this.containerHelperPrivate = helperType.GetMethod("GetNewObjectContainer");
                }
            }
            else
            {
                throw new TypeLoadException("ObjectProvider: Helper type " + this.helperType + " not found.");
            }
        }

        /// <summary>
        /// Splits RequestName at its last dot into a class name and a method name. For example,
        /// "Svc.Orders.GetAll" gives the class "Svc.Orders" and the method "GetAll". The
        /// RequestName setter only keeps values with an interior dot, so both parts are non-empty.
        /// </summary>
        private void InitializeRequest(bool reset)
        {
            this.webserviceInstance = null;
            int pos = this.RequestName.LastIndexOf('.');
            string cls = this.RequestName.Substring(0, pos);
            string method = this.RequestName.Substring(pos + 1);
            Type webclass = ClassesProvider.GetClassForName(cls);
            if (webclass != null)
            {
                if (webclass != null)
                {
                    // The method is later invoked with no arguments, so it is looked up by name
                    // only.
                    this.webMethod = webclass.GetMethod(method);
                    if (this.webMethod == null)
                    {
                        throw new MissingMethodException("ObjectProvider: '" + cls + "' has no method '" + method + "'");
                    }
                    // An instance method needs an object to run on, so one is built with the
                    // public parameterless constructor and cached. For a static method
                    // webserviceInstance stays null.
                    if (!this.webMethod.IsStatic)
                    {
                        ConstructorInfo cti = webclass.GetConstructor(new Type[0]);
                        if (cti == null || (this.webserviceInstance = cti.Invoke(new Object[0])) == null)
                        {
                            throw new TypeLoadException("ObjectProvider: WebService " + cls + " does not have a public no args ctor.");
                        }
                    }
                }
                else
                {
                    throw new TypeLoadException("ObjectProvider: Request name " + cls + " is not a WebService.");
                }
            }
            else
            {
                throw new TypeLoadException("ObjectProvider: Request name " + cls + " not found.");
            }
        }

        /// <summary>
        /// Can be used to set an individual ObjectContext/Scope or Container.
        /// </summary>
        /// <param name="context"> An initialized ObjectContext or ObjectScope.</param>
        public void SetObjectContext(IObjectContext context)
        {
            // A non-null context is marked explicit. This provider then never begins, rolls back
            // or disposes it, and the sharing logic skips it. Passing null only clears the
            // reference and leaves both flags as they were.
            if (context != null)
            {
                this.useImplicitTransaction = false;
                this.hasExplicitScope = true;
            }
            this.objectContext = context; 
        }
		/// <summary>
		/// Accesses the ObjectContext/Scope of this ObjectProvider. Initializes automatically if necessary.
		/// </summary>
		private IObjectContext ObjectContext
		{
			// Creates the context on first access and caches it in objectContext. In design mode
			// the stored value is returned without creating anything.
			get
			{
                try
                {
                    if (base.DesignMode)
                    {
                        return this.objectContext;
                    }

                    if (this.objectContext == null)
                    {
                        // A sharing provider that is not the first reuses the master's context,
                        // which the master creates on demand, so all sharing providers work in one
                        // context.
                        if (!this.useImplicitTransaction && this.masterOP != null)
                        {
                            this.objectContext = this.masterOP.ObjectContext;
                        }
                        else
                        {
                            this.InitializeHelper(false);
                            if (this.scopeHelper != null)
                            {
                                // The shared scope from ObjectScope is always fetched. For a
                                // private context it is only the fallback: its Database supplies a
                                // fresh scope when GetNewObjectScope is absent.
                                IObjectScope os = (IObjectScope)(this.scopeHelper.Invoke(null, new Object[0]));
                                this.objectContext = os;
                                if (this.usePrivateObjectContext)
                                {
                                    if (this.scopeHelperPrivate != null)
                                    {
                                        this.objectContext = (IObjectScope)(this.scopeHelperPrivate.Invoke(null, new Object[0]));
                                    }
                                    else
                                    {
                                        this.objectContext = os.Database.GetObjectScope();
                                    }
                                }
                            }
                            else if (this.containerHelper != null)
                            {
                                ObjectContainer oc = null;
                                // The private container method is used only when the helper has
                                // one. Otherwise a private provider also gets its container from
                                // ObjectContainer.
                                if (this.usePrivateObjectContext && this.containerHelperPrivate != null)
                                {
                                    oc = (ObjectContainer)(this.containerHelperPrivate.Invoke(null, new Object[0]));
                                }
                                else
                                {
                                    oc = (ObjectContainer)(this.containerHelper.Invoke(null, new Object[0]));
                                }
                                // The container is loaded with this provider's named result before
                                // it becomes the context, so InitializeDataSource can find the
                                // list.
                                this.FillContainer(oc);
                                this.objectContext = oc;
                            }

                            if (this.objectContext != null)
                            {
                                // The transaction is begun only here, at creation. Later reads
                                // return the cached context without beginning it again.
                                if (this.useImplicitTransaction)
                                {
                                    this.objectContext.Transaction.Begin();
                                }
                            }
                        }
                    }
                    return this.objectContext;
                }
                catch (TargetInvocationException e)
                {
                    // Reflection wraps exceptions thrown by helper or web methods, so the inner
                    // exception is rethrown to surface the original error.
                    if (e.InnerException != null)
                    {
                        throw e.InnerException;
                    }
                    else
                    {
                        throw;
                    }
                }
			}
            // Storing a non-null context begins its transaction immediately when this provider
            // owns the transaction.
            set
            {
                this.objectContext = value;
                if (this.objectContext != null)
                {
                    if (this.useImplicitTransaction)
                    {

                        this.objectContext.Transaction.Begin();
                    }
                }
            }
		}

        /// <summary>
        /// Loads the named list only when the container has none yet, so an existing result under
        /// ResultName is kept. Query mode builds a fill instruction from OQLStatement and loads it
        /// through the container's connection. Request mode invokes the web method and wraps its
        /// return value in a change set. Manual mode loads nothing.
        /// </summary>
        private void FillContainer(ObjectContainer oc)
        {
            if (oc != null)
            {
                IList existingResult = oc.NamedList(this.resName);
                if (existingResult == null)
                {
                    ObjectContainer.ChangeSet req = null;
                    if (this.resType == ResultMethodType.Query)
                    {
                        IFillerMethod queryMethod = new FillerMethodOQLQuery(this.OQLStatement);
                        IFillerObjectCollector collector = null;
                        FillInstruction fi = new FillInstruction(this.ResultName, queryMethod, collector);
                        FillInstructionData fid = FillInstruction.Serialize(fi);
                        req = oc.DBConnection.Load(fid);
                    }
                    else if (this.resType == ResultMethodType.Request)
                    {
                        if (this.RequestName == null || this.RequestName.Length == 0)
                        {
                            throw new ArgumentNullException("ObjectProvider: No request name specified.");
                        }
                        // The web method is resolved once and cached in webMethod. Setting
                        // RequestName again does not clear it.
                        if (this.webMethod == null)
                        {
                            this.InitializeRequest(false);
                        }
                        Object result = this.webMethod.Invoke(this.webserviceInstance, new Object[0]);
                        req = new ObjectContainer.ChangeSet(result);
                    }
                    if (req != null)
                    {
                        oc.Apply(req);
                    }
                }
            }
        }

		/// <summary>
		/// The type name of a generated ObjectContextProvider class.
		/// </summary>
        [Description("The type name of a generated ObjectContextProvider class."), 
        Category("Data"), 
        Browsable(true)] 
		public string ObjectContextProviderTypeName
		{
			get
			{
				return this.helperType;
			}
			set
			{
				string oldhelper = this.helperType;
                if (base.DesignMode)
                {
                    this.helperType = value;
                }
                else
                {
                    this.helperType = value; 
                }
                // Changing the helper drops the current context reference and the resolved helper
                // methods, so the next access rebuilds them from the new helper. The old context is
                // not disposed or rolled back.
                if (!oldhelper.Equals(this.helperType))
                {
                    this.objectContext = null;
                    this.scopeHelper = null;
                    this.scopeHelperPrivate = null;
                    this.containerHelper = null;
                    this.containerHelperPrivate = null;
                }
			}
		}

		/// <summary>
		/// Use ObjectContextProviderTypeName.
		/// </summary>
        [Obsolete("Obsolete; use ObjectContextProviderTypeName instead"),
        DesignOnly(true),
        Browsable(false)]
		public string HelperTypeName
		{
			get
			{
                return this.ObjectContextProviderTypeName;
			}
			set
			{
                this.ObjectContextProviderTypeName = value;
			}
		}

		/// <summary>
		/// If this provider uses the shared ObjectContext of the ObjectContextProvider or a private.
		/// </summary>
        [Description("If this provider uses the shared ObjectContext of the ObjectContextProvider or a private."), 
        Category("Data"), 
        Browsable(true), 
        DefaultValue(true)] 
		public bool UsePrivateObjectContext
		{
			get
			{
				return this.usePrivateObjectContext;
			}
			set
			{
                // Switching between private and shared drops the cached context without disposing
                // it. The sharing check then recomputes the master and transaction ownership.
                if (this.usePrivateObjectContext != value)
                {
                    this.objectContext = null;
                }
                this.usePrivateObjectContext = value;
                this.InitUseImplicitTransaction();
			}
		}

		/// <summary>
		/// The base type of the objects to be provided.
		/// </summary>
        [Description("The base type of the objects to be provided."), 
        TypeConverter(typeof(OpenAccess.RT.PersclassTypeConverter)),
        Category("Data"), 
        Browsable(true)] 
		public Type BaseType
		{
			get
			{
				return this.baseType;
			}

			set
			{
                // In design mode the type is replaced by the type that PersistentClassesProvider
                // finds under the same full name. The given value is kept if the lookup throws. At
                // run time the value is stored as given.
                if (base.DesignMode)
                {
                    try
                    {
                        string s = value.FullName;
                       
                        this.baseType = PersistentClassesProvider.Find(s);
                    }
                    catch (Exception)
                    {
                        this.baseType = value;
                    }
                }
                else
                {
			        this.baseType = value;
                }
			}
		}

		/// <summary>
        /// The method the set of objects will be provided.
		/// </summary>
        [Description("The method the set of objects will be provided."), 
        Category("Data"),
        Browsable(true),
        DefaultValue(ObjectProvider.ResultMethodType.Query)]
        public ResultMethodType ResultMethod
        {
            get
            {
                return this.resType;
            }
            set
            {
                this.resType = value;
            }
        }

		/// <summary>
		/// The select statement used by query/filter.
		/// </summary>
		[Description("The select statement used by query/filter."), 
			Category("Data"), 
			Browsable(false)] 
		public string OQLStatement
		{
			get
			{
				return this.oqlStatement;
			}
			set
			{
				this.oqlStatement = value;
			}
		}

        /// <summary>
        /// The name of a webmethod that provide container data.
        /// </summary>
        [Description("The name of a webmethod that provide container data."), 
			Category("Data"), 
            Browsable(false),
            DefaultValue(null)] 
        public string RequestName
        {
            get
            {
                return this.requestName;
            }
            set
            {
                // Null or empty clears the name. A value whose last dot is missing, at position 0,
                // or the final character is ignored and the previous name stays. For example,
                // "SvcGet", ".Get" and "Svc." are rejected, while "Svc.Get" is stored.
                if (value != null && value.Length > 0)
                {
                    int pos = value.LastIndexOf('.');
                    int len = value.Length;
                    if (pos <= 0 || pos >= (len - 1))
                    {
                        return;
                    }
                }
                this.requestName = value;
            }
        }

		/// <summary>
		/// A name for the result to identify it.
		/// </summary>
        [Description("A name for the result to identify it."),
        Category("Data"),
        Browsable(true),
        DefaultValue("")] 
        public string ResultName
        {
            get
            {
                return this.resName;
            }
            set
            {
                this.resName = value;
            }
        }

        /// <summary>
        /// The fetch group to use.
        /// </summary>
        [Description("The fetch group to use."), 
			Category("Data"), 
			Browsable(false), 
			DefaultValue(null)] 
        public string FetchGroup
        {
            get
            {
                return this.fetchGroup;
            }
            set
            {
                this.fetchGroup = value;
            }
        }

        /// <summary>
        /// The number of objects that should be prefetched from the database server.
        /// </summary>
        [Description("The number of objects that should be prefetched from the database server."), 
			Category("Data"), 
            Browsable(false),
			DefaultValue(30)] 
        public int PrefetchValue
        {
            get
            {
                return this.prefetchValue;
            }
            set
            {
                this.prefetchValue = value;
            }
        }

		/// <summary>
		/// Initializes the Objects-Provider
		/// </summary>
		private void InitializeDataSource(bool refresh)
		{
            // Builds the wrapper from the context, or rebinds an existing one. An existing wrapper
            // is reset to the new source rather than replaced, so bound consumers keep the same
            // list object.
            if (base.DesignMode)
            {
                return;
            }

            // Reading ObjectContext here may create the context and begin its transaction, so the
            // first list access also opens the database session. Nothing is built without
            // BaseType.
            if (this.baseType != null && this.ObjectContext != null)
            {
                if (this.ObjectContext is IObjectScope)
                {
                    IObjectScope os = (IObjectScope)this.ObjectContext;
                    // On a scope only Query mode produces a result. Without an OQL statement the
                    // list is bound to an empty ArrayList. Request and Manual modes leave the
                    // wrapper untouched.
                    if (this.resType == ResultMethodType.Query)
                    {
                        if (this.oqlStatement != null && this.oqlStatement.Length > 0)
                        {
                            IQuery q = os.GetOqlQuery(this.oqlStatement);
                            IQueryResult qr = q.Execute(); 
                            if (this.myObjectSet != null)
                            {
                                this.myObjectSet.ResetSource(qr, this.baseType);
                            }
                            else
                            {
                                this.myObjectSet = new ObjectListWrapper(os, qr);
                            }
                        }
                        else
                        {
                            if (this.myObjectSet != null)
                            {
                                this.myObjectSet.ResetSource(new ArrayList(), this.baseType);
                            }
                            else
                            {
                                this.myObjectSet = new ObjectListWrapper(os, new ArrayList());
                            }
                        }
                    }
                }
                else if (this.ObjectContext is ObjectContainer)
                {
                    ObjectContainer oc = (ObjectContainer)this.ObjectContext;
                    // On a container the named list must already exist. In Query and Request modes
                    // FillContainer loaded it when the container was created.
                    IList myIList = oc.NamedList(this.resName);
                    if (myIList == null)
                    {
                        throw new ArgumentException("The container does not have a named list '" + this.resName + "' as stated in ObjectProvider.ResultName.");    
                    }
                    if (this.myObjectSet != null)
                    {
                        this.myObjectSet.ResetSource(myIList, this.baseType);
                    }
                    else
                    {
                        this.myObjectSet = new ObjectListWrapper(oc, myIList);
                    }
                }
            } 
		}

		/// <summary>
		/// Creates, if manual result, a new wrapper for the object list and fills it.
		/// </summary>
		private IList GetObjectSet()
		{
			// The first read builds the list, and later reads return the same wrapper until
			// ReleaseList clears it. The result stays null in design mode, without BaseType, or
			// without a context.
			if (this.myObjectSet == null)
			{
				this.InitializeDataSource(false);
			}
            return this.myObjectSet;
		}

		/// <summary>
		/// The fixed set of objects.
		/// </summary>
        [Description("The manually specified objects."), 
			Category("Data"), 
			Browsable(false)] 
		public object ObjectSource
		{
			set 
			{
                // Assigning switches to Manual mode so that Refresh stops reloading from the
                // context. Assigning null releases the list but leaves the mode as Manual.
                this.ResultMethod = ResultMethodType.Manual;
				if (value != null)
				{
                    if (this.myObjectSet != null)
                    {
                        this.myObjectSet.ResetSource(value, this.baseType);
                    }
                    else
                    {
                        // Reads the objectContext field rather than the property, so a context
                        // that does not exist yet is passed as null instead of being created.
                        this.myObjectSet = new ObjectListWrapper(objectContext, value, baseType);
                    }
                    // In Manual mode Refresh reloads nothing, but it still raises Refreshed so
                    // bound views update.
                    this.Refresh(); //refr handles gui update
				}
				else
				{
                    this.ReleaseList();
				}
			}
		}

        public System.Collections.IList Objects
        {
            get
            {
                return this.GetObjectSet();
            }
        }

		/// <summary>
		/// Returns the ObjectContext/Scope the ObjectProvider is connected to.
		/// </summary>
        [Browsable(false)]
        public IObjectContext Context
		{
			get
			{
				try
				{
					return this.ObjectContext;
				}
				catch (TargetInvocationException e)
				{
					if (e.InnerException != null)
					{
						throw e.InnerException;
					}
					else
					{
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Commits all changes since the last save point.
		/// </summary>
        public void SaveAll()
		{
            // Reading ObjectContext may create the context first. Checkpoint commits while keeping
            // the transaction open. When the context does not support it, a commit followed by a
            // new Begin has the same effect.
            if (this.ObjectContext != null)
            {
                try
                {
                    this.objectContext.Transaction.Checkpoint();
                }
                catch (UnsupportedException)
                {
                    this.objectContext.Transaction.Commit();
                    this.objectContext.Transaction.Begin();
                }
            }
		}

		/// <summary>
		/// Resets all changes since the last save point, clears all OA caches and sets it up again.
		/// </summary>
		public void CancelAll()
		{
            // The rollback affects every provider that shares this context, because they use the
            // same transaction.
            if (this.ObjectContext != null)
            {
                this.objectContext.Transaction.Rollback();

                //clear list, either re-init or delete existing
                if (this.ObjectContext is ObjectContainer)
                {
                    // A container is dropped after rollback, so the next access creates and
                    // reloads a fresh container and begins a new transaction. A scope keeps its
                    // context and begins a new transaction here.
                    this.objectContext = null; //not too nice but we don't wont the SetContext stuff
                }
                else //scope
                {
                    this.ObjectContext.Transaction.Begin();
                }
            }
            // Rebuilds the list from the restored state and notifies subscribers.
            this.Refresh();
        }

		/// <summary>
		/// Closes result handles, but doesn't touch the ObjectContext/Scope.
		/// </summary>
		private void ReleaseList()
		{
			// Disposes the wrapper and clears the reference, so the next read of Objects builds a
			// new wrapper.
			if (this.myObjectSet != null) //if not released
			{
				this.myObjectSet.Dispose();
			}
			myObjectSet = null;
		}

		/// <summary>
		/// Resets the result content, repositions the cursor to the first record.
		/// </summary>
		private void ResetList()
		{
            // Manual lists are never reloaded. In the other modes an existing wrapper is rebound
            // to fresh results, and a missing one is built.
            if (this.ResultMethod != ResultMethodType.Manual)
            {
			    if (this.myObjectSet != null)
			    {
                    this.InitializeDataSource(true);
			    }
			    else
			    {
				    this.GetObjectSet(); //doesn't open the handle
			    }
            }
		}

		/// <summary>
		/// Re-reads all fetched objects from the database.
		/// </summary>
		public void Refresh()
		{
			// Subscribers are notified after the list is rebuilt, including in Manual mode where
			// nothing was reloaded.
			this.ResetList();

			//fire event
            if (af != null)
            {
                af(this, new EventArgs());
            }
		}
        /// <summary>
        /// Makes the protected GetService callable from the rest of the assembly.
        /// </summary>
        internal object GetService1(Type service)
        {
            return this.GetService(service);
        }
        /// <summary>
        /// Manual takes objects from ObjectSource, Query runs OQLStatement, and Request calls the
        /// method named by RequestName to load a container list.
        /// </summary>
        public enum ResultMethodType
        {
            Manual,
            Query,
            Request
        }

        private Container components = null;

        private IContainer parent_components = null;

        /// <summary>
        /// Null until the first access. It is cleared when the helper or the privacy setting
        /// changes, and by CancelAll for containers.
        /// </summary>
        private IObjectContext objectContext = null;

        /// <summary>
        /// True means this provider opens its own context instead of reusing the helper's shared
        /// one.
        /// </summary>
        private Boolean usePrivateObjectContext = true;

        /// <summary>
        /// Set by SetObjectContext. It keeps this provider from disposing the context and from
        /// joining the sharing logic.
        /// </summary>
        private Boolean hasExplicitScope = false;

        /// <summary>
        /// True when this provider begins and rolls back the transaction itself rather than leaving
        /// that to a master or an outside owner.
        /// </summary>
        private Boolean useImplicitTransaction = true;

        /// <summary>
        /// While empty, InitializeHelper throws, so no context can be created.
        /// </summary>
        private String helperType = "";

        private Type baseType = null;

        private ObjectListWrapper myObjectSet = null;

        private ResultMethodType resType = ResultMethodType.Query;

        private String oqlStatement = null;

        private String requestName = null;

        private String resName = "";

        private String fetchGroup = null;

        private int prefetchValue = 30;

        private MethodInfo scopeHelper = null;

        private MethodInfo scopeHelperPrivate = null;

        private MethodInfo containerHelper = null;

        private MethodInfo containerHelperPrivate = null;

        private MethodInfo webMethod = null;

        /// <summary>
        /// The first earlier provider in the same container that shares a context through the same
        /// helper. Its context is reused.
        /// </summary>
        private ObjectProvider masterOP = null;

        private Object webserviceInstance;

        public event EventHandler Refreshed
        {
            // Synchronized locks the instance while handlers are added or removed.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                af += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                af -= value;
            }
        }

        private EventHandler af; //for multicaster operation 

        private object tag;

		/// <summary>
		/// User-defined data associated with the control.
		/// </summary>
		[DefaultValue(null), 
			Category("Data"), 
			Description("User-defined data associated with the object."), 
			Localizable(false), 
			Bindable(true),
			TypeConverter(typeof(StringConverter))] 
		public object Tag
		{
			get
			{
				return this.tag;
			}
			set
			{
				this.tag = value;
			}
		}

        /// <summary>
        /// Both initialization hooks are empty, so property setters take effect immediately even
        /// during designer initialization.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
