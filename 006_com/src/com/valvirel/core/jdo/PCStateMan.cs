/*
 * Tracks the lifecycle of one persistence-capable instance for a persistence manager. It holds the
 * instance's field values in a State, decides when missing fields must be fetched through the real
 * manager, and moves the instance between transient, hollow, clean, dirty, new and deleted states,
 * which are kept as bit combinations in stateM. The enhanced instance calls back into the
 * field-access and replacing/provided methods; those paths fetch fields, record before-images, and
 * mark the instance transactional and dirty. At flush or commit the manager calls
 * prepareCommitOrFlush, which either fills a to-store state and registers it, together with
 * origState for optimistic checks, or queues a delete; commit and rollback then choose the next
 * state. One of the init overloads must run first, because it creates the states, the loaded-field
 * flags and the pc link that every other member reads.
 */
using OpenAccess.SPI.dataobjects;
using OpenAccess;
using OpenAccess.RT;
using OpenAccess.RT.weak;
using com.ms.vjsharp.cor;
namespace com.valvirel.core.jdo
{
	using System;
	using com.valvirel.core.common;
	using com.valvirel.core.metadata;
	using com.valvirel.core.logging;
	using OpenAccess.SPI.dataobjects;
	using java.util;
	using java.sql;
	using java.math;

	/// <summary>
	/// This is the internal state manager for PersistenceCapable instances. Each pc instance
	/// has a reference to exactly one of these.
	/// </summary>
	[JavaInterfaces("3;com/valvirel/core/jdo/ValvirelStateManager;com/valvirel/spi/ExtendedStateManager;OpenAccess/RT/weak/IReferenceQueueSupport;")]
	public sealed partial class PCStateMan : ValvirelStateManager, com.valvirel.spi.ExtendedStateManager, IReferenceQueueSupport
	{
		/// <summary>
		/// Set only by addToProcessList, and only while the manager has an active transaction.
		/// commit and rollback read it so that an instance that was only read, never made
		/// transactional, is still hollowed at the end of the transaction. readInTx also reads it,
		/// and clearTxFlags resets it.
		/// </summary>
		private bool addedToProcessList;

		/// <summary>
		/// The real manager is looked up through the proxy on every call, so each call works
		/// against whichever real manager the proxy holds at that moment.
		/// </summary>
		private ValvirelPersistenceManagerImp getPm()
		{
			ValvirelPersistenceManagerImp localRPM = this.pmProxy.getRealPM();
			return localRPM;
		}

		public PMProxy getPmProxy()
		{
			PMProxy localpmProxy = this.pmProxy;
			return localpmProxy;
		}

		/// <summary>
		/// Sets jdoFlags to 1 so that the first field reads on the instance call back into this
		/// manager. pc, oid, the states and the class metadata stay unset until an init overload
		/// runs, and the QueryStateWrapper gets its metadata in the private init.
		/// </summary>
		public PCStateMan(LocalPMCache jdoManagedCache, ModelMetaData jmd, PMProxy perMan)
		{
			this.provisionalPersistent = false;
			this.jdoFlags = 1;
			this.jdoImplHelper = PersistentClassesRegistry.getInstance();
			this.jdoManagedCache = jdoManagedCache;
			this.jmd = jmd;
			this.pmProxy = perMan;
			this.queryStateWrapper = new QueryStateWrapper(this, perMan);
		}

		/// <summary>
		/// Shared setup behind every public init. Arrays are sized from the class metadata:
		/// scoFieldArray gets one slot per SCO field and serves as scratch space for
		/// replaceSCOFields, and loadedFields gets one flag per state field. doChangeChecking
		/// copies the class's changedOptimisticLocking setting, which later decides how much of
		/// origState is kept.
		/// </summary>
		private void init(PersistenceCapable pc, OID oid, ClassMetaData cmd)
		{
			// Only instances that implement IInstanceCallbacks get the PreRemove, PostLoad and
			// PreStore calls made elsewhere in this class.
			if (pc is IInstanceCallbacks)
			{
				this.instanceCallbacks = (IInstanceCallbacks) pc;
			}
			this.classMetaData = cmd;
			this.scoFieldArray = new int[(System.Int32) cmd.scoFieldNos.Length];
			queryStateWrapper.setCmd(cmd);
			this.pc = pc;
			this.oid = oid;
			// Two separate states are built. origState holds values as read, which are used for
			// optimistic checks when storing or deleting. state holds the current values the
			// instance sees.
			this.origState = cmd.createState();
			this.origState.setClassMetaData(cmd);
			this.state = cmd.createState();
			this.state.setClassMetaData(cmd);
			this.loadedFields = new bool[(System.Int32) cmd.stateFields.Length];
			doChangeChecking = classMetaData.changedOptimisticLocking;
		}

		/// <summary>
		/// Returns a fresh, empty state bound to this class's metadata. It is used for the lazily
		/// created beforeState, and to give a deleted instance a real state again, replacing the
		/// shared DELETED_STATE, before it is hollowed or made transient.
		/// </summary>
		private State createStateImp()
		{
			State st = classMetaData.createState();
			st.setClassMetaData(classMetaData);
			State aState = st;
			return aState;
		}

		/// <summary>
		/// One to-store state is kept per manager and cleared, not reallocated, on each prepare.
		/// Whatever the previous flush put into it is gone once this runs again.
		/// </summary>
		private State createToStoreState()
		{
			if (this.toStoreState == null)
			{
				this.toStoreState = classMetaData.createState();
				this.toStoreState.setClassMetaData(classMetaData);
			}
			else
			{
				this.toStoreState.clear();
			}
			State localtoStoreState = this.toStoreState;
			return localtoStoreState;
		}

		/// <summary>
		/// Builds a manager for data that has already been fetched. A new instance is created
		/// through the registry with a proxy state manager, the oid is resolved to a concrete class
		/// from the fetched state, and the state is merged into the empty state. The instance is
		/// then marked persistent without joining the process list, its optimistic fields are
		/// recorded, and field reads are left to call back. For identityType 1, the same case that
		/// replaceApplicationPKFields handles, the key fields are copied from the oid into the
		/// state and pushed into the instance.
		/// </summary>
		public void init(OID oid, ClassMetaData cmd, State aState, ValvirelPersistenceManagerImp rpm)
		{
			init(jdoImplHelper.newInstance(cmd.cls, rpm.createStateManagerProxy(this)), oid, cmd);
			oid.resolve(aState);
			this.state.updateNonFilled(aState);
			// updated sets the persistent bit. In an active datastore transaction it also sets the
			// transactional bit and registers the instance with the transaction.
			updated(rpm, false);
			maintainOrigState(aState, rpm);
			this.setLoadRequired();
			if (cmd.identityType == 1)
			{
				this.state.copyFields(oid);
				pc.OpenAccessEnhancedReplaceFields(classMetaData.pkFieldNos);
			}
		}

		/// <summary>
		/// The embedded manager starts in load-required mode, so reads of embedded fields call back
		/// into it.
		/// </summary>
		public EmbeddedStateManager createEmbeddedSM(FieldMetaData fmd)
		{
			EmbeddedStateManager sm = new EmbeddedStateManager(this, jmd, jdoImplHelper, fmd);
			sm.setLoadRequired();
			EmbeddedStateManager aSm = sm;
			return aSm;
		}

		/// <summary>
		/// Installs the new manager on an existing embedded instance while holding the instance's
		/// lock. The instance then provides every managed field, so the manager captures the
		/// instance's current values before any further access.
		/// </summary>
		public EmbeddedStateManager createEmbeddedSM(PersistenceCapable embeddedPC, FieldMetaData fmd)
		{
			EmbeddedStateManager sm = new EmbeddedStateManager(this, embeddedPC, jmd, fmd);
			lock (embeddedPC)
			{
				embeddedPC.OpenAccessEnhancedReplaceStateManager(sm);
			}
			embeddedPC.OpenAccessEnhancedProvideFields(sm.cmd.allManagedFieldNosArray);
			sm.setLoadRequired();
			EmbeddedStateManager aSm = sm;
			return aSm;
		}
		/// <summary>
		/// Takes the values from a detachable object. This manager is installed on d only long
		/// enough for d to provide all its managed fields, then removed again. The values therefore
		/// end up in this manager's state, while d is left without a state manager. A fresh
		/// instance is then created behind a proxy, and the object starts as persistent-new (30).
		/// </summary>
		public void init(ValvirelDetachable d, OID oid, ValvirelPersistenceManagerImp rpm)
		{
			ClassMetaData cmd = oid.getAvailableClassMetaData();
			init(pc, oid, cmd);
			lock (d)
			{
				d.OpenAccessEnhancedReplaceStateManager((OpenAccess.SPI.dataobjects.StateManager)this);
			}
			d.OpenAccessEnhancedProvideFields(cmd.allManagedFieldNosArray);
			lock (d)
			{
				d.OpenAccessEnhancedReplaceStateManager((OpenAccess.SPI.dataobjects.StateManager)null);
			}
			pc = jdoImplHelper.newInstance(cmd.cls, rpm.createStateManagerProxy(this));
			this.stateM = STATE_P_NEW;
		}

		public ClassMetaData getClassMetaData()
		{
			ClassMetaData localclassMetaData = this.classMetaData;
			return localclassMetaData;
		}

		public int getIndex()
		{
			int localclassMetaData = this.classMetaData.index;
			return localclassMetaData;
		}

		/// <summary>
		/// With change checking on, every field needed for the optimistic comparison is copied into
		/// origState. Otherwise only the version field is copied. Either way origState is what goes
		/// out with a store or delete for the optimistic check.
		/// </summary>
		private void maintainOrigState(State toCopy, ValvirelPersistenceManagerImp rpm)
		{
			if (this.doChangeChecking)
			{
				this.origState.copyFieldsForOptimisticLocking(toCopy, rpm);
			}
			else
			{
				origState.copyOptimisticLockingField(toCopy);
			}
		}

		/// <summary>
		/// Builds a hollow manager from an oid alone. An unresolved oid is accepted only when its
		/// class has no hierarchy, because otherwise the concrete class to instantiate is unknown.
		/// The instance gets this manager directly, not a proxy, and is given a cache key.
		/// </summary>
		public void init(OID oid, ValvirelPersistenceManagerImp rpm)
		{
			if (!oid.isResolved())
			{
				if (oid.getAvailableClassMetaData().isInHierarchy())
				{
					throw BindingSupportImpl.getInstance().@internal("The oid '" + oid.toStringImp() + "' is not resolved to a exact instance type");
				}
			}
			ClassMetaData cmd = oid.getAvailableClassMetaData();
			init(jdoImplHelper.newInstance(cmd.cls, this), oid, cmd);
			oid.resolve(this.state);

			jdoManagedCache.createCacheKey(this);
			setLoadRequired();
			// For identityType 1 the key fields come from the oid, and updated decides the state.
			// With a datastore transaction active the result is 16|8 = 24 (P_CLEAN); with an
			// optimistic or no transaction it is 16. Other identities stay at 16, which is hollow
			// while the state is empty.
			if (cmd.identityType == 1)
			{
				this.state.copyFields(oid);
				this.pc.OpenAccessEnhancedReplaceFields(this.classMetaData.pkFieldNos);
				updated(rpm, false);
			}
			else
			{
				this.stateM = STATE_P_NON_TX;
			}
		}

		public OID getOID()
		{
			OID localOID = this.oid;
			return localOID;
		}

		public PersistenceCapable getPersistenceCapable()
		{
			PersistenceCapable localpc = this.pc;
			return localpc;
		}

		/// <summary>
		/// Returns a real OID only when the oid is still new, no post-insert key generator is used,
		/// identityType is 1, and the state already holds valid key fields. In every other case it
		/// returns null. The OID is built once and cached on NewObjectOID.realOID, so repeated
		/// calls return the same object.
		/// </summary>
		public OID getRealOIDIfAppId()
		{
			OID localrealOID;
			if (!oid.isNew())
			{
				localrealOID = null;
			}
			else if (!classMetaData.postInsertKeyGenerator && classMetaData.identityType == 1 && state.containsValidAppIdFields())
			{
				NewObjectOID nid = (NewObjectOID) oid;
				if (nid.realOID != null)
				{
					localrealOID = nid.realOID;
				}
				else
				{
					OID o = classMetaData.createOID(true);
					state.copyKeyFields(o);
					nid.realOID = o;
					localrealOID = o;
				}
			}
			else
			{
				localrealOID = null;
			}
			return localrealOID;
		}

