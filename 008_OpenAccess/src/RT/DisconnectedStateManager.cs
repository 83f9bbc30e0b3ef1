/*
 * Holds the field values, lifecycle state and identity of a persistent object while it is
 * detached, and serves as the state manager that enhanced objects call for field reads and writes.
 * Values sit in a per-field object array in which a shared marker means "not loaded": reads throw
 * on it, and writes first pass through _makeDirty, which needs an active transaction on the
 * container and moves CLEAN to DIRTY. Embedded objects get their own manager that points back to
 * the embedding manager and slot, so their changes dirty the embedding object. updateFrom merges a
 * received copy's state, using an action code computed from the old and new states.
 */
namespace OpenAccess.RT
{
	using System;
	using OpenAccess.Reflect;
	using java.util;
	using OpenAccess.SPI.dataobjects;
	using System.Runtime.Serialization;
	using OpenAccess.RT.Offline;

	/// <summary>
	/// Because the class implements ISerializable, only what GetObjectData writes is saved:
	/// identity, state, before-image, embedding slot and manager, and lock info. The field value
	/// array, owner, container and metadata are not saved. A deserialized instance therefore has
	/// data null until it is assigned, and cmd is rebuilt from the class name.
	/// </summary>
	[Serializable]
	internal class DisconnectedStateManager : com.valvirel.spi.OfflineStateManager, com.valvirel.spi.ExtendedStateManager, StateManager, ISerializable
	{
		/// <summary>
		/// The type is registered so that the persistent class registry accepts it as a state
		/// manager. Because this runs before any instance is built, the marker is set before any
		/// constructor fills slots with it.
		/// </summary>
		static DisconnectedStateManager()
		{
			PersistentClassesRegistry.registerAuthorizedStateManagerClass(ClassHelper.FromType(typeof(DisconnectedStateManager)));
			invalidFieldContentMarker = InvalidFieldMarker.instance;
		}

		/// <summary>
		/// The binding support is fetched on first use and reused after that; every exception this
		/// class builds comes from it.
		/// </summary>
		private static com.valvirel.spi.BindingSupportIfc getBindingSupport()
		{
			if (_bindingsupport == null) _bindingsupport = BindingSupportImpl.Instance;
			return _bindingsupport;
		}

        // Creates a new PCNull statemanager.

		internal DisconnectedStateManager(ObjectContainer rep, Class c, DisconnectedOID id)
		{
			// Proxy constructor: there is no owner, and every slot starts as the marker, so any
			// field read throws until data is supplied. _makeDirty also rejects the PROXY state.
			this.cmd = DisconnectedClassMetaData.get(c);
			int fieldCount = cmd.getNumberOfFields();
			repository = rep;
            data = new Object[fieldCount];
            oid = id;
			state = DisconnectedStates.PROXY;
			for (int i = 0; i < fieldCount; i++)
				data[i] = invalidFieldContentMarker;
		}


		//when we serialize a retrieved object, we convert it to a disconnected one,
		//if this object is an SCO with a container FCO, then we need to serialize it
		//along with the owning FCO

		internal DisconnectedStateManager(Class c, com.valvirel.spi.OfflineStateManager fco, int fcoSlot, PersistenceCapable sco)
		{
			// Constructor for an embedded object. The container is taken from the embedding
			// manager, so both share one container. The cast to DisconnectedStateManager throws
			// InvalidCastException if the embedding manager is a different implementation.
			this.cmd = DisconnectedClassMetaData.get(c);
			int fieldCount = cmd.getNumberOfFields();
			repository = (ObjectContainer)fco.getRepository();
			data = new Object[fieldCount];
			embeddingFCO = (DisconnectedStateManager)fco;
			embeddingField = fcoSlot;
			owner = sco;
			state = DisconnectedStates.PROXY;
			for (int i = 0; i < fieldCount; i++)
				data[i] = invalidFieldContentMarker;

		    // register yourself with the PC
            if (sco != null)
            {
                // The manager attaches itself before the fields are pulled, because ProvideField
                // calls back into the pc's current state manager. Each provided*Field callback
                // stores the value and runs _setDirty up the embedding chain.
                sco.OpenAccessEnhancedReplaceStateManager(this);
                // Only managed field numbers are pulled; other slots keep the marker and read as
                // not loaded.
                for (int i = cmd.managedFields.Length-1; i >= 0; --i)
                    sco.OpenAccessEnhancedProvideField(cmd.managedFields[i]);
                sco.OpenAccessEnhancedReplaceFlags();
            }
		}

        // Deserialization constructor
        internal DisconnectedStateManager(ObjectContainer rep, object[] fields, bool[] managedFields, Class c, object id)
		{
			// The fields array is kept by reference, not copied, so the caller must not reuse it.
			// The new state is CLEAN.
			repository = rep;
			cmd = DisconnectedClassMetaData.get(c);

            data = fields;
			oid = (DisconnectedOID)id;
			state = DisconnectedStates.CLEAN;

            // Unmanaged slots are overwritten with the marker, and managed flags are reset to
            // false, so the caller's flag array is cleared as a side effect. managedFields must be
            // at least as long as fields. Example: fields {a,b} with flags {true,false} gives data
            // {a,marker} and flags {false,false}.
            for(int i = fields.Length-1; i>=0; --i)
				if(managedFields[i] == false)
					data[i] = DisconnectedStateManager.invalidFieldContentMarker;
                else
                    managedFields[i] = false;
        }

