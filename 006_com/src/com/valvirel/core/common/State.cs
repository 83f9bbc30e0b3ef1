/*
 * Abstract base for the field state of one persistent instance: subclasses supply typed getters
 * and setters, dirty and filled tracking, copying and serialization, while the base adds shared
 * logic. Its concrete code walks referenced fields to gather states for detaching, converts
 * reference arrays between OID and object form, and adds reference edges to an OIDGraph. Reference
 * fields are held either as live persistent objects or as OIDs, and isResolvedForClient tells
 * which form a field holds, so the fetch-group walk branches on it. SetQueue links the instance to
 * a weak-reference queue and its reference.
 */
using System;
namespace com.valvirel.core.common
{
	public abstract class State:OpenAccess.RT.weak.IReferenceQueueSupport
	{
		/// <summary>
		/// Values matched against FieldMetaData.category in addToDcsImp; any other category counts
		/// as a basic value and is skipped.
		/// </summary>
		private const int CATEGORY_PC = 5;
		private const int CATEGORY_OBJECT = 6;
		private const int CATEGORY_COLLECTION = 7;
		private const int CATEGORY_ARRAY = 8;
		private const int CATEGORY_MAP = 9;
		
		/// <summary>
		/// Base answer is always true; only an override changes it.
		/// </summary>
		public virtual bool isCacheble()
		{
			bool retval = true;
			return retval;
		}
		
		/// <summary>
		/// refQueue and weakRef are set as a pair by SetQueue; both are public, so other code can
		/// also assign them.
		/// </summary>
		public OpenAccess.RT.weak.ReferenceQueue refQueue;
		public OpenAccess.RT.weak.Reference weakRef;
		public virtual void  SetQueue(OpenAccess.RT.weak.ReferenceQueue queue, OpenAccess.RT.weak.Reference r)
		{
			refQueue = queue;
			weakRef = r;
		}
		
		public abstract bool isHollow();
		
		public abstract State newInstance();

        public abstract int getClassIndex();
		
		public abstract com.valvirel.core.metadata.ClassMetaData getClassMetaData(com.valvirel.core.metadata.ModelMetaData jmd);
		
		public abstract bool isDirty();
		
		/// <summary>
		/// Dirty checks and marks use the same split between state field numbers and absolute field
		/// numbers as the typed accessors below.
		/// </summary>
		public abstract bool isDirty(int fieldNo);
		
		public abstract void  makeDirtyAbs(int fieldNo);
		
		public abstract void  makeDirty(int stateFieldNo);
		
		public abstract void  clearDirtyFields();
		
		public abstract void  updateFrom(State state);
		
		public abstract void  updateNonFilled(State state);
		
		public abstract void  clearNonAutoSetFields();
		
		public abstract void  retrieve(com.valvirel.core.jdo.ValvirelPersistenceManagerImp sm);
		
		public abstract void  retrieve(com.valvirel.core.jdo.ValvirelPersistenceManagerImp sm, com.valvirel.core.metadata.FetchPlanIF fPlan);		
		
		public abstract void  clearNonFilled(State state);
		
		public abstract void  clearCollectionFields();
		
		public abstract void  clearSCOFields();
		
		public abstract void  clearTransactionNonPersistentFields();
		
		public abstract bool  fillToStoreState(State stateToStore, PersistenceContext sm, com.valvirel.core.jdo.ValvirelStateManager pcStateMan);
		
		public abstract void  fillForRead(State dest, com.valvirel.core.jdo.ValvirelPersistenceManagerImp sm);
		
		public abstract State getCopy();
		
		public abstract void  copyFieldsForOptimisticLocking(State state, com.valvirel.core.jdo.ValvirelPersistenceManagerImp sm);
		
		public abstract void  copyOptimisticLockingField(State state);
		
		public abstract int replaceSCOFields(OpenAccess.SPI.dataobjects.PersistenceCapable owner, ValvirelPMProxy sm, int[] absFieldNos);
		