		/// <summary>
		/// A transient instance that is still managed starts at T_CLEAN (8): the transactional bit
		/// is set but the persistent bit is not.
		/// </summary>
		public void initTransient(PersistenceCapable pc, OID oid)
		{
			init(pc, oid, oid.getClassMetaData());
			this.stateM = STATE_T_CLEAN;
		}

		/// <summary>
		/// state.replaceSCOFields reports how many entries at the front of scoFieldArray it filled
		/// with field numbers. Each of those fields is then pushed back into the instance, so the
		/// instance holds the replacement objects that the state now tracks.
		/// </summary>
		private void replaceSCOFields()
		{
			int len = this.state.replaceSCOFields(pc, pmProxy, scoFieldArray);
			for (int i = len - 1; i >= 0; --i)
			{
				pc.OpenAccessEnhancedReplaceField(this.scoFieldArray[i]);
			}
		}

		[JavaFlags(0)]
		public void replaceUnhandledDotnetSCOFields()
		{
			// Same pattern as replaceSCOFields, limited to the SCO fields that the state method
			// selects. Entries 0 to len-1 of the shared scratch array are replaced into the
			// instance.
			int len = state.replaceUnhandledDotnetSCOFields(pc, getPmProxy(), scoFieldArray);
			for (int i = len - 1; i >= 0; i += -1)
			{
				pc.OpenAccessEnhancedReplaceField(scoFieldArray[i]);
			}
		}

		public void dump()
		{
		}

		/// <summary>
		/// A non-transactional instance may first be hollowed by checkTxDSReadOnPNonTx, so the
		/// answer reflects the state after any forced refetch. The lookup is by state field number.
		/// </summary>
		public bool isLoaded(PersistenceCapable pc, FieldMetaData fmd)
		{
			checkTxDSReadOnPNonTx();
			bool b = isLoadedImp(fmd.stateFieldNo);
			return b;
		}

		public bool isLoaded(PersistenceCapable pc, int field)
		{
			bool b = isLoaded(pc, getFMD(field));
			return b;
		}

		/// <summary>
		/// Add this pc to the PMCache to be prepared at end of tx time.
		/// </summary>
		public void addToProcessList()
		{
			addToProcessList(getPm());
		}

		/// <summary>
		/// Outside an active transaction nothing is recorded, so addedToProcessList stays false and
		/// commit or rollback will not hollow the instance on that account.
		/// </summary>
		private void addToProcessList(ValvirelPersistenceManagerImp rpm)
		{
			if (!rpm.isActive())
			{
				return;
			}
			pmProxy.getRealPM().getCache().addForProcessing(this);
			addedToProcessList = true;
		}

		/// <summary>
		/// Consistency check: throws an internal error when dfgLoaded claims the default fetch
		/// group is in the instance but the state lacks those fields.
		/// </summary>
		private void checkDfgLoaded()
		{
			if (this.dfgLoaded && !this.state.containFields(this.classMetaData.dfgStateFieldNos))
			{
				throw com.valvirel.core.common.BindingSupportImpl.getInstance().@internal(
					"The default Fetch Group fields are supposed to be loaded to the pc instance, but the statedoes not contain it");
			}
		}

		/// <summary>
		/// For field categories 5 and 6, the reference kinds that followRef deletes, the answer
		/// comes from loadedFields at the given index. For every other category it comes from
		/// whether the state holds the field.
		/// </summary>
		public bool isLoadedInternal(PersistenceCapable pc, int field)
		{
			FieldMetaData fmd = getFMD(field);
			bool b = fmd.category == 5 || fmd.category == 6 ? loadedFields[field] : state.containsField(fmd.stateFieldNo);
			return b;
		}

		/// <summary>
		/// A non-transactional instance with data is hollowed, clearing its before-state as well,
		/// when a datastore transaction is active, or when an optimistic transaction finds from the
		/// cache entry's txnCounter that the data is outdated. The next access then refetches the
		/// values inside the transaction.
		/// </summary>
		private void checkTxDSReadOnPNonTx()
		{
			if (this.isPNonTx())
			{
				ValvirelPersistenceManagerImp localRPM = getPm();
				if (localRPM.isActiveDS() || (localRPM.isActiveOptimistic() && this.isOutdatedInCurrentTxn(localRPM)))
				{
					changeToHollowState(true);
				}
			}
		}

		private bool isOutdatedInCurrentTxn(ValvirelPersistenceManagerImp rpm)
		{
			bool b = rpm.doRefreshPNTObjects(cacheEntry.txnCounter);
			return b;
		}

		[JavaFlags(16)]
		public void setLoaded(FieldMetaData fmd)
		{
			loadedFields[fmd.stateFieldNo] = true;
		}

		/// <summary>
		/// Clean and non-transactional instances are hollowed at once, and their cache entry
		/// switches to reference type 3. Every other state only sets toBeEvictedFlag; commitImp
		/// acts on that flag after the transaction ends.
		/// </summary>
		public void evict()
		{
			switch (this.stateM)
			{
				case STATE_P_CLEAN:
					changeToHollowState();
					cacheEntry.changeToRefType(jdoManagedCache.queue, 3);
					break;
				case STATE_P_NON_TX:
					changeToHollowState();
					cacheEntry.changeToRefType(jdoManagedCache.queue, 3);
					break;
				default:
					toBeEvictedFlag = true;
					break;
			}
		}

		public void retrieveReferencesHollow(ValvirelPersistenceManagerImp rpm)
		{
			loadAllPersistentFieldsToPCReferencesHollow(rpm);
		}

		/// <summary>
		/// Fetches the "_retrieveReferencesHollow" group if the state does not hold it, then pushes
		/// each persistent (modifier 1), non-embedded managed field into the instance. New objects
		/// return at once because they have nothing in the store yet.
		/// </summary>
		private void loadAllPersistentFieldsToPCReferencesHollow(ValvirelPersistenceManagerImp rpm)
		{
			if (isNew())
			{
				return;
			}

			FetchGroup fg = classMetaData.getFetchGroup("_retrieveReferencesHollow");
			if (!state.containsFetchGroup(fg))
			{
				rpm.getState(oid, getForReadState(fg), fg, (FieldMetaData) null);
			}
			for (int i = 0; i < classMetaData.managedFields.Length; i++)
			{
				FieldMetaData fmd = classMetaData.managedFields[i];
				if (fmd.persistenceModifier == 1 && !fmd.isEmbeddedRef())
				{
					pc.OpenAccessEnhancedReplaceField(fmd.managedFieldNo);
				}
			}
			// callJDOPostLoad returns early when dfgLoaded is already true, so post-load fires at
			// most once until a reset or hollow clears the flag.
			callJDOPostLoad(rpm.getListeners());
			this.dfgLoaded = true;
		}

		/// <summary>
		/// The fetch plan is loaded into the instance first, so that state.retrieve works on a
		/// state that already holds the plan's fields.
		/// </summary>
		public void retrieve(ValvirelPersistenceManagerImp rpm, FetchPlanIF fPlan)
		{
			loadFetchPlan(rpm, fPlan);
			state.retrieve(rpm, fPlan);
		}

		/// <summary>
		/// Fetches the plan's fields when the state lacks them, then pushes every persistent,
		/// non-fake field of the plan's groups for this class into the instance. Post-load fires,
		/// and dfgLoaded is set, only once the state holds the default fetch group.
		/// </summary>
		private void loadFetchPlan(ValvirelPersistenceManagerImp rpm, FetchPlanIF fPlan)
		{
			if (isNew())
			{
				return;
			}
			if (!state.containsFetchPlan(fPlan))
			{
				rpm.getState(oid, getForReadState(), fPlan, (FieldMetaData) null);
			}
			foreach (FetchGroupField aField in fPlan.getFGFields(classMetaData))
			{
				FieldMetaData fmd = aField.getFmd();
				if (fmd.isPersistent() && !fmd.fake)
				{
					this.pc.OpenAccessEnhancedReplaceField(fmd.managedFieldNo);
				}
			}
			if (!this.dfgLoaded && this.state.containsFetchGroup(this.classMetaData.defaultFetchGroup))
			{
				callJDOPostLoad(rpm.getListeners());
				this.dfgLoaded = true;
			}
		}

		/// <summary>
		/// Re-read all persistent fields.
		/// </summary>
		private void loadAllPersistentFieldsToPC(ValvirelPersistenceManagerImp rpm)
		{
			// New objects have nothing in the store to read, so their in-memory values are left as
			// they are.
			if (this.isNew())
			{
				return;
			}

			FetchGroup fg = this.classMetaData.getFetchGroup("jdoGenieRetrieveFG");
			if (!this.state.containsFetchGroup(fg))
			{
				rpm.getState(this.oid, getForReadState(fg), fg, (FieldMetaData) null);
			}
			// The loop walks allManagedFieldNosArray and uses each entry to index managedFields;
			// only fields whose persistenceModifier is 1 are replaced.
			for (int i = 0; i < this.classMetaData.allManagedFieldNosArray.Length; i++)
			{
				FieldMetaData fmd = this.classMetaData.managedFields[this.classMetaData.allManagedFieldNosArray[i]];
				if (fmd.persistenceModifier == 1)
				{
					this.pc.OpenAccessEnhancedReplaceField(fmd.managedFieldNo);
				}
			}
			this.callJDOPostLoad(rpm.getListeners());
			this.dfgLoaded = true;
		}

		/// <summary>
		/// The for-read state is sent with a fetch only when the fetch group declares for-read
		/// state fields; otherwise null is passed.
		/// </summary>
		private State getForReadState(FetchGroup fGroup)
		{
			State aState = fGroup.containsForReadStateFields() ? this.getForReadState() : null;
			return aState;
		}

		/// <summary>
		/// Returns null when the state is empty or the model's sendStateOnFetch is off. Otherwise
		/// forReadState is created once and filled from the current state only while it is empty.
		/// Later calls reuse the filled copy until it is emptied or its filled flags are cleared by
		/// a hollow or rollback.
		/// </summary>
		private State getForReadState()
		{
			State aState;
			if (state.isEmpty())
			{
				aState = null;
			}
			else
			{
				if (!jmd.sendStateOnFetch)
				{
					aState = null;
				}
				else
				{
					if (this.forReadState == null)
					{
						this.forReadState = classMetaData.createState();
					}
					if (this.forReadState.isEmpty())
					{
						this.state.fillForRead(this.forReadState, getPm());
					}
					aState = this.forReadState;
				}
			}
			return aState;
		}

		/// <summary>
		/// Tells changeToTransient whether the current values are restored (rollback) or replaced
		/// with INIT_STATE values (commit).
		/// </summary>
		private const int EVENT_ROLLBACK = 0;

		private const int EVENT_COMMIT = 1;

		/// <summary>
		/// Each lifecycle state is a sum of the masks below. T_CLEAN 8 is TX, T_DIRTY 12 is
		/// TX|DIRTY, P_CLEAN 24 is PERSISTENT|TX, P_DIRTY 28 adds DIRTY, P_DEL 29 adds DELETE,
		/// P_NEW 30 is PERSISTENT|TX|DIRTY|NEW, and P_NEW_DEL 31 has all five bits. HOLLOW and
		/// P_NON_TX share 16; isHollow and isPNonTx tell them apart by whether the state is empty.
		/// </summary>
		private const int STATE_TRANSIENT = 0;

		private const int STATE_T_CLEAN = 8;

		private const int STATE_T_DIRTY = 12;

		private const int STATE_HOLLOW = 16;

		private const int STATE_P_NON_TX = 16;

		private const int STATE_P_CLEAN = 24;

		private const int STATE_P_DIRTY = 28;

		private const int STATE_P_DEL = 29;

		private const int STATE_P_NEW = 30;

		private const int STATE_P_NEW_DEL = 31;

		// MASK VALUES
		private const int MASK_DELETE = 1;
		private const int MASK_NEW = 2;
		private const int MASK_DIRTY = 4;
		private const int MASK_TX = 8;
		private const int MASK_PERSISTENT = 16;
		/// <summary>
		/// 13 is DELETE|DIRTY|TX (1|4|8). OR-ing it into P_CLEAN 24 gives 29 (P_DEL), into P_NEW 30
		/// gives 31 (P_NEW_DEL), and into P_NON_TX 16 gives 29.
		/// </summary>
		private const int MASK_DELETE_TX_DIRTY = 13;


		/// <summary>
		/// Both placeholders are static and shared by every manager. DELETED_STATE becomes the
		/// state once an instance is deleted, and setOidOnState refuses to write into it.
		/// INIT_STATE is swapped in briefly so that the instance's fields are replaced from it
		/// instead of from the real state, and the real state is restored right after.
		/// </summary>
		private static DeletedState DELETED_STATE = new DeletedState();

