/*
 * Copies a persistent object's field values between its live form and a disconnected slot array by
 * temporarily installing itself as the object's state manager. CopyFrom installs it and asks the
 * object to provide each field it needs. The provided*Field callbacks then write into the offline
 * manager's data array, converting referenced persistent objects and collections through copyFrom.
 * CopyTo and Begin/End go the other way: the object's replace callbacks pull values from the
 * array, and copyBack converts object fields using the merger; when a matching online state
 * manager exists, each value is also pushed through it. CopyTo and CopyFrom restore the previous
 * manager in a finally block, while Begin leaves this instance installed until End is called.
 */
using System;
using System.Collections;
using System.Reflection;
using com.valvirel.spi;
using java.util;
using Stack = System.Collections.Stack;
using ArrayList = System.Collections.ArrayList;
using OpenAccess.SPI.dataobjects;
using OpenAccess.RT;
using OpenAccess.RT.Offline;
using OpenAccess.SPI;

namespace OpenAccess.RT {

	/// <summary>
	/// the bytecode itself can't access this class directly
	/// </summary>
	internal sealed class CopySM : StateManager {

		// used in both scenarios
		private Object[] data;

		// Copy From JDO method
		private ExtendedPersistenceManager fromPM;
		/// <summary>
		/// Repository in which copyFrom looks up or creates the offline counterpart of each
		/// referenced persistent object.
		/// </summary>
		private ObjectRepository targetContainer;
		/// <summary>
		/// Set only while CopyFrom's provide loop runs. getObjectId throws outside that window, and
		/// copyFrom needs it for field names and owners.
		/// </summary>
		private DisconnectedStateManager toOfflineSM;
		/// <summary>
		/// Number of the object field currently being provided. copyFrom uses it to name the owning
		/// field of every tracked collection it creates, including ones nested deep inside that
		/// field's value.
		/// </summary>
		private int actField;

		// Copy To JDO method
		private ObjectRepositoryMerger merger;
		/// <summary>
		/// Non-null only when the online manager passes the type-name check in the constructor. It
		/// enables the write-through in the replacing*Field methods and the delegation in
		/// getPersistenceManager and isPersistent.
		/// </summary>
		private StateManager toOnlineSM;
		/// <summary>
		/// The manager that End puts back on toOnlinePC, whatever its type.
		/// </summary>
		private StateManager onlineSM;
		private PersistenceCapable toOnlinePC;
		/// <summary>
		/// Cleared while a value is being pushed through toOnlineSM, so a re-entrant replacing call
		/// returns the offline value instead of calling the online manager again.
		/// </summary>
		private bool recursion;
		/// <summary>
		/// Holds the converted object value during a write-through, so the nested
		/// replacingObjectField call returns the same copy. It is reset to this instance once the
		/// write-through ends.
		/// </summary>
		private Object translated;

		/// <summary>
		/// Used by CopyTo when the object has no state manager; without toOnlineSM every replacing
		/// call just reads from data.
		/// </summary>
		private CopySM(Object[] _data, ObjectRepositoryMerger _m) {
			data = _data;
			merger = _m;
			recursion = true;
			translated = this;
		}

		/// <summary>
		/// The pc is kept so that write-through and End can address it. pcsm must not be null,
		/// because its type name is read.
		/// </summary>
		private CopySM(Object[] _data, ObjectRepositoryMerger _m, PersistenceCapable toPC, StateManager pcsm) {
			data = _data;
			merger = _m;
			recursion = true;
			translated = this;
			
			toOnlinePC = toPC;
			onlineSM = pcsm;
			// A manager of any other type is still restored by End but receives no write-through.
			if (pcsm.GetType().FullName.StartsWith("com.valvirel.core.jdo")) {
				// the old sm might be something different.
				toOnlineSM = pcsm;
			}
		}

		/// <summary>
		/// Fills pc's managed fields from _data, which is indexed by field number; managedFields
		/// must hold field numbers valid for both, and they are replaced from last to first. When
		/// onlineSm is null the flags are reset and pc ends with no state manager. Otherwise
		/// onlineSm is put back, and during the copy it also receives each value.
		/// </summary>
		internal static void CopyTo(PersistenceCapable pc, Object[] _data, ObjectRepositoryMerger _m, StateManager onlineSm, int[] managedFields) {
			CopySM csm = onlineSm == null ? new CopySM(_data, _m) : new CopySM(_data, _m, pc, onlineSm);
			try {
				// replace offline sm with temp copySM
				if (onlineSm == null)
					pc.OpenAccessEnhancedReplaceStateManager(csm);
				else csm.setSM(pc);

				// provide each field
				for (int i = managedFields.Length-1; i >= 0; i--)  
					pc.OpenAccessEnhancedReplaceField(managedFields[i]);
			} finally {
				// replace copySM with offlineSM
				if (onlineSm == null) pc.OpenAccessEnhancedReplaceFlags();
				// Runs even when a replace throws, so pc never keeps this temporary manager;
				// clearing data and merger drops the references it held.
				pc.OpenAccessEnhancedReplaceStateManager(onlineSm); 
				csm.data = null;
				csm.merger = null;
			}
		}

		/// <summary>
		/// CopyFrom direction: data is the offline manager's own array, so every _write lands
		/// directly in its storage.
		/// </summary>
		private CopySM(Object[] _data, ExtendedPersistenceManager _p, ObjectRepository _t) {
			data = _data;
			fromPM = _p;
			targetContainer = _t;
		}