		// Creates a new StateManager & PC together
		internal DisconnectedStateManager(ObjectContainer op, DisconnectedOID id,
                            PersistenceCapable pc, bool newlyInserted)
		{
			// Unlike the other constructors, this one does not prefill slots with the marker.
			// Unmanaged slots stay null, so they count as loaded and their getters return type
			// defaults.
			cmd = DisconnectedClassMetaData.get(pc.GetType());
			int fieldCount = cmd.getNumberOfFields();
			repository = op;
			data = new Object[fieldCount];
			oid = id;
			owner = pc;
			state = newlyInserted ? DisconnectedStates.INSERT : DisconnectedStates.DIRTY;

            // This must come before ProvideField, which calls back into the pc's current state
            // manager to store each value.
            pc.OpenAccessEnhancedReplaceStateManager(this);

            for (int i = cmd.managedFields.Length - 1; i >= 0; --i)
                pc.OpenAccessEnhancedProvideField(cmd.managedFields[i]);

            pc.OpenAccessEnhancedReplaceFlags();
		}

        /// <summary>
        /// All fields are left at their defaults; cmd and data stay null until assigned.
        /// </summary>
        protected DisconnectedStateManager()
        {
        }

        /// <summary>
        /// The metadata's own array is returned, not a copy, so changing it changes the metadata.
        /// </summary>
        public int[] getManagedFields()
		{
			return cmd.managedFields;
		}

		/// <summary>
		/// The live array is returned; a slot holding invalidFieldContentMarker has not been
		/// loaded.
		/// </summary>
		public object[] getData()
		{
			return data;
		}

        //used by deserialization, when DSM is created with invalid fields and then the corresponding fields values are copied
		internal void setData(object[] d)
		{
			// Only the reference is swapped. The array must hold one slot per metadata field,
			// because every getter and setter indexes it by field number.
			this.data = d;
        }

		/// <summary>
		/// Unlike getOwner and Owner, this never creates an instance; it returns null if no pc is
		/// attached yet.
		/// </summary>
		public PersistenceCapable getPCNoCreate()
		{
			return owner;
		}

		internal String FieldName(int i)
		{
			return cmd.getFieldName(i);
		}

		internal System.Type FieldType(int f, short w)
		{
			return cmd.getFieldType(f, w);
		}

		Object com.valvirel.spi.OfflineStateManager.getOptLockInfo()
		{
			return optLock;
		}

		/// <summary>
		/// Java Number values are normalized to a boxed long so that lock values compared later
		/// share one type. Other objects are stored as given, and null clears the value.
		/// </summary>
		void com.valvirel.spi.OfflineStateManager.setOptLockInfo(object o)
		{
			java.lang.Number n = o as java.lang.Number;
			if (n != null)
				o = n.longValue();
			optLock = o;
		}

        internal static void notimpl(String s)
		{
			throw getBindingSupport().@internal("Not Implemented: " + s);
		}

		private static void forbidden()
		{
			throw getBindingSupport().@internal("Call not allowed");
		}

		internal DisconnectedOID OID
		{
			get
			{
				return oid;
			}

			set
			{
				this.oid = value;
			}
		}

		/// <summary>
		/// A null scope means no restriction; otherwise the test is whether the managed class can
		/// be assigned to scope.
		/// </summary>
		internal bool CanBeAssignedTo(System.Type scope)
		{
			if (scope == null)
				return true;
			return scope.IsAssignableFrom(cmd.clazz.ToType());
		}

		/// <summary>
		/// Loaded slots are pushed back into the owner. ReplaceField calls the replacing*Field
		/// callbacks, so marker slots are skipped, since _prov would throw on them. This takes the
		/// same lock as getOwner.
		/// </summary>
		internal void UpdatePC()
		{
			lock (this)
			{
				if (owner != null && state != 1) // to skip the case when we are doing this in a constructor of this sm
                    for(int i = cmd.managedFields.Length -1; i>=0; --i)
                    {
                        int j = cmd.managedFields[i];
					    if (data[j] != invalidFieldContentMarker)
						    owner.OpenAccessEnhancedReplaceField(j);
                    }
			}
		}

        #region ExtendedStateManager implementation

		Object com.valvirel.spi.ExtendedStateManager.getObjectId()
		{
			return OID;
		}

		/// <summary>
		/// Anything other than a DisconnectedOID throws InvalidCastException; null is accepted.
		/// </summary>
		void com.valvirel.spi.OfflineStateManager.setObjectId(object l)
		{
			this.OID = (DisconnectedOID) l;
		}

        void com.valvirel.spi.OfflineStateManager.setClean()
        {
            this.state = DisconnectedStates.CLEAN;
        }        
		
        bool com.valvirel.spi.OfflineStateManager.isClean()
		{
			return state == DisconnectedStates.CLEAN;
		}

		bool com.valvirel.spi.OfflineStateManager.isProxy()
		{
			return state == DisconnectedStates.PROXY;
		}

		/// <summary>
		/// The container is flagged as modified before the state changes, so the deletion counts as
		/// a change to be collected.
		/// </summary>
		void com.valvirel.spi.OfflineStateManager.markDeleted()
		{
            ((com.valvirel.spi.ObjectRepository)repository).setModified();
			state = DisconnectedStates.DELETE;
		}

		//only called when it is a copy of online state manager, when cloning offline pcs and state managers
		//using serialization
		internal void setNew()
		{
			state = DisconnectedStates.INSERT;
		}

        //only called when it is a part of a graph serialized from a disconnected copy of an online pc state
        //it happens that an "updated"(data retrieved) pc is serialized to a disconnected copy and then this
        //copy is again serialized and sent back, the collector that serializes the object graph obviously
        // iterates over all objects of the graph including proxies state managers, this can't be avoided, but
        // we can revert proxy sm with dirty state back to proxy.
        internal void setProxy()
        {
            state = DisconnectedStates.PROXY;
        }