		/// <summary>
		/// The base version always throws a not-implemented error naming the concrete type, so any
		/// subclass reached through this call must override it.
		/// </summary>
		public virtual  int replaceUnhandledDotnetSCOFields(OpenAccess.SPI.dataobjects.PersistenceCapable owner, ValvirelPMProxy sm, int[] absFieldNos)
		{
            throw BindingSupportImpl.getInstance().notImplemented(this.GetType().FullName + ".replaceUnhandledDotnetSCOFields");
		}
		
		public abstract void  unmanageSCOFields();
		
		public abstract void  detachScoFields();
		
		public abstract void  addRefs(com.valvirel.core.jdo.ValvirelPersistenceManagerImp sm, com.valvirel.core.jdo.PCStateMan pcStateMan, bool provisional);
		
		public abstract void  clear();
		
		public abstract void  clearFilledFlags();
		
		public abstract void  makeClean();
		
		public abstract void  setClassMetaData(com.valvirel.core.metadata.ClassMetaData cmd);
		
		public abstract com.valvirel.core.metadata.ClassMetaData getClassMetaData();
		
		public abstract bool  containsField(int stateFieldNo);
		
		public abstract bool  containsFieldAbs(int absFieldNo);
		
		public abstract bool  containFields(int[] stateFieldNos);
		
		public abstract bool  containFieldsAbs(int[] absFieldNos);
		
		public abstract bool  isEmpty();
		
		public abstract bool  containsFetchGroup(com.valvirel.core.metadata.FetchGroup fetchGroup);
		
		public abstract bool  containsFetchPlan(com.valvirel.core.metadata.FetchPlanIF fPlan);
		
		public abstract int getFieldNos(int[] buf);
		
		public abstract int getPass1FieldNos(int[] buf);
		
		public abstract int getPass1FieldRefFieldNosWithNewOids(int[] stateFieldNoBuf);
		
		public abstract int getPass2FieldNos(int[] buf);
		
		public virtual  void  addFetchGroupStatesToDCS(com.valvirel.core.metadata.FetchPlanIF fPlan, com.valvirel.core.metadata.FetchGroupField fgField, com.valvirel.core.jdo.DetachStateContainer dcs, com.valvirel.core.jdo.ValvirelPersistenceManagerImp pm, OID oid, com.valvirel.core.metadata.ClassMetaData cmd)
		{
			// Walks from cmd up through each pcSuperMetaData until null, so fields declared on
			// every ancestor class are handled as well as the class's own.
			while (cmd != null)
			{
				addToDcsImp(cmd, fPlan, dcs, pm);
				cmd = cmd.pcSuperMetaData;
			}
		}
		