		/// <summary>
		/// Writes every loaded managed field of pc into osm's data, or every managed field when pc
		/// is new, then marks osm added (if new) and clean. A deleted pc marks osm deleted; copying
		/// then goes on only if the persistence manager allows reading after delete. oldSM must be
		/// pc's current manager, because it answers the loaded checks and is restored at the end.
		/// </summary>
		internal static void CopyFrom(PersistenceCapable pc, StateManager oldSM, OfflineStateManager osm, ExtendedPersistenceManager from, 
									int[] dfg, int[] managedFields) {
			if (pc.OpenAccessEnhancedIsDeleted()) {
				osm.markDeleted();
				// Returning here happens before this instance is installed, so there is nothing to
				// restore.
				if (!from.isReadAfterDelete()) return;
			}

			// by definition unloaded fields can not be dirty
			bool isNew = pc.OpenAccessEnhancedIsNew();
			// isDirty is only queried for objects that aren't new; a new object copies all fields
			// regardless.
			bool isDirty = !isNew && pc.OpenAccessEnhancedIsDirty();
			if (!isNew && !isDirty && dfg.Length > 0) {
				// if there are unloaded DFG fields simulate a DFG read 
				for (int i = 0; i < dfg.Length; i++) {
					// This runs before the temporary manager is installed, so the read goes to
					// oldSM and its result is discarded; only the first unloaded DFG field is
					// read.
					if (!oldSM.isLoaded(pc, dfg[i])) {
						oldSM.getObjectField(pc, dfg[i], null);
						break;		// we only need to simulate read a single DFG field
					}
				}
			}

			// copy any field value that are loaded in the sm
			CopySM csm = new CopySM(osm.getData(), from, osm.getRepository());
			try {
				csm.setSM(pc);
				// Set after installation and cleared right after the loop, so copyFrom and
				// getObjectId see the offline owner only during the provide calls.
				csm.toOfflineSM = (DisconnectedStateManager) osm;
				// Each OpenAccessEnhancedProvideField call comes back into one of the
				// provided*Field methods with the same field number, which _write uses as the slot
				// index.
				for (int i = managedFields.Length-1; i >= 0; i--) 
					if (isNew || oldSM.isLoaded(pc, managedFields[i]))
						pc.OpenAccessEnhancedProvideField(managedFields[i]);
				csm.toOfflineSM = null;
		
				csm.data = null;
				csm.fromPM = null;
				csm.targetContainer = null;

				// Marking happens only after every field was copied without an exception; on
				// failure osm keeps its earlier flags while the finally block still restores
				// oldSM.
				if (isNew) osm.markAdded();
				osm.setClean();
			} finally {
				// set back the original sm
				pc.OpenAccessEnhancedReplaceStateManager(oldSM);
			}
		}

		/// <summary>
		/// Installs a temporary manager on toPC that reads from cpy's data and writes through pcsm
		/// when pcsm passes the constructor's type check. Only toPC has its manager changed here,
		/// and the caller must call End on the returned object to put pcsm back.
		/// </summary>
		internal static StateManager Begin(StateManager pcsm, PersistenceCapable toPC, DisconnectedStateManager cpy, ObjectRepositoryMerger mrg) {
			// replace the state manager of the entire object graph
			CopySM csm = new CopySM(cpy.getData(), mrg, toPC, pcsm);
			csm.setSM(toPC);
			return csm;
		}

		/// <summary>
		/// Restores the saved manager and drops every reference, so the instance must not be used
		/// afterwards; _read would fail on the null data.
		/// </summary>
		internal void End() {
			if (onlineSM != null) toOnlinePC.OpenAccessEnhancedReplaceStateManager(onlineSM);
			toOnlinePC = null;
			toOnlineSM = null;
			onlineSM = null;
			data = null;
			merger = null;
		}

		////////////////////////////////////////////////////////////////////////////////////////////////

		private void setSM(PersistenceCapable pc) {
			pc.OpenAccessEnhancedReplaceStateManager(this);
		}

		/// <summary>
		/// Callers throw the returned exception, so any accessor or mutator that copying doesn't
		/// need fails loudly if the object calls it while this manager is installed.
		/// </summary>
		private static Exception notImpl() {
			return new Exception("Intentionally not implemented.");
		}

		/// <summary>
		/// Reached through OpenAccessEnhancedReplaceFlags in CopyTo, so an object copied without an
		/// online manager gets zero flags.
		/// </summary>
		public sbyte replacingFlags(PersistenceCapable pc) {
			return 0;
		}

		/// <summary>
		/// Delegates only in write-through mode, passing the saved online pc rather than the
		/// argument.
		/// </summary>
		public RT.PersistenceManager getPersistenceManager(PersistenceCapable pc) {
			if (toOnlineSM != null) 
				return (RT.PersistenceManager) toOnlineSM.getPersistenceManager(toOnlinePC);
			throw notImpl();
		}

		/// <summary>
		/// Returning the proposed manager accepts the switch, which lets the restore calls in
		/// CopyTo, CopyFrom and End take this instance off the object.
		/// </summary>
		public StateManager replacingStateManager(PersistenceCapable pc, StateManager sm) {
			return sm;
		}

		public bool isDirty(PersistenceCapable pc) {
			throw notImpl();
		}

		public bool isTransactional(PersistenceCapable pc) {
			throw notImpl();
		}

		public bool isPersistent(PersistenceCapable pc) {
			if (toOnlineSM != null)
				return toOnlineSM.isPersistent(toOnlinePC);
			throw notImpl();
		}
        
		public bool isNew(PersistenceCapable pc)
		{
			// Always reported as new while this manager is installed, whatever the object's real
			// state.
			return true;
		}

		public bool isDeleted(PersistenceCapable pc)
		{
			// this value is only set in offlineSM for now since it is a read-only operation.
			return false;
		}

		public void makeDirty(PersistenceCapable pc, string fieldName) {
			throw notImpl();
		}

		/// <summary>
		/// Only answers during CopyFrom's provide loop, when the offline manager's OID is
		/// available; elsewhere it throws.
		/// </summary>
		public Object getObjectId(PersistenceCapable pc) {
			if (toOfflineSM != null)
				return toOfflineSM.OID;
			throw notImpl();
		}

		public Object getTransactionalObjectId(PersistenceCapable pc) {
			throw notImpl();
		}

		public bool isLoaded(PersistenceCapable pc, int field) {
			throw notImpl();
		}

		/// <summary>
		/// This is not really used. Online is all set when made offline and copied and handproxies are set.
		/// In disconnected object container, object are sent directly. 
		/// </summary>
		/// <param name="pc"></param>
		public void preSerialize(PersistenceCapable pc) {
			throw notImpl();
		}

		/// <summary>
		/// as defined in www.jdocentral.com
		/// </summary>
		public bool getBooleanField(PersistenceCapable pc, int field, bool currentValue) {
			throw notImpl();
		}

		public char getCharField(PersistenceCapable pc, int field, char currentValue) {
			throw notImpl();
		}

		public sbyte getByteField(PersistenceCapable pc, int field, sbyte currentValue) {
			throw notImpl();
		}