        // only called from DisconnectedStateCollector
		internal bool isNewDirtyDel()
		{
			return state == DisconnectedStates.INSERT || state == DisconnectedStates.DIRTY || state == DisconnectedStates.DELETE;
		}

		void com.valvirel.spi.OfflineStateManager.setDirty()
		{
			state = DisconnectedStates.DIRTY;
		}

		/// <summary>
		/// Only DELETE changes here. A temporary oid gives INSERT, and any other oid gives DIRTY.
		/// States not listed, such as PDELETE, match no case and stay as they are.
		/// </summary>
		void com.valvirel.spi.OfflineStateManager.markAdded()
		{
			switch (state)
			{
				case DisconnectedStates.INSERT:
				case DisconnectedStates.PROXY:
				case DisconnectedStates.CLEAN:
				case DisconnectedStates.DIRTY:
					// NOP
					break;
				case DisconnectedStates.DELETE:
					if (this.oid.isTemporary())
						state = DisconnectedStates.INSERT;
					else
						state = DisconnectedStates.DIRTY;
					break;
			}
		}


		/// <summary>
		/// PDELETE is separate from DELETE: isDeleted and isNewDirtyDel report only DELETE.
		/// </summary>
		void com.valvirel.spi.OfflineStateManager.markPersistentDeleted()
		{
			state = DisconnectedStates.PDELETE;
		}

		internal bool isPersistentDeleted()
		{
			return state == DisconnectedStates.PDELETE;
		}

		bool com.valvirel.spi.OfflineStateManager.isLoaded(int slot)
		{
			return data[slot] != invalidFieldContentMarker;
		}
        #endregion

        /// <summary>
        /// Only a shared placeholder is recorded, not a copy of data, so getBeforeImage can tell
        /// whether the object has been dirtied from CLEAN but cannot restore old values.
        /// </summary>
        private void takeSnapshot()
        {
            previousState = invalidPreviousState;
        }

		static object invalidPreviousState = new object();

		public Object getBeforeImage()
		{
			return previousState;
		}

		/// <summary>
		/// The pc is created lazily under the instance lock. UpdatePC takes the same lock again,
		/// which is allowed because Monitor locks are reentrant. The data check avoids indexing a
		/// null array, such as on an instance deserialized before setData.
		/// </summary>
		private PersistenceCapable getOwner()
		{
			lock (this)
			{
				if (owner == null)
				{
				     // create a new instance of this object
				     owner = PersistentClassesRegistry.getInstance().newInstance(cmd.clazz, this);

                     //by calling method newInstance, there is no assurance that the
                     //pc will be initialized with the passed state manager, so we do it here ourselves
                     owner.OpenAccessEnhancedReplaceStateManager(this);

				    owner.OpenAccessEnhancedReplaceFlags();

                    //right after this method is called - object is updated
                    //so we need to check if object is newly created, or
                    //data is stored in it
					if (data != null)
                        UpdatePC();
				}
			}
			return owner;
		}

		private void objectInserted(Object o)
		{
			objectInserted(o, -1);
		}

		/// <summary>
		/// Value types are treated as embedded objects; every other type takes the unbound2fco
		/// path.
		/// </summary>
		private static bool isSCO(Type t)
		{
			return t.IsValueType;
		}

		/// <summary>
		/// A new manager registers itself with pc in its constructor, so the result does not need
		/// to be kept. When this manager is itself embedded, the new one attaches to this manager's
		/// embedding manager and slot, so nested embedded objects report to the top level.
		/// </summary>
		private void unbound2sco(PersistenceCapable pc, Class c, int slot)
		{
			if (embeddingFCO != null)
			    new DisconnectedStateManager(c, embeddingFCO, embeddingField, pc);
            else
            {
                //when we are copying modified online data into a clean one
                //we simply set the SM of this SCO embedded to the FCO - which
                //will then copy the fields of the SCO through CopySM
			    new DisconnectedStateManager(c, this, slot, pc);
            }
		}

		private static void unbound2fco(PersistenceCapable pc)
		{
		}

		/// <summary>
		/// Returns true for values that are not persistence-capable and false for those that are.
		/// An object already managed for another container throws a transaction conflict.
		/// setObjectField ignores the return value.
		/// </summary>
		private bool objectInserted(Object o, int slot)
		{
			PersistenceCapable pc = o as PersistenceCapable;
			if (pc != null)
			{
				DisconnectedStateManager sm = getSM(pc);
				if (sm == null)
				{
					Type t = pc.GetType();
					if (isSCO(t))
						unbound2sco(pc, ClassHelper.FromType(t), slot );
					else
						unbound2fco(pc);
				}
				else if (sm.repository != repository)
					throw getBindingSupport().transactionConflict("Mixed object graph: object from another ObjectContainer", pc);
				return false;
			}
			return true;
		}

		short com.valvirel.spi.ExtendedStateManager.getState()
		{
			// This always throws; the return exists only to satisfy the compiler.
			forbidden();
			return 0;
		}

		PersistenceCapable com.valvirel.spi.ExtendedStateManager.getPersistenceCapable()
		{
			return getOwner();
		}

		internal PersistenceCapable Owner
		{
			get
			{
				return getOwner();
			}
		}

        // StateManager implementation

		sbyte StateManager.replacingFlags(PersistenceCapable pc)
		{
			return 1;
		}

