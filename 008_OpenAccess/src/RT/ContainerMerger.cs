namespace OpenAccess.RT
{
	using System;
	using System.Collections;
	using com.valvirel.spi;
	using OpenAccess;
	using OpenAccess.SPI.dataobjects;

	/// <summary>
	/// Base class which is used to merge a persistent capable  object graph from an ObjectContainer back
	/// to an object scope or another ObjectContainer (fromCopy2Live).
	/// </summary> 
	internal class ContainerMerger : IObjectMergerContext {

		/// <summary>
		/// The part before the underscore is the container copy's state; the part after it says
		/// whether the object still exists in the destination (Modified) or is missing (Deleted).
		/// </summary>
		internal enum Conflict {
			DELETED_Deleted,
			DELETED_Modified,
			DIRTY_Deleted,
			DIRTY_Modified,
			CLEAN_Deleted,
			CLEAN_Modified,
			NONE,
		}

		/// <summary>
		/// Codes which may be returnedul by DecideConflict.
		/// </summary>
		internal enum MergeResult {
			AbortMergeOperation,
			UseContainerState,
			KeepScopeState,
		}
		
		//container we merge from
		protected ObjectContainer fromContainer; // THAT FROM -> TO
		//scope we merge to
		protected IObjectScope toScope;
		
		//maps an offline-object to an ObjectMergeInfo object:
		protected Hashtable objectMergeInfos;
		protected ObjectMerger objectMerger;

		private ExtendedPersistenceManager targetPM;

		private MergerAdapter adapter;

		/// <summary>
		/// Construction of a container merger with default merge semantics
		/// </summary>
		public ContainerMerger(bool allFields) {
			this.objectMerger = new ObjectMerger(allFields);
			// Merge infos are keyed by the offline object's identity, not by Equals.
			this.objectMergeInfos = new PointerHashtable();
		}

		/// <summary>
		/// Constructs a merger with a user defined object or copy merger.
		/// </summary>
		/// <param name="objMerger">User object merger instance.</param>
		public ContainerMerger(ObjectMerger objMerger) {
			if (objMerger == null)
				throw new ArgumentNullException("objMerger");
			this.objectMerger = objMerger;
			this.objectMergeInfos = new PointerHashtable();
		}

		/// <summary>
		/// This method can be used to adapt the identifiers of objects from one container
		/// to an object context.
		/// </summary>
		/// <param name="from">Source container.</param>
		/// <param name="to">Destination object context.</param>
		public void AdaptIdentifiers(ObjectContainer from, IObjectScope to) {
			from.AdaptIdentifiers(this, to);
		}

		/// <summary>
		/// This callback method is called for identifiers by the AdaptIdentifiers method and
		/// can be used to adapt the identifiers of objects by generating userdefined identifiers.
		/// </summary>
		/// <param name="obj">The source object.</param>
		/// <param name="parent">The parent of the source object.</param>
		/// <param name="from">The source container.</param>
		/// <param name="to">The destination object context.</param>
		public virtual void AdaptIdentifier(object obj, object parent, ObjectContainer from, IObjectScope to) {			
		}

		/// <summary>
		/// Factory method to create the default object merge info container
		/// </summary>
		public virtual ObjectMergeInfo CreateObjectMergeInfo(Object obj, Exception e, bool n, bool d) {
			return new ObjectMergeInfo(obj, e, n, d);
		}

		/// <summary>
		/// Called to request that all new, delete, dirty or clean (in this order) facets be merged
		/// back to the destination.
		/// </summary>
		protected virtual void MergeAll(ArrayList changes) {
			// A null changes list means no changed infos are collected.
			MergeAllNewChangedDeletedCleanHollow(false, changes);
		}

		/// <summary>
		/// Called to all facets be merged
		/// back to the destination scope, without care of the expected order.
		/// It is the callers responsability to guarantee referential validity.
		/// </summary>
		protected void MergeAllNoOrder() {
			IEnumerator iter = this.fromContainer.GetAllEnumerator(null);
			while (iter.MoveNext()) {
				// This assumes CreateObjectMergeInfos has already added an info for every object
				// in the container.
				ObjectMergeInfo info = (ObjectMergeInfo) this.objectMergeInfos[iter.Current];
				info.merged = MergeObject(info);
			}
		}

		protected virtual void MergeAllNewChangedDeletedCleanHollow(bool forceResolve, ArrayList changes) {
			ArrayList news = new ArrayList();
			ArrayList dirties = new ArrayList();
			ArrayList deletes = new ArrayList();
			ArrayList clean = new ArrayList();
			ArrayList hollows = new ArrayList();
			IEnumerator iter = this.objectMergeInfos.Values.GetEnumerator();
			bool collectChanges = changes != null;
			while (iter.MoveNext()) {
				ObjectMergeInfo info = (ObjectMergeInfo)iter.Current;
				// Infos already merged by an earlier step or callback are skipped, so each one is
				// handled once.
				if (info.merged) {
					continue;
				}
				com.valvirel.spi.OfflineStateManager sm = this.fromContainer.GetStateManager(info.from);
				// Checks go in order clean, new, deleted, dirty, so a new object that was also
				// deleted lands in deletes; anything matching none of them counts as hollow.
				if (sm.isClean()) {
					clean.Add(info);
					continue;
				}
				if (sm.isNew(null) && !sm.isDeleted(null)) {
					news.Add(info);
					if (collectChanges) {
						changes.Add(info);
					}
					continue;
				}
				if (sm.isDeleted(null)) {
					deletes.Add(info);
					if (collectChanges && !sm.isNew(null)) {
						changes.Add(info);
					}
					continue;
				}
				if (sm.isDirty(null)) {
					dirties.Add(info);
					if (collectChanges) {
						changes.Add(info);
					}
					continue;
				}
				hollows.Add(info);
			}

			// New objects go first so that dirty objects and deletes can refer to destination
			// instances that already exist.
			this.MergeList(news, false, false);
			this.MergeList(dirties, false, false);
			this.MergeList(deletes, false, false);
			// Now merge copyNew new objects:
			// Yes again! we need to go through pc objects and their dependencies
			// to avoid Unknown Graph Relationship exceptions. this second round
			// replaces dependencies, any ones since all instances exists!
			this.MergeList(news, false, true);
			// here we need to make objets persistent that are newly merged. Otherwise
			// we might get an Transparent Dirty Detection Enhancer exception
			iter = news.GetEnumerator();
			while (iter.MoveNext()) {
				ObjectMergeInfo info = (ObjectMergeInfo) iter.Current;
				((OpenAccess.RT.PersistenceManager) this.targetPM).makePersistent(info.to);
			}
			// now we can continue because Making Transient won't overwrite our merge
			// on small objects wich are only cleanly defferenced since we set the copyNew flag
			// on the enhancer to false in that cases.
			this.MergeList(clean, !forceResolve, false);
			this.MergeList(hollows, !forceResolve, false);
		}

		private void MergeList(ArrayList infos, bool avoidLoading, bool copyNew) {
			if (infos.Count > 0) {
				foreach (ObjectMergeInfo info in infos) {
					if (avoidLoading && info.to == null && !(info.conflict != null)) {
						info.merged = true; // no need to touch if Resolve is not posible.
					} else if(copyNew) {
						// The second pass only updates objects that the first pass merged
						// successfully.
						if (info.merged) {
							info.merged = objectMerger.UpdateObject(info, this); // second round we resolved our any
						}
					} else {
						info.merged = this.MergeObject(info); // first round we merge our local new
					}
				}
			}
		}

		protected virtual bool MergeConflict(ObjectMergeInfo info) {
			OfflineStateManager sm = this.fromContainer.GetStateManager(info.@from);
			if (info.to == null) {
				// A failed lookup is ignored; a null destination is then treated as deleted in the
				// scope.
				try {
					this.ResolveDestinationObject(info);
				} catch (Exception) {
				}
			}
			bool exists = info.to != null;
			bool deleted = sm.isDeleted(null);
			Conflict conflictType = Conflict.NONE;
			if (deleted) {
				if (exists) {
					conflictType = Conflict.DELETED_Modified;
				} else {
					conflictType = Conflict.DELETED_Deleted;
				}
			} else if (sm.isDirty(null) && !sm.isNew(null)) {
				if (exists) {
					conflictType = Conflict.DIRTY_Modified;
				} else {
					conflictType = Conflict.DIRTY_Deleted;
				}
			} else {
				if (exists) {
					conflictType = Conflict.CLEAN_Modified;
				} else {
					conflictType = Conflict.CLEAN_Deleted;
				}
			}
			MergeResult result = DecideConflict(info, conflictType);
			switch (result) {
				case MergeResult.AbortMergeOperation:
					// The default DecideConflict lands here and rethrows the original conflict
					// exception.
					throw info.conflict;
				case MergeResult.UseContainerState:
					if (sm.isDeleted(null)) {
						if (info.to == null) {
							// The object is deleted in the container and already gone from the
							// scope, so there is nothing to do.
							return true;
						} else {
							return objectMerger.DeleteObject(info, this);
						}
					} else if(sm.isDirty(null) && !sm.isNew(null)) {
						if (info.to == null) {
							// The destination was deleted, so it is created again before the
							// container state is copied into it.
							objectMerger.NewObject(info, this);
						}
						return objectMerger.UpdateObject(info, this);
					} else if(sm.isClean()) {
						if (info.to == null) {
							objectMerger.NewObject(info, this);
						}
						return objectMerger.UpdateObject(info, this);
					} else {
						throw new Exception("Internal state error");
					}
				case MergeResult.KeepScopeState:
					return true;
				default:
					return true;
			}
		}

		/// <summary>
		/// Callback called when conflicting object states occur
		/// </summary>
		/// <param name="info">The ObjectMergeInfo object containing the object which cause the conflict</param>
		/// <param name="conflict">The kind of conflict.</param>
		/// <returns>MergeResult.AbortMergeOperation, MergeResult.UseContainerState, MergeResult.KeepScopeState</returns>
		protected virtual MergeResult DecideConflict(ObjectMergeInfo info, Conflict conflict) {
			return MergeResult.AbortMergeOperation;
		}

		protected virtual bool MergeNewDeletedObject(ObjectMergeInfo info) {
			return true;
		}

		protected virtual bool MergeObject(ObjectMergeInfo info) {
			bool ret;
			if (!info.merged) {
				if (info.conflict != null) {
					ret = MergeConflict(info);
					// When the conflict handler reports failure, the stored conflict is rethrown;
					// otherwise normal state-based merging runs.
					if (!ret && info.conflict != null) {
						throw info.conflict;
					}
					if (ret) {
						return ret;
					}
				}
				OfflineStateManager sm = fromContainer.GetStateManager(info.@from);
				if (sm.isClean()) {
					return objectMerger.CleanObject(info, this);
				} else if (sm.isNew(null) && !sm.isDeleted(null)) {
					return objectMerger.NewObject(info, this);
				} else if (sm.isDeleted(null)) {
					// An object that is new and deleted in the container never reached the store,
					// so there is nothing to delete in the destination.
					if (ObjectContainer.HasTemporaryId(sm)) {
						// the object was new and it has been deleted, skip!
						return MergeNewDeletedObject(info);
					} else {
						return objectMerger.DeleteObject(info, this);
					}
				} else if (sm.isDirty(null)) {
					return objectMerger.UpdateObject(info, this);
				} else {
					return objectMerger.HollowObject(info, this);
				}
			}
			return true;
		}

		internal void Merge(ObjectContainer from, // THAT FROM -> TO
							IObjectScope to,      // TO -> THIS
							Hashtable conflicts,
							Exception e, ArrayList changes) {
			// See ObjectContainer callers and throwing an exception in ObjectContainer.UpdateContainer method
			if (e != null) {
				// The plain merger rethrows the pending exception; subclasses continue so they can
				// resolve the conflicts.
				if (this.GetType() == typeof(ContainerMerger)) {
					throw e;
				}
			}
			bool readOnlyState = from.IsReadOnly;
			// Locking the merger makes merges on one instance run one after another, because the
			// per-merge fields are shared.
			lock (this) {
				try {
					toScope = to;
					this.fromContainer = from;
					this.targetPM = ((OpenAccess.SPI.IExtendedObjectScope) this.toScope).ExtendedPersistenceManager;
					this.adapter = new MergerAdapter(this, objectMerger); // allocate here, always!
					CreateObjectMergeInfos(conflicts);
					MergeAll(changes);
					CheckObjectMergeInfos();
				} finally {
					this.targetPM = null;
					this.adapter = null;
					this.objectMergeInfos.Clear();
					// The container's read-only flag is put back even if the merge throws.
					from.IsReadOnly = readOnlyState;
				}
			}
		}

		private void CheckObjectMergeInfos() {
			foreach (Object infoObj in this.objectMergeInfos.Values) {
				ObjectMergeInfo info = (ObjectMergeInfo) infoObj;
				// Any info still unmerged at the end fails the whole merge, with its conflict
				// attached as the cause.
				if (!info.merged) {
					// no exception to be sure that an exception from above is not hidden
					OpenAccess.IObjectId oid = this.fromContainer.GetObjectId(info.from);
					throw new OpenAccess.OpenAccessException("Unable to merge object " + oid + ".",
							info.conflict, OpenAccessException.Failure.Runtime);
				}
			}
		}

		private void CreateObjectMergeInfos(Hashtable conflicts) {
			IEnumerator e = this.fromContainer.GetAllEnumerator(null);
			while (e.MoveNext()) {
				Object srcObject = e.Current;
				Exception exc = (Exception) conflicts[srcObject];
				// Infos already in the map are reused and get the current conflict; a missing
				// entry in conflicts clears it to null.
				ObjectMergeInfo info = (ObjectMergeInfo) this.objectMergeInfos[srcObject];
				if (info == null) {
					com.valvirel.spi.OfflineStateManager sm = this.fromContainer.GetStateManager(srcObject);
					info = this.CreateObjectMergeInfo(srcObject, exc, sm.isNew(null), sm.isDeleted(null));
					this.objectMergeInfos[srcObject] = info;
				} else {
					if (info.from != srcObject) throw new Exception("Invalid usage: from object must be ObjectMergeInfo key");
					info.conflict = exc;
				}
			}
		}

		internal ChangeSet UpdateContainer(System.Collections.ArrayList changes, IObjectScope fromScope, bool wasCommitted) {
			ExtendedPersistenceManager pm = ((OpenAccess.SPI.IExtendedObjectScope) this.toScope).ExtendedPersistenceManager;
			// Both arrays line up with changes by index; newOIDs stays null for objects that are
			// not new.
			DisconnectedOID[] newOIDs = new DisconnectedOID[changes.Count];
			DisconnectedStateManager[] all = new DisconnectedStateManager[changes.Count];
			int i = 0;
			foreach (ObjectMergeInfo info in changes) {
				com.valvirel.spi.OfflineStateManager sm = this.fromContainer.GetStateManager(info.from);
				all[i] = (DisconnectedStateManager) sm;
				if (info.isNew) {
					// A new object is renamed to the id the destination gave it, so later merges
					// find it.
					DisconnectedOID newOID = (DisconnectedOID) pm.disconnectedOID(((OpenAccess.RT.PersistenceManager) pm).getObjectId(info.to));
					newOIDs[i] = fromContainer.InternalRename(sm, newOID);
				} else if (info.isDeleted) {
					// A deleted copy is marked clean, evicted from the container, then flagged as
					// deleted in the store.
					sm.setClean();
					this.fromContainer.Evict((IObjectId) (DisconnectedOID) ((com.valvirel.spi.ExtendedStateManager) sm).getObjectId());
					sm.markPersistentDeleted();
				}
				i++;
			}
			i = 0;
			// This second pass copies destination state back once all renames are done; deleted
			// entries are skipped.
			foreach (ObjectMergeInfo info in changes) {
				if (!info.isDeleted) {
					DisconnectedStateManager sm = all[i];
					pm.fillCopy(sm, (PersistenceCapable) info.to);
					// After a commit the copy's state is left as fillCopy sets it; without a
					// commit it is marked clean.
					if (!wasCommitted) {
						((com.valvirel.spi.OfflineStateManager)sm).setClean();
					}
				}
				i++;
			}
			return new ChangeSet(fromContainer, all, newOIDs);
		}

		/// <summary>
		/// This method is an implementation of IObjectMergerContext
		/// </summary>
		/// <returns>fromContainer</returns>
		public ObjectContainer SourceContext() {
			return this.fromContainer;
		}

		/// <summary>
		/// This method is an implementation of IObjectMergerContext
		/// </summary>
		/// <returns>toScope</returns>
		public IObjectScope DestinationContext() {
			return this.toScope;
		}

		/// <summary>
		/// This method is an implementation of IObjectMergerContext
		/// </summary>
		public void NewDestinationObject(ObjectMergeInfo info) {
			if (info.to == null) {
				PersistenceCapable o = ((PersistenceCapable) info.@from).OpenAccessEnhancedNewInstance(null);
				info.to = o;
			}
		}

		/// <summary>
		/// This method is an implementation of IObjectMergerContext
		/// </summary>
		public void ResolveDestinationObject(ObjectMergeInfo info) {
			if (info.to == null) {
				IObjectId oid = this.fromContainer.GetObjectId(info.@from);
				// This throws if targetPM is null, which is the case outside Merge.
				info.to = targetPM.resolveDisconnectedOID(oid);
			}
		}

		/// <summary>
		/// This method is an implementation of IObjectMergerContext
		/// </summary>
		public void UpdateDestinationObject(ObjectMergeInfo info) {
			if (info.to == null) {
				this.ResolveDestinationObject(info);
			}
			com.valvirel.spi.OfflineStateManager sm = this.fromContainer.GetStateManager(info.from);
			targetPM.updateFromCopy(
				(PersistenceCapable) info.to,
				sm,
				this.adapter,
				info.isNew);
		}

		public void DeleteDestinationObject(ObjectMergeInfo info) {
			// This does nothing if the info is already merged, so a delete is never applied twice.
			if (!info.merged) {
				this.ResolveDestinationObject(info);
				((IObjectContext)this.toScope).Remove(info.to);
				info.merged = true;
			}
		}

		public virtual Object ResolveDestinationObject(Object srcObj, object srcObjParent, object destObjParent, int slot) {
			if (srcObj == null) {
				return null;
			}
			ObjectMergeInfo info = (ObjectMergeInfo)this.objectMergeInfos[srcObj];
			if (info == null) {
				throw new OpenAccessException("Object " + srcObj + " not known in container.", OpenAccessException.Failure.Runtime);
			}
			// Once merged, the stored destination object is returned as is, with no new lookup or
			// creation.
			if (info.merged) {
				return info.to;
			}
			if (info.to == null) {
				// New objects get a fresh enhanced instance; others are looked up in the
				// destination by id.
				if (fromContainer.IsNew(info.from)) {
					this.NewDestinationObject(info);
				} else {
					this.ResolveDestinationObject(info);
				}
			}
			return info.to;
		}
	}

	/// <summary>
	/// Adapt commands to offline merger interface. All calls are forwarded to the container merger.
	/// </summary>
	internal sealed class MergerAdapter : ObjectRepositoryMerger {
		private ContainerMerger merger;
		private ObjectMerger objectmerger;
		private Hashtable slotNumsCache;

		internal MergerAdapter(ContainerMerger merg, ObjectMerger om) {
			this.merger = merg;
			this.objectmerger = om;
			this.slotNumsCache = new Hashtable();
		}

		Object ObjectRepositoryMerger.getAssociatedObject(PersistenceCapable offlinePC) {
			return this.merger.ResolveDestinationObject(offlinePC, null, null, -1);
		}

		Object ObjectRepositoryMerger.copyBackElement(Object elemOffline) {
			if (elemOffline is PersistenceCapable) {
				return this.merger.ResolveDestinationObject((PersistenceCapable) elemOffline, null, null, -1);
			} else if (elemOffline is OpenAccess.RT.Offline.OfflineBlob) {
				System.Console.WriteLine("Blob");
			}
			return elemOffline;
		}

		private static bool IsPersistentType(System.Type type) {
			if (type == null)
				return false;
			PersistentAttribute attrs = (PersistentAttribute) System.Attribute.GetCustomAttribute(type, typeof(PersistentAttribute));
			if (attrs != null)
				return true;
			return false;
		}

		private static void collectFields(ArrayList al, System.Type t, ref int number, System.Type attrType, bool shouldHave) {
			// The walk stops at the first base type without PersistentAttribute, and base fields
			// are numbered first, so slot numbers follow declaration order from the root down.
			if (IsPersistentType(t)) {
				//First recurse the base class fields
				collectFields(al, t.BaseType, ref number, attrType, shouldHave);
				System.Reflection.FieldInfo[] finf = t.GetFields(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
				for (int i = 0; i < finf.Length; i++) {
					// Enhancer-added fields are skipped and take no slot number.
					if (finf[i].Name.StartsWith("_pt_"))
						continue; //Patched fields from 1.1.4 and up!
					if (finf[i].Name.StartsWith("OpenAccessEnhanced"))
						continue; //Patched fields from version 2.0 and up!
					Object attr = System.Attribute.GetCustomAttribute(finf[i], attrType);
					// With shouldHave false, only fields without the attribute are collected; for
					// example, with fields a, b(protected), c the slots are [0, 2].
					if ((attr == null && !shouldHave) || (attr != null && shouldHave != false)) {
						al.Add(number);
					}
					number++;
				} //end for
			}
		}

		int[] ObjectRepositoryMerger.getSlotNums(com.valvirel.spi.ClassMetaData cmd, PersistenceCapable pc) {
			// Only types the object merger protects get the reduced slot list; it is cached per
			// runtime type.
			if (objectmerger.ProtectOverwrite(pc)) {
				System.Type pctype = pc.GetType();
				int[] res = (int[])slotNumsCache[pctype];
				if (res == null) {
					ArrayList ret = new ArrayList();
					int slotNumber = 0;
					collectFields(ret, pctype, ref slotNumber, typeof(OpenAccess.ObjectContainer.ObjectMergerProtectOverwrite), false);
					res = (int[]) ret.ToArray(typeof(int));
					slotNumsCache[pctype] = res;
				}
				return res;
			} else {
				return cmd._getSlotNums();
			}
		}
	}
}