		private void  addToDcsImp(com.valvirel.core.metadata.ClassMetaData cmd, com.valvirel.core.metadata.FetchPlanIF fPlan, com.valvirel.core.jdo.DetachStateContainer dcs, com.valvirel.core.jdo.ValvirelPersistenceManagerImp pm)
		{
			// The cast requires the concrete OpenAccess.RT.FetchPlan; any other FetchPlanIF
			// implementation makes it throw InvalidCastException.
			OpenAccess.RT.FetchPlan ofp = (OpenAccess.RT.FetchPlan) fPlan;
			// Only fields this class level declares for the plan's active groups are returned;
			// ancestors are reached by the loop in addFetchGroupStatesToDCS.
			com.valvirel.core.metadata.FetchGroupField[] fields = cmd.getDeclaredFGFields(ofp.getGroups());
			for (int c = 0; c < fields.Length; c++)
			{
				com.valvirel.core.metadata.FetchGroupField fgField = fields[c];
				com.valvirel.core.metadata.FieldMetaData fmd = fgField.getFmd();
				// Skip fields that cannot lead to another state: fake fields, fields the fetch
				// group does not follow, and fields with neither referenced-class nor key
				// metadata.
				if (fmd.fake)
					continue;
				if (!fgField.toFollowRefField())
					continue;
				if (fmd.getRefOrValueClassMetaData() == null && fmd.keyTypeMetaData == null)
					continue;
				object obj;
				// Every reference category branches on isResolvedForClient: a resolved field holds
				// live persistent objects, handed to addPCToDCS, and an unresolved one holds OIDs,
				// handed to addOIDToDCS.
				switch (fmd.category)
				{
					
					case CATEGORY_COLLECTION: 
						obj = getInternalObjectField(fmd.stateFieldNo);
						if (obj != null)
						{
							if (isResolvedForClient(fmd.stateFieldNo))
							{
								// A resolved collection is a java.util.Collection of persistent
								// objects; each element is added with the field's next fetch group
								// names.
								java.util.Iterator it = ((java.util.Collection) obj).iterator();
								while (it.hasNext())
									addPCToDCS(dcs, (OpenAccess.SPI.dataobjects.PersistenceCapable) it.next(), pm, fgField.getNextFGroupNames());
							}
							else
							{
								// The unresolved form is an object array of OIDs and the first
								// null ends the scan, so [oidA, oidB, null, oidC] adds only oidA
								// and oidB.
								object[] arr = (object[]) obj;
								for (int i = 0; i < arr.Length; i++)
								{
									object element = arr[i];
									if (element == null)
										break;
									addOIDToDCS(dcs, (OID) element, pm, fgField.getNextFGroupNames());
								}
							}
						}
						break;
					
					case CATEGORY_ARRAY: 
						// Arrays are followed only when element type metadata exists, since the
						// check above also lets fields through on key metadata alone.
						if (fmd.elementTypeMetaData != null)
						{
							obj = getInternalObjectField(fmd.stateFieldNo);
							if (obj != null)
							{
								if (isResolvedForClient(fmd.stateFieldNo))
								{
									object[] arr = (object[]) obj;
									// Unlike collections, array nulls are skipped rather than
									// ending the scan, so [a, null, b] adds a and b.
									for (int i = 0; i < arr.Length; i++)
									{
										object element = arr[i];
										if (element != null)
											addPCToDCS(dcs, (OpenAccess.SPI.dataobjects.PersistenceCapable) element, pm, fgField.getNextFGroupNames());
									}
								}
								else
								{
									object[] arr = (object[]) obj;
									for (int i = 0; i < arr.Length; i++)
									{
										object element = arr[i];
										if (element != null)
											addOIDToDCS(dcs, (OID) element, pm, fgField.getNextFGroupNames());
									}
								}
							}
						}
						break;
					
					case CATEGORY_MAP: 
						obj = getInternalObjectField(fmd.stateFieldNo);
						if (obj != null)
						{
							if (isResolvedForClient(fmd.stateFieldNo))
							{
								// Resolved maps are iterated as entries; keys get the key fetch
								// group names and values the element names, each side only when
								// its metadata is present.
								java.util.Iterator it = ((java.util.Map) obj).entrySet().iterator();
								while (it.hasNext())
								{
                                    java.util.Map.Entry entry = (java.util.Map.Entry)it.next();
                                    if (fmd.keyTypeMetaData != null)
                                        addPCToDCS(dcs, (OpenAccess.SPI.dataobjects.PersistenceCapable) entry.getKey(), pm, fgField.getNextKeyFGroupNames());
									// The value side is checked separately, so a map with key
									// metadata but no element metadata adds only its keys.
									if (fmd.elementTypeMetaData != null)
										addPCToDCS(dcs, (OpenAccess.SPI.dataobjects.PersistenceCapable) entry.getValue(), pm, fgField.getNextFGroupNames());
								}
							}
							else
							{
								// Unresolved maps are MapEntries with separate keys and values
								// arrays of OIDs; each is scanned until its own first null,
								// independently of the other.
								MapEntries me = (MapEntries) obj;
								if (fmd.keyTypeMetaData != null)
								{
									
									object[] arr = (object[]) me.keys;
									for (int i = 0; i < arr.Length; i++)
									{
										// A null still passes the cast to OID and then stops the
										// loop; a non-OID element makes the cast throw.
										OID element = (OID) arr[i];
										if (element == null)
											break;
										addOIDToDCS(dcs, element, pm, fgField.getNextKeyFGroupNames());
									}
								}
								if (fmd.elementTypeMetaData != null)
								{
									object[] arr = (object[]) me.values;
									for (int i = 0; i < arr.Length; i++)
									{
										OID element = (OID) arr[i];
										if (element == null)
											break;
										addOIDToDCS(dcs, element, pm, fgField.getNextFGroupNames());
									}
								}
							}
						}
						break;
					
					// Single references of both categories are handled alike: one object or one
					// OID.
					case CATEGORY_PC: case CATEGORY_OBJECT: 
						obj = getInternalObjectField(fmd.stateFieldNo);
						if (obj != null)
						{
							// The stored value is treated as a live persistent object or as an OID
							// according to isResolvedForClient; the wrong form makes the cast
							// throw.
							if (isResolvedForClient(fmd.stateFieldNo))
								addPCToDCS(dcs, (OpenAccess.SPI.dataobjects.PersistenceCapable) obj, pm, fgField.getNextFGroupNames());
							else
								addOIDToDCS(dcs, (OID) obj, pm, fgField.getNextFGroupNames());
						}
						break;

                    default: // basic type
			            break;
				}
			}
		}
		