		/// <summary>
		/// A candidate that is an SMQuery receives this manager in its found field, and the pc
		/// keeps this manager. Any other candidate is returned unchanged, so the pc switches to it.
		/// </summary>
		StateManager StateManager.replacingStateManager(PersistenceCapable pc, StateManager sm)
		{
			SMQuery q = sm as SMQuery;
			if (q != null)
			{
				q.found = this;
				return this;
			}
			return sm;
		}

		bool StateManager.isDeleted(PersistenceCapable pc)
		{
			return state == DisconnectedStates.DELETE;
		}

		bool StateManager.isDirty(PersistenceCapable pc)
		{
			return state == DisconnectedStates.DIRTY || state == DisconnectedStates.DELETE || state == DisconnectedStates.INSERT;
		}

		/// <summary>
		/// Proxies throw. Otherwise every field is reported as not loaded, so field access goes
		/// through the get*Field callbacks.
		/// </summary>
		bool StateManager.isLoaded(PersistenceCapable pc, int field)
		{
			if (state == DisconnectedStates.PROXY)
			    throw getBindingSupport().unaccessibleObject("Object is detached and cannot be loaded.", oid);
			return false;
		}


		bool StateManager.isNew(PersistenceCapable pc)
		{
			return state == DisconnectedStates.INSERT;
		}

		bool StateManager.isPersistent(PersistenceCapable pc)
		{
			return false;
		}

		bool StateManager.isTransactional(PersistenceCapable pc)
		{
			return false;
		}

		/// <summary>
		/// The container is told about the owner, but no persistence manager exists offline, so
		/// null is returned.
		/// </summary>
		PersistenceManager StateManager.getPersistenceManager(PersistenceCapable pc)
		{
            if (repository != null)
                ((com.valvirel.spi.ObjectRepository)repository).hello(owner);
			return null;
		}

		/// <summary>
		/// An embedded object dirties its embedding manager at its own slot. That manager's
		/// _makeDirty checks the transaction and its own state. A top-level object just flags the
		/// container as modified.
		/// </summary>
		private void __makeDirty()
		{
			if (embeddingFCO != null)
			{
				embeddingFCO._makeDirty(embeddingField);
				return;
			}
			else
				((com.valvirel.spi.ObjectRepository)repository).setModified();
		}

		/// <summary>
		/// The transaction check runs before the state switch, so even writes to INSERT or DIRTY
		/// objects need an active transaction. Example: a CLEAN object written at field 3 marks the
		/// container or embedding manager, becomes DIRTY, records the snapshot placeholder and runs
		/// _setDirty. PDELETE falls to the default case and throws.
		/// </summary>
		private void _makeDirty(int field)
		{
			if (!repository.Transaction.IsActive)
			    throw new OpenAccess.Exceptions.TransactionNotActiveException();
			switch (state)
			{
				case DisconnectedStates.CLEAN:
					__makeDirty();
					state = DisconnectedStates.DIRTY;
					// The snapshot is taken only on the first CLEAN to DIRTY change; later writes
					// leave it alone.
					takeSnapshot();
					_setDirty(field);
					break;
				case DisconnectedStates.DIRTY:
					_setDirty(field);
					break;
				case DisconnectedStates.PROXY:
					throw getBindingSupport().unaccessibleObject("Object is detached and cannot be loaded.", oid);
				case DisconnectedStates.INSERT:
					_setDirty(field);
					break;
				case DisconnectedStates.DELETE:
					throw getBindingSupport().unaccessibleObject("Object is already deleted", oid);
				default:
					throw getBindingSupport().unaccessibleObject("Object has unhandled state", oid);
			}
		}

		void StateManager.makeDirty(PersistenceCapable pc, String fieldName)
		{
			_makeDirty(cmd.getFieldNumber(fieldName));
		}

		Object StateManager.getObjectId(PersistenceCapable pc)
		{
			// Only the owner may ask; any other pc, including one used while owner is still null,
			// throws.
			if (pc == owner)
				return oid;
			throw getBindingSupport().@internal("getobjectId with wrong object");
		}

		object StateManager.getTransactionalObjectId(PersistenceCapable pc)
		{
			forbidden();
			return null;
		}

		void StateManager.preSerialize(PersistenceCapable pc)
		{
		}
		/// <summary>
		/// Reads fail on slots holding the marker and do not fall back to the pc's own value.
		/// </summary>
		private void _checkLoaded(int field)
		{
		    if (data[field] == invalidFieldContentMarker)
				throw getBindingSupport().unaccessibleObject("Field " + FieldName(field) + " is not loaded and can't be fetched.", oid);
		}

		/// <summary>
		/// The currentValue argument is ignored; the stored slot is authoritative.
		/// </summary>
		bool StateManager.getBooleanField(PersistenceCapable pc, int field, bool currentValue)
		{
			_checkLoaded(field);
			return _getBooleanField(field);
		}

		char StateManager.getCharField(PersistenceCapable pc, int field, char currentValue)
		{
			_checkLoaded(field);
			return _getCharField(field);
		}

		sbyte StateManager.getByteField(PersistenceCapable pc, int field, sbyte currentValue)
		{
			_checkLoaded(field);
			return _getByteField(field);
		}

		short StateManager.getShortField(PersistenceCapable pc, int field, short currentValue)
		{
			_checkLoaded(field);
			return _getShortField(field);
		}

		int StateManager.getIntField(PersistenceCapable pc, int field, int currentValue)
		{
			_checkLoaded(field);
			return _getIntField(field);
		}

		long StateManager.getLongField(PersistenceCapable pc, int field, long currentValue)
		{
			_checkLoaded(field);
			return _getLongField(field);
		}