		public short getShortField(PersistenceCapable pc, int field, short currentValue) {
			throw notImpl();
		}

		public int getIntField(PersistenceCapable pc, int field, int currentValue) {
			throw notImpl();
		}

		public long getLongField(PersistenceCapable pc, int field, long currentValue) {
			throw notImpl();
		}

		public float getFloatField(PersistenceCapable pc, int field, float currentValue) {
			throw notImpl();
		}

		public double getDoubleField(PersistenceCapable pc, int field, double currentValue) {
			throw notImpl();
		}

		public String getStringField(PersistenceCapable pc, int field, String currentValue) {
			throw notImpl();
		}

		/// <summary>
		/// Routed to getObjectField, so it throws as well.
		/// </summary>
		public Object getValueTypeField(PersistenceCapable pc, int field, Object currentValue) {
			return getObjectField(pc, field, currentValue);
		}

		public Object getObjectField(PersistenceCapable pc, int field, Object currentValue) {
			throw notImpl();
		}

		public void setBooleanField(PersistenceCapable pc, int field, bool currentValue, bool newValue) {
			throw notImpl();
		}

		public void setCharField(PersistenceCapable pc, int field, char currentValue, char newValue) {
			throw notImpl();
		}

		public void setByteField(PersistenceCapable pc, int field, sbyte currentValue, sbyte newValue) {
			throw notImpl();
		}

		public void setShortField(PersistenceCapable pc, int field, short currentValue, short newValue) {
			throw notImpl();
		}

		public void setIntField(PersistenceCapable pc, int field, int currentValue, int newValue) {
			throw notImpl();
		}

		public void setLongField(PersistenceCapable pc, int field, long currentValue, long newValue) {
			throw notImpl();
		}

		public void setFloatField(PersistenceCapable pc, int field, float currentValue, float newValue) {
			throw notImpl();
		}

		public void setDoubleField(PersistenceCapable pc, int field, double currentValue, double newValue) {
			throw notImpl();
		}

		public void setStringField(PersistenceCapable pc, int field, String currentValue, String newValue) {
			throw notImpl();
		}

		public void setValueTypeField(PersistenceCapable pc, int field, Object currentValue, Object newValue) {
			throw notImpl();
		}

		public Object setValueTypeField(PersistenceCapable pc, int field, Object currentValue) {
			throw notImpl();
		}

		public void setObjectField(PersistenceCapable pc, int field, Object currentValue, Object newValue) {
			throw notImpl();
		}

		/// <summary>
		/// Write to an offline pc from an online pc
		/// </summary>
		private void _write(int slot, Object o) {
			// No bounds or type check: the field number must be a valid index into the data array,
			// and the value is stored as given.
			data[slot] = o;
		}

		/// <summary>
		/// Primitive and string values are boxed and stored without conversion; only object and
		/// value-type fields go through copyFrom.
		/// </summary>
		public void providedBooleanField(PersistenceCapable pc, int field, bool currentValue) {
			_write(field, currentValue);
		}

		public void providedCharField(PersistenceCapable pc, int field, char currentValue) {
			_write(field, currentValue);
		}

		public void providedByteField(PersistenceCapable pc, int field, sbyte currentValue) {
			_write(field, currentValue);
		}

		public void providedShortField(PersistenceCapable pc, int field, short currentValue) {
			_write(field, currentValue);
		}

		public void providedIntField(PersistenceCapable pc, int field, int currentValue) {
			_write(field, currentValue);
		}

		public void providedLongField(PersistenceCapable pc, int field, long currentValue) {
			_write(field, currentValue);
		}

		public void providedFloatField(PersistenceCapable pc, int field, float currentValue) {
			_write(field, currentValue);
		}

		public void providedDoubleField(PersistenceCapable pc, int field, double currentValue) {
			_write(field, currentValue);
		}

		public void providedStringField(PersistenceCapable pc, int field, String currentValue) {
			_write(field, currentValue);
		}

		/// <summary>
		/// Value-type fields take the same conversion path as object fields, and this method always
		/// returns null.
		/// </summary>
		public Object providedValueTypeField(PersistenceCapable pc, int field, Object currentValue) {
			providedObjectField(pc, field, currentValue);
			return null;
		}

		public void providedObjectField(PersistenceCapable pc, int field, Object currentValue) {
			// actField must be set before conversion, because copyFrom looks up the field name
			// through it when it wraps a collection or blob.
			actField = field;
			_write(field, copyFrom(currentValue));
		}

		/// <summary>
		/// Converts a value from the online object into its offline form, recursing into array
		/// elements and collection items, including dictionary keys and values. Referenced
		/// persistent objects become their counterparts in targetContainer and immutable values are
		/// shared. Arrays are cloned, and collections and blobs are rebuilt as tracked types owned
		/// by the offline object under the current field's name. Anything else is returned
		/// unchanged.
		/// </summary>
		private object copyFrom(object onlineData) {
			if (onlineData == null) return null; // don't have to handle nulls separately

			Type t = onlineData.GetType();

			// if its not a value type and is not a tracked that is not supported by openaccess offlineSM's
			if (onlineData is PersistenceCapable && !(onlineData is ITrackedObject)) {
				// Only reference types go on to the lookup; structs are reported through
				// DisconnectedStateManager.notimpl.
				if (t.IsValueType) {
                    DisconnectedStateManager.notimpl("Struct copying into ObjectContainer");
                } else {
	                object oid = ((PersistenceCapable) onlineData).OpenAccessEnhancedGetObjectId();
				    // A null OID means the object has no identity yet, so makePersistent on the
				    // source manager is called before the id is read again.
				    if (oid == null) {
					    // activate it (may be evicted)
					    ((RT.PersistenceManager) fromPM).makePersistent(onlineData);
					    oid = ((PersistenceCapable) onlineData).OpenAccessEnhancedGetObjectId();
				    }

				    // The online id is translated to its disconnected form and handed to
				    // lookupAndCreate together with the online object; the result's
				    // persistence-capable instance replaces the reference.
				    object tOid = fromPM.disconnectedOID(oid);
				    OfflineStateManager tsm = targetContainer.lookupAndCreate(fromPM, (PersistenceCapable) onlineData, tOid);

 				    return ((ExtendedStateManager) tsm).getPersistenceCapable();
                }
            }
                        