		private static InitState INIT_STATE = new InitState();

		/// <summary>
		/// Cleared by makePersistent(false); a provisional call leaves it as it is.
		/// </summary>
		public bool provisionalPersistent;

		public State state;

		private State origState;

		/// <summary>
		/// Holds before-images for rollback. It is created lazily by doBeforeState, and each
		/// setBeforeState overload writes a field only if it is not already present, so the first
		/// recorded value per transaction is the one kept.
		/// </summary>
		private State beforeState;

		private State toStoreState;

		private State forReadState;

		public PersistenceCapable pc;

		public OID oid;

		/// <summary>
		/// Indexed by field number; set by setLoaded and replaceRecursive, cleared per field by
		/// doWrite and in bulk by resetLoadedFields.
		/// </summary>
		private bool[] loadedFields;

		private ClassMetaData classMetaData;

		/// <summary>
		/// The value handed to the instance by replacingFlags. 1 makes field reads call back into
		/// this manager; loadDFGIntoPC and updateDfgFieldMediation set -1 once the default fetch
		/// group has been pushed.
		/// </summary>
		private sbyte jdoFlags;

		/// <summary>
		/// The current lifecycle value, always one of the state constants or a mask combination of
		/// them.
		/// </summary>
		private int stateM;

		/// <summary>
		/// Set by evict for states it cannot evict at once. commitImp then hollows the instance and
		/// switches its cache entry instead of keeping values, and clearTxFlags resets the flag.
		/// </summary>
		public bool toBeEvictedFlag;

		private IInstanceCallbacks instanceCallbacks;

		/// <summary>
		/// Holds the new value only for the duration of setObjectField on an embedded reference;
		/// the finally block resets it to null.
		/// </summary>
		private Object temporaryBoxedEmbedded;

		public readonly QueryStateWrapper queryStateWrapper;

		private PMProxy pmProxy;

		private ModelMetaData jmd;

		public PMCacheEntry cacheEntry;

		private LocalPMCache jdoManagedCache;

		private readonly PersistentClassesRegistry jdoImplHelper;

		private bool addedForDelete;

		/// <summary>
		/// Links in the manager's dirty list. isInDirtyList treats the head, or any node with a
		/// neighbour, as a member.
		/// </summary>
		public PCStateMan prev;

		public PCStateMan next;

		public bool inDirtyList;

		public bool doChangeChecking;

		/// <summary>
		/// rfgLoaded marks the required fetch group as checked; dfgLoaded marks the default fetch
		/// group as pushed into the instance. Hollowing, reset and delete clear both.
		/// </summary>
		private bool rfgLoaded;

		private bool dfgLoaded;

		private int[] scoFieldArray;

		/// <summary>
		/// 0 means not prepared, 1 means prepared for a flush or commit, and 2 means the state was
		/// added to the store container. clearTxFlags resets it to 0.
		/// </summary>
		private int preparedStatus;

		public ClassMetaData owner;

		public void deletePersistent()
		{
			// Returning early for an already deleted instance keeps delete idempotent. It also
			// ends dependent cascades that lead back here, because the delete bit is set before
			// deleteDependents runs.
			if (isDeleted())
			{
				return;
			}
			if (isTransientManaged())
			{
				throw BindingSupportImpl.getInstance().invalidOperation("The deletion of a transient managed instance is not allowed.");
			}
			checkTxDSReadOnPNonTx();
			ValvirelPersistenceManagerImp rpm = getPm();
			// The datastore is told about the first change only, that is, while the instance is
			// not yet dirty and a datastore transaction is active.
			if (!isDirty() && classMetaData.notifyDataStoreOnDirtyOrDelete && rpm.isActiveDS())
			{
				rpm.getStorageManager().notifyDirty(oid);
			}
			bool firePostDelete = false;
			int classIndex = -1;
			LifecycleListenerManager[] listeners = rpm.getListeners();
			// The pre-delete listener's result decides whether post-delete fires at the end, once
			// the state has been replaced.
			if (rpm.hasDeleteListeners())
			{
				classIndex = state.getClassIndex();
				if (listeners[classIndex] != null)
				{
					firePostDelete = listeners[classIndex].firePreDelete(pc);
				}
			}
			if (instanceCallbacks != null)
			{
				IObjectScope scope = (IObjectScope) pmProxy.getUserObject();
				instanceCallbacks.PreRemove(scope);
			}
			resetLoadedFields();
			setLoadRequired();
			rfgLoaded = false;
			dfgLoaded = false;
			// Many-to-many collections are cleared while the real state is still present, because
			// later steps replace it with DELETED_STATE.
			clearMtMCollections();
			// Dirtiness is captured before the mask is applied, since the mask always sets the
			// dirty bit.
			bool wasDirty = isDirty();
			// After this OR the instance reads as deleted, transactional and dirty; for example
			// P_CLEAN 24 becomes P_DEL 29.
			stateM |= MASK_DELETE_TX_DIRTY;
			rpm.addTxStateObject(this);
			addToProcessList(rpm);
			deleteDependents();
			// A for-read state is kept for the delete only when the model sends state on delete,
			// the class has secondary fields, and the instance was clean; otherwise addForDelete
			// falls back to origState.
			if (jmd.sendStateOnDelete && classMetaData.hasSecondaryFields && !wasDirty)
			{
				forReadState = getForReadState();
			}
			else
			{
				forReadState = null;
			}
			origState.clear();
			// The version read goes with the delete (addForDelete) for the optimistic check.
			origState.copyOptimisticLockingField(state);
			state.clear();
			if (beforeState != null)
			{
				beforeState.clear();
			}
			state = DELETED_STATE;
			if (firePostDelete)
			{
				listeners[classIndex].firePostDelete(pc);
			}
		}

		/// <summary>
		/// Cascades the delete through the dependent fetch group. The group is fetched first for
		/// objects that already exist in the store, and each field is then followed by category: 8
		/// for arrays, 7 for collections, 9 for maps, and 5 or 6 for single references.
		/// </summary>
		private void deleteDependents()
		{
			FetchGroup depFetchGroup = classMetaData.depFetchGroup;
			if (depFetchGroup == null)
			{
				return;
			}
			if (!oid.isNew() && !state.containsFetchGroup(depFetchGroup))
			{
				getPm().getState(oid, getForReadState(depFetchGroup), depFetchGroup, (FieldMetaData) null);
			}
			List fields = depFetchGroup.getAllFgFields();
			for (int i = 0; i < fields.size(); i++)
			{
				FetchGroupField fgField = (FetchGroupField) fields.get(i);
				FieldMetaData fmd = fgField.getFmd();
				switch (fmd.category)
				{
					case 8:
						followArray(fmd);
						break;
					case 7:
						followCollection(fmd);
						break;
					case 9:
						followMap(fmd);
						break;
					case 5:
					case 6:
						followRef(fmd);
						break;
				}
			}
		}