		float StateManager.getFloatField(PersistenceCapable pc, int field, float currentValue)
		{
			_checkLoaded(field);
			return _getFloatField(field);
		}

		double StateManager.getDoubleField(PersistenceCapable pc, int field, double currentValue)
		{
			_checkLoaded(field);
			return _getDoubleField(field);
		}

		String StateManager.getStringField(PersistenceCapable pc, int field, String currentValue)
		{
			_checkLoaded(field);
			return _getStringField(field);
		}

		Object StateManager.getObjectField(PersistenceCapable pc, int field, Object currentValue)
		{
			_checkLoaded(field);
			return _getObjectField(field);
		}

		void StateManager.setBooleanField(PersistenceCapable pc, int field, bool currentValue,
						  bool newValue)
		{
			// Dirtying comes first, so a write that is refused (no transaction, proxy, deleted)
			// leaves the slot untouched. ReplaceField then copies the stored value back into the
			// pc through the replacing callback.
			_makeDirty(field);
			_setBooleanField(field, newValue);
			pc.OpenAccessEnhancedReplaceField(field);
		}

		void StateManager.setCharField(PersistenceCapable pc, int field, char currentValue,
					       char newValue)
		{
			_makeDirty(field);
			_setCharField(field, newValue);
			pc.OpenAccessEnhancedReplaceField(field);
		}

		void StateManager.setByteField(PersistenceCapable pc, int field, sbyte currentValue,
					       sbyte newValue)
		{
			_makeDirty(field);
			_setByteField(field, newValue);
			pc.OpenAccessEnhancedReplaceField(field);
		}

		void StateManager.setShortField(PersistenceCapable pc, int field, short currentValue,
						short newValue)
		{
			_makeDirty(field);
			_setShortField(field, newValue);
			pc.OpenAccessEnhancedReplaceField(field);
		}

		void StateManager.setIntField(PersistenceCapable pc, int field, int currentValue,
					      int newValue)
		{
			_makeDirty(field);
			_setIntField(field, newValue);
			pc.OpenAccessEnhancedReplaceField(field);
		}

		void StateManager.setLongField(PersistenceCapable pc, int field, long currentValue,
					       long newValue)
		{
			_makeDirty(field);
			_setLongField(field, newValue);
			pc.OpenAccessEnhancedReplaceField(field);
		}

		void StateManager.setFloatField(PersistenceCapable pc, int field, float currentValue,
						float newValue)
		{
			_makeDirty(field);
			_setFloatField(field, newValue);
			pc.OpenAccessEnhancedReplaceField(field);

		}

		void StateManager.setDoubleField(PersistenceCapable pc, int field, double currentValue,
						 double newValue)
		{
			_makeDirty(field);
			_setDoubleField(field, newValue);
			pc.OpenAccessEnhancedReplaceField(field);
		}

		void StateManager.setStringField(PersistenceCapable pc, int field,
						 String currentValue, String newValue)
		{
			_makeDirty(field);
			_setStringField(field, newValue);
			pc.OpenAccessEnhancedReplaceField(field);
		}

		/// <summary>
		/// Value-type fields go through the object path, so embedded values also pass through
		/// objectInserted.
		/// </summary>
		void StateManager.setValueTypeField(PersistenceCapable pc, int field,
						    Object currentValue, Object newValue)
		{
			((StateManager)this).setObjectField(pc, field, currentValue, newValue);
		}

		Object StateManager.getValueTypeField(PersistenceCapable pc, int field,
						      Object currentValue)
		{
			return ((StateManager)this).getObjectField(pc, field, currentValue);
		}

		void StateManager.setObjectField(PersistenceCapable pc, int field,
						 Object currentValue, Object newValue)
		{
			// The order matters: state and transaction are checked first, then embedded values are
			// registered and container mismatches are rejected, and only then is the slot stored.
			this._makeDirty(field);
			objectInserted(newValue, field);
			this._setObjectField(field, newValue);
			pc.OpenAccessEnhancedReplaceField(field);
		}

		/// <summary>
		/// Cached per instance. It is not serialized, so it is fetched again after deserialization,
		/// which needs the container to be set.
		/// </summary>
		private com.valvirel.spi.ObjectRepository.ReferenceHelper referenceHelper()
		{
			if (refHelper == null)
				refHelper = ((com.valvirel.spi.ObjectRepository)repository).referenceHelper(cmd.clazz);
			return refHelper;
		}

		private bool canContainReferences(int field)
		{
			return referenceHelper().canContainReferences(field);
		}

		/// <summary>
		/// The field number is not used. Only the embedding slot travels up the chain, and at the
		/// top-level manager the call does nothing.
		/// </summary>
		private void _setDirty(int field)
		{
			if (embeddingFCO != null)
				embeddingFCO._setDirty(embeddingField);
		}

		/// <summary>
		/// provided*Field callbacks run when the pc hands over its values through ProvideField.
		/// They store values without any transaction or state check.
		/// </summary>
		void StateManager.providedBooleanField(PersistenceCapable pc, int field,
						       bool currentValue)
		{
			_setDirty(field);
			_setBooleanField(field, currentValue);
		}

		void StateManager.providedCharField(PersistenceCapable pc, int field,
						    char currentValue)
		{
			_setDirty(field);
			_setCharField(field, currentValue);
		}

		void StateManager.providedByteField(PersistenceCapable pc, int field,
						    sbyte currentValue)
		{
			_setDirty(field);
			_setByteField(field, currentValue);
		}

		void StateManager.providedShortField(PersistenceCapable pc, int field,
						     short currentValue)
		{
			_setDirty(field);
			_setShortField(field, currentValue);
		}