            // Immutable types are shared between the online and offline copies; for example, a
            // string field value comes back as the same reference.
            if (IsUnmodifiable(t)) return onlineData;

            if (onlineData is Array) {
                // Clone is shallow, so for an int or string element type the clone is returned as
                // is. For object[] each element goes through copyFrom, so a persistent element
                // becomes its offline counterpart.
                Array list = (Array) ((Array) onlineData).Clone();
                Type el = t.GetElementType();
                if (!IsUnmodifiable(el)) {
                    int length = ((Array) onlineData).Length;
                    for (int i = 0; i < length; i++) {
                        object o = ((Array) onlineData).GetValue(i);
                        list.SetValue(copyFrom(o), i);
                    }
                }
                return list;                    
            }

            // Needs toOfflineSM, which is set only inside CopyFrom's provide loop. Nested values
            // still use the outer field's name, because actField is not changed while recursing.
            string fieldName = toOfflineSM.FieldName(actField);
            if (onlineData is OpenAccess.AbstractBlob) {
				// The tracked owner is attached to the OfflineBlob, and a new Blob wrapping it is
				// returned in place of the online blob.
				OfflineBlob offB = new OfflineBlob();
				offB.FillFrom(onlineData as OpenAccess.AbstractBlob);
				makeTracked(offB, fieldName);
				return new OpenAccess.Blob((BlobAdapter) offB, false);
            }

            if (onlineData is IDictionary) {
                int len = ((IDictionary) onlineData).Count;
                // A SortedList becomes a TrackedSortedList created with a null comparer, and any
                // other non-generic dictionary becomes a TrackedHashtable. Keys are converted too,
                // so a persistent key is replaced by its offline counterpart.
                if (onlineData is SortedList) {
                    TrackedSortedList copyMap = new TrackedSortedList((IComparer) null, len);
                    IDictionaryEnumerator e = ((IDictionary) onlineData).GetEnumerator();
                    while (e.MoveNext()) {
                        Object k = copyFrom(e.Key);
                        Object v = copyFrom(e.Value);
                        copyMap.AddTmp(k, v);
                    }
                    return makeTracked(copyMap, fieldName);
                } else {
                    TrackedHashtable copyMap = new TrackedHashtable(len);
                    IDictionaryEnumerator e = ((IDictionary) onlineData).GetEnumerator();
                    while (e.MoveNext()) {
                        Object k = copyFrom(e.Key);
                        Object v = copyFrom(e.Value);
                        copyMap.AddTmp(k, v);
                    }
                    return makeTracked(copyMap, fieldName);
                }
            }

            if (onlineData is ICollection) {
                int len = ((ICollection) onlineData).Count;
                IEnumerator iter = ((ICollection) onlineData).GetEnumerator();
                // Stack.ToArray lists the top first, so pushing from the last element back to the
                // first keeps the order. A stack built by pushing 1, 2, 3 gives [3, 2, 1], and
                // pushing 1, 2, 3 again leaves 3 on top.
                if (onlineData is Stack) {
                    TrackedStack copyMap = new TrackedStack(len);
                    object[] vs = ((Stack) (ICollection) onlineData).ToArray();
                    for (int i = vs.Length-1; i >= 0; i--)
                        copyMap.Push(copyFrom(vs[i]));
                    return makeTracked(copyMap, fieldName); 
                } else if (onlineData is Queue) {
                    TrackedQueue copyMap = new TrackedQueue(len);
                    while (iter.MoveNext()) {
                        copyMap.Enqueue(copyFrom(iter.Current));
                    }
                    return makeTracked(copyMap, fieldName);
                }
                // Every other non-generic collection, including List<T> because it also implements
                // ICollection, becomes a TrackedArrayList in enumeration order.
                TrackedArrayList copyArray = new TrackedArrayList(len);
                while (iter.MoveNext()) {
                    copyArray.Add(copyFrom(iter.Current));
                }
                return makeTracked(copyArray, fieldName);
            }

			// Types that also implement the non-generic ICollection or IDictionary, such as
			// List<T> and Dictionary<TKey,TValue>, were taken by the branches above, so only
			// generic collections without those interfaces get here.
			if (t.IsGenericType) {
				Type[] genTypes = t.GetGenericArguments();
				if (genTypes.Length == 1) {
					Type col = typeof (System.Collections.Generic.ICollection<>);
					Type thisIls = col.MakeGenericType(genTypes);
                    
					if (thisIls.IsInstanceOfType(onlineData)) {
						// The contents are copied into a fresh T[] through reflective Count and
						// CopyTo calls, then wrapped in a TrackedGenericIList<T> built from that
						// array; with zero elements an empty array is wrapped.
						int len = ICollection_getCount(onlineData);
                        
						Array origData = Array.CreateInstance(genTypes[0], len);
                        
						if (len > 0) {
							ICollection_CopyTo(onlineData, origData, 0);
							if (!IsUnmodifiable(genTypes[0]))
								copyFromArray(origData, len);
						}
						return makeTracked(makeGenericIList(origData, genTypes), fieldName);
					}
				}
				else if (genTypes.Length == 2) {
					Type col = typeof (System.Collections.Generic.IDictionary<,>);
					Type thisIdict = col.MakeGenericType(genTypes);
                    
					if (thisIdict.IsInstanceOfType(onlineData)) {
						int len = ICollection_getCount(onlineData);

						// if data is up to date we don't need to write it back
						if (len == 0 || IsUnmodifiable(genTypes[0]) && IsUnmodifiable(genTypes[1])) {
							return makeTracked(makeGenericIDict(onlineData, genTypes), fieldName);
						}
                        
						Array origDataK = Array.CreateInstance(genTypes[0], len);
						Array origDataV = Array.CreateInstance(genTypes[1], len);
                        
						// Keys and Values are copied into separate arrays and paired by index when
						// the tracked dictionary is built, so both collections must enumerate in
						// the same order.
						object origColK = IDictionary_KeysValues(onlineData, true);
						object origColV = IDictionary_KeysValues(onlineData, false);
                        
						ICollection_CopyTo(origColK, origDataK, 0);
						ICollection_CopyTo(origColV, origDataV, 0);
                        
						if (!IsUnmodifiable(genTypes[0]))
							copyFromArray(origDataK, len);
						if (!IsUnmodifiable(genTypes[1]))
							copyFromArray(origDataV, len);
                        
						return makeTracked(makeGenericIDict(origDataK, origDataV, genTypes), fieldName);
					}
				}
					
                // Reached for any other generic type, including one- or two-argument types that
                // aren't a collection or dictionary; notimpl receives the type and field name.
                DisconnectedStateManager.notimpl("Copying into ObjectContainer: " + t.FullName + " " + fieldName);
			}