		private void  addOIDToDCS(com.valvirel.core.jdo.DetachStateContainer dcs, OID oid, com.valvirel.core.jdo.ValvirelPersistenceManagerImp pm, System.String[] fgNames)
		{
			// Pairs the OID with whatever state the persistence manager's cache holds for it.
			dcs.add(oid, pm.getCache().getStateByOID(oid), fgNames);
		}
		
		private void  addPCToDCS(com.valvirel.core.jdo.DetachStateContainer dcs, OpenAccess.SPI.dataobjects.PersistenceCapable pc, com.valvirel.core.jdo.ValvirelPersistenceManagerImp pm, System.String[] fgField)
		{
			// The state manager is cast to PCStateMan; when it is null the overload below adds
			// nothing.
			addPCToDCS(dcs, (com.valvirel.core.jdo.PCStateMan) pm.getInternalSM(pc), fgField);
		}
		
		private void  addPCToDCS(com.valvirel.core.jdo.DetachStateContainer dcs, com.valvirel.core.jdo.PCStateMan sm, System.String[] fgField)
		{
			if (sm == null)
				return ;
			// Adds the state manager's own OID and its current state object.
			dcs.add(sm.oid, sm.state, fgField);
		}
		
		public abstract bool  containsPass1Fields();
		
		public abstract bool  containsPass2Fields();
		
		public abstract int compareToPass1(State state);
		
		public abstract bool hasSameFields(State state);
		
		public abstract bool  isNull(int stateFieldNo);
		
		/// <summary>
		/// Builds a typed array the same length as oids; null OIDs leave null slots and the rest
		/// are looked up with getObjectById(o, false), so [oid1, null, oid3] becomes [obj1, null,
		/// obj3].
		/// </summary>
		public virtual System.Object resolveArrayOIDs(System.Object[] oids, PersistenceContext sm, OpenAccess.Reflect.Class type)
		{
			object[] ret = (object[]) OpenAccess.RT.ClassHelper.ArrayNewInstance(type, oids.Length);
			for (int i = 0; i < ret.Length; i++)
			{
				System.Object o = oids[i];
				if (o == null)
					continue ;
				ret[i] = sm.getObjectById(o, false);
			}
			return ret;
		}
		
		public virtual System.Object resolveArrayValues(System.Object[] vals, PersistenceContext pm)
		{
			// Inverse of resolveArrayOIDs: each non-null element must be PersistenceCapable or the
			// cast throws; nulls stay null in the OID array.
			OID[] arr = new OID[vals.Length];
			for (int i = 0; i < arr.Length; i++)
			{
				object o = vals[i];
				if (o == null)
					continue ;
				arr[i] = pm.getInternalOID((OpenAccess.SPI.dataobjects.PersistenceCapable) o);
			}
			return arr;
		}
		
		public abstract bool  containsApplicationIdentityFields();
		
		public abstract bool  containsValidAppIdFields();
		
		public abstract void  clearApplicationIdentityFields();
		
		public abstract void  copyFields(OID oid);
		
		public abstract bool  replaceNewObjectOIDs(int[] fieldNos, int fieldNosLength);
		