		void StateManager.providedIntField(PersistenceCapable pc, int field,
						   int currentValue)
		{
			_setDirty(field);
			_setIntField(field, currentValue);
		}

		void StateManager.providedLongField(PersistenceCapable pc, int field,
						    long currentValue)
		{
			_setDirty(field);
			_setLongField(field, currentValue);
		}

		void StateManager.providedFloatField(PersistenceCapable pc, int field,
						     float currentValue)
		{
			_setDirty(field);
			_setFloatField(field, currentValue);
		}

		void StateManager.providedDoubleField(PersistenceCapable pc, int field,
						      double currentValue)
		{
			_setDirty(field);
			_setDoubleField(field, currentValue);
		}

		void StateManager.providedStringField(PersistenceCapable pc, int field,
						      String currentValue)
		{
			_setDirty(field);
			_setStringField(field, currentValue);
		}

		/// <summary>
		/// The value is stored through the object path, and null is always returned.
		/// </summary>
		object StateManager.providedValueTypeField(PersistenceCapable pc, int field,
							     Object currentValue)
		{
			((StateManager)this).providedObjectField(pc, field, currentValue);
			return null;
		}

		void StateManager.providedObjectField(PersistenceCapable pc, int field,
						      Object currentValue)
		{
			_setDirty(field);
			_setObjectField(field, currentValue);
		}

		/// <summary>
		/// replacing*Field callbacks need the slot to be loaded, so UpdatePC and setters never push
		/// the marker into a pc.
		/// </summary>
		private void _prov(int field)
		{
			_checkLoaded(field);
		}

		bool StateManager.replacingBooleanField(PersistenceCapable pc, int field)
		{
			_prov(field);
			return _getBooleanField(field);
		}

		sbyte StateManager.replacingByteField(PersistenceCapable pc, int field)
		{
			_prov(field);
			return _getByteField(field);
		}

		char StateManager.replacingCharField(PersistenceCapable pc, int field)
		{
			_prov(field);
			return _getCharField(field);
		}

		short StateManager.replacingShortField(PersistenceCapable pc, int field)
		{
			_prov(field);
			return _getShortField(field);
		}

		int StateManager.replacingIntField(PersistenceCapable pc, int field)
		{
			_prov(field);
			return _getIntField(field);
		}

		long StateManager.replacingLongField(PersistenceCapable pc, int field)
		{
			_prov(field);
			return _getLongField(field);
		}

		float StateManager.replacingFloatField(PersistenceCapable pc, int field)
		{
			_prov(field);
			return _getFloatField(field);
		}

		double StateManager.replacingDoubleField(PersistenceCapable pc, int field)
		{
			_prov(field);
			return _getDoubleField(field);
		}

		String StateManager.replacingStringField(PersistenceCapable pc, int field)
		{
			_prov(field);
			return _getStringField(field);
		}

		Object StateManager.replacingValueTypeField
		    (PersistenceCapable pc, int field)
		{
			return ((StateManager)this).replacingObjectField(pc, field);
		}

		Object StateManager.replacingObjectField(PersistenceCapable pc, int field)
		{
			_prov(field);
			return _getObjectField(field);
		}


		/// <summary>
		/// Proxies add no references. Only fields the reference helper lists are walked, and null
		/// and marker slots are skipped. Passing anything other than the owner throws.
		/// </summary>
		void com.valvirel.spi.OfflineStateManager.getReferencedObjects(com.valvirel.spi.ObjectRepository.ReferenceCollector coll,
							      PersistenceCapable FCOorItsSCO)
		{
			if (FCOorItsSCO == owner)
			{
				if (state == DisconnectedStates.PROXY) return;
				com.valvirel.spi.ObjectRepository.ReferenceHelper rh = referenceHelper();
				int[] fields = rh.getReferencingFieldNums();
                for (int i = fields.Length - 1; i >= 0; --i)
                {
                    int fieldNo = fields[i];
                    Object fieldValue = data[fieldNo];
                    if (fieldValue != null && fieldValue != invalidFieldContentMarker)
						    rh.extractReferences(fieldValue, fieldNo, coll, this);
                }
            }
			else
				notimpl("getReferencedobjects : SCO");
		}



		/// <summary>
		/// Example: with an owner, class name Order, an oid that prints as 42 and lock 5, the
		/// result is "&lt;" + state name + ":PC:Order:42:V:5&gt;". A missing owner drops "PC:", and
		/// a missing lock prints "?".
		/// </summary>
		public sealed override String ToString()
		{
			string ownerState = this.owner == null ? "" : "PC:";
			string opts = this.optLock !=null ? this.optLock.ToString() : "?";
			string clazzName = cmd.getName() + ":";
			return "<" + DisconnectedStates.StateName(this.state) + ":"  
				+ ownerState + clazzName + this.oid + ":V:" + opts + ">";
		}

		/// <summary>
		/// A container that is not an ObjectContainer throws InvalidCastException. Because this
		/// field is not serialized, it has to be set again after deserialization.
		/// </summary>
		void com.valvirel.spi.OfflineStateManager.setRepository(com.valvirel.spi.ObjectRepository repos)
		{
			this.repository = (ObjectContainer)repos;
		}

		com.valvirel.spi.ObjectRepository com.valvirel.spi.OfflineStateManager.getRepository()
		{
			return repository;
		}

		com.valvirel.spi.ExtendedPersistenceManager com.valvirel.spi.ExtendedStateManager.getPersistenceManager()
		{
			return null;
		}