			return onlineData;
		}

        /// <summary>
        /// Tells us if the type of the object is unmodifiable and thus we don't need to copy it
        /// </summary>
        private static bool IsUnmodifiable(Type et) {
			// Only these types are shared without copying. Enums and other structs are not
			// primitive, so an enum array still runs copyFrom's per-element loop, where each
			// element is returned unchanged at the end.
			return et.IsPrimitive || et == typeof (System.String) || et == typeof (System.DateTime) 
									|| et == typeof(System.Guid) || et == typeof(System.Decimal);
		}

		/// <summary>
		/// The value stored in the offline array is whatever SetOwner returns for this owner and
		/// field name.
		/// </summary>
		private object makeTracked(Tracking t, string fieldName) {
			return t.SetOwner(toOfflineSM.Owner, fieldName);
		}

        /// <summary>
        /// Replaces each element in place; callers pass the array's own length.
        /// </summary>
        private void copyFromArray(Array origData, int len) {
            for (int i = 0; i < len; i++) {
                origData.SetValue(copyFrom(origData.GetValue(i)), i);
            }
        }

        /// <summary>
        /// Uses the public parameterless Clear found on the runtime type.
        /// </summary>
        private static void ICollection_Clear(object icollection) {
			Type[] em = new Type[0];			
			Object[] eml = new Object[0];
			icollection.GetType().GetMethod("Clear", em).Invoke(icollection, eml);
			return;
		}

		/// <summary>
		/// Adds every item of source to target through target's reflective Add overload that
		/// matches its generic arguments. With one argument, any IEnumerable source works. With
		/// two, source must implement the non-generic IDictionary, and each entry is split by
		/// Pair_get. Other arities, a missing Add or a non-enumerable source throw.
		/// </summary>
		private static void ICollection_Copy(object target, object source) {
			Type _this = target.GetType();
			Type[] genTypes = _this.GetGenericArguments();
			if (genTypes.Length == 1) {
				MethodInfo add = _this.GetMethod("Add", genTypes);
				if (add != null) {
					Object[] addParams = new Object[1];

					if (source is IEnumerable) {
						IEnumerable _soi = (IEnumerable) source;
						foreach (object o in _soi) {
							addParams[0] = o;
							add.Invoke(target, addParams);
						}
						return;
					} 
					throw new Exception("Unable to iterate instance of "+source.GetType().FullName);
				} 
				throw new Exception("Unable to Add() to " + _this.FullName);
			} 
			else if (genTypes.Length == 2) {
				MethodInfo add = _this.GetMethod("Add", genTypes);
				if (add != null) {
					IDictionary _soi = (IDictionary) source;

                    Object[] addPairParams = new Object[2];

					foreach (object o in _soi) {
						addPairParams[0] = Pair_get(o, true, genTypes);
						addPairParams[1] = Pair_get(o, false, genTypes);
						add.Invoke(target, addPairParams);
					}
					return;
				} 
				throw new Exception("Unable to Add() to " + _this.FullName);
			}
			throw new Exception("Unhandled type: " + _this.FullName); 
		}

		/// <summary>
		/// Reads the public Count property of the runtime type.
		/// </summary>
		private static int ICollection_getCount(object ilist) {
			PropertyInfo lengthProp = ilist.GetType().GetProperty("Count");
			return (int) lengthProp.GetValue(ilist, null);
		}

		/// <summary>
		/// Looks up CopyTo(T[], int) on the runtime type using the exact array type, then copies
		/// into it starting at idx.
		/// </summary>
		private static void ICollection_CopyTo(object ilist, Array to, int idx) {
			Type[] ICoT = new Type[2];
			ICoT[0] = to.GetType();
			ICoT[1] = typeof (int);

			Object[] ICoT_params_array = new Object[2];
			ICoT_params_array[0] = to;
			ICoT_params_array[1] = idx;

			ilist.GetType().GetMethod("CopyTo", ICoT).Invoke(ilist, ICoT_params_array);
		}

        /// <summary>
        /// Builds TrackedGenericIList&lt;T&gt; through a public or non-public constructor whose
        /// single parameter matches origData's runtime type.
        /// </summary>
        private static Tracking makeGenericIList(object origData, Type[] genTypes) {
		    Type tlil = typeof(TrackedGenericIList<>).MakeGenericType(genTypes);

			Type[] append_to_ILT_params = new Type[1];
			append_to_ILT_params[0] = origData.GetType();

			Object[] append_to_ILT_params_array = new Object[1];
			append_to_ILT_params_array[0] = origData;

			ConstructorInfo ctor = tlil.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
			                                           null, append_to_ILT_params, null);
			return (Tracking) ctor.Invoke(append_to_ILT_params_array);
        }

		/// <summary>
		/// Returns the Keys or Values property of the runtime type, chosen by keyColl.
		/// </summary>
		private static object IDictionary_KeysValues(object iDict, bool keyColl) {
			if (keyColl) {
				PropertyInfo lengthProp = iDict.GetType().GetProperty("Keys");
				return lengthProp.GetValue(iDict, null);
			} else {
				PropertyInfo lengthProp = iDict.GetType().GetProperty("Values");
				return lengthProp.GetValue(iDict, null);
			}
		}