		/// <summary>
		/// Empty hook; the base does no validation.
		/// </summary>
		public virtual void  validateForCache()
		{
		}
		
		/// <summary>
		/// Reads fieldNo from the state argument, not this instance, as a single OID; a null
		/// reference or one absent from the graph (indexOf below zero) adds no edge, otherwise its
		/// graph index is appended to edges.
		/// </summary>
		public virtual void  findDirectEdges(com.valvirel.core.server.OIDGraph graph, com.valvirel.core.metadata.ClassMetaData cmd, int fieldNo, State state, com.valvirel.core.util.IntArray edges)
		{
			OID refed = (OID) state.getInternalObjectField(fieldNo);
			if (refed == null)
				return ;
			int refedIndex = graph.indexOf(refed);
			if (refedIndex < 0)
				return ;
			edges.add(refedIndex);
		}
		
		public abstract void  findDirectEdges(com.valvirel.core.server.OIDGraph graph, com.valvirel.core.util.IntArray edges);
		
		public abstract void  updateAutoSetFieldsCreated(java.util.Date now);
		
		public abstract void  updateAutoSetFieldsModified(java.util.Date now, State oldState);
		
		public abstract void  copyKeyFields(OID oid);
		
		public abstract bool  checkKeyFields(OID oid);
		
		public abstract void  copyKeyFieldsUpdate(OID oid);
		
		/// <summary>
		/// Typed getters come in pairs: one takes a state field number and an Abs variant takes an
		/// absolute field number; the setters below follow the same pattern.
		/// </summary>
		public abstract bool getBooleanField(int stateFieldNo);
		
		public abstract bool getBooleanFieldAbs(int absFieldNo);
		
		public abstract char getCharField(int stateFieldNo);
		
		public abstract char getCharFieldAbs(int absFieldNo);
		
		public abstract sbyte getByteField(int stateFieldNo);
		
		public abstract sbyte getByteFieldAbs(int absFieldNo);
		
		public abstract short getShortField(int stateFieldNo);
		
		public abstract short getShortFieldAbs(int absFieldNo);
		
		public abstract int getIntField(int stateFieldNo);
		
		public abstract int getIntFieldAbs(int absFieldNo);
		
		public abstract long getLongField(int stateFieldNo);
		
		public abstract long getLongFieldAbs(int absFieldNo);
		
		public abstract long getLongFieldInternal(int stateFieldNo);
		
		public abstract float getFloatField(int stateFieldNo);
		
		public abstract float getFloatFieldAbs(int absFieldNo);
		
		public abstract double getDoubleField(int stateFieldNo);
		
		public abstract double getDoubleFieldAbs(int absFieldNo);
		
		public abstract System.String getStringField(int stateFieldNo);
		
		public abstract System.String getStringFieldAbs(int absFieldNo);
		
		/// <summary>
		/// Object getters also take the owning instance, manager proxy and OID, unlike the
		/// primitive getters.
		/// </summary>
		public abstract System.Object getObjectField(int stateFieldNo, OpenAccess.SPI.dataobjects.PersistenceCapable owningPC, ValvirelPMProxy pm, OID oid);
		
		public abstract System.Object getObjectFieldAbs(int absFieldNo, OpenAccess.SPI.dataobjects.PersistenceCapable owningPC, ValvirelPMProxy pm, OID oid);
		
		public abstract void  setBooleanField(int stateFieldNo, bool newValue);
		
		public abstract void  setBooleanFieldAbs(int absFieldNo, bool newValue);
		
		public abstract void  setCharField(int stateFieldNo, char newValue);
		
		public abstract void  setCharFieldAbs(int absFieldNo, char newValue);
		
		public abstract void  setByteField(int stateFieldNo, sbyte newValue);
		
		public abstract void  setByteFieldAbs(int absFieldNo, sbyte newValue);
		
		public abstract void  setShortField(int stateFieldNo, short newValue);
		
		public abstract void  setShortFieldAbs(int absFieldNo, short newValue);
		
		public abstract void  setIntField(int stateFieldNo, int newValue);
		
		public abstract void  setIntFieldAbs(int absFieldNo, int newValue);
		