		/// <summary>
		/// A null slot gives the type's default. Otherwise the unboxing cast needs the exact boxed
		/// type, so for example a boxed long in a bool or int slot throws InvalidCastException.
		/// </summary>
		private bool _getBooleanField(int field)
		{
			if (data[field] == null)
				return false;
			return (bool)data[field];
		}

		private void _setBooleanField(int field, bool newValue)
		{
			data[field] = newValue;
		}

		private sbyte _getByteField(int field)
		{
			if (data[field] == null) return 0;
			return (sbyte)data[field];
		}

		private void _setByteField(int field, sbyte newValue)
		{
			data[field] = newValue;
		}

		private char _getCharField(int field)
		{
			if (data[field] == null)
				return '\0';
			return (char)data[field];
		}

		private void _setCharField(int field, char newValue)
		{
			data[field] = newValue;
		}

		private short _getShortField(int field)
		{
			if (data[field] == null)
				return 0;
			return (short)data[field];
		}

		private void _setShortField(int field, short newValue)
		{
			data[field] = newValue;
		}

		private int _getIntField(int field)
		{
			if (data[field] == null)
				return 0;
			return (int)data[field];
		}

		private void _setIntField(int field, int newValue)
		{
			data[field] = newValue;
		}

		private long _getLongField(int field)
		{
			if (data[field] == null)
				return 0;
			return (long)data[field];
		}

		private void _setLongField(int field, long newValue)
		{
			data[field] = newValue;
		}

		private float _getFloatField(int field)
		{
			if (data[field] == null)
				return 0;
			return (float)data[field];
		}

		private void _setFloatField(int field, float newValue)
		{
			data[field] = newValue;
		}

		private double _getDoubleField(int field)
		{
			if (data[field] == null)
				return 0;
			return (double)data[field];
		}

		private void _setDoubleField(int field, double newValue)
		{
			data[field] = newValue;
		}

		/// <summary>
		/// No null check is needed here: a null slot stays null, and a non-string slot throws on
		/// the cast.
		/// </summary>
		private String _getStringField(int field)
		{
			return (String)data[field];
		}

		private void _setStringField(int field, String newValue)
		{
			data[field] = newValue;
		}

		private Object _getObjectField(int field)
		{
			return data[field];
		}

		private void _setObjectField(int field, Object newValue)
		{
			data[field] = newValue;
		}

		/// <summary>
		/// An existing manager is reused only if it is embedded in this same manager, compared by
		/// reference. A pc with no manager gets a new embedded one, and a manager embedded
		/// elsewhere throws.
		/// </summary>
		public static DisconnectedStateManager getSM4SCO(PersistenceCapable sco, com.valvirel.spi.OfflineStateManager fcoSM, int slot)
		{
			DisconnectedStateManager sm = getSM(sco);
			if (sm == null)
				return new DisconnectedStateManager(ClassHelper.FromType(sco.GetType()), fcoSM, slot, sco);
			if ((object)sm.embeddingFCO == (object)fcoSM)
				return sm;
			throw getBindingSupport().@internal("SCO of different FCO");
		}

		private static DisconnectedStateManager getSM(PersistenceCapable pc)
		{
			return SMQuery._getSM(pc);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The reader accepts only this exact value, so any change to the written layout must
			// change it on both sides.
			info.AddValue("v", (byte)6);
			info.AddValue("oid", this.oid);
			info.AddValue("clazz", this.cmd.getName());
			info.AddValue("state", this.state);
			info.AddValue("prev", this.previousState);
			info.AddValue("fcoField", this.embeddingField);
			info.AddValue("optLock", this.optLock);
			// The embedding manager is serialized as an object graph of its own, so an embedded
			// object's manager carries its top-level manager with it.
			info.AddValue("fco", this.embeddingFCO);
		}

		protected DisconnectedStateManager(SerializationInfo info, StreamingContext context)
		{
			Type t = typeof(object);
			// Any other value fails with a generic exception before any field is read.
			int v = info.GetByte("v");
			if (v == 6)
			{
				this.oid = (DisconnectedOID)info.GetValue("oid", t);
				string className = info.GetString("clazz");
				this.state = (sbyte)info.GetByte("state");
				this.previousState = info.GetValue("prev", t);
				this.embeddingField = info.GetInt32("fcoField");
				this.optLock = info.GetValue("optLock", typeof(Object));
				this.embeddingFCO = (DisconnectedStateManager)info.GetValue("fco", typeof(DisconnectedStateManager));
				try
				{
					// Metadata is resolved from the stored class name, so that class must be
					// resolvable on the receiving side.
					this.cmd = DisconnectedClassMetaData.get(ClassesProvider.GetClassForName(className));
				}
				catch (Exception)
				{
					throw;
				}
			}
			else
				throw new Exception("DisconnectedStateManager serialization using wrong version.");
		}

		//this method can only be called after dsmgr has been deserialized into
		//a consistent state
		//it is meant for checking the consistency of dsmgr before it is actually
		//inserted into the local pools
		internal void CheckSerializationConsistency(com.valvirel.spi.ObjectRepository.ReferenceCollector coll)
		{
  	          // This walks the reference fields the same way getReferencedObjects does, but
  	          // without the owner and proxy checks. data and the container must already be set.
  	          com.valvirel.spi.ObjectRepository.ReferenceHelper rh = referenceHelper();
		      int[] fields = rh.getReferencingFieldNums();
			  for (int i = fields.Length - 1; i >= 0; --i)
			  {
			      int fieldNo = fields[i];
			      Object fieldValue = data[fieldNo];
			      if (fieldValue != null && fieldValue != invalidFieldContentMarker)
				      rh.extractReferences(fieldValue, fieldNo, coll, this);
		      } 
		}
		  