		/// <summary>
		/// Adds pairs of a reachable persistent object and the fetch-group names to apply to it
		/// next into result, leaving the walk onward to the caller. An unknown group name adds
		/// nothing. The "_jdoref" group is not fetched up front; each of its fields is read through
		/// doRead instead.
		/// </summary>
		public void collectReachable(string fetchGroup, Collection result)
		{
			FetchGroup fg = classMetaData.getFetchGroup(fetchGroup);
			if (fg == null)
			{
				return;
			}
			bool refGroup = fetchGroup == "_jdoref";
			bool depGroup = fetchGroup == "_jdodep";
			if (!oid.isNew() && !state.containsFetchGroup(fg) && !refGroup)
			{
				getPm().getState(oid, getForReadState(fg), fg, (FieldMetaData) null);
			}
			List fields = fg.getAllFgFields();
			for (int i = 0; i < fields.size(); i++)
			{
				FetchGroupField fgField = (FetchGroupField) fields.get(i);
				FieldMetaData fmd = fgField.getFmd();
				// Only managed reference fields that the group marks to be followed are collected.
				if (!fmd.isRefType() || !fgField.toFollowRefField() || !fmd.isManagedField())
				{
					continue;
				}
				int stateFieldNo = fmd.stateFieldNo;
				if (!refGroup && !oid.isNew())
				{
					pc.OpenAccessEnhancedReplaceField(fmd.managedFieldNo);
				}
				// A missing name list becomes a one-element array holding null. For "_jdoref" and
				// "_jdodep" the same group is passed on to every reached object, so the walk keeps
				// using it.
				string[] nextGroups = fgField.getNextFGroupNames() == null ? new string[1] : fgField.getNextFGroupNames();
				string[] nextKeyGroups = fgField.getNextKeyFGroupNames() == null ? new string[1] : fgField.getNextKeyFGroupNames();
				if (refGroup)
				{
					string[] groups = new string[] { "_jdoref" };
					nextKeyGroups = groups;
					nextGroups = groups;
				}
				else if (depGroup)
				{
					string[] groups = new string[] { "_jdodep" };
					nextKeyGroups = groups;
					nextGroups = groups;
				}
				switch (fmd.category)
				{
					case 8:
					{
						if (refGroup && !oid.isNew())
						{
							doRead(fmd);
						}
						object[] array = (object[]) state.getObjectField(stateFieldNo, pc, pmProxy, oid);
						if (array == null)
						{
							break;
						}
						for (int j = 0; j < array.Length; j++)
						{
							object element = array[j];
							if (element is PersistenceCapable)
							{
								result.add(new object[] { element, nextGroups });
							}
						}
						break;
					}
					case 7:
					{
						if (refGroup && !oid.isNew())
						{
							doRead(fmd);
						}
						Collection collection = (Collection) state.getObjectField(stateFieldNo, pc, pmProxy, oid);
						if (collection == null)
						{
							break;
						}
						Iterator it = collection.iterator();
						while (it.hasNext())
						{
							object element = it.next();
							if (element is PersistenceCapable)
							{
								result.add(new object[] { element, nextGroups });
							}
						}
						break;
					}
					case 9:
					{
						if (refGroup && !oid.isNew())
						{
							doRead(fmd);
						}
						Map map = (Map) state.getObjectField(stateFieldNo, pc, pmProxy, oid);
						if (map == null)
						{
							break;
						}
						Iterator it = map.entrySet().iterator();
						while (it.hasNext())
						{
							Map.Entry entry = (Map.Entry) it.next();
							// For maps, keys get the key group names and values get the value
							// group names; each side is added only if it is a persistent instance.
							object element = entry.getKey();
							if (element is PersistenceCapable)
							{
								result.add(new object[] { element, nextKeyGroups });
							}
							element = entry.getValue();
							if (element is PersistenceCapable)
							{
								result.add(new object[] { element, nextGroups });
							}
						}
						break;
					}
					case 5:
					case 6:
					{
						if (refGroup && !oid.isNew())
						{
							doRead(fmd);
						}
						object referenced = state.getObjectField(stateFieldNo, pc, pmProxy, oid);
						if (referenced is PersistenceCapable)
						{
							result.add(new object[] { referenced, nextGroups });
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Clears every collection field (category 7) in the managed many-to-many group, so that a
		/// deleted object leaves no links behind. The group is fetched first for objects that exist
		/// in the store.
		/// </summary>
		private void clearMtMCollections()
		{
			FetchGroup mtmFetchGroup = classMetaData.managedManyToManyFetchGroup;
			if (mtmFetchGroup == null)
			{
				return;
			}
			if (!oid.isNew() && !state.containsFetchGroup(mtmFetchGroup))
			{
				getPm().getState(oid, getForReadState(mtmFetchGroup), mtmFetchGroup, (FieldMetaData) null);
			}
			List fields = mtmFetchGroup.getAllFgFields();
			for (int i = 0; i < fields.size(); i++)
			{
				FieldMetaData fmd = ((FetchGroupField) fields.get(i)).getFmd();
				if (fmd.category == 7)
				{
					Collection collection = (Collection) state.getObjectField(fmd.stateFieldNo, pc, pmProxy, oid);
					if (collection != null)
					{
						collection.clear();
					}
				}
			}
		}

		/// <summary>
		/// A non-null reference is deleted through its own state manager, which may cascade
		/// further.
		/// </summary>
		private void followRef(FieldMetaData fmd)
		{
			object referenced = state.getObjectField(fmd.stateFieldNo, pc, pmProxy, oid);
			if (referenced != null)
			{
				deletePersistent(referenced);
			}
		}

		private void followCollection(FieldMetaData fmd)
		{
			Collection collection = (Collection) state.getObjectField(fmd.stateFieldNo, pc, pmProxy, oid);
			if (collection == null)
			{
				return;
			}
			Iterator it = collection.iterator();
			while (it.hasNext())
			{
				object element = it.next();
				if (element != null)
				{
					deletePersistent(element);
				}
			}
		}

		private void followArray(FieldMetaData fmd)
		{
			object[] array = (object[]) state.getObjectField(fmd.stateFieldNo, pc, pmProxy, oid);
			if (array == null)
			{
				return;
			}
			for (int i = 0; i < array.Length; i++)
			{
				object element = array[i];
				if (element != null)
				{
					deletePersistent(element);
				}
			}
		}

		/// <summary>
		/// Map keys are deleted when the field has dependentKeys and values when it has
		/// dependentValues. Values are checked for null; keys are passed on as they are.
		/// </summary>
		private void followMap(FieldMetaData fmd)
		{
			Map map = (Map) state.getObjectField(fmd.stateFieldNo, pc, pmProxy, oid);
			if (map == null)
			{
				return;
			}
			Iterator it = map.entrySet().iterator();
			while (it.hasNext())
			{
				Map.Entry entry = (Map.Entry) it.next();
				if (fmd.dependentKeys)
				{
					deletePersistent(entry.getKey());
				}
				if (fmd.dependentValues)
				{
					object value = entry.getValue();
					if (value != null)
					{
						deletePersistent(value);
					}
				}
			}
		}

		/// <summary>
		/// Finds the state manager of o in the same manager; an object that is not a
		/// PersistenceCapable fails at the cast.
		/// </summary>
		private void deletePersistent(object o)
		{
			getPm().getInternalSM((PersistenceCapable) o).deletePersistent();
		}

		/// <summary>
		/// Does nothing when the state is already null after unManage, or when the instance is
		/// already hollow. Otherwise it sets stateM to 16, releases SCO fields and clears the
		/// state. INIT_STATE is then swapped in so the instance's abstract PC-type fields are
		/// reset. origState and, on request, beforeState are cleared, the load flags are reset, and
		/// the application key fields are pushed back because the state no longer holds them.
		/// </summary>
		private void changeToHollowState(bool clearBeforeState)
		{
			if (state == null || isHollow())
			{
				return;
			}
			stateM = STATE_HOLLOW;
			state.unmanageSCOFields();
			state.clear();
			State current = state;
			state = INIT_STATE;
			pc.OpenAccessEnhancedReplaceFields(classMetaData.absPCTypeFields);
			state = current;
			origState.clear();
			if (clearBeforeState && beforeState != null)
			{
				beforeState.clear();
			}
			setLoadRequired();
			resetLoadedFields();
			rfgLoaded = false;
			dfgLoaded = false;
			replaceApplicationPKFields();
			if (forReadState != null)
			{
				forReadState.clearFilledFlags();
			}
		}

		public void changeToHollowState()
		{
			changeToHollowState(false);
		}

		/// <summary>
		/// A transactional instance goes through rollbackImp. An instance that was only read during
		/// the transaction is hollowed, so it refetches next time.
		/// </summary>
		public void rollback()
		{
			if (isTx())
			{
				rollbackImp();
			}
			else if (addedToProcessList)
			{
				changeToHollowState(true);
			}
			clearTxFlags();
		}

		/// <summary>
		/// Mirrors rollback: commitImp handles transactional instances, and read-only participants
		/// are hollowed with their before-state cleared.
		/// </summary>
		public void commit(ValvirelPersistenceManagerImp pm)
		{
			if (isTx())
			{
				commitImp(pm);
			}
			else if (addedToProcessList)
			{
				changeToHollowState(true);
				addedToProcessList = false;
			}
			clearTxFlags();
		}

		public void resetLoadedFields()
		{
			bool[] fields = loadedFields;
			for (int i = fields.Length - 1; i >= 0; i--)
			{
				fields[i] = false;
			}
		}

		/// <summary>
		/// Clears the load bookkeeping so that the next field access calls back and fetches again,
		/// while keeping the state values and the application key fields.
		/// </summary>
		public void reset()
		{
			resetLoadedFields();
			setLoadRequired();
			rfgLoaded = false;
			dfgLoaded = false;
			replaceApplicationPKFields();
		}

		private void setAllFieldsToLoaded()
		{
			bool[] fields = loadedFields;
			for (int i = fields.Length - 1; i >= 0; i--)
			{
				fields[i] = true;
			}
		}

		/// <summary>
		/// Sets stateM to 0 before any field is replaced. On rollback the before-images are copied
		/// back when the manager restores values, and every managed field is pushed into the
		/// instance. On commit the instance receives INIT_STATE values instead. In both cases the
		/// SCO fields are then detached and the instance leaves management.
		/// </summary>
		private void changeToTransient(int transitionEvent)
		{
			stateM = STATE_TRANSIENT;
			if (transitionEvent == EVENT_ROLLBACK)
			{
				if (getPm().isRestoreValues() && beforeState != null)
				{
					state.updateFrom(beforeState);
				}
				pc.OpenAccessEnhancedReplaceFields(classMetaData.allManagedFieldNosArray);
			}
			else if (transitionEvent == EVENT_COMMIT)
			{
				State current = state;
				state = INIT_STATE;
				pc.OpenAccessEnhancedReplaceFields(classMetaData.allManagedFieldNosArray);
				state = current;
			}
			state.detachScoFields();
			unManage();
		}

		/// <summary>
		/// Removes the entry from the cache and clears the instance's state manager while pc is
		/// still set, then drops every reference. From then on state is null, so
		/// changeToHollowState returns early.
		/// </summary>
		private void unManage()
		{
			jdoManagedCache.remove(this);
			setSMToNull();
			state.unmanageSCOFields();
			pc = null;
			oid = null;
			state = null;
			beforeState = null;
			origState = null;
			toStoreState = null;
		}

		/// <summary>
		/// stateM is set to transient first, so that replacingStateManager accepts the null manager
		/// during the callback this line triggers.
		/// </summary>
		private void setSMToNull()
		{
			stateM = STATE_TRANSIENT;
			lock (pc)
			{
				pc.OpenAccessEnhancedReplaceStateManager((OpenAccess.SPI.dataobjects.StateManager) null);
			}
		}

		public bool isTransientManaged()
		{
			return stateM == STATE_T_CLEAN || stateM == STATE_T_DIRTY;
		}

		public bool isPersistentNew()
		{
			return stateM == STATE_P_NEW;
		}

		/// <summary>
		/// Throws invalidOperation for a group name the class does not define. Objects not yet
		/// stored return before the name is looked up.
		/// </summary>
		public void loadFetchGroup(string name)
		{
			if (oid.isNew())
			{
				return;
			}
			FetchGroup fg = classMetaData.getFetchGroup(name);
			if (fg == null)
			{
				throw BindingSupportImpl.getInstance().invalidOperation("fetch group '" + name + "' is not defined");
			}
			if (!state.containsFetchGroup(fg))
			{
				getPm().getState(oid, getForReadState(fg), fg, (FieldMetaData) null);
			}
		}

		/// <summary>
		/// Main read path for a field the instance does not hold yet. Non-transactional reads are
		/// checked and the instance joins the process list. A missing field is fetched with its
		/// fetch group, or, for lazy SCO fields outside the default fetch group, a lazy placeholder
		/// is installed instead. The value is then pushed into the instance, and the required group
		/// is loaded when change checking is off.
		/// </summary>
		private StatesReturned doRead(FieldMetaData fmd)
		{
			ValvirelPersistenceManagerImp rpm = getPm();
			rpm.checkNonTxRead();
			addToProcessList(rpm);
			StatesReturned container = null;
			if (!state.containsField(fmd.stateFieldNo))
			{
				if (!fmd.isLazyScoDataFetch() || fmd.isJDODefaultFetchGroup())
				{
					// When the class has a version field that neither the state nor this field's
					// group supplies, "_jdoreq" is added to the plan, so the version arrives
					// together with the field.
					if (classMetaData.optimisticLockingField != null && !state.containsFetchGroup(classMetaData.reqFetchGroup) && !fmd.fetchGroup.containsVersionField())
					{
						FetchPlanIF plan = new FetchPlanImp(fmd.fetchGroup.getName());
						((OpenAccess.RT.FetchPlan) plan).addGroup("_jdoreq");
						container = rpm.getState(oid, getForReadState(fmd.fetchGroup), plan, (FieldMetaData) null);
					}
					else
					{
						FetchPlanIF plan = new FetchPlanImp(fmd.fetchGroup.getName());
						container = rpm.getState(oid, getForReadState(fmd.fetchGroup), plan, (FieldMetaData) null);
					}
				}
				else
				{
					state.setInternalObjectField(fmd.stateFieldNo, fmd.createLazyInitScoField(pmProxy, this, pc));
					state.setResolvedForUse(fmd.stateFieldNo);
				}
			}
			if (!fmd.embeddedFakeField)
			{
				if (fmd.isJDODefaultFetchGroup())
				{
					// Default-fetch-group fields are pushed all at once, and only when the state
					// holds the whole group.
					if (state.containFields(classMetaData.dfgStateFieldNos))
					{
						loadDFGIntoPC(rpm);
					}
				}
				else if (fmd.isEmbeddedRef())
				{
					for (int i = 0; i < fmd.embeddedFmds.Length; i++)
					{
						replaceRecursive(fmd.embeddedFmds[i]);
					}
					setLoaded(fmd);
					updated(rpm, true);
				}
				else
				{
					pc.OpenAccessEnhancedReplaceField(fmd.managedFieldNo);
					setLoaded(fmd);
					updated(rpm, true);
				}
			}
			// Without change checking, the required group is loaded once for stored objects, so
			// that origState can later be given the version field.
			if (!oid.isNew() && !doChangeChecking && !rfgLoaded)
			{
				loadRequiredFetchGroup();
			}
			return container;
		}

		private FetchGroup getFetchFieldFg(FieldMetaData fmd, bool fieldOnly)
		{
			return fieldOnly ? fmd.fieldOnlyFg : fmd.fetchGroup;
		}

		public StatesReturned fetchField(FieldMetaData fmd, bool fieldOnly)
		{
			FetchPlanIF plan = new FetchPlanImp(getFetchFieldFg(fmd, fieldOnly).getName());
			return fetchField(fmd, plan);
		}

		/// <summary>
		/// New objects return null without contacting the store.
		/// </summary>
		public StatesReturned fetchField(FieldMetaData fmd, FetchPlanIF fp)
		{
			if (isNew())
			{
				return null;
			}
			return getPm().getState(oid, getForReadState(fmd.fetchGroup), fp, (FieldMetaData) null);
		}

		private void checkFetched(FieldMetaData fmd)
		{
			if (!state.containsField(fmd.stateFieldNo))
			{
				getPm().getState(oid, getForReadState(), fmd.fetchGroup, fmd);
			}
		}

		/// <summary>
		/// Walks the embedded tree depth-first, pushing each leaf field into the instance and
		/// marking every node, leaf or embedded, as loaded.
		/// </summary>
		private void replaceRecursive(FieldMetaData fmd)
		{
			if (fmd.isEmbeddedRef())
			{
				for (int i = 0; i < fmd.embeddedFmds.Length; i++)
				{
					replaceRecursive(fmd.embeddedFmds[i]);
				}
				setLoaded(fmd);
			}
			else
			{
				pc.OpenAccessEnhancedReplaceField(fmd.managedFieldNo);
				setLoaded(fmd);
			}
		}

		/// <summary>
		/// rfgLoaded is set even when the class has no required group, so the check runs once until
		/// a reset or hollow clears the flag.
		/// </summary>
		private void loadRequiredFetchGroup()
		{
			if (rfgLoaded)
			{
				return;
			}
			FetchGroup reqFetchGroup = classMetaData.reqFetchGroup;
			if (reqFetchGroup != null && !state.containsFetchGroup(reqFetchGroup))
			{
				getPm().getState(oid, (State) null, classMetaData.reqFetchGroup, (FieldMetaData) null);
			}
			rfgLoaded = true;
		}

		/// <summary>
		/// Only a new oid without a real OID yet is handled. With a post-insert key generator the
		/// manager flushes, so that the store assigns the key. Otherwise a real OID is created by
		/// the storage manager and its key fields are copied into the state and the instance.
		/// </summary>
		public void fillNewAppPKField(int fieldNo)
		{
			if (!oid.isNew())
			{
				return;
			}
			NewObjectOID newOid = (NewObjectOID) oid;
			if (newOid.realOID != null)
			{
				return;
			}
			if (classMetaData.postInsertKeyGenerator)
			{
				getPm().flushRetainState();
			}
			else
			{
				newOid.realOID = getPm().getStorageManager().createOID(classMetaData);
				newOid.realOID.getClassMetaData();
				state.copyFields(newOid.realOID);
				pc.OpenAccessEnhancedReplaceFields(classMetaData.pkFieldNos);
			}
		}

		private FieldMetaData getFMD(int fieldNo)
		{
			return classMetaData.managedFields[fieldNo];
		}

		/// <summary>
		/// Main write path. Category 10 only marks the instance dirty when a transaction is active.
		/// Otherwise the write is checked, a change to an application key throws, and the datastore
		/// is notified on the first change. A non-transactional instance starts a transaction by
		/// refreshing its before-state, and under datastore locking it is hollowed so that values
		/// are re-read inside the transaction.
		/// </summary>
		private void doWrite(FieldMetaData fmd, bool mustLoad)
		{
			ValvirelPersistenceManagerImp rpm = getPm();
			if (fmd.category == 10)
			{
				if (rpm.isActive())
				{
					makeInternalDirty();
				}
				return;
			}
			rpm.checkNonTxWrite();
			if (classMetaData.identityType == 1 && fmd.primaryKey)
			{
				throw BindingSupportImpl.getInstance().unsupported("Change of identity is not supported.");
			}
			if (classMetaData.notifyDataStoreOnDirtyOrDelete && !isDirty() && rpm.isActiveDS())
			{
				rpm.getStorageManager().notifyDirty(oid);
			}
			if (isPNonTx() && rpm.isActive())
			{
				if (beforeState != null)
				{
					beforeState.clear();
					if (rpm.isRestoreValues())
					{
						beforeState.updateFrom(state);
					}
				}
				if (!rpm.isOptimistic())
				{
					changeToHollowState(false);
				}
			}
			// For stored objects, the field is fetched before the write when the caller needs its
			// old value, or when change checking needs it in origState. Without change checking
			// the required group is loaded once.
			if (!oid.isNew())
			{
				if (mustLoad && !state.containsField(fmd.stateFieldNo))
				{
					FetchGroup fg = fmd.fetchGroup;
					rpm.getState(oid, getForReadState(fg), fg, fmd);
				}
				else if (!doChangeChecking && !rfgLoaded)
				{
					loadRequiredFetchGroup();
				}
				else if (doChangeChecking && !state.containsField(fmd.stateFieldNo))
				{
					FetchGroup fg = fmd.fetchGroup;
					rpm.getState(oid, getForReadState(fg), fg, fmd);
				}
			}
			if (getPm().isActive())
			{
				if (!isTx())
				{
					updateDfgFieldMediation();
				}
				// Adds the TX and DIRTY bits: P_CLEAN 24 becomes 28, a hollowed 16 becomes 28, and
				// T_CLEAN 8 becomes 12.
				stateM |= MASK_TX;
				stateM |= MASK_DIRTY;
				rpm.addTxStateObject(this);
				addToProcessList(rpm);
			}
			// The field is marked not loaded, so the next read calls back and returns the value
			// now held in the state.
			loadedFields[fmd.stateFieldNo] = false;
		}

		private void makeInternalDirty()
		{
			stateM |= MASK_TX;
			stateM |= MASK_DIRTY;
			ValvirelPersistenceManagerImp rpm = getPm();
			rpm.addTxStateObject(this);
			addToProcessList(rpm);
		}

		/// <summary>
		/// In an optimistic transaction only the persistent bit is set. In a datastore transaction
		/// the instance also becomes transactional and registered; for example a hollow 16 becomes
		/// P_CLEAN 24. Before it turns transactional, updateDfgFieldMediation may let the instance
		/// read its default fields directly. Outside a transaction only the persistent bit is set.
		/// </summary>
		public void updated(ValvirelPersistenceManagerImp rpm, bool addToProccessList)
		{
			if (rpm.isActive())
			{
				if (rpm.isOptimistic())
				{
					stateM |= MASK_PERSISTENT;
				}
				else
				{
					if (!isTx())
					{
						updateDfgFieldMediation();
					}
					stateM |= MASK_TX;
					stateM |= MASK_PERSISTENT;
					rpm.addTxStateObject(this);
				}
				if (addToProccessList)
				{
					addToProcessList(rpm);
				}
			}
			else
			{
				stateM |= MASK_PERSISTENT;
			}
		}

		/// <summary>
		/// With overWrite the instance is hollowed first, so the supplied values replace the old
		/// ones instead of filling gaps. Passing the current state itself skips the merge.
		/// origState is refreshed when change checking is on, or when origState is still empty.
		/// </summary>
		public PCStateMan updateWith(State suppliedState, ValvirelPersistenceManagerImp pm, bool overWrite)
		{
			if (overWrite)
			{
				changeToHollowState();
			}
			updated(pm, true);
			if (!ReferenceEquals(suppliedState, state))
			{
				state.updateNonFilled(suppliedState);
				if (doChangeChecking || origState.isEmpty())
				{
					maintainOrigState(suppliedState, pm);
				}
			}
			return this;
		}

		public bool isTx()
		{
			return (stateM & MASK_TX) != 0;
		}

		/// <summary>
		/// The strict form counts only transactional instances; the loose form also counts those
		/// that joined the process list.
		/// </summary>
		public bool readInTx(bool strict)
		{
			if (strict)
			{
				return isTx();
			}
			return addedToProcessList || isTx();
		}

		public bool isDirty()
		{
			return (stateM & MASK_DIRTY) != 0;
		}

		private bool isNew()
		{
			return (stateM & MASK_NEW) != 0;
		}

		public bool isHollow()
		{
			return state.isEmpty() && stateM == STATE_HOLLOW;
		}

		private bool isDeleted()
		{
			return (stateM & MASK_DELETE) != 0;
		}

		public bool isPNonTx()
		{
			return stateM == STATE_P_NON_TX && !state.isEmpty();
		}

		public bool isPClean()
		{
			return !state.isDirty() && stateM == STATE_P_CLEAN;
		}

		public bool isPNew()
		{
			return stateM == STATE_P_NEW;
		}

		public bool isPNewDeleted()
		{
			return stateM == STATE_P_NEW_DEL;
		}

		public bool isPDeleted()
		{
			return stateM == STATE_P_DEL;
		}

		public bool isTClean()
		{
			return stateM == STATE_T_CLEAN;
		}

		public bool isTDirty()
		{
			return stateM == STATE_T_DIRTY;
		}

		public bool isPDirty()
		{
			return state.isDirty() && stateM == STATE_P_DIRTY;
		}

		/// <summary>
		/// Picks each state's rollback transition. T_DIRTY swaps the before-images in as the state,
		/// fills the untouched fields from the current values, pushes everything into the instance
		/// and returns to T_CLEAN. P_CLEAN keeps its values as non-transactional when the manager
		/// restores values, or is hollowed otherwise. Deleted states get a fresh state back, since
		/// theirs is DELETED_STATE. New objects become transient, and any other value throws.
		/// </summary>
		private void rollbackImp()
		{
			try
			{
				switch (stateM)
				{
					case STATE_TRANSIENT:
					case STATE_T_CLEAN:
					case STATE_P_NON_TX:
						break;
					case STATE_T_DIRTY:
						if (beforeState != null)
						{
							State current = state;
							state = beforeState;
							beforeState = current;
							state.updateNonFilled(beforeState);
							beforeState.clear();
						}
						pc.OpenAccessEnhancedReplaceFields(classMetaData.allManagedFieldNosArray);
						if (forReadState != null)
						{
							forReadState.clearFilledFlags();
						}
						origState.clear();
						stateM = STATE_T_CLEAN;
						break;
					case STATE_P_CLEAN:
						if (getPm().isRestoreValues())
						{
							stateM = STATE_P_NON_TX;
						}
						else
						{
							changeToHollowState(true);
						}
						break;
					case STATE_P_DEL:
						state = createStateImp();
						changeToHollowState(true);
						break;
					// With value restoring, the dirty marks are dropped, the before-images
					// overwrite the changed fields, and only the transactional fields are pushed
					// into the instance; the instance stays P_NON_TX. Without value restoring, the
					// before-images are pushed into the transactional fields and the instance is
					// then hollowed.
					case STATE_P_DIRTY:
						if (getPm().isRestoreValues())
						{
							stateM = STATE_P_NON_TX;
							state.clearDirtyFields();
							if (beforeState != null)
							{
								beforeState.clearSCOFields();
								state.updateFrom(beforeState);
								beforeState.clear();
							}
							state.clearSCOFields();
							if (forReadState != null)
							{
								forReadState.clearFilledFlags();
							}
							setLoadRequired();
							resetLoadedFields();
							pc.OpenAccessEnhancedReplaceFields(classMetaData.txfieldManagedFieldNos);
							rfgLoaded = false;
							dfgLoaded = false;
						}
						else
						{
							if (beforeState != null)
							{
								State current = state;
								state = beforeState;
								pc.OpenAccessEnhancedReplaceFields(classMetaData.txfieldManagedFieldNos);
								state = current;
							}
							changeToHollowState(true);
						}
						break;
					case STATE_P_NEW:
						changeToTransient(EVENT_ROLLBACK);
						break;
					case STATE_P_NEW_DEL:
						state = createStateImp();
						changeToTransient(EVENT_ROLLBACK);
						break;
					default:
						throw BindingSupportImpl.getInstance().@internal("The state is unreachable");
				}
			}
			finally
			{
				// Runs even when a branch throws, so the to-store state and the transaction flags
				// never carry over into the next transaction.
				if (toStoreState != null)
				{
					toStoreState.clear();
				}
				clearTxFlags();
			}
		}

		public void loadDfgFromHollow()
		{
			ValvirelPersistenceManagerImp rpm = getPm();
			rpm.getState(oid, (State) null, classMetaData.defaultFetchGroup, (FieldMetaData) null);
			loadDFGIntoPC(rpm);
		}

		/// <summary>
		/// Does nothing once the default fetch group is in the instance. The instance's fields can
		/// read directly (jdoFlags -1) only when the class has no horizontalCMD, and when the
		/// instance is transactional or the manager is not intercepting default-field access.
		/// </summary>
		public void loadDFGIntoPC(ValvirelPersistenceManagerImp rpm)
		{
			if (dfgLoaded)
			{
				return;
			}
			pc.OpenAccessEnhancedReplaceFields(classMetaData.dfgAbsFieldNos);
			updated(rpm, true);
			callJDOPostLoad(rpm.getListeners());
			if (classMetaData.horizontalCMD == null)
			{
				if (isTx() || !rpm.isInterceptDfgFieldAccess())
				{
					jdoFlags = -1;
					pc.OpenAccessEnhancedReplaceFlags();
				}
			}
			dfgLoaded = true;
		}

		/// <summary>
		/// Skipped once dfgLoaded is set. The listener branch runs only when the last entry of
		/// listeners reports load listeners, and then fires only the entry for this instance's
		/// class index.
		/// </summary>
		private void callJDOPostLoad(LifecycleListenerManager[] listeners)
		{
			if (dfgLoaded)
			{
				return;
			}
			if (instanceCallbacks != null)
			{
				instanceCallbacks.PostLoad();
			}
			if (listeners != null && listeners[listeners.Length - 1].hasLoadListeners())
			{
				int classIndex = state.getClassIndex();
				if (listeners[classIndex] != null)
				{
					listeners[classIndex].firePostLoad(pc);
				}
			}
		}

		/// <summary>
		/// Fires pre-dirty only when the instance is not yet P_DIRTY and the manager has dirty
		/// listeners, which is the first change in a transaction. The result tells the setter
		/// whether to fire post-dirty afterwards.
		/// </summary>
		private bool callJdoPreDirty()
		{
			if (!isPDirty() && getPm().hasDirtyListeners())
			{
				LifecycleListenerManager[] listeners = getPm().getListeners();
				int classIndex = state.getClassIndex();
				if (listeners[classIndex] != null)
				{
					return listeners[classIndex].firePreDirty(pc);
				}
			}
			return false;
		}

		/// <summary>
		/// Indexes the listener array without a null check; it is reached only after
		/// callJdoPreDirty returned true, which requires that entry to be non-null.
		/// </summary>
		private void callJdoPostDirty()
		{
			getPm().getListeners()[state.getClassIndex()].firePostDirty(pc);
		}

		public void setLoadRequired()
		{
			jdoFlags = 1;
			pc.OpenAccessEnhancedReplaceFlags();
		}

		/// <summary>
		/// Raises the flag only when the instance is allowed to read its own fields (below 1), and
		/// in every case empties origState.
		/// </summary>
		public void setLoadRequiredIfNeededClearOrig()
		{
			if (jdoFlags < 1)
			{
				jdoFlags = 1;
				pc.OpenAccessEnhancedReplaceFlags();
			}
			origState.clear();
		}

		/// <summary>
		/// Applies only to a non-transactional instance with data: turning interception on forces
		/// callbacks, and turning it off lets the instance read loaded default fields directly.
		/// </summary>
		public void setInterceptDfgFieldAccess(bool on)
		{
			if (isPNonTx())
			{
				if (on)
				{
					setLoadRequired();
				}
				else
				{
					updateDfgFieldMediation();
				}
			}
		}

		/// <summary>
		/// Throws for a dirty instance and ignores an instance that is already transient but
		/// managed. A hollow instance gets INIT_STATE values in its non-key fields. Otherwise every
		/// field the state holds but the instance has not loaded is pushed in, except references
		/// (categories 5 and 6) and fields without a managed number. The SCO fields are then
		/// detached and the instance leaves management and the transaction list.
		/// </summary>
		public void makeTransient()
		{
			if (isDirty((PersistenceCapable) null))
			{
				throw BindingSupportImpl.getInstance().invalidOperation("The instance is dirty.");
			}
			if (isTransientManaged())
			{
				return;
			}
			if (isHollow())
			{
				State current = state;
				state = INIT_STATE;
				pc.OpenAccessEnhancedReplaceFields(classMetaData.absNonKeyTypeFields);
				state = current;
			}
			else
			{
				int[] fieldNos = new int[classMetaData.stateFieldNos.Length];
				int count = state.getFieldNos(fieldNos);
				for (int i = 0; i < count; i++)
				{
					FieldMetaData fmd = classMetaData.stateFields[fieldNos[i]];
					int category = fmd.category;
					if (category == 5 || category == 6)
					{
						continue;
					}
					if (fmd.managedFieldNo < 0)
					{
						continue;
					}
					if (!loadedFields[fmd.managedFieldNo])
					{
						pc.OpenAccessEnhancedReplaceField(fmd.managedFieldNo);
					}
				}
			}
			state.detachScoFields();
			unManage();
			getPm().removeTxStateObject(this);
		}

		/// <summary>
		/// Like makeTransient, except that loaded references (categories 5 and 6) are made
		/// transient recursively through the manager, while unloaded references are skipped.
		/// </summary>
		public void makeTransientRecursive()
		{
			if (isDirty((PersistenceCapable) null))
			{
				throw BindingSupportImpl.getInstance().invalidOperation("The instance is dirty.");
			}
			if (isTransientManaged())
			{
				return;
			}
			ValvirelPersistenceManagerImp rpm = getPm();
			int[] fieldNos = new int[classMetaData.stateFieldNos.Length];
			for (int i = 0; i < state.getFieldNos(fieldNos); i++)
			{
				FieldMetaData fmd = classMetaData.stateFields[fieldNos[i]];
				if (fmd.managedFieldNo < 0)
				{
					continue;
				}
				int category = fmd.category;
				if (!loadedFields[fmd.managedFieldNo])
				{
					if (category == 5 || category == 6)
					{
						continue;
					}
					pc.OpenAccessEnhancedReplaceField(fmd.managedFieldNo);
				}
				else if (category == 5 || category == 6)
				{
					getPm().makeTransientRecursive(state.getObjectField(fmd.stateFieldNo, pc, pmProxy, oid));
				}
			}
			state.detachScoFields();
			unManage();
			rpm.removeTxStateObject(this);
		}

		/// <summary>
		/// A non-transactional persistent instance becomes P_CLEAN 24. Under datastore locking it
		/// is hollowed first so values are re-read; under optimistic locking default fields may be
		/// read directly. A transient instance becomes T_CLEAN 8; other states are left as they
		/// are.
		/// </summary>
		public void makeTransactional()
		{
			if (stateM == STATE_P_NON_TX)
			{
				ValvirelPersistenceManagerImp rpm = getPm();
				if (!rpm.isOptimistic())
				{
					changeToHollowState(true);
				}
				else
				{
					updateDfgFieldMediation();
				}
				stateM = STATE_P_CLEAN;
				rpm.addTxStateObject(this);
				addToProcessList();
			}
			else if (stateM == STATE_TRANSIENT)
			{
				stateM = STATE_T_CLEAN;
			}
		}

		/// <summary>
		/// Transient managed instances, clean or dirty, become P_NEW 30 and join the transaction.
		/// </summary>
		public void makePersistent(bool provisional)
		{
			if (isTransientManaged())
			{
				stateM = STATE_P_NEW;
				getPm().addTxStateObject(this);
			}
			if (provisionalPersistent && !provisional)
			{
				provisionalPersistent = false;
			}
		}

		/// <summary>
		/// Lets the instance read its own fields (jdoFlags -1), but only when the default fetch
		/// group is already in it.
		/// </summary>
		private void updateDfgFieldMediation()
		{
			if (dfgLoaded)
			{
				jdoFlags = -1;
				pc.OpenAccessEnhancedReplaceFlags();
			}
		}

		/// <summary>
		/// Throws for a dirty instance. T_CLEAN leaves management as a commit would, P_CLEAN
		/// becomes P_NON_TX 16, and other states are left unchanged.
		/// </summary>
		public void makeNonTransactional()
		{
			if (isDirty())
			{
				throw BindingSupportImpl.getInstance().invalidOperation("A Dirty instance may not be made NonTransactional");
			}
			if (isTClean())
			{
				changeToTransient(EVENT_COMMIT);
			}
			else if (isPClean())
			{
				stateM = STATE_P_NON_TX;
			}
		}

		/// <summary>
		/// New and transient managed instances are left alone. A P_DIRTY instance in an active
		/// transaction first drops to P_NON_TX (optimistic) or P_CLEAN (datastore) and is
		/// re-registered. The instance is then hollowed and its default fetch group re-read through
		/// getStateForRefresh.
		/// </summary>
		public void refresh()
		{
			if (isNew() || isTransientManaged())
			{
				return;
			}
			ValvirelPersistenceManagerImp rpm = getPm();
			if (rpm.isActive() && stateM == STATE_P_DIRTY)
			{
				if (rpm.isOptimistic())
				{
					stateM = STATE_P_NON_TX;
				}
				else
				{
					stateM = STATE_P_CLEAN;
				}
				rpm.addTxStateObject(this);
			}
			changeToHollowState(true);
			FetchPlanIF plan = new FetchPlanImp(classMetaData.defaultFetchGroup.getName());
			rpm.getStateForRefresh(oid, getForReadState(classMetaData.defaultFetchGroup), plan);
		}

		/// <summary>
		/// Deleted instances are skipped; otherwise each field is checked according to whether it
		/// is a one-to-many master, a detail, or many-to-many.
		/// </summary>
		public void checkModelConsistency()
		{
			if (isDeleted())
			{
				return;
			}
			FieldMetaData[] fields = classMetaData.fields;
			for (int i = 0; i < fields.Length; i++)
			{
				FieldMetaData fmd = fields[i];
				if (fmd.isMaster())
				{
					checkOneToManyMaster(i);
				}
				else if (fmd.isDetail)
				{
					checkOneToManyDetail(i);
				}
				else if (fmd.isManyToMany())
				{
					checkManyToMany(i);
				}
			}
		}

		/// <summary>
		/// Every element of the master collection must be non-null, must not be deleted, and must
		/// have its inverse field pointing back to this exact instance. When the inverse is a fake
		/// field, the loop stops after the null and deleted checks on the first element.
		/// </summary>
		private void checkOneToManyMaster(int fieldNo)
		{
			FieldMetaData fmd = classMetaData.fields[fieldNo];
			ValvirelPersistenceManagerImp rpm = getPm();
			Collection collection = (Collection) state.getObjectField(fmd.stateFieldNo, pc, pmProxy, oid);
			if (collection == null)
			{
				return;
			}
			int index = 0;
			Iterator it = collection.iterator();
			while (it.hasNext())
			{
				object element = it.next();
				if (element == null)
				{
					throw BindingSupportImpl.getInstance().runtime("Inconsistent one-to-many: null object at index " + index
						+ " in collection " + fmd.getQName() + " on " + toErrString(oid, pc));
				}
				PCStateMan detailSm = rpm.getInternalSM((PersistenceCapable) element);
				if (detailSm.isDeleted())
				{
					throw BindingSupportImpl.getInstance().runtime("Inconsistent one-to-many: deleted object " + toErrString(detailSm.oid, null)
						+ " at index " + index + " in collection " + fmd.getQName() + " on " + toErrString(oid, pc));
				}
				if (fmd.inverseFieldMetaData.fake)
				{
					break;
				}
				object master = detailSm.getObjectField((PersistenceCapable) null, fmd.inverseFieldNo, null);
				if (!ReferenceEquals(master, pc))
				{
					System.Text.StringBuilder message = new System.Text.StringBuilder();
					message.Append("Inconsistent one-to-many: object ");
					message.Append(toErrString(detailSm.oid, detailSm.pc));
					message.Append(" at index ");
					message.Append(index);
					message.Append(" in collection ");
					message.Append(fmd.getQName());
					message.Append(" on ");
					message.Append(toErrString(oid, pc));
					if (master == null)
					{
						message.Append(" has null ");
					}
					else
					{
						message.Append(" has wrong ");
					}
					message.Append(fmd.inverseFieldMetaData.getQName());
					if (master != null)
					{
						message.Append(' ');
						PCStateMan masterSm = rpm.getInternalSM((PersistenceCapable) master);
						message.Append(toErrString(masterSm.oid, master));
					}
					throw BindingSupportImpl.getInstance().runtime(message.ToString());
				}
				index++;
			}
		}

		/// <summary>
		/// Every element must be non-null, must not be deleted, and must list this instance in its
		/// inverse collection.
		/// </summary>
		private void checkManyToMany(int fieldNo)
		{
			FieldMetaData fmd = classMetaData.fields[fieldNo];
			ValvirelPersistenceManagerImp rpm = getPm();
			Collection collection = (Collection) state.getObjectField(fmd.stateFieldNo, pc, pmProxy, oid);
			if (collection == null)
			{
				return;
			}
			int index = 0;
			Iterator it = collection.iterator();
			while (it.hasNext())
			{
				object element = it.next();
				if (element == null)
				{
					throw BindingSupportImpl.getInstance().runtime("Inconsistent many-to-many: null object at index " + index
						+ " in collection " + fmd.getQName() + " on " + toErrString(oid, pc));
				}
				PCStateMan otherSm = rpm.getInternalSM((PersistenceCapable) element);
				if (otherSm.isDeleted())
				{
					throw BindingSupportImpl.getInstance().runtime("Inconsistent many-to-many: deleted object " + toErrString(otherSm.oid, null)
						+ " at index " + index + " in collection " + fmd.getQName() + " on " + toErrString(oid, pc));
				}
				Collection inverse = (Collection) otherSm.getObjectField((PersistenceCapable) null, fmd.inverseFieldNo, null);
				if (!inverse.contains(pc))
				{
					throw BindingSupportImpl.getInstance().runtime("Inconsistent many-to-many: object " + toErrString(oid, pc)
						+ " at index " + index + "in collection " + fmd.getQName() + " contains " + toErrString(otherSm.oid, otherSm.pc)
						+ " but " + fmd.inverseFieldMetaData.getQName() + " does not contain it");
				}
				index++;
			}
		}

		/// <summary>
		/// Produces "[new]" for unsaved objects, otherwise the bracketed oid text followed by the
		/// instance's text when an instance is given.
		/// </summary>
		private static string toErrString(OID oid, object pc)
		{
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			text.Append('[');
			if (oid.isNew())
			{
				text.Append("new");
			}
			else
			{
				text.Append(oid.toStringImp());
			}
			if (pc != null)
			{
				text.Append(' ');
				text.Append(Utils.toString(pc));
			}
			text.Append(']');
			return text.ToString();
		}

		/// <summary>
		/// Deleted instances return false without any callback. The result is true when
		/// IInstanceCallbacks.PreStore ran or a pre-store listener reported firing.
		/// </summary>
		public bool doJDOPreStore(LifecycleListenerManager[] listeners)
		{
			if ((stateM & MASK_DELETE) != 0)
			{
				return false;
			}
			int classIndex = state.getClassIndex();
			bool fired = listeners != null && listeners[classIndex] != null && listeners[classIndex].firePreStore(pc);
			if (instanceCallbacks != null)
			{
				instanceCallbacks.PreStore();
				return true;
			}
			return fired;
		}

		/// <summary>
		/// Deleted instances queue a delete and return, and clean ones return without storing. On
		/// commit, an orphan whose foreign-key collection references are all loaded and null
		/// deletes itself instead of being stored. Otherwise the state is filled into the to-store
		/// state and registered when something changed, and new objects are always registered on
		/// commit.
		/// </summary>
		public void prepareCommitOrFlush(bool commit)
		{
			addToProcessList();
			if (isDeleted())
			{
				addForDelete();
				return;
			}
			if (!isDirty())
			{
				return;
			}
			if (commit && classMetaData.deleteOrphans && classMetaData.fkCollectionRefStateFieldNos != null)
			{
				int[] fkFieldNos = classMetaData.fkCollectionRefStateFieldNos;
				int i = fkFieldNos.Length - 1;
				// Counts down and breaks at the first field that is not loaded or not null. For
				// fields [3, 7] with 7 null and 3 not loaded, the loop breaks at i = 0, so there
				// is no delete; i falls below 0 only when every field is loaded and null.
				for (; i >= 0; i--)
				{
					int fieldNo = fkFieldNos[i];
					if (!state.containsField(fieldNo) || !state.isNull(fieldNo))
					{
						break;
					}
				}
				if (i < 0)
				{
					deletePersistent();
					addForDelete();
					return;
				}
			}
			preparedStatus = 1;
			if (commit)
			{
				state.clearTransactionNonPersistentFields();
			}
			ValvirelPersistenceManagerImp rpm = getPm();
			State toStore = createToStoreState();
			bool newObject = oid.isNew();
			if (!oid.isResolved())
			{
				oid.resolve(state);
			}
			origState.clearCollectionFields();
			if (state.fillToStoreState(toStore, rpm, this) || (commit && newObject))
			{
				addToStoreOidContainer(toStore, rpm, newObject);
			}
		}

		/// <summary>
		/// With change checking, the original values not present in the to-store state are cleared,
		/// and origState goes with the store. New objects without change checking send no original
		/// state. Stored objects without change checking send origState holding just the version
		/// field.
		/// </summary>
		private void addToStoreOidContainer(State toStoreState, ValvirelPersistenceManagerImp realPM, bool aNew)
		{
			if (doChangeChecking)
			{
				if (origState != null)
				{
					origState.clearNonFilled(toStoreState);
				}
				realPM.storeOidStateContainer.add(oid, toStoreState, origState, aNew && classMetaData.postInsertKeyGenerator);
			}
			else if (aNew)
			{
				realPM.storeOidStateContainer.add(oid, toStoreState, (State) null, classMetaData.postInsertKeyGenerator);
			}
			else
			{
				// The version the values were read with: a commit clears origState, the state
				// keeps it with the values.
				origState.copyOptimisticLockingField(state);
				realPM.storeOidStateContainer.add(oid, toStoreState, origState, false);
			}
			preparedStatus = 2;
		}

		/// <summary>
		/// New oids are never sent, since they have no stored row, and a delete is sent only once
		/// per transaction. When the oid has no class metadata available, a fresh OID of this class
		/// with the same long primary key is sent with forReadState.
		/// </summary>
		private void addForDelete()
		{
			if (oid.isNew() || addedForDelete)
			{
				return;
			}
			if (oid.getAvailableClassMetaData() == null)
			{
				OID deleteOid = classMetaData.createOID(true);
				deleteOid.setLongPrimaryKey(oid.getLongPrimaryKey());
				getPm().addForDelete(deleteOid, forReadState);
			}
			else
			{
				getPm().addForDelete(oid, forReadState != null ? forReadState : origState);
			}
			addedForDelete = true;
		}

		public override string ToString()
		{
			bool inProcessList = pmProxy.getRealPM().getCache().inProcessList(this);
			return "SM@" + java.lang.System.identityHashCode(this)
				+ " " + (oid != null ? oid.toStringImp() : "null")
				+ " cacheKey: " + (cacheEntry != null ? cacheEntry.ToString() : "NULL")
				+ " inProcessList: " + (inProcessList ? "true" : "false");
		}

		/// <summary>
		/// Picks each state's commit transition. T_DIRTY becomes T_CLEAN. Persistent clean, dirty
		/// and new instances get their real OID if new, then become non-transactional with retained
		/// values, or are hollowed when values are not retained or eviction was requested. Deleted
		/// states get a fresh state and leave management, and any other value throws.
		/// </summary>
		private void commitImp(ValvirelPersistenceManagerImp rpm)
		{
			try
			{
				switch (stateM)
				{
					case STATE_TRANSIENT:
					case STATE_T_CLEAN:
					case STATE_P_NON_TX:
						break;
					case STATE_T_DIRTY:
						stateM = STATE_T_CLEAN;
						if (beforeState != null)
						{
							beforeState.clear();
						}
						if (toStoreState != null)
						{
							toStoreState.clear();
						}
						break;
					case STATE_P_NEW:
					case STATE_P_CLEAN:
					case STATE_P_DIRTY:
						if (stateM == STATE_P_NEW)
						{
							changeTmpOIDToRealOID();
						}
						if (rpm.isRetainValues())
						{
							if (!toBeEvictedFlag)
							{
								changeToPNonTxForCommit(rpm);
							}
							else
							{
								changeToHollowState();
								cacheEntry.changeToRefType(jdoManagedCache.queue, 3);
							}
						}
						else
						{
							changeToHollowState();
							if (toBeEvictedFlag)
							{
								cacheEntry.changeToRefType(jdoManagedCache.queue, 3);
							}
						}
						if (beforeState != null)
						{
							beforeState.clear();
						}
						if (toStoreState != null)
						{
							toStoreState.clear();
						}
						break;
					case STATE_P_DEL:
					case STATE_P_NEW_DEL:
						state = createStateImp();
						deleteImpForCommit();
						break;
					default:
						throw BindingSupportImpl.getInstance().@internal("The state is unreachable");
				}
			}
			finally
			{
				clearTxFlags();
			}
		}

		private void clearTxFlags()
		{
			addedForDelete = false;
			addedToProcessList = false;
			toBeEvictedFlag = false;
			preparedStatus = 0;
		}

		/// <summary>
		/// After a flush inside a transaction, persistent instances get their real OID if new, a
		/// clean state and fresh SCO wrappers. stateM itself stays unchanged until commit.
		/// </summary>
		public void flushCommit()
		{
			switch (stateM)
			{
				case STATE_TRANSIENT:
				case STATE_T_CLEAN:
				case STATE_T_DIRTY:
				case STATE_P_NON_TX:
				case STATE_P_DEL:
				case STATE_P_NEW_DEL:
					break;
				case STATE_P_NEW:
				case STATE_P_CLEAN:
				case STATE_P_DIRTY:
					if (stateM == STATE_P_NEW)
					{
						changeTmpOIDToRealOID();
					}
					state.makeClean();
					replaceSCOFields();
					break;
				default:
					throw BindingSupportImpl.getInstance().@internal("The state is unreachable");
			}
		}

		/// <summary>
		/// Auto-set values are copied into both the current state and origState, so that later
		/// optimistic checks compare against the values the store produced.
		/// </summary>
		public void updateAutoFields(State autoS)
		{
			if (classMetaData.hasAutoSetFields)
			{
				state.updateFrom(autoS);
				origState.updateFrom(autoS);
			}
		}

		public void deleteImpForCommit()
		{
			changeToTransient(EVENT_COMMIT);
		}

		/// <summary>
		/// Re-keys the cache under the real OID unless the entry already maps to it, then pushes
		/// the real key fields into the instance.
		/// </summary>
		private void changeTmpOIDToRealOID()
		{
			if (!oid.isNew())
			{
				return;
			}
			if (!ReferenceEquals(cacheEntry.mappedOID, oid.getRealOID()))
			{
				jdoManagedCache.addRealOID(this);
			}
			oid = oid.getRealOID();
			replaceApplicationPKFields();
		}

		/// <summary>
		/// Keeps the committed values but switches the instance to P_NON_TX 16 with reads calling
		/// back. With change checking, origState is rebuilt from the committed state; otherwise it
		/// is emptied.
		/// </summary>
		public void changeToPNonTxForCommit(ValvirelPersistenceManagerImp rpm)
		{
			stateM = STATE_P_NON_TX;
			dfgLoaded = false;
			setLoadRequired();
			resetLoadedFields();
			state.makeClean();
			replaceSCOFields();
			if (doChangeChecking)
			{
				origState.clear();
				maintainOrigState(state, rpm);
			}
			else
			{
				origState.clear();
			}
			toBeEvictedFlag = false;
		}

		/// <summary>
		/// Deleted instances skip the SCO replacement; the state records references in every case.
		/// </summary>
		public void addRefs(bool provisional)
		{
			if (!isDeleted((PersistenceCapable) null))
			{
				replaceUnhandledDotnetSCOFields();
			}
			state.addRefs(getPm(), this, provisional);
		}

		/// <summary>
		/// Only identityType 1 is handled: the key fields are copied from the current oid into the
		/// state and pushed into the instance.
		/// </summary>
		private void replaceApplicationPKFields()
		{
			if (classMetaData.identityType != 1)
			{
				return;
			}
			state.copyFields(oid);
			pc.OpenAccessEnhancedReplaceFields(classMetaData.pkFieldNos);
		}

		public sbyte replacingFlags(PersistenceCapable pc)
		{
			return jdoFlags;
		}

		/// <summary>
		/// Accepts the offered manager unless the instance is transient, which is what lets
		/// setSMToNull detach it after stateM has been set to transient.
		/// </summary>
		public OpenAccess.SPI.dataobjects.StateManager replacingStateManager(PersistenceCapable pc, OpenAccess.SPI.dataobjects.StateManager sm)
		{
			if (stateM == STATE_TRANSIENT)
			{
				return null;
			}
			return sm;
		}

		public bool isDirty(PersistenceCapable pc)
		{
			return (stateM & MASK_DIRTY) != 0;
		}

		public bool isTransactional(PersistenceCapable pc)
		{
			return (stateM & MASK_TX) != 0;
		}

		public bool isPersistent(PersistenceCapable pc)
		{
			return (stateM & MASK_PERSISTENT) != 0;
		}

		public bool isNew(PersistenceCapable pc)
		{
			return (stateM & MASK_NEW) != 0;
		}

		public bool isDeleted(PersistenceCapable pc)
		{
			return (stateM & MASK_DELETE) != 0;
		}

		/// <summary>
		/// Records this manager as requestedPCState on the real manager when one is present, then
		/// returns the proxy.
		/// </summary>
		public OpenAccess.RT.PersistenceManager getPersistenceManager(PersistenceCapable pc)
		{
			ValvirelPersistenceManagerImp rpm = pmProxy.getRealPMNoCheck();
			if (rpm != null)
			{
				rpm.requestedPCState = this;
			}
			return pmProxy;
		}

		public long getLOID()
		{
			return getRealOID().getLongPrimaryKey();
		}

		public object getTransactionalObjectId(PersistenceCapable pc)
		{
			return getObjectId(pc);
		}

		/// <summary>
		/// Before serialization every persistent field is loaded into the instance, so the
		/// serialized form holds data rather than unloaded fields.
		/// </summary>
		public void preSerialize(PersistenceCapable pc)
		{
			loadAllPersistentFieldsToPC(getPm());
		}

		public string getStringField(PersistenceCapable pc, int field, string currentValue)
		{
			return getStringFieldImp(pc, getFMD(field), currentValue);
		}

		public object getObjectField(PersistenceCapable pc, int field, object currentValue)
		{
			return getObjectFieldImp(pc, getFMD(field), currentValue);
		}

		/// <summary>
		/// Pre-dirty runs before the value changes and post-dirty after it. The field is replaced
		/// into the instance so that it holds the value the state now stores.
		/// </summary>
		public void setStringField(PersistenceCapable _pc, int field, string currentValue, string newValue)
		{
			bool firePostDirty = callJdoPreDirty();
			setStringFieldImp(pc, getFMD(field), currentValue, newValue);
			pc.OpenAccessEnhancedReplaceField(field);
			if (firePostDirty)
			{
				callJdoPostDirty();
			}
		}

		private void provideRecursive(FieldMetaData fmd)
		{
			if (fmd.isEmbeddedRef())
			{
				for (int i = 0; i < fmd.embeddedFmds.Length; i++)
				{
					provideRecursive(fmd.embeddedFmds[i]);
				}
			}
			else
			{
				pc.OpenAccessEnhancedProvideField(fmd.managedFieldNo);
			}
		}

		/// <summary>
		/// For embedded references, the new value is parked in temporaryBoxedEmbedded while the
		/// field is replaced. Each embedded leaf is then provided back so that the state captures
		/// its values, and the instance is marked dirty. Other fields take the normal set path.
		/// </summary>
		public void setObjectField(PersistenceCapable _pc, int field, object currentValue, object newValue)
		{
			bool firePostDirty = callJdoPreDirty();
			FieldMetaData fmd = getFMD(field);
			if (fmd.isEmbeddedRef())
			{
				try
				{
					temporaryBoxedEmbedded = newValue;
					pc.OpenAccessEnhancedReplaceField(field);
					for (int i = 0; i < fmd.embeddedFmds.Length; i++)
					{
						provideRecursive(fmd.embeddedFmds[i]);
					}
					makeInternalDirty();
				}
				finally
				{
					temporaryBoxedEmbedded = null;
				}
			}
			else
			{
				setObjectFieldImp(pc, fmd, currentValue, newValue);
				pc.OpenAccessEnhancedReplaceField(field);
			}
			if (firePostDirty)
			{
				callJdoPostDirty();
			}
		}

		/// <summary>
		/// Returns false for deleted instances. A remove clears the field only when it is empty,
		/// holds the master's OID, or holds the master instance itself; otherwise the field is left
		/// untouched and false is returned. A set stores the master's OID unresolved.
		/// </summary>
		private bool setOidOnState(State state, int stateFieldNo, ValvirelStateManager master, bool remove)
		{
			if (state is DeletedState)
			{
				return false;
			}
			if (remove)
			{
				object current = state.getInternalObjectField(stateFieldNo);
				if (current != null && !current.Equals(master.getOID()) && !ReferenceEquals(current, master.getPersistenceCapable()))
				{
					return false;
				}
			}
			if (remove)
			{
				state.setObjectField(stateFieldNo, (object) null);
			}
			else
			{
				state.setObjectFieldUnresolved(stateFieldNo, master.getOID());
			}
			return true;
		}

		private bool inToStoreList()
		{
			return preparedStatus == 2;
		}

		private bool isPrepared()
		{
			return preparedStatus > 0;
		}

		public void providedObjectField(PersistenceCapable pc, int field, object currentValue)
		{
			providedObjectFieldImp(pc, getFMD(field), currentValue);
		}

		public bool replacingBooleanField(PersistenceCapable pc, int field)
		{
			return replacingBooleanFieldImp(pc, getFMD(field));
		}

		public char replacingCharField(PersistenceCapable pc, int field)
		{
			return replacingCharFieldImp(pc, getFMD(field));
		}

		public sbyte replacingByteField(PersistenceCapable pc, int field)
		{
			return replacingByteFieldImp(pc, getFMD(field));
		}

		public short replacingShortField(PersistenceCapable pc, int field)
		{
			return replacingShortFieldImp(pc, getFMD(field));
		}

		public int replacingIntField(PersistenceCapable pc, int field)
		{
			return replacingIntFieldImp(pc, getFMD(field));
		}

		public float replacingFloatField(PersistenceCapable pc, int field)
		{
			return replacingFloatFieldImp(pc, getFMD(field));
		}

		public double replacingDoubleField(PersistenceCapable pc, int field)
		{
			return replacingDoubleFieldImp(pc, getFMD(field));
		}

		public long replacingLongField(PersistenceCapable pc, int field)
		{
			return replacingLongFieldImp(pc, getFMD(field));
		}

		public string replacingStringField(PersistenceCapable pc, int field)
		{
			return replacingStringFieldImp(pc, getFMD(field));
		}

		public object replacingObjectField(PersistenceCapable pc, int field)
		{
			return replacingObjectFieldImp(pc, getFMD(field));
		}

		/// <summary>
		/// Each overload records the value as a before-image only when the manager wants
		/// before-states, and only if this field has none yet in the transaction.
		/// </summary>
		private void setBeforeState(FieldMetaData fmd, long oldValue)
		{
			if (!doBeforeState(fmd))
			{
				return;
			}
			if (!beforeState.containsField(fmd.stateFieldNo))
			{
				beforeState.setLongField(fmd.stateFieldNo, oldValue);
			}
		}

		/// <summary>
		/// The manager decides from transient-managed status and category 10; when it says yes,
		/// beforeState is created on first use.
		/// </summary>
		private bool doBeforeState(FieldMetaData fmd)
		{
			if (!getPm().doBeforeState(isTransientManaged(), fmd.category == 10))
			{
				return false;
			}
			if (beforeState == null)
			{
				beforeState = createStateImp();
			}
			return true;
		}

		private void setBeforeState(FieldMetaData fmd, int oldValue)
		{
			if (!doBeforeState(fmd))
			{
				return;
			}
			if (!beforeState.containsField(fmd.stateFieldNo))
			{
				beforeState.setIntField(fmd.stateFieldNo, oldValue);
			}
		}

		private void setBeforeState(FieldMetaData fmd, double currentValue)
		{
			if (!doBeforeState(fmd))
			{
				return;
			}
			if (!beforeState.containsField(fmd.stateFieldNo))
			{
				beforeState.setDoubleField(fmd.stateFieldNo, currentValue);
			}
		}

		private void setBeforeState(FieldMetaData fmd, string newValue)
		{
			if (!doBeforeState(fmd))
			{
				return;
			}
			if (!beforeState.containsField(fmd.stateFieldNo))
			{
				beforeState.setStringField(fmd.stateFieldNo, newValue);
			}
		}

		/// <summary>
		/// Object values are recorded only for new or transient managed instances, or for
		/// category-10 fields; otherwise nothing is recorded.
		/// </summary>
		private void setBeforeState(FieldMetaData fmd, object newValue)
		{
			if (!isNew() && !isTransientManaged() && fmd.category != 10)
			{
				return;
			}
			if (!doBeforeState(fmd))
			{
				return;
			}
			if (!beforeState.containsField(fmd.stateFieldNo))
			{
				beforeState.setObjectField(fmd.stateFieldNo, newValue);
			}
		}

		private void setBeforeState(FieldMetaData fmd, char currentValue)
		{
			if (!doBeforeState(fmd))
			{
				return;
			}
			if (!beforeState.containsField(fmd.stateFieldNo))
			{
				beforeState.setCharField(fmd.stateFieldNo, currentValue);
			}
		}

		private void setBeforeState(FieldMetaData fmd, sbyte currentValue)
		{
			if (!doBeforeState(fmd))
			{
				return;
			}
			if (!beforeState.containsField(fmd.stateFieldNo))
			{
				beforeState.setByteField(fmd.stateFieldNo, currentValue);
			}
		}

		public void setBeforeState(FieldMetaData fmd, bool currentValue)
		{
			if (!doBeforeState(fmd))
			{
				return;
			}
			if (!beforeState.containsField(fmd.stateFieldNo))
			{
				beforeState.setBooleanField(fmd.stateFieldNo, currentValue);
			}
		}

		private void setBeforeState(FieldMetaData fmd, short currentValue)
		{
			if (!doBeforeState(fmd))
			{
				return;
			}
			if (!beforeState.containsField(fmd.stateFieldNo))
			{
				beforeState.setShortField(fmd.stateFieldNo, currentValue);
			}
		}

		private void setBeforeState(FieldMetaData fmd, float currentValue)
		{
			if (!doBeforeState(fmd))
			{
				return;
			}
			if (!beforeState.containsField(fmd.stateFieldNo))
			{
				beforeState.setFloatField(fmd.stateFieldNo, currentValue);
			}
		}

		/// <summary>
		/// Exceptions from the binding's own set are rethrown as they are; any other exception is
		/// wrapped as an internal error that keeps the cause.
		/// </summary>
		public void handleException(java.lang.Exception x)
		{
			if (BindingSupportImpl.getInstance().isOwnException(x))
			{
				throw (java.lang.RuntimeException) x;
			}
			throw BindingSupportImpl.getInstance().@internal(x.getMessage(), x);
		}

		/// <summary>
		/// The head counts as a member even though it may have no neighbours.
		/// </summary>
		public bool isInDirtyList(PCStateMan head)
		{
			return head == this || next != null || prev != null;
		}

		public object getVersion(PersistenceCapable persistenceCapable)
		{
			throw BindingSupportImpl.getInstance().invalidOperation("JDO 2 Statemanager.getVersion(PersistenceCapable persistenceCapable) not implemented");
		}

		public void providedLoadedFieldList(PersistenceCapable persistenceCapable, BitSet bitSet)
		{
			throw BindingSupportImpl.getInstance().invalidOperation("JDO 2 Statemanager.providedLoadedFieldList(PersistenceCapable persistenceCapable, BitSet bitSet) not implemented");
		}

		public void providedModifiedFieldList(PersistenceCapable persistenceCapable, BitSet bitSet)
		{
			throw BindingSupportImpl.getInstance().invalidOperation("JDO 2 Statemanager.providedModifiedFieldList(PersistenceCapable persistenceCapable, BitSet bitSet) not implemented");
		}

		public BitSet replacingLoadedFieldList(PersistenceCapable persistenceCapable, BitSet bitSet)
		{
			throw BindingSupportImpl.getInstance().invalidOperation("JDO 2 Statemanager.replacingLoadedFieldList(PersistenceCapable persistenceCapable, BitSet bitSet) not implemented");
		}

		public BitSet replacingModifiedFieldList(PersistenceCapable persistenceCapable, BitSet bitSet)
		{
			throw BindingSupportImpl.getInstance().invalidOperation("JDO 2 Statemanager.replacingModifiedFieldList(PersistenceCapable persistenceCapable, BitSet bitSet) not implemented");
		}

		public object replacingObjectId(PersistenceCapable persistenceCapable, object o)
		{
			throw BindingSupportImpl.getInstance().invalidOperation("JDO 2 Statemanager.replacingObjectId(PersistenceCapable persistenceCapable, Object o) not implemented");
		}

		public object replacingVersion(PersistenceCapable persistenceCapable, object o)
		{
			throw BindingSupportImpl.getInstance().invalidOperation("JDO 2 Statemanager.replacingVersion(PersistenceCapable persistenceCapable, Object o) not implemented");
		}

		/// <summary>
		/// Value-type fields take the same path as object fields.
		/// </summary>
		public object providedValueTypeField(PersistenceCapable persistenceCapable, int i, object o)
		{
			providedObjectField(persistenceCapable, i, o);
			return o;
		}

		public object replacingValueTypeField(PersistenceCapable persistenceCapable, int i)
		{
			return replacingObjectField(persistenceCapable, i);
		}

		public void setValueTypeField(PersistenceCapable persistenceCapable, int i, object o1, object o2)
		{
			setObjectField(persistenceCapable, i, o1, o2);
		}

		public object getValueTypeField(PersistenceCapable pc, int field, object currentValue)
		{
			return getObjectField(pc, field, currentValue);
		}

		public com.valvirel.spi.ExtendedPersistenceManager getPersistenceManager()
		{
			return pmProxy;
		}

		public short getState()
		{
			return 0;
		}

		public object getObjectId()
		{
			return oid;
		}

		#region IReferenceQueueSupport Members

		[JavaFlags(0)]
		public ReferenceQueue refQueue;
		[JavaFlags(0)]
		public Reference weakRef;

		/// <summary>
		/// Stores the reference queue and weak reference given by the caller; nothing else in this
		/// class reads them.
		/// </summary>
		public void SetQueue(ReferenceQueue queue, Reference r)
		{
			this.refQueue = queue;
			this.weakRef = r;
		}

		#endregion

		/// <summary>
		/// New objects have no stored version and return null. Otherwise the required fetch group
		/// is loaded first, after the non-transactional read check, so the state can supply the
		/// value.
		/// </summary>
		public object getOptimisticLockingValue()
		{
			object localValue;
			if (oid.isNew())
			{
				localValue = null;
			}
			else
			{
				ValvirelPersistenceManagerImp localPM = getPm();
				localPM.checkNonTxRead();
				loadRequiredFetchGroup();
				localValue = state.getOptimisticLockingValue();
			}
			return localValue;
		}

		public Object[] replacingDetachedState(Detachable arg0, object[] arg1)
		{
			throw BindingSupportImpl.getInstance().invalidOperation("JDO 2 Statemanager.replacingDetachedState(Detachable arg0, Object[] arg1) not implemented");
		}
	}
}
