using System;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Reflection;
using com.valvirel.spi;
using OpenAccess;
using OpenAccess.SPI;
using OpenAccess.SPI.dataobjects;
using OpenAccess.SPI.Search;
using OpenAccess.Exceptions;
using OpenAccess.RT;
using OpenAccess.Reflect;
using OpenAccess.Util;
using OpenAccess.RT.Offline;

namespace OpenAccess {
    /// <summary>
    ///  ObjectContainer describes a reachable set of instances of objects.
    /// </summary>
    [Serializable]
    public class ObjectContainer : ISerializable, ObjectRepository, ObjectRepository.ReferenceCollector,
      IDeserializationCallback, IObjectContext {
        /// <summary>
        /// Nesting counter: changes are saved only when the outermost Commit brings the level back
        /// to zero. Rollback only lowers the level and undoes nothing.
        /// </summary>
        class AutoSyncTransaction : ITransaction {
            private ObjectContainer theContainer;
            private int level = 0;
            internal AutoSyncTransaction(ObjectContainer aContainer) {
                theContainer = aContainer;
            }

            public void Begin() {
                ++level;
            }
            public void Commit() {
                if(--level == 0) {
                    ChangeSet l_Changes = (ChangeSet)theContainer.GetChanges(Verify.Changed);
                    theContainer.DBConnection.Save(l_Changes);
                }
            }
            public void Rollback() {
                --level;
            }
            public void Checkpoint() {
                // Syncs only at the outermost level. The level is held at zero while changes are
                // gathered, synced and applied, and the finally restores 1 even when Sync or Apply
                // throws.
                if(level == 1) {
                    level = 0;
                    try {
                        ChangeSet l_Changes = (ChangeSet)theContainer.GetChanges(Verify.Changed);
                        ChangeSet l_Remote = (ChangeSet)theContainer.DBConnection.Sync(l_Changes);
                        // A null result means there are no remote changes to merge.
                        if(l_Remote != null) {
                            theContainer.Apply(l_Remote);
                        }
                    }
                    finally {
                        level = 1;
                    }
                }
            }
            public void Flush() { }

            public bool IsActive {
                get { return level > 0; }
            }
            public int Level {
                get { return level; }
            }

            public ITransactionProperties Properties {
                get {
                    return null;
                }
            }

            public bool IsDirty {
                get { return theContainer.IsModified; }
            }

            public IList DirtyObjects {
                get { return null; }
            }
            public void Lock(object targetObject, LockMode mode) { }
        }

        /// <summary>
        /// The connection is not serialized, so a deserialized container has none until it is set
        /// again.
        /// </summary>
        [NonSerialized] IDBConnection dbconnection = null;
        public IDBConnection DBConnection {
            get { return dbconnection; }
            set { dbconnection = value; }
        }
        public bool AutoSync {
            get { return txn != null && txn.AutoSync != null; }
            // Auto sync is installed only when a connection exists; otherwise it is cleared.
            set {
                if(value && dbconnection != null)
                    txn.AutoSync = new AutoSyncTransaction(this);
                else
                    txn.AutoSync = null;
            }
        }
        /// <summary>
        /// FORMAT_CURRENT is the version byte written by GetObjectData and the only one
        /// OnDeserialization accepts.
        /// </summary>
        const int FORMAT_CURRENT = 7;
        const int FORMAT_1 = 1;
        const int FORMAT_2 = 2;
        const int FORMAT_3 = 3;

        static LocalDataStoreSlot tlshelper = Thread.AllocateDataSlot();

        // Hashtable: obj id -> StateManager
        [NonSerialized] Hashtable containedObjects;
        [NonSerialized] int nextOid = 1;
        [NonSerialized] bool isModified;
        [NonSerialized] bool isReadonly;
        [NonSerialized] SerializationInfo info;
        [NonSerialized] Queue pendingObjects;
        [NonSerialized] OCTransaction txn;
        [NonSerialized] string cid;
        [NonSerialized]	Hashtable namedSets;

        public ObjectContainer() {
            containedObjects = new Hashtable();
            pendingObjects = new Queue();
            txn = new OCTransaction(this);
            namedSets = new Hashtable();
        }

        /// <summary>
        ///  Add all objects returned from the given enumerator. The object enumerator 
        ///  must support <c>Reset()</c> and all returned objects must have been identified
        ///  as persistent capable during enhancement.
        /// </summary>
        /// <param name="obj">
        ///  This can be an enumeration or a single instance of a persistent class.
        /// </param>
        public void Add(Object obj) {
            if (obj == null) {
                throw new ArgumentNullException("obj");
            }
            // Adding requires an active transaction. setModified then throws on a read-only
            // container before any object is touched.
            CheckActive();
            ((ObjectRepository)this).setModified();
            IEnumerator iter;
            // An enumerator that is not itself persistent is walked, and every element must be
            // PersistenceCapable or the cast throws.
            if(null != (iter = (obj as IEnumerator)) && (obj as PersistenceCapable) == null) {
                while(iter.MoveNext()) {
                    PersistenceCapable pc = (PersistenceCapable)iter.Current;
                    processPendingObjects(pc, false, false);
                }
            }
            else {
                processPendingObjects(obj as PersistenceCapable, false, false);
            }

            checkAssertions();
        }

        public void Remove(Object persistent) {
            CheckActive();
            IEnumerator iter;
            // Don't pass an TrackedObject
            if(null != (iter = (persistent as IEnumerator)) && (persistent as PersistenceCapable) == null) {
                while(iter.MoveNext()) {
                    RemoveObject(iter.Current);
                }
            }
            else {
                RemoveObject(persistent);
            }
        }

        /// <summary>
        /// Marks a persistent object as dirty.
        /// 
        /// <para>
        /// If the object is modified as part of a transaction
        /// then it will be automatically marked as dirty.
        /// However, if modifications are made outside of a
        /// transaction, this method must be used to explicitly 
        /// mark them as dirty.
        /// </para>
        /// 
        /// <para>
        /// This method cannot be used on fields of secondary object types.
        /// There is no guarantee of which version will be marked as dirty,
        /// which means some changes could get skipped.  If a secondary object 
        /// in a persistent capable container has been modified, the persistent
        /// capable object that contains the secondary object should be marked 
        /// as dirty.
        /// </para>
        /// </summary>
        /// <param name="persistentObject">Persistent capable object to be marked.</param>
        /// <param name="fieldName">Field to be marked as dirty.</param>
        public void MakeDirty(Object persistentObject, string fieldName) {
            CheckActive();

            OfflineStateManager sm = GetStateManager(persistentObject);
            if(sm != null) {
                sm.makeDirty(null, fieldName);
                checkAssertions();
            } else
                UnmanagedObject(persistentObject);
        }

        public bool IsDirty(Object persistentObject) {
            // Objects without an id report false. Objects with an id that this container does not
            // hold throw, so the final return false is reached only for that id-less case.
            if(null == GetOid(persistentObject)) {
                return false;
            }
            OfflineStateManager sm = GetStateManager(persistentObject);
            if(sm != null)
                return sm.isDirty(null);
            else
                UnmanagedObject(persistentObject);
            return false;
        }

        public bool IsRemoved(Object persistentObject) {
            if(null == GetOid(persistentObject)) {
                return false;
            }
            OfflineStateManager sm = GetStateManager(persistentObject);
            if(sm != null)
                return sm.isDeleted(null);
            else
                UnmanagedObject(persistentObject);
            return false;
        }

        public bool IsNew(Object persistentObject) {
            if(null == GetOid(persistentObject)) {
                return false;
            }
            OfflineStateManager sm = GetStateManager(persistentObject);
            if(sm != null)
                return sm.isNew(null);
            else
                UnmanagedObject(persistentObject);
            return false;
        }

        public bool IsHollow(Object persistentObject) {
            if(null == GetOid(persistentObject)) {
                return false;
            }
            OfflineStateManager sm = GetStateManager(persistentObject);
            if(sm != null)
                return sm.isProxy();
            else
                UnmanagedObject(persistentObject);
            return false;
        }

        public IObjectId GetObjectId(Object persistentObject) {
            PersistenceCapable pc = persistentObject as PersistenceCapable;
            if(pc != null) {
                return (IObjectId)pc.OpenAccessEnhancedGetObjectId();
            } else {
                throw BindingSupportImpl.Instance.objectNotEnhanced(persistentObject);
            }
        }

        public Object GetObjectById(IObjectId oid) {
            // Keys in the map are DisconnectedOIDs, so the id is wrapped before lookup. Returns
            // null when the id is not contained.
            oid = WrapOID(oid);
            OfflineStateManager osm = containedObjects[oid] as DisconnectedStateManager;
            return osm == null ? null : ((ExtendedStateManager)osm).getPersistenceCapable();
        }

        public void Evict(Object persistent) {
            IEnumerator iter;
            PersistenceCapable pc;
            if(null != (iter = (persistent as IEnumerator)) && (persistent as PersistenceCapable) == null) {
                while(iter.MoveNext()) {
                    if(null != (pc = iter.Current as PersistenceCapable)) {
                        Evict((IObjectId)pc.OpenAccessEnhancedGetObjectId());
                    } else
                        throw BindingSupportImpl.Instance.objectNotEnhanced(pc);
                }
            } else {
                if(null != (pc = persistent as PersistenceCapable)) {
                    Evict((IObjectId)pc.OpenAccessEnhancedGetObjectId());
                } else
                    throw BindingSupportImpl.Instance.objectNotEnhanced(persistent);
            }
        }

        public ITransaction Transaction {
            get {
                return txn;
            }
        }

        static DisconnectedOID WrapOID(IObjectId oid) {
            // Ids already wrapped pass through. Type names starting with "RaldeVex" are wrapped
            // with false; every other type is wrapped with true.
            if(oid as DisconnectedOID == null) {
                string classModule = oid.GetType().FullName;
                bool raldeVex = classModule.StartsWith("RaldeVex");
                if(raldeVex) {
                    oid = new DisconnectedOID(oid, false);
                } else if(classModule.StartsWith("com.valvirel")) {
                    oid = new DisconnectedOID(oid, true);
                } else {
                    oid = new DisconnectedOID(oid, true);
                }
            }
            return (DisconnectedOID)oid;
        }

        /// <summary>
        /// Changes the object id of an object in the container.  The object must
        /// have been added to the container (i.e <c>IsNew(obj)</c> is true) and
        /// inserting the changes in a datastore which has achieved 1:1 mapping.
        /// </summary>
        /// <remarks>Behaviour is undefined if not supported by target datastore.</remarks>
        /// <param name="persistentObject">The object in the container to be changed.</param>
        /// <param name="newIdObj">The new object id.</param>
        public void ChangeObjectId(Object persistentObject, IObjectId newIdObj) {
            CheckActive();

            PersistenceCapable pc = (PersistenceCapable)persistentObject;
            Object oldId = pc.OpenAccessEnhancedGetObjectId();
            if(oldId == null) {
                // UnmanagedObject always throws, so osm is non-null past these checks.
                UnmanagedObject(pc);
            }
            OfflineStateManager osm = containedObjects[oldId] as DisconnectedStateManager;
            if(osm == null || ((ExtendedStateManager)osm).getPersistenceCapable() != pc) {
                UnmanagedObject(pc);
            }
            if(!osm.isNew(pc)) {
                throw BindingSupportImpl.Instance.invalidOperation("Object not new.");
            }
            if(newIdObj == null) {
                throw new ArgumentNullException("Invalid null object id.");
            }
            newIdObj = WrapOID(newIdObj);
            if(((DisconnectedOID)newIdObj).isTemporary()) {
                throw new ArgumentOutOfRangeException("New object id must not be temporary.");
            }
            // newIdObj was wrapped first, so this lookup and the temporary check use the same key
            // type the container stores.
            Object prev = containedObjects[newIdObj];
            if(prev != null) {
                throw new ArgumentOutOfRangeException("Invalid duplicate object id.", newIdObj.ToString());
            }
            ((ObjectRepository)this).setModified();
            osm.setDirty();
            // Order matters: drop the old key, give the state manager its new id, then store it
            // under the new key. The named lists hold ids, not objects, so each list is rewritten
            // afterwards.
            containedObjects.Remove(oldId);
            osm.setObjectId(newIdObj);
            containedObjects[newIdObj] = osm;
            IEnumerator iter = GetListNames();
            while(iter.MoveNext()) {
                UniqueList list = NamedUniqueList((String)iter.Current, false);
                list.Replace(oldId, newIdObj);
            }
            checkAssertions();
        }

        public override string ToString() {
            StringBuilder buf = new StringBuilder(2000);
            buf.Append("<ObjectContainer ").Append(containedObjects.Count);
            foreach(Object sm in containedObjects.Values) {
                buf.Append(" ").Append(sm.ToString());
            }
            buf.Append(">");
            return buf.ToString();
        }

        public IEnumerator GetListNames() {
            return namedSets.Keys.GetEnumerator();
        }

        public IList NamedList(String listName) {
            return NamedList(listName, false);
        }

        public IList NamedList(String listName, bool implicitCreate) {
            IList ummodifyableList = null;
            UniqueList uList = NamedUniqueList(listName, implicitCreate);
            if(uList != null) {
                // The read-only wrapper is created once per list and reused on later calls.
                if(uList.ObjectWrapper == null) {
                    uList.ObjectWrapper = new OID2Obj(this, uList);
                }
                ummodifyableList = uList.ObjectWrapper;
            }
            // Null when the list does not exist and implicitCreate is false.
            return ummodifyableList;
        }

        /// <summary>
        /// Adds a set of objects to the container by copying.
        /// 
        /// <para>
        /// For an input argument enumertor or collection, it copies the transient instances obtained 
        /// directly or transitively by navigation, in order to achieve the same object closure as the original.
        /// If the objects enumerated are persistent objects, these objects are exclusively copied.
        /// A transient instance obtained directly or transitively by navigation is allowed to be a persistent 
        /// (but must then be associated with the container). Persistent objects already contained
        /// in the container (same oid) are not recopied. Also in this case, the closure is not followed
        /// further.
        /// </para>
        /// 
        /// <para>
        /// Note: for objects owned by the container this is different from adding objects using 
        /// <c>Add(Object obj)</c>.
        /// </para>
        /// </summary>
        /// <param name="objectScope">Specifies the source of persistent object graph.</param>
        /// <param name="listName">Target list within the container. Must not be null.</param>
        /// <param name="objectToBeAdded">Either a single object, a collection or an enumertor providing the persistent objects to be copied.</param>
        /// <param name="objectCollector">Specifies associations between persistent objects when adding a collection or an enumerator.</param>
        public void CopyFrom(IObjectScope objectScope, String listName, Object objectToBeAdded, IObjectCollector objectCollector) {
            if(listName == null) {
                throw new ArgumentNullException("listName");
            }

            // Copying in requires no active transaction.
            CheckNotActive();

            ExtendedPersistenceManager from = ((IExtendedObjectScope)objectScope).ExtendedPersistenceManager;
            IEnumerator roots = null;
            IEnumerator objects = null;
            PersistenceCapable pcRoot = objectToBeAdded as PersistenceCapable;
            IEnumerator pcEnumerator = objectToBeAdded as IEnumerator;
            IEnumerable objEnumerable = objectToBeAdded as IEnumerable;
            // A persistent instance that is also an ITrackedObject is not treated as a single
            // root.
            if(pcRoot != null && !(objectToBeAdded is ITrackedObject)) {
                objects = new PersistenceCapable[] { pcRoot }.GetEnumerator();
            } else if(objEnumerable != null) {
                IQueryResult result = objEnumerable as IQueryResult;
                // Query results are copied into an ArrayList so the roots can be reset and
                // enumerated again.
                if(result != null) {
                    int size = result.Count;
                    ArrayList tempList = new ArrayList();
                    using(IMovableEnumerator itr = result.GetEnumerator()) {
                        while(itr.MoveNext()) {
                            Object tempObject = itr.Current;
                            tempList.Add(tempObject);
                        }
                    }
                    objects = tempList.GetEnumerator();
                } else {
                    objects = objEnumerable.GetEnumerator();
                }
            } else if(pcEnumerator != null) {
                objects = pcEnumerator;

                // Since we are looping through the objectToBeAdded twice
                // we need convert it from an enumerator to an enumerable
                // NOTE: Cannot be computed in place because objectCollector.Collect(...)
                // may not implement the enumerator over the input enumerable in order.
                if(objectCollector != null) {
                    IList collection = new ArrayList(10);
                    while(pcEnumerator.MoveNext()) {
                        collection.Add(pcEnumerator.Current);
                    }
                    objEnumerable = collection;
                    objects = collection.GetEnumerator();
                    pcEnumerator = null;
                }
            } else {
                throw BindingSupportImpl.Instance.notImplemented
                  ("CopyFrom with type " + objectToBeAdded.GetType().FullName);
            }

            // With the collector, objects will refer to the collection of objects that will be linked up. 
            roots = objects;
            if(objectCollector != null) {
                IEnumerable associatedObjects = null;
                if(pcRoot != null) {
                    associatedObjects = objectCollector.Collect(pcRoot);

                } else if(objEnumerable != null) {
                    associatedObjects = objectCollector.Collect(objEnumerable.GetEnumerator());
                }
                objects = associatedObjects.GetEnumerator();
            }

            // Roots may be the enumerator already consumed above, so it is rewound; a raw
            // enumerator passed in must support Reset.
            roots.Reset();
            FillFrom(roots, from, objects, listName);
            checkAssertions();
        }

        /// <summary>
        /// Copy whole ObjectContainer to a target datastore with all fields
        /// and validations. If any problem occur, for example, object conflicts,
        /// or validation conflicts, the operation will be aborted with exception.
        /// This is a shortcut for <see cref="CopyTo(IObjectScope,ObjectContainer.Verify,bool)"/>
        /// with the third parameter set to true.
        /// </summary>
        /// <param name="objectScope">Target context to copy into.</param>
        /// <param name="verifyMode">Verification mode desired.</param>
        public void CopyTo(IObjectScope objectScope, Verify verifyMode) {
            CheckNotActive();

            CopyTo(objectScope, verifyMode, true);
        }

        /// <summary>
        /// Applies the given changes to a temporary container, copies them to the target
        /// scope and optionally returns the resulting update changes.
        /// </summary>
        /// <param name="changes">Changes to be committed.</param>
        /// <param name="verifyMode">Verification and Lock mode desired.</param>
        /// <param name="targetScope">Target scope to copy into.</param>
        /// <param name="allFields">Copy all fields.</param>
        /// <param name="generateUpdateChanges">Whether update changes are returned.</param>
        /// <returns>The update changes, or null if none were requested.</returns>
        public static ChangeSet CommitChanges(ChangeSet changes, Verify verifyMode, IObjectScope targetScope, bool allFields, bool generateUpdateChanges) {
            // A temporary container holds the applied changes so they can be copied with the
            // normal CopyTo path.
            ObjectContainer oc = new ObjectContainer();
            oc.Apply(changes);

            ContainerMerger merger = new ContainerMerger(allFields);

            ArrayList changedSet = new ArrayList();

            // The target transaction starts here and is committed or rolled back before returning,
            // including a second Begin when CopyTo reports true and update changes are wanted.
            targetScope.Transaction.Begin();
            bool conflicts = oc.CopyTo(targetScope, verifyMode, merger, changedSet);

            if(generateUpdateChanges) {
                if(conflicts) {
                    targetScope.Transaction.Commit();
                    targetScope.Transaction.Begin();
                }

                OpenAccess.RT.ChangeSet ics = merger.UpdateContainer(changedSet, targetScope, conflicts);

                if(!conflicts) {
                    targetScope.Transaction.Commit();
                } else {
                    targetScope.Transaction.Rollback();
                }

                // Wrapped as FORMAT_1 so the result can be passed to Apply on another container.
                return Wrap(ics, FORMAT_1);
            }

            targetScope.Transaction.Commit();

            return null;
        }

        /// <summary>
        /// kind becomes the outer format, e.g. FORMAT_1 gives format 1, which is the only value
        /// Apply accepts.
        /// </summary>
        private static ChangeSet Wrap(OpenAccess.RT.ChangeSet cs, byte kind) {
            MemoryStream stream = new MemoryStream();
            ((new BinaryFormatter())).Serialize(stream, cs);
            cs = null;
            ChangeSet result = new ChangeSet(null);
            result.format = kind;
            result.changes = stream.ToArray();
            stream.Close();
            return result;
        }

        private static OpenAccess.RT.ChangeSet Unwrap(ChangeSet cs) {
            MemoryStream stream = new MemoryStream(cs.changes, false);
            object cso = ((new BinaryFormatter())).Deserialize(stream);
            stream.Close();
            return cso as OpenAccess.RT.ChangeSet;
        }

        /// <summary>
        /// Copy whole <see cref="ObjectContainer"/> to a target datastore with verification
        /// and all fields specified. This copy operation doesn't abort the operation if
        /// conflicts occur. The <c>allFields</c> parameter indicates whether to copy all
        /// the fields for all data contained in the copy operation. If <c>allFields</c> 
        /// is set to <c>false</c>, only <c>dirty</c> fields will be copied.
        /// <para>
        /// If the objects contained in the container are rooted, and are persistent (i.e. has
        /// an object id. Exclusively persistent objects must be added - only these will
        /// be copied to the target implicitly (or can be explicitly read and compared).
        /// <br />
        /// Objects are identified (given an oid) and added to the container using the 
        /// <see cref="Add"/> method.
        /// </para>
        /// </summary>
        /// <param name="objectScope">Database to copy to.</param>
        /// <param name="verifyMode">Verification and Lock mode desired.</param>
        /// <param name="allFields">Copy all fields.</param>
        public void CopyTo(IObjectScope objectScope, Verify verifyMode, bool allFields) {
            CheckNotActive();

            ContainerMerger mtv = new ContainerMerger(allFields);
            CopyTo(objectScope, verifyMode, mtv, null);
        }

        /// <summary>
        /// Copy whole <see cref="ObjectContainer"/> to a target datastore with verification
        /// and all fields specified. This copy operation doesn't abort the operation if
        /// conflicts occur. The <c>allFields</c> parameter indicates whether to copy all
        /// the fields for all data contained in the copy operation. If <c>allFields</c> 
        /// is set to <c>false</c>, only <c>dirty</c> fields will be copied.
        /// <para>
        /// During the copy operation, conflict resolution and conflict verification
        /// will be applied using a <see cref="ContainerMerger"/> object. If this object 
        /// is not null, it will use this merger class to perform <c>verification</c>
        /// and <c>conflict resolution</c>.
        /// </para>
        /// </summary>
        /// <param name="objectScope">Database to copy to.</param>
        /// <param name="verifyMode">Verification and Lock mode desired.</param>
        /// <param name="merger">Object responsible for conflict resolution. If null, it will
        /// only perform verification if set.</param>
        private bool CopyTo(IObjectScope objectScope, Verify verifyMode, ContainerMerger merger, ArrayList InternalChgSet) {
            CheckNotActive();
            checkAssertions();

            // Copying needs an open transaction on the target scope, which the caller owns.
            if(!objectScope.Transaction.IsActive) {
                throw new TransactionNotActiveException();
            }

            Hashtable conflicts = new PointerHashtable();
            Exception verexc = null;
            try {
                LockAndVerify(verifyMode, objectScope, conflicts);
            } catch(OptimisticVerificationException e) {
                if(merger == null) {
                    throw;
                }
                // Verification failures are rethrown when there is no merger or the merger is the
                // plain ContainerMerger; only a derived merger receives the exception in Merge.
                if(merger.GetType() == typeof(ContainerMerger)) {
                    throw;
                }
                verexc = e;
            }
            if(merger != null) {
                merger.Merge(this, objectScope, conflicts, verexc, InternalChgSet);
                // The result depends only on whether a change list was passed in.
                return InternalChgSet != null;
            }
            return false;
        }

        /// <summary>
        ///  Indicates if systemt contains modifications. These maybe
        ///  unsaved objects, but also include changes of embedded
        ///  reachable native types. Even if this implies that at least
        ///  one ModState is dirty, it is still possible to return false
        /// </summary>
        internal bool IsModified {
            get {
                return isModified;
            }
        }

        public bool IsReadOnly {
            get {
                return isReadonly;
            }
            set {
                // Switching to read-only is refused once modifications exist; switching back is
                // always allowed.
                if(value != isReadonly) {
                    // Only for debugging at this time. Use this to ensure no
                    // code attempts to apply changes to which this container
                    // has the same object ids.
                    if(value && isModified) {
                        throw BindingSupportImpl.Instance.invalidOperation
                          ("Cannot switch to Read-Only. Container already contains modifications.");
                    }
                }
                isReadonly = value;
            }
        }

        /// <summary>
        /// Returns the number of objects currently contained in the container.
        /// </summary>
        public int Count {
            get {
                return containedObjects.Count;
            }
        }

        /// <summary>
        /// Evicts the corresponding object of given object id from the container if
        /// it is persistent and deleted.
        /// </summary>
        /// <param name="oid">Object id of the object to be evicted.</param>
        public void Evict(IObjectId oid) {
            if(oid == null) {
                throw new ArgumentException("An object ID must be given.");
            }
            DisconnectedStateManager osm = containedObjects[oid] as DisconnectedStateManager;
            // Only persistent deleted objects are removed; any other id is ignored without error.
            if(osm != null && osm.isPersistentDeleted()) {
                containedObjects.Remove(oid);
                return;
            }
        }

        /// <summary>
        /// Return true if the construct contains the object.
        /// </summary>
        /// <param name="obj">Object candidate to test.</param>
        /// <returns>True if the object is contained otherwise false.</returns>
        public bool Contains(Object obj) {
            OfflineStateManager sm = GetStateManager(obj);
            return sm != null;
        }

        #region Accessors for Verification

        private static Exception notVerifiable(Object o) {
            String msg = o == null ? " " : " of type '" + o.GetType().ToString() + "' ";
            return new ArgumentException("Passed object " + msg
              + "does not have a persistent version defined.");
        }

        /// <summary>
        /// Gets the object's seal value from the persistent capable
        /// or the state manager depending on the objects verification mode.
        /// </summary>
        /// <param name="verifiable">The object whose seal is to be obtained.</param>
        /// <returns>The object's seal value.</returns>
        public object GetPersistentVersion(object verifiable) {
            ExtendedPersistenceCapable pc = verifiable as ExtendedPersistenceCapable;
            // Enhanced instances carry their own seal. Otherwise the state manager's optimistic
            // lock info is used, and objects not in this container throw.
            if(pc != null)
                return pc.GetSeal();
            OfflineStateManager sm = GetStateManager(verifiable);
            if(sm != null)
                return sm.getOptLockInfo();
            else
                UnmanagedObject(verifiable);
            return null;
        }

        /// <summary>
        /// Sets the object's seal value in the persistent capable 
        /// or the state manager depending on the objects verification mode.
        /// </summary>
        /// <param name="verifiable">The object whose seal is to be set.</param>
        /// <param name="version">The seal value.</param>
        public void SetPersistentVersion(Object verifiable, Object version) {
            ExtendedPersistenceCapable pc = verifiable as ExtendedPersistenceCapable;
            if(pc != null) {
                // The version must unbox to exactly a long; a boxed int throws
                // InvalidCastException.
                pc.SetSeal((long)version);
                return;
            }
            if(verifiable == null || verifiable.GetType() != GetType()) {
                throw notVerifiable(verifiable);
            }
        }
        #endregion

        /// <summary>
        /// Returns all root instances, disconnected. Transient objects are note returned
        /// </summary>
        /// <returns>Root instances enumerator.</returns>
        private IEnumerator GetEnumerator() {
            return GetEnumerator(null);
        }

        private IEnumerator GetEnumerator(Type scope) {
            return new OSMEnumerator(new OSMRootFilter(containedObjects.Values.GetEnumerator(), this), scope);
        }

        /// <summary>
        /// Return all objects in the container
        /// </summary>
        private IEnumerator GetAllEnumerator() {
            return GetAllEnumerator(null);
        }

        internal IEnumerator GetAllEnumerator(Type scope) {
            return new ObjectContainerEnumerator(containedObjects.GetEnumerator(), scope);
        }

        /// <summary>
        /// Returns true if the object id of the state manager is contained in any named list.
        /// </summary>
        internal bool IsNamed(DisconnectedStateManager osm) {
            DisconnectedOID oid = osm.OID;
            IDictionaryEnumerator iter = namedSets.GetEnumerator();
            while(iter.MoveNext()) {
                // Linear scan over all named lists.
                UniqueList ul = (UniqueList)iter.Value;
                if(ul.Contains(oid)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Named lists hold ids, so removal is by id in every list.
        /// </summary>
        internal void RemoveFromNamedSets(Object oid) {
            IDictionaryEnumerator iter = namedSets.GetEnumerator();
            while(iter.MoveNext()) {
                IList list = (IList)iter.Value;
                list.Remove(oid);
            }
        }

        private UniqueList NamedUniqueList(String listName, bool create) {
            UniqueList uList = (UniqueList)namedSets[listName];
            if(uList == null) {
                if(create) {
                    uList = new UniqueList();
                    namedSets[listName] = uList;
                }
            }
            return uList;
        }

        /// <summary>
        ///  Gets the whole content of this container as a change set.
        /// </summary>
        /// <returns>Change set holding all contained objects and named lists.</returns>
        public ChangeSet GetContent() {
            CheckNotActive();
            // Inner kind FORMAT_2 carries the full content, while GetChanges uses FORMAT_3 for
            // changes only. The outer wrapper is FORMAT_1 in both cases.
            OpenAccess.RT.ChangeSet cs = new OpenAccess.RT.ChangeSet(containedObjects, namedSets, this, FORMAT_2, Verify.None);
            return Wrap(cs, FORMAT_1);
        }

        /// <summary>
        ///  Gets the changes made in this container as a change set.
        /// </summary>
        /// <param name="verificationMode">Verification mode for the changes.</param>
        /// <returns>Change set holding the changes.</returns>
        public ChangeSet GetChanges(Verify verificationMode) {
            CheckNotActive();
            OpenAccess.RT.ChangeSet cs = new OpenAccess.RT.ChangeSet(containedObjects, namedSets, this, FORMAT_3, verificationMode);
            return Wrap(cs, FORMAT_1);
        }

        /// <summary>
        ///  Provide implicit ChangeSet types, whose internal structure
        ///  need not be treated explicitly
        /// </summary>
        [Serializable]
        public sealed class ChangeSet {
            public short format;
            public byte[] changes;

            public ChangeSet() { }

            /// <summary>
            /// Copies the format and the changes from a change set of this or a foreign runtime type.
            /// </summary>
            public ChangeSet(Object x) {
                // A null argument leaves format 0 and changes null.
                if(x != null) {
                    try {
                        ChangeSet mine = x as ChangeSet;
                        if(mine != null) {
                            format = mine.format;
                            changes = mine.changes;
                        } else {
                            // Reflection copies a change set from another runtime type with public
                            // fields named format and changes. The unboxing cast requires format
                            // to be exactly a short; any failure is rethrown with the type name.
                            format = (short)x.GetType().GetField("format").GetValue(x);
                            changes = (byte[])x.GetType().GetField("changes").GetValue(x);
                        }
                    } catch(Exception e) {
                        throw new Exception(
                          OpenAccess.RT.Message.Translate("Cannot extract changes from type {0}",
                          new object[] { x.GetType().FullName }), e);
                    }
                }
            }

            /// <summary>
            /// Dynamic copy of implicit ChangeSet to a foreign runtime type
            /// </summary>
            public Object CopyTo(Object target) {
                if(target != null) {
                    try {
                        // The target's format field must accept a short. A null target is returned
                        // unchanged.
                        target.GetType().GetField("format").SetValue(target, format);
                        target.GetType().GetField("changes").SetValue(target, changes);
                    } catch(Exception e) {
                        throw new Exception("Cannot copy values to type " + target.GetType().FullName, e);
                    }
                }
                return target;
            }
        }

        [AttributeUsage(AttributeTargets.Field)]
        public sealed class ObjectMergerProtectOverwrite : Attribute {
            public ObjectMergerProtectOverwrite() {
            }
        }

        /// <summary>
        /// Lock is a separate bit tested with &amp;, e.g. Changed | Lock is 5. Only None skips
        /// verification.
        /// </summary>
        public enum Verify {
            None = 0,
            Changed = 1,
            All = 2,
            Lock = 4,
        }

        /// <summary>
        ///  Apply a set of changes generated from this class
        /// </summary>
        public void Apply(ChangeSet changes) {
            CheckNotActive();
            // Both GetContent and GetChanges wrap with FORMAT_1, so either result is accepted. A
            // ChangeSet built from null has format 0 and is rejected.
            if(changes.format != FORMAT_1) {
                throw BindingSupportImpl.Instance.invalidOperation("Changes can not be applied.");
            }
            UpdateFrom(OpenAccess.ObjectContainer.Unwrap(changes));
            IDictionaryEnumerator iter = containedObjects.GetEnumerator();
            // Only a container that was already modified is rechecked. It stays modified only if
            // some state manager is still dirty after the merge; an unmodified container stays
            // unmodified.
            if(isModified) {
                bool wasmodified = false;
                while(iter.MoveNext()) {
                    OfflineStateManager sm = (OfflineStateManager)iter.Value;
                    if(sm.isDirty(null)) {
                        wasmodified = true;
                        break;
                    }
                }
                isModified = wasmodified;
            }
        }

        /// <summary>
        ///  Update incrementally. For changes received from DB, all
        ///  objects must be reachable from the roots
        /// </summary>
        /// <param name="cs">Changes to be merged into the container.</param>
        private void UpdateFrom(OpenAccess.RT.ChangeSet cs) {
            bool wasempty = (cs.Kind == 1);
            // A change set of kind 1 may only be applied to an empty container.
            if(wasempty && containedObjects.Count != 0) {
                throw new Exception("impossible");
            }
            DisconnectedStateManager[] osms = cs.StateManagers;
            DisconnectedOID[] origids = cs.ChangedID;
            int ps = cs.ProxyStart;
            int total = osms.Length;
            for(int i = 0; i < total; ++i) {
                DisconnectedStateManager osm = osms[i];
                // Every entry from ProxyStart onward is turned into a proxy before it is merged or
                // stored.
                if(i >= ps) {
                    osm.setProxy();
                }
                // A changed-id entry takes precedence over the state manager's own id, so an
                // object renamed elsewhere is still matched to its old key here.
                DisconnectedOID oid = origids != null && origids[i] != null ? origids[i] : osm.OID;
                DisconnectedStateManager prev = (DisconnectedStateManager)containedObjects[oid];
                if(prev != null) {
                    short updateresult = prev.updateFrom(osm);
                    // Bit 4 keeps the existing state manager in the array for ExtractTo; otherwise
                    // the slot is nulled.
                    if((updateresult & 4) != 0) {
                        osms[i] = prev;
                    } else {
                        osms[i] = null;
                    }
                    // Bit 32 means the ids differ. InternalRename moves prev to osm's id and
                    // returns the id prev had, and each named list swaps that id for osm's id.
                    if((updateresult & 32) != 0) {
                        DisconnectedOID oldoid = osm.OID;
                        DisconnectedOID newoid = InternalRename(prev, oldoid);
                        IEnumerator setIter = GetListNames();
                        while(setIter.MoveNext()) {
                            UniqueList list = NamedUniqueList((String)setIter.Current, false);
                            list.Replace(newoid, oldoid);
                        }
                    }
                } else {
                    ((com.valvirel.spi.OfflineStateManager)osm).setRepository(this);
                    containedObjects[oid] = osm;
                }
            }
            if(cs.NamedSets != null) {
                IDictionaryEnumerator iter = cs.NamedSets.GetEnumerator();
                while(iter.MoveNext()) {
                    UniqueList list = NamedUniqueList((string)iter.Key, false);
                    Object[] array = (Object[])iter.Value;
                    // Missing lists are created from the incoming array; existing lists receive
                    // the incoming ids on top of their current ones.
                    if(list == null) {
                        list = new UniqueList(array);
                        namedSets[iter.Key] = list;
                    } else {
                        for(int i = 0; i < array.Length; ++i) {
                            list.Add(array[i]);
                        }
                    }
                }
            }
            // Runs last, after every state manager and named list is in place.
            cs.ExtractTo(this);
        }

        internal DisconnectedStateManager GetStateManager(Object obj) {
            object oidObj = GetOid(obj);
            if(null == oidObj) return null;
            DisconnectedStateManager result = containedObjects[oidObj] as DisconnectedStateManager;
            // Identity check: a state manager stored under the same id for a different instance is
            // not returned.
            if(result != null && ((ExtendedStateManager)result).getPersistenceCapable() == obj) {
                return result;
            }
            return null;
        }

        internal bool HasTemporaryId(Object obj) {
            OfflineStateManager sm = GetStateManager(obj);
            return HasTemporaryId(sm);
        }

        internal static bool HasTemporaryId(OfflineStateManager osm) {
            return ((DisconnectedOID)osm.getObjectId()).isTemporary();
        }

        /// <summary>
        ///  Utility method to get the originating container
        ///  of a persistent capable instance, if any.
        /// </summary>
        static internal ObjectContainer getObjectContainer(PersistenceCapable pc) {
            // The slot carries the instance into the enhanced call. If that call reaches hello on
            // a container holding the instance, the slot is swapped for that container; otherwise
            // it still holds pc and the cast below gives null.
            Thread.SetData(tlshelper, pc);
            pc.OpenAccessEnhancedGetPersistenceManager();
            ObjectContainer ooc = Thread.GetData(tlshelper) as ObjectContainer;
            // The slot is cleared so a later lookup on this thread never sees a stale container or
            // instance.
            Thread.SetData(tlshelper, null);
            return ooc;
        }

        private static DisconnectedStateManager getSM(PersistenceCapable pc) {
            return pc.GetType().GetField("OpenAccessEnhancedStateManager").GetValue(pc) as DisconnectedStateManager;
        }

        internal void Recurse(PersistenceCapable pc, ObjectRepository.ReferenceCollector adapter) {
            OfflineStateManager osm = GetStateManager(pc);
            if(osm == null) {
                osm = getSM(pc);
                // Falls back to the instance's own state manager, which must belong to this
                // container; otherwise the graph mixes containers.
                if(osm == null || getObjectContainer(osm.getPersistenceCapable()) != this) {
                    throw new Exception("Invalid reference mix.");
                }
            }
            osm.getReferencedObjects(adapter, pc);
        }

        internal DisconnectedOID InternalRename(OfflineStateManager osm, DisconnectedOID oid) {
            DisconnectedOID oldoid = (DisconnectedOID)osm.getObjectId();
            OfflineStateManager current = (OfflineStateManager)containedObjects[oldoid];
            // Renames only when the map entry under the current id is this very state manager.
            if(ReferenceEquals(current, osm)) {
                containedObjects.Remove(oldoid);
                containedObjects[oid] = osm;
                osm.setObjectId(oid);
                // Returns the id the state manager had before the rename.
                return oldoid;
            }
            throw new Exception();
        }

        /// <summary>
        ///  Verify that this object container is active on the current thread
        /// </summary>
        private void CheckActive() {
            txn.CheckActive();
        }

        private void CheckNotActive() {
            if(txn.IsActive) {
                throw BindingSupportImpl.Instance.invalidOperation("Operation not possible with active transaction");
            }
        }

        /// <summary>
        ///  This method is used during recursive execution of getReferencedObjects.
        ///  It adds a creates a osm, and possible a temporary oid for a
        ///  reachable persistent capable object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void com.valvirel.spi.ObjectRepository.ReferenceCollector.Add(PersistenceCapable pc,
          int slot, bool isFCO, OfflineStateManager osmFCO) {
            // A second-class object is walked at once through its owner's state manager. A
            // first-class object is only queued, so the walk stays iterative.
            if(isFCO == false) {
                OfflineStateManager osm = DisconnectedStateManager.getSM4SCO(pc, osmFCO, slot);
                if(osm != null) {
                    osm.getReferencedObjects(this, pc);
                } else {
                    throw new Exception("SCO without SM");
                }
            } else {
                pendingObjects.Enqueue(pc);
            }
        }

        private void processPendingObjects(PersistenceCapable pcRoot, bool reeval, bool recurse) {
            pendingObjects.Enqueue(pcRoot);
            PointerHashtable touched = new PointerHashtable(1000);
            // Breadth-first walk over a queue. The touched set stops cycles from being visited
            // twice, and the do-while runs at least once because the root was just enqueued.
            // Entries already queued by MakeCompleteClosurePersistent are processed before the
            // root.
            do {
                PersistenceCapable obj = (PersistenceCapable)pendingObjects.Dequeue();
                if(!touched.Contains(obj)) {
                    touched[obj] = obj;
                    Object oid = GetOid(obj);
                    if(oid != null) {
                        OfflineStateManager osm = (DisconnectedStateManager)containedObjects[oid];
                        // A state manager with no materialised instance yet is accepted. One whose
                        // instance is a different object under the same id means the graph mixes
                        // containers.
                        if(osm == null || (osm.getPCNoCreate() != null && osm.getPCNoCreate() != obj)) {
                            throw BindingSupportImpl.Instance.transactionConflict
                              ("Mixed object graph: object from another ObjectScope/ObjectContainer or evicted-reachable instance.", obj);
                        }
                        if(reeval || recurse) {
                            osm.getReferencedObjects(this, obj);
                            // reeval only forces the walk for the first object that already has an
                            // id; recurse keeps the walk going for all of them.
                            reeval = false;
                        }
                    } else {
                        // ObjectContainer will have to adopt the object.
                        DisconnectedOID newoid = new DisconnectedOID(nextOid++, ContainerID());
                        OfflineStateManager osm = new DisconnectedStateManager(this, newoid, obj, true);
                        containedObjects[newoid] = osm;
                        // Without recurse, a newly adopted object is stored but its references are
                        // not followed.
                        if(recurse) {
                            osm.getReferencedObjects(this, obj);
                        }
                    }
                }
            } while(pendingObjects.Count > 0);
        }

        internal void MakeCompleteClosurePersistent() {
            PersistenceCapable pc = null;
            IEnumerator iter = containedObjects.Values.GetEnumerator();
            // Instances are only queued during the scan. Processing starts after it, because
            // processPendingObjects inserts into containedObjects and would break this running
            // enumerator.
            while(iter.MoveNext()) {
                OfflineStateManager osm = (OfflineStateManager)iter.Current;
                PersistenceCapable osm_pc = osm.getPCNoCreate();
                if(osm_pc != null) {
                    // The first materialised instance becomes the root, and the rest are queued
                    // behind it so one run covers them all. State managers without an instance are
                    // skipped.
                    if(pc == null) {
                        pc = osm_pc;
                    } else {
                        pendingObjects.Enqueue(osm_pc);
                    }
                }
            }
            if(pc != null) {
                // Object implementation type has no consequence here.
                processPendingObjects(pc, true, true);
            }
        }

        // Filling objects - while reevaluating all references

        private void FillFrom(IEnumerator roots, ExtendedPersistenceManager from, IEnumerator allobjects, String listName) {
            // The list is created if missing. When allobjects and roots are the same enumerator,
            // roots are listed in the same pass; otherwise a second pass over the reset roots does
            // it.
            IList list = listName == null ? null : NamedUniqueList(listName, true);
            bool allobjectsIsRootsAndWeNeedList = roots == allobjects && list != null;
            while(allobjects.MoveNext()) {
                Object pc = allobjects.Current;
                PersistenceCapable pc2 = from.cast2persistent(pc);
                Object oid = from.disconnectedOID(GetOid(pc2));
                OfflineStateManager osm = (OfflineStateManager)containedObjects[oid];
                if(osm == null) {
                    // The copy may be given a different id, so it is stored under the id it
                    // reports.
                    osm = from.createCopyFor(pc2, this, oid, false);
                    if(null == osm) {
                        throw new OpenAccessException("Cannot copy object (not [Persistent], not enhanced, new or from a different transaction context).", false);
                    }
                    oid = osm.getObjectId();
                    containedObjects[oid] = osm;
                }
                // Objects already contained are not recreated, but their fields are still refilled
                // from the source.
                from.fillCopy(osm, pc2);
                // Deleted and proxy entries never enter a named list, and each id is listed once.
                if(allobjectsIsRootsAndWeNeedList
                  && !osm.isDeleted(null)
                  && osm.isProxy() == false
                  && !list.Contains(oid)) {
                    list.Add(oid);
                }
                (osm as DisconnectedStateManager).UpdatePC();
            }
            if(allobjectsIsRootsAndWeNeedList == false && roots != null && list != null) {
                while(roots.MoveNext()) {
                    Object pc = roots.Current;
                    PersistenceCapable pc2 = from.cast2persistent(pc);
                    Object oid = from.disconnectedOID(GetOid(pc2));
                    OfflineStateManager osm = (DisconnectedStateManager)containedObjects[oid];
                    if(osm.isDeleted(null) == false
                      && osm.isProxy() == false
                      && !list.Contains(oid)) {
                        list.Add(oid);
                    }
                }
            }
        }

        /// <summary>
        /// Calls with a static PersistenceCapable argument bind to the other overload; this one
        /// casts and throws for non-enhanced objects.
        /// </summary>
        private static object GetOid(object o) {
            return ((PersistenceCapable)o).OpenAccessEnhancedGetObjectId();
        }

        private string ContainerID() {
            // Created lazily, once per instance, as "TMP-" followed by a new guid.
            if(cid == null) {
                String xid = Guid.NewGuid().ToString();
                cid = "TMP-" + xid;
            }
            return cid;
        }

        private static object GetOid(PersistenceCapable pc) {
            // Need to use the field because we want to avoid
            // recursion - GetObjectId may ask for reactivation.
            return pc.OpenAccessEnhancedGetObjectId();
        }

        private static void UnmanagedObject(Object o) {
            // Always throws; callers rely on this to stop.
            throw new ArgumentException
              ("Object " + o + " does not belong to this ObjectContainer.");
        }

        private void RemoveObject(Object persistentObject) {
            OfflineStateManager osm = GetStateManager(persistentObject);
            // setModified runs before any state checks, so a read-only container throws even when
            // nothing would change.
            if(osm != null) {
                ((ObjectRepository)this).setModified();
                // A new object is detached completely. A stored object is only marked deleted and
                // stays in the map, so a later copy can send the deletion. An already deleted
                // object is left as is.
                if(!osm.isDeleted(null)) {
                    IObjectId id = (IObjectId)osm.getObjectId();
                    PersistenceCapable pc = (PersistenceCapable)persistentObject;
                    if(osm.isNew(pc)) {
                        RemoveFromNamedSets(id);
                        // The named lists are cleaned first because they refer to the object only
                        // by this id.
                        containedObjects.Remove(id);
                        osm.setRepository(null);	// so PC can belong to different container later on
                        pc.OpenAccessEnhancedReplaceStateManager(null);
                    } else {
                        osm.markDeleted();
                    }
                }
                checkAssertions();
            } else {
                UnmanagedObject(persistentObject);
            }
        }

        private void LockAndVerify(Verify verifyMode, IObjectScope target, Hashtable conflicts) {
            // Only an exact None returns early, so Lock alone (4) still locks and verifies.
            if(verifyMode == Verify.None)
                return;

            bool locking = (verifyMode & Verify.Lock) != 0;

            java.util.ArrayList clean = new java.util.ArrayList();
            java.util.ArrayList alldirty = new java.util.ArrayList();
            IDictionaryEnumerator iter = containedObjects.GetEnumerator();
            while(iter.MoveNext()) {
                OfflineStateManager sm = (OfflineStateManager)iter.Value;
                // Clean objects are checked for unchanged seals. New and proxy objects are never
                // sent.
                if(sm.isClean()) {
                    clean.add(sm);
                } else {
                    if(!sm.isProxy() && !sm.isNew(null)) {
                        if(sm.isDeleted(null)) {
                            // Deleted objects that never received a permanent id are never sent.
                            if(!HasTemporaryId(sm)) {
                                alldirty.add(sm);
                            }
                        } else {
                            if(sm.isDirty(null))
                                alldirty.add(sm);
                            else
                                throw BindingSupportImpl.Instance.invalidOperation("Invalid state.");
                        }
                    }
                }
            }
            java.util.HashMap targetid2sm = new java.util.HashMap();
            ExtendedPersistenceManager targetepm = ((OpenAccess.SPI.IExtendedObjectScope)target).ExtendedPersistenceManager;
            try {
                targetepm.verifySeals(clean, alldirty, targetid2sm, locking, locking);
            } catch(Exception) {
                // Per-object failures keyed by source state manager are copied into conflicts
                // keyed by instance before the exception propagates, so the merger can see them.
                java.util.Iterator it = targetid2sm.keySet().iterator();
                while(it.hasNext()) {
                    OfflineStateManager sourcesm = (OfflineStateManager)it.next();
                    Exception ve = (Exception)targetid2sm.get(sourcesm);
                    conflicts.Add(sourcesm.getPersistenceCapable(), ve);
                }
                throw;
            }
        }

        internal void AdaptIdentifiers(ContainerMerger conflictResolver, IObjectScope os) {
            IdAdapter adapter = new IdAdapter(this, os, conflictResolver);
            // Conflicts have to be handled first, because the graph might change during id adaption
            ArrayList sms = new ArrayList(containedObjects.Count);
            IDictionaryEnumerator iter = containedObjects.GetEnumerator();
            while(iter.MoveNext()) {
                OfflineStateManager osm = (OfflineStateManager)iter.Value;
                // New objects and deleted temporary-id objects are collected first and handled
                // after every other instance has been excluded.
                if(osm.isNew(null)) {
                    sms.Add(osm);	// adapt afterwards
                } else if(osm.isDeleted(null) && HasTemporaryId(osm)) {
                    sms.Add(osm);
                } else {
                    adapter.DoNotHandle(osm.getPersistenceCapable());
                }
            }
            // Adapt ids of new objects and objects to be alive afterwards
            // No change of the initial passed in graph (hash table) is allowed from here on.
            foreach(OfflineStateManager osm in sms) {
                adapter.Handle(osm.getPersistenceCapable(), true);
            }
        }

        private static void checkAssertions() {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        OfflineStateManager ObjectRepository.lookupAndCreate(ExtendedPersistenceManager epm, PersistenceCapable pc, Object idObj) {
            if(idObj != null) {
                // A missing entry is copied from the source and stored under the id the copy
                // reports, which may differ from idObj.
                OfflineStateManager osm = containedObjects[idObj] as OfflineStateManager;
                if(osm == null) {
                    osm = epm.createCopyFor(pc, this, idObj, true);
                    idObj = osm.getObjectId();
                    containedObjects[idObj] = osm;
                }
                return osm;
            } else {
                throw new OpenAccessException("internal impl. error", false);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        void ObjectRepository.insertObject(PersistenceCapable pc, bool reeval) {
            if(reeval == true) {
                processPendingObjects(pc, true, true);
            } else {
                ((ObjectRepository)this).setModified();
                processPendingObjects(pc, false, true);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        OfflineStateManager ObjectRepository.createSM4FCO(OpenAccess.Reflect.Class clazz, Object doid) {
            return new DisconnectedStateManager(this, clazz, (DisconnectedOID)doid);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        OfflineStateManager ObjectRepository.createSM4SCO(OpenAccess.Reflect.Class clazz, OfflineStateManager fcoSM, int slot) {
            return fcoSM;   // SCOs are partially locked by their FCO.
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        object ObjectRepository.copyMutable(object x, OfflineStateManager osm, int slot) {
            // Immutable values are returned as they are. Boxed Java numbers, characters and
            // booleans become .NET primitives, e.g. a java.lang.Integer 5 becomes int 5.
            if(x is String) {
                // always immutable!
                return x;
            }
            if(x.GetType().IsPrimitive) {
                return x;
            }
            java.lang.Number num = x as java.lang.Number;
            if(num != null) {
                if(num is java.lang.Integer) {
                    return num.intValue();
                } else if(num is java.lang.Short) {
                    return num.shortValue();
                } else if(num is java.lang.Long) {
                    return num.longValue();
                } else if(num is java.lang.Float) {
                    return num.floatValue();
                } else if(num is java.lang.Double) {
                    return num.doubleValue();
                } else if(num is java.lang.Byte) {
                    return num.byteValue();
                }
            }
            if(x is DateTime) {
                return x;
            }
            if(x is Decimal) {
                return x;
            }
            if(x is Guid) {
                return x;
            }
            if(x is java.lang.Character) {
                return ((java.lang.Character)x).charValue();
            }
            if(x is java.lang.Boolean) {
                return ((java.lang.Boolean)x).booleanValue();
            }
            // A Locale is stored as its string form.
            if(x is java.util.Locale) {
                return x.ToString();
            }
            if(x is AbstractBlob) {
                // Blobs are copied into an OfflineBlob rather than shared.
                OfflineBlob l_Blob = new OfflineBlob();
                l_Blob.FillFrom((AbstractBlob)x);
                return l_Blob;
            }
            String className = x.GetType().FullName;
            // Any other type is rejected.
            throw new Exception("Not implemented: copyMutable(" + className + ")");
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool ObjectRepository.isTemporaryId(Object x) {
            return ((DisconnectedOID)x).isTemporary();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        ObjectRepository.ReferenceHelper ObjectRepository.referenceHelper(OpenAccess.Reflect.Class pc) {
            return DisconnectedHelper.getHelper(pc);
        }

        /// <summary>
        /// preparation method for ObjectRepository.lookupAndCreate
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void ObjectRepository.hello(PersistenceCapable pc) {
            // Swaps the slot only when it holds this exact instance, so a lookup started by
            // getObjectContainer for another instance is left alone.
            if(ReferenceEquals(Thread.GetData(tlshelper), pc)) {
                Thread.SetData(tlshelper, this);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        void ObjectRepository.setModified() {
            // Every modifying path goes through here, so read-only is enforced in one place.
            if(isReadonly) {
                throw BindingSupportImpl.Instance.invalidOperation
                  ("Modification of read-only ObjectContainer.");
            }
            isModified = true;
        }

        #region ISerializable Members

        /// <summary>
        /// class constructor used internally
        /// </summary>
        internal ObjectContainer(SerializationInfo sinfo, StreamingContext context) {
            // Only the serialization info is kept; the container is not usable until
            // OnDeserialization has run.
            this.info = sinfo;
        }

        void IDeserializationCallback.OnDeserialization(Object sender) {
            if(info == null) {
                throw new SerializationException("Wrong serialization usage");
            }
            pendingObjects = new Queue();
            byte version = info.GetByte("version");
            // Only version 7 is accepted. All fields are non-serialized, so everything is rebuilt
            // here, after the whole graph has been deserialized.
            if(version == FORMAT_CURRENT) {
                isModified = info.GetBoolean("isModified");
                isReadonly = info.GetBoolean("isReadonly");
                nextOid = 1;
                int size = info.GetInt32("number");
                // The saved count is used only as the initial capacity.
                containedObjects = new Hashtable(size);
                namedSets = new Hashtable();
                txn = new OCTransaction(this);
                ChangeSet cs = info.GetValue("changes", typeof(ChangeSet)) as ChangeSet;
                // info is cleared before the contents are merged, so a second callback throws
                // "Wrong serialization usage" instead of merging twice.
                info = null;
                UpdateFrom(OpenAccess.ObjectContainer.Unwrap(cs));
            } else {
                info = null;
                throw new SerializationException("ObjectContainer serialization using version wrong.");
            }
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
            if(info == null) {
                throw new ArgumentNullException("info");
            }

            // Serialization is refused while a transaction is open on this container.
            if(txn.IsActive) {
                throw new SerializationException("Transaction active on ObjectContainer");
            }

            info.AddValue("version", (byte)FORMAT_CURRENT);
            info.AddValue("isModified", isModified);
            info.AddValue("isReadonly", isReadonly);
            int size = containedObjects.Count;
            info.AddValue("number", size);
            OpenAccess.RT.ChangeSet cs = new OpenAccess.RT.ChangeSet(containedObjects, namedSets, this, FORMAT_1, Verify.None);
            // The outer tag here is FORMAT_2, so Apply would reject this blob. Only
            // OnDeserialization reads it, and Unwrap does not look at the tag.
            info.AddValue("changes", ObjectContainer.Wrap(cs, FORMAT_2));
        }

        #endregion
    }
}