        //state update always happens client side. Each dsmgr checks its state and decides
        //what state transition to take base on its old state and its requested new state.
        //but there is one predefined hard coded action: new state ---> dirty
        //this is for merging a serializaed new instance(a copy of a faulted new object created before the serialization)
        //we need to record this change of state back in the pc intePool at the client side
        // the returned short indicates what to do based on the result of state transition
	internal short updateFrom(DisconnectedStateManager other)
	{
            // The oid has to match only when this manager is not in INSERT; the class must be the
            // same Class instance.
            if ((state != DisconnectedStates.INSERT) && !oid.Equals(other.oid))
			            throw new OpenAccess.OpenAccessException("DisconnectedStateManager: oid mismatch",false);
            if (!System.Object.ReferenceEquals(cmd.clazz, other.cmd.clazz))
                        throw new OpenAccess.OpenAccessException("DisconnectedStateManager: class mismatch",false);
				
			// Action returns bit flags that are applied in this order: 1 copies the lock info, 2
			// adopts the other state, 8 removes the oid from named sets, and 16 forces PDELETE and
			// evicts the oid.
			short action = DisconnectedStates.Action(state, other.state);
			if ((action & 1) != 0)
                optLock = other.optLock;
            if ((action & 2) != 0)
                state = other.state;
            if ((action & 8) != 0)
                repository.RemoveFromNamedSets(oid);
            if ((action & 16) != 0)
			{
				//this is when it is in PDELETE state, we want to deregister this dsm with the PC, so we set the state to PDELETE
				state = DisconnectedStates.PDELETE;
				repository.Evict(oid);
			}
            // Only bits 4 and 32 (36 = 4 + 32) are returned for the caller to act on; the others
            // were already applied above. Example: action 3 copies lock and state and returns 0.
            return (short) (action & 36);
 	}

		#region CLONER stuff

		/// <summary>
		/// The stored slots for the managed fields are copied into a new pc through CopySM.
		/// </summary>
		void com.valvirel.spi.OfflineStateManager.FillNewObject(PersistenceCapable pc, com.valvirel.spi.ObjectRepositoryMerger mrg, StateManager onlineSm)
		{
			CopySM.CopyTo(pc, this.data, mrg, onlineSm, this.cmd.managedFields);
		}

		StateManager com.valvirel.spi.OfflineStateManager.BeginFillFields(StateManager pcsm, PersistenceCapable toPC, com.valvirel.spi.ObjectRepositoryMerger m)
		{
			// A filler is returned for the caller to pass to EndFillFields when it is done.
			return CopySM.Begin(pcsm, toPC, this, m);
		}

		void com.valvirel.spi.OfflineStateManager.EndFillFields(StateManager filler)
		{
			((CopySM)filler).End();
		}

		void com.valvirel.spi.OfflineStateManager.CreateCopy(PersistenceCapable pc, StateManager sm, com.valvirel.spi.ExtendedPersistenceManager pm, int[] dfg)
		{
			// The pc's values are copied from its online state manager into this manager's slots
			// for the managed fields.
			CopySM.CopyFrom(pc, sm, this, pm, dfg, this.getManagedFields());
		}
		#endregion


		#region VALVIREL.java methods
		public object getVersion(PersistenceCapable pc)
		{
			// These entry points throw on any call.
			throw new OpenAccess.OpenAccessException("not implemented yet!", true);
		}

		public object replacingObjectId(PersistenceCapable pc, object newoid)
		{
			throw new OpenAccess.OpenAccessException("not implemented yet!", true);
		}

		public object replacingVersion(PersistenceCapable pc, object version)
		{
			throw new OpenAccess.OpenAccessException("not implemented yet!", true);
		}

		public void providedLoadedFieldList(PersistenceCapable pc, BitSet loaded)
		{
			throw new OpenAccess.OpenAccessException("not implemented yet!", true);
		}

		public BitSet replacingLoadedFieldList(PersistenceCapable pc, BitSet loaded)
		{
			throw new OpenAccess.OpenAccessException("not implemented yet!", true);
		}

		public void providedModifiedFieldList(PersistenceCapable pc, BitSet modified)
		{
			throw new OpenAccess.OpenAccessException("not implemented yet!", true);
		}

		public BitSet replacingModifiedFieldList(PersistenceCapable pc, BitSet modified)
		{
			throw new OpenAccess.OpenAccessException("not implemented yet!", true);
		}

		#endregion

		/// <summary>
		/// One marker instance is shared by all managers, and slots are compared with it by
		/// reference.
		/// </summary>
		[NonSerialized]
		internal static InvalidFieldMarker invalidFieldContentMarker;

		/// <summary>
		/// Not serialized; it is created again on demand by getOwner.
		/// </summary>
		[NonSerialized]
		private PersistenceCapable owner = null;

		[NonSerialized]
		private ObjectContainer repository;

		private DisconnectedOID oid;
		/// <summary>
		/// Holds one of the DisconnectedStates constants.
		/// </summary>
		private sbyte state;
		private Object previousState;
		private Object[] data;
		/// <summary>
		/// Slot of this embedded object within embeddingFCO; embeddingFCO is null for top-level
		/// objects.
		/// </summary>
		private int embeddingField;
		private DisconnectedStateManager embeddingFCO;
		private Object optLock;
		[NonSerialized]
		private DisconnectedClassMetaData cmd;
		[NonSerialized]
		private com.valvirel.spi.ObjectRepository.ReferenceHelper refHelper;
		[NonSerialized]
		static com.valvirel.spi.BindingSupportIfc _bindingsupport = null;
	}
}