		public abstract void  setLongField(int stateFieldNo, long newValue);
		
		public abstract void  setLongFieldAbs(int absFieldNo, long newValue);
		
		public abstract void  setFloatField(int stateFieldNo, float newValue);
		
		public abstract void  setFloatFieldAbs(int absFieldNo, float newValue);
		
		public abstract void  setDoubleField(int stateFieldNo, double newValue);
		
		public abstract void  setDoubleFieldAbs(int absFieldNo, double newValue);
		
		public abstract void  setStringField(int stateFieldNo, System.String newValue);
		
		public abstract void  setStringFieldAbs(int absFieldNo, System.String newValue);
		
		public abstract void  setObjectField(int stateFieldNo, System.Object newValue);
		
		public abstract void  setObjectFieldAbs(int absFieldNo, System.Object newValue);
		
		public abstract void  setObjectFieldUnresolved(int field, System.Object newValue);
		
		public abstract void  setObjectFieldUnresolvedAbs(int field, System.Object newValue);
		
		/// <summary>
		/// Returns the stored value; addToDcsImp and findDirectEdges read OIDs, object arrays or
		/// MapEntries through it, and live objects when a field is resolved.
		/// </summary>
		public abstract System.Object getInternalObjectField(int field);
		
		public abstract System.Object getInternalObjectFieldAbs(int field);
		
		public abstract void  setInternalBooleanField(int field, bool newValue);
		
		public abstract void  setInternalBooleanFieldAbs(int field, bool newValue);
		
		public abstract void  setInternalCharField(int field, char newValue);
		
		public abstract void  setInternalCharFieldAbs(int field, char newValue);
		
		public abstract void  setInternalByteField(int field, sbyte newValue);
		
		public abstract void  setInternalByteFieldAbs(int field, sbyte newValue);
		
		public abstract void  setInternalShortField(int field, short newValue);
		
		public abstract void  setInternalShortFieldAbs(int field, short newValue);
		
		public abstract void  setInternalIntField(int field, int newValue);
		
		public abstract void  setInternalIntFieldAbs(int field, int newValue);
		
		public abstract void  setInternalLongField(int field, long newValue);
		
		public abstract void  setInternalLongFieldAbs(int field, long newValue);
		
		public abstract void  setInternalFloatField(int field, float newValue);
		
		public abstract void  setInternalFloatFieldAbs(int field, float newValue);
		
		public abstract void  setInternalDoubleField(int field, double newValue);
		
		public abstract void  setInternalDoubleFieldAbs(int field, double newValue);
		
		public abstract void  setInternalStringField(int field, System.String newValue);
		
		public abstract void  setInternalStringFieldAbs(int field, System.String newValue);
		
		public abstract void  setInternalObjectField(int field, System.Object newValue);
		
		public abstract void  setInternalObjectFieldAbs(int field, System.Object newValue);
		
		public abstract System.String getVersion();
		
		/// <summary>
		/// Does nothing in the base class.
		/// </summary>
		public virtual void  setResolvedForUse(int stateFieldNo)
		{
		}
		
		/// <summary>
		/// Decides which form the reference walk in this class expects for a field: true means live
		/// objects, false means OIDs.
		/// </summary>
		public abstract bool  isResolvedForClient(int stateFieldNo);
		
		public abstract System.Object getOptimisticLockingValue();
		
		public abstract void  setFilled(int stateFieldNo);
		
		public abstract void  addOneToManyInverseFieldsForL2Evict(com.valvirel.core.jdo.ValvirelPersistenceManagerImp pm);
		
		public abstract bool  isFieldNullorZero(int stateFieldNo);
		
		/// <summary>
		/// Base answer is always false.
		/// </summary>
		public virtual bool  isNullState()
		{
			bool retval = false;
			return retval;
		}
		
		/// <summary>
		/// Serialization pair using the OID-aware stream types.
		/// </summary>
		public abstract void  writeExternal(com.valvirel.core.util.OIDObjectOutput os);
		
		public abstract void  readExternal(com.valvirel.core.util.OIDObjectInput @is);
	}
}