        /// <summary>
        /// Passes a whole dictionary to the tracked dictionary's constructor; copyFrom uses it when
        /// no entry needs conversion.
        /// </summary>
        private static Tracking makeGenericIDict(object origData, Type[] genTypes) {
			Type tlil = typeof(TrackedGenericIDictionary<,>).MakeGenericType(genTypes);
            
            Type[] append_to_ILT_params = new Type[1];
			append_to_ILT_params[0] = origData.GetType();
   
			Object[] append_to_ILT_params_array = new Object[1];
			append_to_ILT_params_array[0] = origData;
            
			ConstructorInfo ctor = tlil.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
			                                           null, append_to_ILT_params, null);
			return (Tracking) ctor.Invoke(append_to_ILT_params_array);
		}

		/// <summary>
		/// Builds the tracked dictionary from parallel key and value arrays of the same length.
		/// </summary>
		private static Tracking makeGenericIDict(object origDataK, object origDataV, Type[] genTypes) {
			Type tlil = typeof(TrackedGenericIDictionary<,>).MakeGenericType(genTypes);
            
			Type[] ctor_param = new Type[2];
			ctor_param[0] = origDataK.GetType();
			ctor_param[1] = origDataV.GetType();

			object[] cpa = new object[2];
			cpa[0] = origDataK;
			cpa[1] = origDataV;
            
			ConstructorInfo ctor = tlil.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
			                                           null, ctor_param, null);
			return (Tracking) ctor.Invoke(cpa);
		}

		/// <summary>
		/// Creates an empty TrackedGenericIList&lt;T&gt; through its int constructor; copyBack
		/// passes the source's element count.
		/// </summary>
		private static object makeTrackedIList(int len, Type[] genTypes) {
			Type tlil = typeof(TrackedGenericIList<>).MakeGenericType(genTypes);
            
			Type[] append_to_ILT_params = new Type[1];
			append_to_ILT_params[0] = typeof (int);
   
			Object[] append_to_ILT_params_array = new Object[1];
			append_to_ILT_params_array[0] = len;
            
			ConstructorInfo ctor = tlil.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
			                                           null, append_to_ILT_params, null);
			return ctor.Invoke(append_to_ILT_params_array);
		}

		private static object makeTrackedIDict(int len, Type[] genTypes) {
			Type tlil = typeof(TrackedGenericIDictionary<,>).MakeGenericType(genTypes);
            
			Type[] append_to_ILT_params = new Type[1];
			append_to_ILT_params[0] = typeof (int);
   
			Object[] append_to_ILT_params_array = new Object[1];
			append_to_ILT_params_array[0] = len;
            
			ConstructorInfo ctor = tlil.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
			                                           null, append_to_ILT_params, null);
			return ctor.Invoke(append_to_ILT_params_array);
		}

		/// <summary>
		/// Add is resolved with the types in t, so t must match the list's Add signature.
		/// </summary>
		private static void IList_add(object list, object toAdd, Type[] t) {
			Object[] m1ps = new Object[1];
			m1ps[0] = toAdd;
			list.GetType().GetMethod("Add", t).Invoke(list, m1ps);
		}

		private static void IDictionary_add(object map, object k, object v, Type[] t) {
			Object[] m1ps = new Object[2];
			m1ps[0] = k;
			m1ps[1] = v;
			map.GetType().GetMethod("Add", t).Invoke(map, m1ps);
		}

		/// <summary>
		/// Reads Key or Value by name through reflection, so it works for both DictionaryEntry and
		/// KeyValuePair items.
		/// </summary>
		private static object Pair_get(object pair, bool key, Type[] t) {
			if (key) {
				PropertyInfo getKey = pair.GetType().GetProperty("Key");
				return getKey.GetValue(pair, null);
			}
			PropertyInfo getVal = pair.GetType().GetProperty("Value");
			return getVal.GetValue(pair, null);
		}

		/// <summary>
		/// Read from an offline pc to an online pc
		/// </summary>
		private Object _read(int slot) {
			// Returns the boxed slot value, which the replacing*Field callers unbox with a direct
			// cast. The slot must hold exactly that type: an int stored where a long is expected
			// throws InvalidCastException.
			return data[slot];
		}

		/// <summary>
		/// Returns the offline value to the object being filled. In write-through mode it first
		/// reads the online object's current value through toOnlineSM, then passes old and new
		/// values to setBooleanField. recursion is cleared around these calls so that a re-entrant
		/// call here returns the offline value directly. The other primitive and string replacing
		/// methods below follow the same pattern.
		/// </summary>
		public bool replacingBooleanField(PersistenceCapable pc, int field) {
			bool b = (bool)_read(field);
			if (toOnlineSM != null && recursion) {
				recursion = false;
				bool boolField = toOnlineSM.replacingBooleanField(toOnlinePC, field);
				toOnlineSM.setBooleanField(toOnlinePC, field, boolField, b);
				recursion = true;
			}
			return b;
		}

		public char replacingCharField(PersistenceCapable pc, int field) {
			char b = (char)_read(field);
			if (toOnlineSM != null && recursion) {
				recursion = false;
				char charField = toOnlineSM.replacingCharField(toOnlinePC, field);
				toOnlineSM.setCharField(toOnlinePC, field, charField, b);
				recursion = true;
			}
			return b;
		}

		public sbyte replacingByteField(PersistenceCapable pc, int field) {
			sbyte b = (sbyte)_read(field);
			if (toOnlineSM != null && recursion) {
				recursion = false;
				sbyte byteField = toOnlineSM.replacingByteField(toOnlinePC, field);
				toOnlineSM.setByteField(toOnlinePC, field, byteField, b);
				recursion = true;
			}
			return b;
		}

		public short replacingShortField(PersistenceCapable pc, int field) {
			short b = (short)_read(field);
			if (toOnlineSM != null && recursion) {
				recursion = false;
				short shortField = toOnlineSM.replacingShortField(toOnlinePC, field);
				toOnlineSM.setShortField(toOnlinePC, field, shortField, b);
				recursion = true;
			}
			return b;
		}

		public int replacingIntField(PersistenceCapable pc, int field) {
			int b = (int)_read(field);
			if (toOnlineSM != null && recursion) {
				recursion = false;
				int intField = toOnlineSM.replacingIntField(toOnlinePC, field);
				toOnlineSM.setIntField(toOnlinePC, field, intField, b);
				recursion = true;
			}
			return b;
		}

		public long replacingLongField(PersistenceCapable pc, int field) {
			long b = (long)_read(field);
			if (toOnlineSM != null && recursion) {
				recursion = false;
				long longField = toOnlineSM.replacingLongField(toOnlinePC, field);
				toOnlineSM.setLongField(toOnlinePC, field, longField, b);
				recursion = true;
			}
			return b;
		}

		public float replacingFloatField(PersistenceCapable pc, int field) {
			float b = (float)(float)_read(field);
			if (toOnlineSM != null && recursion) {
				recursion = false;
				float floatField = toOnlineSM.replacingFloatField(toOnlinePC, field);
				toOnlineSM.setFloatField(toOnlinePC, field, floatField, b);
				recursion = true;
			}
			return b;
		}

		public double replacingDoubleField(PersistenceCapable pc, int field) {
			double b = (double)(double)_read(field);
			if (toOnlineSM != null && recursion) {
				recursion = false;
				double doubleField = toOnlineSM.replacingDoubleField(toOnlinePC, field);
				toOnlineSM.setDoubleField(toOnlinePC, field, doubleField, b);
				recursion = true;
			}
			return b;
		}

		public string replacingStringField(PersistenceCapable pc, int field) {
			string b = (string)_read(field);
			if (toOnlineSM != null && recursion) {
				recursion = false;
				string stringField = toOnlineSM.replacingStringField(toOnlinePC, field);
				toOnlineSM.setStringField(toOnlinePC, field, stringField, b);
				recursion = true;
			}
			return b;
		}

		/// <summary>
		/// Value-type fields reuse the object-field path, including copyBack and write-through.
		/// </summary>
		public object replacingValueTypeField(PersistenceCapable pc, int field) {
			return replacingObjectField(pc, field);
		}

		/// <summary>
		/// Decided by namespace: any type in the RT.tracked namespace except TrackedBlob counts,
		/// and null never does.
		/// </summary>
		private static bool IsTracked(object o) {
			return o != null && o.GetType().FullName.StartsWith("OpenAccess.RT.tracked.") 
														&& !o.GetType().FullName.Equals("OpenAccess.RT.tracked.TrackedBlob");
		}

		/// <summary>
		/// Replaces the contents of the online collection old with those of trgt in place, keeping
		/// old's identity. The first matching shape wins, in order: non-generic IDictionary, IList,
		/// Stack, Queue, then ICollection&lt;T&gt; or IDictionary&lt;TKey,TValue&gt; by reflection.
		/// trgt is cast to the same shape, and an old value matching none of them is left
		/// unchanged.
		/// </summary>
		private static void HandleTracked(object old, object trgt)
		{
			if (old is IDictionary) {
				IDictionary _this = (IDictionary) old;
				_this.Clear();
				        
				IDictionary newOne = (IDictionary) trgt;
				foreach (Object key in newOne.Keys) {
					Object newVal = newOne[key];
					_this.Add(key, newVal);
				}
			}
			else if (old is IList) {
				IList _this = (IList) old;
				_this.Clear();
				        
				IList newOne = (IList) trgt;
				foreach (Object o in newOne) {
					_this.Add(o);
				}
			}
			else if (old is Stack) {
				Stack _this = (Stack) old;
				_this.Clear();
				        
				Stack newOne = (Stack) trgt;
				// The reversed push keeps the source's top element on top, as in copyFrom.
				object[] vs = newOne.ToArray();
				for (int i = vs.Length-1; i >= 0; i--) {
					_this.Push(vs[i]);
				}
			}
			else if (old is Queue) {
				Queue _this = (Queue) old;
				_this.Clear();

				Queue newOne = (Queue) trgt;
				foreach (object o in newOne) {
					_this.Enqueue(o);
				}
			}
			else {
				Type t = old.GetType();
				if (t.IsGenericType) {
					Type[] genTypes = t.GetGenericArguments();
					if (genTypes.Length == 1) {
						Type col = typeof (System.Collections.Generic.ICollection<>);
						Type thisIls = col.MakeGenericType(genTypes);
						if (thisIls.IsInstanceOfType(old)) {
							ICollection_Clear(old);
							ICollection_Copy(old, trgt);                            
						}
					}
					else if (genTypes.Length == 2) {
						Type col = typeof (System.Collections.Generic.IDictionary<,>);
						Type thisIdict = col.MakeGenericType(genTypes);
						if (thisIdict.IsInstanceOfType(old)) {
							ICollection_Clear(old);
							ICollection_Copy(old, trgt);                                    
						}
					} 
				} 
			}	
		}

		/// <summary>
		/// Without an online manager, the offline value is simply converted by copyBack. In
		/// write-through mode the current online value is read and the offline value converted.
		/// Then either the online tracked collection is refilled in place or the new value is set
		/// through toOnlineSM. A nested call caused by that set finds recursion false and returns
		/// translated, so the value is converted only once.
		/// </summary>
		public object replacingObjectField(PersistenceCapable pc, int field) {
			if (toOnlineSM != null) {
				if (recursion) {
					object onlineData = toOnlineSM.replacingObjectField(toOnlinePC, field);
					// A tracked online collection is refilled rather than replaced, but only when
					// the copy is non-null; a null copy is set through the online manager.
					bool wasTracked = IsTracked(onlineData);
					object offlineData = _read(field);

					object copied = translated = copyBack(offlineData, merger);
		
					recursion = false;
					if (wasTracked && copied != null) HandleTracked(onlineData, translated);
					else toOnlineSM.setObjectField(toOnlinePC, field, onlineData, copied);
					recursion = true;

					translated = this;		// so we can see that we are done

					return copied;
				} else return translated;
			}
			return copyBack(_read(field), merger);
		}

        /// <summary>
        /// Converts from offline types to online ones.
        /// </summary>
		private static object copyBack(object offlineData, ObjectRepositoryMerger mrg) {
			// Converts an offline value back to its online form. Persistent objects are resolved
			// through the merger, and arrays are cloned with converted elements. Generic
			// collections become tracked generic types, non-generic dictionaries become lazy
			// types, and other non-generic collections become plain Stack, Queue or ArrayList;
			// blobs are rewrapped. Other values are returned as they are.
			if (offlineData == null) return null;

			if (offlineData is PersistenceCapable) {     
				if (offlineData.GetType().IsValueType) {
					throw new OpenAccess.OpenAccessException("CopyBack with struct", false);
				}
				// The merger supplies the online object associated with this offline one.
				return mrg.getAssociatedObject((PersistenceCapable) offlineData);
			}

			if (offlineData is Array) {
				Array data = (Array) offlineData;
				int len = data.Length;
				Type elType1 = data.GetType().GetElementType();
				Array origClone = (Array) data.Clone();
				// Unlike copyFrom, this test uses IsValueType: a DateTime[] or int[] is returned
				// as a plain clone, while an object[] has every element converted.
				if (!elType1.IsValueType && !elType1.Equals(typeof (string))) {
					for (int i = 0; i < len; i++) {
						object o = data.GetValue(i);
						origClone.SetValue(copyBack(o, mrg), i);
					}
				}
				return origClone;
			} 

			Type t = offlineData.GetType();
			// Generic types are checked before the non-generic interfaces here, so a generic
			// collection that also implements ICollection still becomes a tracked generic type.
			if (t.IsGenericType) {
				Type[] genTypes = t.GetGenericArguments();
				if (genTypes.Length == 1) {
					Type col = typeof (System.Collections.Generic.ICollection<>);
					Type thisIls = col.MakeGenericType(genTypes);
					if (thisIls.IsInstanceOfType(offlineData)) {
						int len = ICollection_getCount(offlineData);
						object trackedIl = makeTrackedIList(len, genTypes);
						if (len > 0) {
							Type elType = genTypes[0];
							// Elements of any reference type other than string go through
							// copyBack, while value-type and string elements are added unchanged;
							// a list of three ints yields the same three values.
							bool elIsPC = !elType.IsValueType && !elType.Equals(typeof (string));
							IEnumerator e = ((IEnumerable) offlineData).GetEnumerator();
							while (e.MoveNext()) {
								IList_add(trackedIl, elIsPC
										? copyBack(e.Current, mrg)
										: e.Current, genTypes);
							}
						}
						return trackedIl;
					} 
				} 
				else if (genTypes.Length == 2) {
					Type col = typeof (System.Collections.Generic.IDictionary<,>);
					Type thisIdict = col.MakeGenericType(genTypes);
					if (thisIdict.IsInstanceOfType(offlineData)) {
						int len = ICollection_getCount(offlineData);
						object trackedD = makeTrackedIDict(len, genTypes);
						if (len > 0) {
							// Keys and values are judged separately, so a dictionary from string
							// to a persistent type converts only its values.
							bool keyIsPC = !genTypes[0].IsValueType && !genTypes[0].Equals(typeof (string));
							bool valIsPC = !genTypes[1].IsValueType && !genTypes[1].Equals(typeof (string));
							IEnumerator e = ((IEnumerable) offlineData).GetEnumerator();
							while (e.MoveNext()) {
								object o = e.Current;
								object key = Pair_get(o, true, genTypes);
								object val = Pair_get(o, false, genTypes);
								object realK = keyIsPC ? copyBack(key, mrg) : key;
								object realV = valIsPC ? copyBack(val, mrg) : val;
								IDictionary_add(trackedD, realK, realV, genTypes);
							}
						}
						return trackedD;
					}
				}
            }

            if (offlineData is IDictionary) {
                IDictionary origMap = (IDictionary) offlineData;
                int len = origMap == null ? 0 : origMap.Count;
                if (origMap != null) {
                    IDictionaryEnumerator iter = origMap.GetEnumerator();
                    // Non-generic dictionaries come back as lazy types with every key and value
                    // converted; the sorted case again uses a null comparer.
                    if (offlineData is SortedList) {
                        LazySortedList copyMap = new LazySortedList(null, len);
                        while (iter.MoveNext()) {
                            object k = copyBack(iter.Key, mrg);
                            object v = copyBack(iter.Value, mrg);
                            copyMap.AddTmp(k, v);
                        }
                        return copyMap;
                    } else {
                        LazyHashtable copyMap = new LazyHashtable(len);
                        while (iter.MoveNext()) {
                            object k = copyBack(iter.Key, mrg);
                            object v = copyBack(iter.Value, mrg);
                            copyMap.AddTmp(k, v);
                        }
                        return copyMap;
                    }
                }
            }

            if (offlineData is ICollection) {
                ICollection lst = (ICollection) offlineData;
                int len = lst == null ? 0 : lst.Count;
                if (lst == null) return null;
                IEnumerator iter = lst.GetEnumerator();
                // Same top-first reversal as in copyFrom, so the stack order is preserved.
                if (offlineData is Stack) {
                    Stack copyLst = new System.Collections.Stack(len);
                    object[] vs = ((Stack) (ICollection) offlineData).ToArray();
                    for (int i = vs.Length-1; i >= 0; i--)
                        copyLst.Push(copyBack(vs[i], mrg));
                    return copyLst; 
                } else if (offlineData is System.Collections.Queue) {
                    Queue copyLst = new Queue(len);
                    while (iter.MoveNext()) {
                        object o = copyBack(iter.Current, mrg);
                        copyLst.Enqueue(o);
                    }
                    return copyLst;
                }
                // Any other non-generic collection becomes a plain ArrayList in enumeration order.
                ArrayList copyLst1 = new ArrayList(len);
                while (iter.MoveNext()) {
                    object o = copyBack(iter.Current, mrg);
                    copyLst1.Add(o);
                }
                return copyLst1;
            } else {
				if (offlineData is OpenAccess.AbstractBlob)
				{
					// The blob is copied into a fresh OfflineBlob and wrapped in a new Blob;
					// unlike copyFrom, no owner is attached.
					OfflineBlob offB = new OfflineBlob();
					offB.FillFrom(offlineData as OpenAccess.AbstractBlob);
					return new OpenAccess.Blob((BlobAdapter) offB, false);
				}
            }

			return offlineData;
		}

		public object getVersion(PersistenceCapable pc) {
			throw notImpl();
		}

		public object replacingObjectId(PersistenceCapable pc, object oid) {
			throw notImpl();
		}

		public object replacingVersion(PersistenceCapable pc, object version) {
			throw notImpl();
		}

		/// <summary>
		/// Loaded and modified field lists are not available during a copy, so these calls throw.
		/// </summary>
		public void providedLoadedFieldList(PersistenceCapable pc, BitSet loaded) {
			throw notImpl();
		}

		public BitSet replacingLoadedFieldList(PersistenceCapable pc, BitSet loaded) {
			throw notImpl();
		}

		public void providedModifiedFieldList(PersistenceCapable pc, BitSet modified) {
			throw notImpl();
		}

		public BitSet replacingModifiedFieldList(PersistenceCapable pc, BitSet modified) {
			throw notImpl();
		}
	} // CopySM
}
