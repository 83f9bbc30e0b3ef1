using System;
using com.valvirel.core.jdo;
using com.valvirel.core.jdo.sco;
using com.valvirel.core.metadata;
using OpenAccess.SPI.dataobjects;

namespace com.valvirel.core.common
{
	/// <summary>
	/// The field state of one instance, kept for any persistent class from its meta data: one
	/// slot per state field (stateFieldNo) with a filled flag, a dirty flag and a flag telling
	/// whether the value has been resolved for the client.
	/// <p>
	/// What a slot holds depends on the field category and on who holds the state. In the state
	/// of a managed instance a reference holds the instance or, until it is navigated, its OID; a
	/// collection or map holds its SCO wrapper or, until it is navigated, the values read from
	/// the store (object[] of OIDs or MapEntries). In a state sent to the store (see
	/// fillToStoreState) references are OIDs and collections and maps are CollectionDiffs.
	/// </summary>
	public class GenericState : State
	{
		// field categories (FieldMetaData.category)
		private const int CATEGORY_DATASTORE_PK = 1;
		private const int CATEGORY_CLASS_ID = 2;
		private const int CATEGORY_OPT_LOCKING = 3;
		private const int CATEGORY_SIMPLE = 4;
		private const int CATEGORY_REF = 5;
		private const int CATEGORY_POLYREF = 6;
		private const int CATEGORY_COLLECTION = 7;
		private const int CATEGORY_ARRAY = 8;
		private const int CATEGORY_MAP = 9;
		private const int CATEGORY_TRANSACTIONAL = 10;

		// FieldMetaData.autoSet
		private const int AUTOSET_CREATED = 1;
		private const int AUTOSET_MODIFIED = 2;

		// ClassMetaData.identityType
		private const int IDENTITY_TYPE_APPLICATION = 1;

		private ClassMetaData cmd;
		private Object[] data;
		private bool[] filled;
		private bool[] dirtyFields;
		private bool[] resolved;
		private int filledCount;
		private bool dirty;

		public GenericState()
		{
		}

		public GenericState(ClassMetaData cmd)
		{
			setClassMetaData(cmd);
		}

		private FieldMetaData fmdOf(int stateFieldNo)
		{
			return cmd.stateFields[stateFieldNo];
		}

		private int toStateFieldNo(int absFieldNo)
		{
			return cmd.managedFields[absFieldNo].stateFieldNo;
		}

		private static bool isRef(FieldMetaData fmd)
		{
			return fmd.category == CATEGORY_REF || fmd.category == CATEGORY_POLYREF;
		}

		private static bool isSCOCategory(FieldMetaData fmd)
		{
			return fmd.category == CATEGORY_COLLECTION || fmd.category == CATEGORY_MAP
				|| (fmd.category == CATEGORY_SIMPLE && fmd.scoField);
		}

		// ---------------------------------------------------------------- meta data

		public override void setClassMetaData(ClassMetaData cmd)
		{
			if (this.cmd == cmd && data != null)
				return;
			this.cmd = cmd;
			int n = cmd.stateFields.Length;
			data = new Object[n];
			filled = new bool[n];
			dirtyFields = new bool[n];
			resolved = new bool[n];
			filledCount = 0;
			dirty = false;
		}

		public override ClassMetaData getClassMetaData()
		{
			return cmd;
		}

		public override ClassMetaData getClassMetaData(ModelMetaData jmd)
		{
			return cmd;
		}

		public override int getClassIndex()
		{
			return cmd.index;
		}

		public override State newInstance()
		{
			return new GenericState(cmd);
		}

		public override State getCopy()
		{
			GenericState copy = new GenericState(cmd);
			copy.updateFrom(this);
			for (int i = 0; i < filled.Length; i++)
			{
				copy.dirtyFields[i] = dirtyFields[i];
				copy.resolved[i] = resolved[i];
			}
			copy.dirty = dirty;
			return copy;
		}

		public override String getVersion()
		{
			Object v = getOptimisticLockingValue();
			return v == null ? null : v.ToString();
		}

		// ---------------------------------------------------------------- flags

		public override bool isHollow()
		{
			return filledCount == 0;
		}

		public override bool isEmpty()
		{
			return filledCount == 0;
		}

		public override bool isDirty()
		{
			return dirty;
		}

		public override bool isDirty(int fieldNo)
		{
			return dirtyFields[fieldNo];
		}

		public override void makeDirtyAbs(int fieldNo)
		{
			makeDirty(toStateFieldNo(fieldNo));
		}

		public override void makeDirty(int stateFieldNo)
		{
			dirtyFields[stateFieldNo] = true;
			dirty = true;
		}

		public override void makeClean()
		{
			for (int i = 0; i < dirtyFields.Length; i++)
				dirtyFields[i] = false;
			dirty = false;
		}

		public override void clearDirtyFields()
		{
			for (int i = 0; i < dirtyFields.Length; i++)
			{
				if (dirtyFields[i])
					unfill(i);
			}
			makeClean();
		}

		public override void setFilled(int stateFieldNo)
		{
			if (!filled[stateFieldNo])
			{
				filled[stateFieldNo] = true;
				filledCount++;
			}
		}

		public override void clearFilledFlags()
		{
			for (int i = 0; i < filled.Length; i++)
				filled[i] = false;
			filledCount = 0;
		}

		private void unfill(int i)
		{
			if (filled[i])
			{
				filled[i] = false;
				filledCount--;
			}
			data[i] = null;
			resolved[i] = false;
			dirtyFields[i] = false;
		}

		private void fill(int i, Object value)
		{
			data[i] = value;
			if (!filled[i])
			{
				filled[i] = true;
				filledCount++;
			}
		}

		public override void clear()
		{
			for (int i = 0; i < data.Length; i++)
			{
				data[i] = null;
				filled[i] = false;
				dirtyFields[i] = false;
				resolved[i] = false;
			}
			filledCount = 0;
			dirty = false;
		}

		public override bool containsField(int stateFieldNo)
		{
			return filled[stateFieldNo];
		}

		public override bool containsFieldAbs(int absFieldNo)
		{
			return filled[toStateFieldNo(absFieldNo)];
		}

		public override bool containFields(int[] stateFieldNos)
		{
			for (int i = 0; i < stateFieldNos.Length; i++)
			{
				if (!filled[stateFieldNos[i]])
					return false;
			}
			return true;
		}

		public override bool containFieldsAbs(int[] absFieldNos)
		{
			for (int i = 0; i < absFieldNos.Length; i++)
			{
				if (!filled[toStateFieldNo(absFieldNos[i])])
					return false;
			}
			return true;
		}

		/// <summary>True if every stored field of the group (including inherited ones) is filled.
		/// Fields not stored are not looked at; the version (a fake field) is.</summary>
		public override bool containsFetchGroup(FetchGroup fetchGroup)
		{
			if (fetchGroup == null)
				return true;
			java.util.List fields = fetchGroup.getAllFgFields();
			for (int i = fields.size() - 1; i >= 0; i--)
			{
				FieldMetaData fmd = ((FetchGroupField) fields.get(i)).getFmd();
				if (fmd.stateFieldNo < 0 || fmd.stateFieldNo >= filled.Length)
					continue;
				if (!filled[fmd.stateFieldNo])
					return false;
			}
			return true;
		}

		public override bool containsFetchPlan(FetchPlanIF fPlan)
		{
			FetchGroupField[] fields = fPlan.getFGFields(cmd);
			for (int i = 0; i < fields.Length; i++)
			{
				FieldMetaData fmd = fields[i].getFmd();
				if (fmd.stateFieldNo < 0 || fmd.stateFieldNo >= filled.Length)
					continue;
				if (!filled[fmd.stateFieldNo])
					return false;
			}
			return true;
		}

		public override int getFieldNos(int[] buf)
		{
			int c = 0;
			for (int i = 0; i < filled.Length; i++)
			{
				if (filled[i])
					buf[c++] = i;
			}
			return c;
		}

		/// <summary>Filled fields stored in the class's own table(s) (pass 1).</summary>
		public override int getPass1FieldNos(int[] buf)
		{
			int c = 0;
			for (int i = 0; i < filled.Length; i++)
			{
				if (filled[i] && fmdOf(i).primaryField)
					buf[c++] = i;
			}
			return c;
		}

		/// <summary>Filled fields stored in other tables, e.g. link tables (pass 2).</summary>
		public override int getPass2FieldNos(int[] buf)
		{
			int c = 0;
			for (int i = 0; i < filled.Length; i++)
			{
				if (filled[i] && fmdOf(i).secondaryField)
					buf[c++] = i;
			}
			return c;
		}

		/// <summary>Filled pass 1 reference fields that refer to an object not yet stored.</summary>
		public override int getPass1FieldRefFieldNosWithNewOids(int[] stateFieldNoBuf)
		{
			int c = 0;
			for (int i = 0; i < filled.Length; i++)
			{
				if (!filled[i])
					continue;
				FieldMetaData fmd = fmdOf(i);
				if (fmd.primaryField && isRef(fmd) && data[i] is OID && ((OID) data[i]).isNew())
					stateFieldNoBuf[c++] = i;
			}
			return c;
		}

		public override bool containsPass1Fields()
		{
			for (int i = 0; i < filled.Length; i++)
			{
				if (filled[i] && fmdOf(i).primaryField)
					return true;
			}
			return false;
		}

		public override bool containsPass2Fields()
		{
			for (int i = 0; i < filled.Length; i++)
			{
				if (filled[i] && fmdOf(i).secondaryField)
					return true;
			}
			return false;
		}

		/// <summary>Orders states with the same pass 1 fields together (for batching): compares
		/// the filled flags of the pass 1 fields.</summary>
		public override int compareToPass1(State state)
		{
			GenericState s = (GenericState) state;
			for (int i = 0; i < filled.Length; i++)
			{
				if (!fmdOf(i).primaryField)
					continue;
				if (filled[i] != s.filled[i])
					return filled[i] ? -1 : 1;
			}
			return 0;
		}

		public override bool hasSameFields(State state)
		{
			GenericState s = (GenericState) state;
			for (int i = 0; i < filled.Length; i++)
			{
				if (filled[i] != s.filled[i])
					return false;
			}
			return true;
		}

		public override bool isNull(int stateFieldNo)
		{
			return data[stateFieldNo] == null;
		}

		public override bool isFieldNullorZero(int stateFieldNo)
		{
			Object v = data[stateFieldNo];
			if (v == null)
				return true;
			if (v is OID || v is PersistenceCapable || v is String)
				return false;
			if (v is bool)
				return !(bool) v;
			if (v is IConvertible && !(v is DateTime))
			{
				try
				{
					return Convert.ToDouble(v) == 0;
				}
				catch (System.Exception)
				{
					return false;
				}
			}
			return false;
		}

		public override bool isResolvedForClient(int stateFieldNo)
		{
			return resolved[stateFieldNo];
		}

		public override void setResolvedForUse(int stateFieldNo)
		{
			resolved[stateFieldNo] = true;
		}

		// ---------------------------------------------------------------- copying between states

		/// <summary>Every field filled in state is copied over this one.</summary>
		public override void updateFrom(State state)
		{
			GenericState s = (GenericState) state;
			for (int i = 0; i < filled.Length; i++)
			{
				if (s.filled[i])
				{
					fill(i, s.data[i]);
					resolved[i] = s.resolved[i];
				}
			}
		}

		/// <summary>Fields filled in state but not here are copied.</summary>
		public override void updateNonFilled(State state)
		{
			if (state == null || state is NULLState || ReferenceEquals(state, this))
				return;
			GenericState s = (GenericState) state;
			for (int i = 0; i < filled.Length; i++)
			{
				if (s.filled[i] && !filled[i])
				{
					fill(i, s.data[i]);
					resolved[i] = s.resolved[i];
				}
			}
		}

		/// <summary>Fields not filled in state are cleared here.</summary>
		public override void clearNonFilled(State state)
		{
			GenericState s = (GenericState) state;
			for (int i = 0; i < filled.Length; i++)
			{
				if (!s.filled[i])
					unfill(i);
			}
		}

		public override void clearNonAutoSetFields()
		{
			for (int i = 0; i < filled.Length; i++)
			{
				if (fmdOf(i).autoSet == 0)
					unfill(i);
			}
		}

		public override void clearCollectionFields()
		{
			for (int i = 0; i < filled.Length; i++)
			{
				int c = fmdOf(i).category;
				if (c == CATEGORY_COLLECTION || c == CATEGORY_MAP || c == CATEGORY_ARRAY)
					unfill(i);
			}
		}

		public override void clearSCOFields()
		{
			for (int i = 0; i < filled.Length; i++)
			{
				if (isSCOCategory(fmdOf(i)))
					unfill(i);
			}
		}

		public override void clearTransactionNonPersistentFields()
		{
			for (int i = 0; i < filled.Length; i++)
			{
				if (fmdOf(i).category == CATEGORY_TRANSACTIONAL)
					unfill(i);
			}
		}

		/// <summary>Copies the values a read needs to send along (the filled simple fields).</summary>
		public override void fillForRead(State dest, ValvirelPersistenceManagerImp sm)
		{
			GenericState d = (GenericState) dest;
			for (int i = 0; i < filled.Length; i++)
			{
				if (!filled[i])
					continue;
				FieldMetaData fmd = fmdOf(i);
				if (isSCOCategory(fmd) || fmd.category == CATEGORY_ARRAY)
					continue;
				Object v = data[i];
				if (v is PersistenceCapable)
					v = sm.getInternalOID((PersistenceCapable) v);
				d.fill(i, v);
			}
		}

		/// <summary>Keeps the stored values of the simple and reference fields (as OIDs): the
		/// values an UPDATE compares against when changes are checked.</summary>
		public override void copyFieldsForOptimisticLocking(State state, ValvirelPersistenceManagerImp sm)
		{
			GenericState s = (GenericState) state;
			for (int i = 0; i < filled.Length; i++)
			{
				if (!s.filled[i] || filled[i])
					continue;
				FieldMetaData fmd = fmdOf(i);
				if (isSCOCategory(fmd) || fmd.category == CATEGORY_ARRAY || fmd.category == CATEGORY_TRANSACTIONAL)
					continue;
				Object v = s.data[i];
				if (v is PersistenceCapable)
				{
					PCStateMan other = sm.getInternalSM((PersistenceCapable) v);
					v = other == null ? null : other.oid;
				}
				fill(i, v);
			}
		}

		public override void copyOptimisticLockingField(State state)
		{
			FieldMetaData lockField = cmd.optimisticLockingField;
			if (lockField == null)
				return;
			GenericState s = (GenericState) state;
			int i = lockField.stateFieldNo;
			if (s.filled[i])
				fill(i, s.data[i]);
		}

		public override Object getOptimisticLockingValue()
		{
			FieldMetaData lockField = cmd.optimisticLockingField;
			if (lockField == null || !filled[lockField.stateFieldNo])
				return null;
			return data[lockField.stateFieldNo];
		}

		// ---------------------------------------------------------------- store

		/// <summary>
		/// Fills stateToStore with what must be written: the dirty fields, or every filled field
		/// of a new instance. References become OIDs, collections and maps their diffs, arrays of
		/// instances arrays of OIDs. Returns true if anything is to be written.
		/// </summary>
		public override bool fillToStoreState(State stateToStore, PersistenceContext pm, ValvirelStateManager pcStateMan)
		{
			GenericState dest = (GenericState) stateToStore;
			bool isNew = pcStateMan.getOID().isNew();
			bool any = false;
			for (int i = 0; i < filled.Length; i++)
			{
				if (!filled[i])
					continue;
				if (!isNew && !dirtyFields[i])
					continue;
				FieldMetaData fmd = fmdOf(i);
				if (fmd.persistenceModifier != 1 || fmd.category == CATEGORY_TRANSACTIONAL)
					continue;
				if (fmd.isReadOnly)
					continue;
				Object v = data[i];
				switch (fmd.category)
				{
					case CATEGORY_REF:
					case CATEGORY_POLYREF:
						if (v is PersistenceCapable)
							v = StateUtil.getPValueForRef((PersistenceCapable) v, pm);
						break;
					case CATEGORY_COLLECTION:
						v = toCollectionDiff(fmd, v, pm, pcStateMan);
						if (v == null && !isNew && data[i] != null)
							continue;
						break;
					case CATEGORY_MAP:
						v = toMapDiff(fmd, v, pm);
						if (v == null && !isNew && data[i] != null)
							continue;
						break;
					case CATEGORY_ARRAY:
						if (v != null && fmd.elementTypeMetaData != null && !(v is OID[]))
							v = resolveArrayValues((Object[]) v, pm);
						break;
				}
				dest.fill(i, v);
				any = true;
			}
			return any;
		}

		private Object toCollectionDiff(FieldMetaData fmd, Object v, PersistenceContext pm, ValvirelStateManager sm)
		{
			if (v == null || v is CollectionDiff)
				return v;
			if (v is java.util.Collection)
				return StateUtil.getPValueForSCO((java.util.Collection) v, pm, sm, fmd);
			if (v is Object[])
			{
				// values as read from the store and never touched: nothing changed
				return null;
			}
			if (v is System.Collections.ICollection)
			{
				System.Collections.ICollection col = (System.Collections.ICollection) v;
				Object[] arr = new Object[col.Count];
				col.CopyTo(arr, 0);
				return StateUtil.getPValueForSCO(java.util.Arrays.asList(arr), pm, sm, fmd);
			}
			throw BindingSupportImpl.getInstance().@internal("Unsupported value for collection field " + fmd.getQName() + ": " + v.GetType().FullName);
		}

		private Object toMapDiff(FieldMetaData fmd, Object v, PersistenceContext pm)
		{
			if (v == null || v is CollectionDiff)
				return v;
			if (v is java.util.Map)
				return StateUtil.getPValueForSCO((java.util.Map) v, pm, fmd);
			if (v is MapEntries)
				return null;
			if (v is System.Collections.IDictionary)
			{
				System.Collections.IDictionary d = (System.Collections.IDictionary) v;
				java.util.HashMap m = new java.util.HashMap();
				foreach (System.Collections.DictionaryEntry e in d)
					m.put(e.Key, e.Value);
				return StateUtil.getPValueForSCO(m, pm, fmd);
			}
			throw BindingSupportImpl.getInstance().@internal("Unsupported value for map field " + fmd.getQName() + ": " + v.GetType().FullName);
		}

		/// <summary>Makes every instance this state refers to persistent as well
		/// (persistence by reachability).</summary>
		public override void addRefs(ValvirelPersistenceManagerImp sm, PCStateMan pcStateMan, bool provisional)
		{
			for (int i = 0; i < filled.Length; i++)
			{
				if (!filled[i])
					continue;
				Object v = data[i];
				if (v == null)
					continue;
				FieldMetaData fmd = fmdOf(i);
				switch (fmd.category)
				{
					case CATEGORY_REF:
					case CATEGORY_POLYREF:
						if (v is PersistenceCapable)
							sm.makeReachablePersistent(v, provisional);
						break;
					case CATEGORY_COLLECTION:
						if (!fmd.isElementTypePC())
							break;
						if (v is java.util.Collection)
							StateUtil.doReachable((java.util.Collection) v, sm, provisional);
						else if (v is System.Collections.ICollection && !(v is Object[]))
						{
							foreach (Object o in (System.Collections.ICollection) v)
							{
								if (o is PersistenceCapable)
									sm.makeReachablePersistent(o, provisional);
							}
						}
						break;
					case CATEGORY_MAP:
						if (v is java.util.Map)
							StateUtil.doReachable((java.util.Map) v, sm, fmd, provisional);
						break;
					case CATEGORY_ARRAY:
						if (fmd.elementTypeMetaData != null && v is Object[] && !(v is OID[]))
							StateUtil.doReachable((Object[]) v, sm, provisional);
						break;
				}
			}
		}

		/// <summary>Replaces the OIDs of new instances in the given reference fields by their
		/// real OIDs. Returns true if every one of them has a real OID now.</summary>
		public override bool replaceNewObjectOIDs(int[] fieldNos, int fieldNosLength)
		{
			bool all = true;
			for (int j = 0; j < fieldNosLength; j++)
			{
				int i = fieldNos[j];
				OID oid = data[i] as OID;
				if (oid == null || !oid.isNew())
					continue;
				OID real = oid.getRealOID();
				if (real == null)
					all = false;
				else
					data[i] = real;
			}
			return all;
		}

		public override void findDirectEdges(com.valvirel.core.server.OIDGraph graph, com.valvirel.core.util.IntArray edges)
		{
			for (int i = 0; i < filled.Length; i++)
			{
				if (!filled[i])
					continue;
				FieldMetaData fmd = fmdOf(i);
				if (fmd.primaryField && isRef(fmd))
					findDirectEdges(graph, cmd, i, this, edges);
			}
		}

		public override void updateAutoSetFieldsCreated(java.util.Date now)
		{
			if (!cmd.hasAutoSetFields)
				return;
			for (int i = 0; i < filled.Length; i++)
			{
				FieldMetaData fmd = fmdOf(i);
				if ((fmd.autoSet & AUTOSET_CREATED) != 0)
					fill(i, autoSetValue(fmd, null, now));
			}
		}

		public override void updateAutoSetFieldsModified(java.util.Date now, State oldState)
		{
			if (!cmd.hasAutoSetFields)
				return;
			GenericState old = (GenericState) oldState;
			for (int i = 0; i < filled.Length; i++)
			{
				FieldMetaData fmd = fmdOf(i);
				if ((fmd.autoSet & AUTOSET_MODIFIED) != 0)
				{
					Object before = old != null && old.filled[i] ? old.data[i] : null;
					fill(i, autoSetValue(fmd, before, now));
				}
			}
		}

		/// <summary>A date field gets the time; a number field counts up from its old value
		/// (a version counter; an int one as java.lang.Integer, as it is read from its column).</summary>
		private static Object autoSetValue(FieldMetaData fmd, Object before, java.util.Date now)
		{
			Type t = fmd.type.ToType();
			if (t == typeof(DateTime))
				return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(now.getTime()).ToLocalTime();
			if (t == typeof(java.util.Date))
				return now;
			long n = before == null ? 0 : toLong(before);
			if (t == typeof(int))
				return new java.lang.Integer((int) (n + 1));
			return Convert.ChangeType(n + 1, t);
		}

		public override void addOneToManyInverseFieldsForL2Evict(ValvirelPersistenceManagerImp pm)
		{
			for (int i = 0; i < filled.Length; i++)
			{
				FieldMetaData fmd = fmdOf(i);
				if (!filled[i] || !isRef(fmd) || fmd.inverseFieldMetaData == null)
					continue;
				Object v = data[i];
				OID oid = v is PersistenceCapable ? pm.getInternalOID((PersistenceCapable) v) : v as OID;
				if (oid != null && !oid.isNew())
					pm.evictFromL2CacheAfterCommit(oid);
			}
		}

		// ---------------------------------------------------------------- identity

		public override bool containsApplicationIdentityFields()
		{
			if (cmd.identityType != IDENTITY_TYPE_APPLICATION)
				return false;
			int[] pk = cmd.pkFieldNos;
			for (int i = 0; i < pk.Length; i++)
			{
				if (!filled[toStateFieldNo(pk[i])])
					return false;
			}
			return true;
		}

		/// <summary>True if the key fields are filled with values other than null or zero.</summary>
		public override bool containsValidAppIdFields()
		{
			if (!containsApplicationIdentityFields())
				return false;
			int[] pk = cmd.pkFieldNos;
			for (int i = 0; i < pk.Length; i++)
			{
				if (isFieldNullorZero(toStateFieldNo(pk[i])))
					return false;
			}
			return true;
		}

		public override void clearApplicationIdentityFields()
		{
			if (cmd.identityType != IDENTITY_TYPE_APPLICATION)
				return;
			int[] pk = cmd.pkFieldNos;
			for (int i = 0; i < pk.Length; i++)
				unfill(toStateFieldNo(pk[i]));
		}

		/// <summary>Copies the key values of an application identity OID into the key fields.</summary>
		public override void copyFields(OID oid)
		{
			if (cmd.identityType != IDENTITY_TYPE_APPLICATION)
				return;
			Object[] values = ((com.valvirel.core.jdbc.JdbcOID) oid.getAvailableOID()).getKeyValues();
			int[] pk = cmd.pkFieldNos;
			for (int i = 0; i < pk.Length && values != null; i++)
				fill(toStateFieldNo(pk[i]), values[i]);
		}

		/// <summary>Copies the key fields into the OID.</summary>
		public override void copyKeyFields(OID oid)
		{
			int[] pk = cmd.pkFieldNos;
			Object[] values = new Object[pk.Length];
			for (int i = 0; i < pk.Length; i++)
				values[i] = data[toStateFieldNo(pk[i])];
			((com.valvirel.core.jdbc.JdbcOID) oid).setKeyValues(values);
		}

		public override bool checkKeyFields(OID oid)
		{
			int[] pk = cmd.pkFieldNos;
			Object[] values = ((com.valvirel.core.jdbc.JdbcOID) oid.getAvailableOID()).getKeyValues();
			for (int i = 0; i < pk.Length; i++)
			{
				int f = toStateFieldNo(pk[i]);
				if (!filled[f])
					continue;
				if (!Object.Equals(data[f], values == null ? null : values[i]))
					return false;
			}
			return true;
		}

		/// <summary>Copies the filled key fields into the OID (the others keep their value).</summary>
		public override void copyKeyFieldsUpdate(OID oid)
		{
			com.valvirel.core.jdbc.JdbcOID joid = (com.valvirel.core.jdbc.JdbcOID) oid;
			int[] pk = cmd.pkFieldNos;
			Object[] values = joid.getKeyValues();
			values = values == null ? new Object[pk.Length] : (Object[]) values.Clone();
			for (int i = 0; i < pk.Length; i++)
			{
				int f = toStateFieldNo(pk[i]);
				if (filled[f])
					values[i] = data[f];
			}
			joid.setKeyValues(values);
		}

		// ---------------------------------------------------------------- second class objects

		/// <summary>
		/// Wraps the collection, map and SCO values of the filled fields in SCOs owned by owner
		/// (an SCO it already owns is reset). The managed numbers of the fields whose value
		/// changed are written to absFieldNos; returns how many.
		/// </summary>
		public override int replaceSCOFields(PersistenceCapable owner, ValvirelPMProxy sm, int[] absFieldNos)
		{
			int c = 0;
			ValvirelStateManager vsm = null;
			for (int i = 0; i < filled.Length; i++)
			{
				if (!filled[i])
					continue;
				FieldMetaData fmd = fmdOf(i);
				if (!isSCOCategory(fmd) || fmd.managedFieldNo < 0)
					continue;
				Object v = data[i];
				if (v == null || !resolved[i])
					continue;
				if (vsm == null)
					vsm = sm.getValvirelStateManager(owner);
				Object sco = fmd.createSCO(sm, vsm, fmd, owner, v, true);
				data[i] = sco;
				if (!ReferenceEquals(sco, v) && c < absFieldNos.Length)
					absFieldNos[c++] = fmd.managedFieldNo;
			}
			return c;
		}

		/// <summary>
		/// Wraps .NET collections and dictionaries the user put into fields in SCOs, so that
		/// changes to them are tracked; like replaceSCOFields for values that are not SCOs yet.
		/// </summary>
		public override int replaceUnhandledDotnetSCOFields(PersistenceCapable owner, ValvirelPMProxy sm, int[] absFieldNos)
		{
			int c = 0;
			ValvirelStateManager vsm = null;
			for (int i = 0; i < filled.Length; i++)
			{
				if (!filled[i])
					continue;
				FieldMetaData fmd = fmdOf(i);
				if (!isSCOCategory(fmd) || fmd.managedFieldNo < 0)
					continue;
				Object v = data[i];
				if (v == null || v is ValvirelSimpleSCO || v is Object[] || v is MapEntries || v is CollectionDiff)
					continue;
				if (!(v is System.Collections.ICollection) && !(v is java.util.Collection) && !(v is java.util.Map))
					continue;
				if (vsm == null)
					vsm = sm.getValvirelStateManager(owner);
				Object sco = fmd.createSCO(sm, vsm, fmd, owner, v, true);
				if (sco == null)
					continue;
				data[i] = sco;
				resolved[i] = true;
				if (c < absFieldNos.Length)
					absFieldNos[c++] = fmd.managedFieldNo;
			}
			return c;
		}

		public override void unmanageSCOFields()
		{
			for (int i = 0; i < filled.Length; i++)
			{
				ValvirelSimpleSCO sco = data[i] as ValvirelSimpleSCO;
				if (sco != null)
					sco.release();
			}
		}

		public override void detachScoFields()
		{
			for (int i = 0; i < filled.Length; i++)
			{
				ValvirelSimpleSCO sco = data[i] as ValvirelSimpleSCO;
				if (sco != null)
					sco.makeTransient();
			}
		}

		public override void retrieve(ValvirelPersistenceManagerImp sm)
		{
			for (int i = 0; i < filled.Length; i++)
			{
				if (filled[i])
					retrieveField(sm, fmdOf(i), data[i]);
			}
		}

		public override void retrieve(ValvirelPersistenceManagerImp sm, FetchPlanIF fPlan)
		{
			FetchGroupField[] fields = fPlan.getFGFields(cmd);
			for (int i = 0; i < fields.Length; i++)
			{
				FieldMetaData fmd = fields[i].getFmd();
				if (fmd.fake || fmd.stateFieldNo < 0 || !filled[fmd.stateFieldNo])
					continue;
				retrieveField(sm, fmd, data[fmd.stateFieldNo]);
			}
		}

		/// <summary>Loads the instances a retrieved field refers to.</summary>
		private static void retrieveField(ValvirelPersistenceManagerImp sm, FieldMetaData fmd, Object v)
		{
			if (v == null)
				return;
			if (v is PersistenceCapable)
			{
				sm.retrieve(v);
			}
			else if (v is java.util.Collection && fmd.isElementTypePC())
			{
				java.util.Iterator it = ((java.util.Collection) v).iterator();
				while (it.hasNext())
				{
					Object o = it.next();
					if (o is PersistenceCapable)
						sm.retrieve(o);
				}
			}
		}

		// ---------------------------------------------------------------- simple getters

		/// <summary>A number as read from the store (a java.lang wrapper) or as set from the
		/// instance (a .NET value).</summary>
		private static long toLong(Object v)
		{
			return v is java.lang.Number ? ((java.lang.Number) v).longValue() : Convert.ToInt64(v);
		}

		public override bool getBooleanField(int stateFieldNo)
		{
			Object v = data[stateFieldNo];
			return v != null && (v is java.lang.Boolean ? ((java.lang.Boolean) v).booleanValue() : Convert.ToBoolean(v));
		}

		public override bool getBooleanFieldAbs(int absFieldNo)
		{
			return getBooleanField(toStateFieldNo(absFieldNo));
		}

		public override char getCharField(int stateFieldNo)
		{
			Object v = data[stateFieldNo];
			return v == null ? '\0' : v is java.lang.Character ? ((java.lang.Character) v).charValue() : Convert.ToChar(v);
		}

		public override char getCharFieldAbs(int absFieldNo)
		{
			return getCharField(toStateFieldNo(absFieldNo));
		}

		public override sbyte getByteField(int stateFieldNo)
		{
			Object v = data[stateFieldNo];
			return v == null ? (sbyte) 0 : unchecked((sbyte) toLong(v));
		}

		public override sbyte getByteFieldAbs(int absFieldNo)
		{
			return getByteField(toStateFieldNo(absFieldNo));
		}

		public override short getShortField(int stateFieldNo)
		{
			Object v = data[stateFieldNo];
			return v == null ? (short) 0 : unchecked((short) toLong(v));
		}

		public override short getShortFieldAbs(int absFieldNo)
		{
			return getShortField(toStateFieldNo(absFieldNo));
		}

		public override int getIntField(int stateFieldNo)
		{
			Object v = data[stateFieldNo];
			return v == null ? 0 : unchecked((int) toLong(v));
		}

		public override int getIntFieldAbs(int absFieldNo)
		{
			return getIntField(toStateFieldNo(absFieldNo));
		}

		public override long getLongField(int stateFieldNo)
		{
			Object v = data[stateFieldNo];
			return v == null ? 0L : toLong(v);
		}

		public override long getLongFieldAbs(int absFieldNo)
		{
			return getLongField(toStateFieldNo(absFieldNo));
		}

		public override long getLongFieldInternal(int stateFieldNo)
		{
			return getLongField(stateFieldNo);
		}

		public override float getFloatField(int stateFieldNo)
		{
			Object v = data[stateFieldNo];
			return v == null ? 0f : v is java.lang.Number ? ((java.lang.Number) v).floatValue() : Convert.ToSingle(v);
		}

		public override float getFloatFieldAbs(int absFieldNo)
		{
			return getFloatField(toStateFieldNo(absFieldNo));
		}

		public override double getDoubleField(int stateFieldNo)
		{
			Object v = data[stateFieldNo];
			return v == null ? 0d : v is java.lang.Number ? ((java.lang.Number) v).doubleValue() : Convert.ToDouble(v);
		}

		public override double getDoubleFieldAbs(int absFieldNo)
		{
			return getDoubleField(toStateFieldNo(absFieldNo));
		}

		public override String getStringField(int stateFieldNo)
		{
			return (String) data[stateFieldNo];
		}

		public override String getStringFieldAbs(int absFieldNo)
		{
			return getStringField(toStateFieldNo(absFieldNo));
		}

		// ---------------------------------------------------------------- object fields

		/// <summary>
		/// The value for the client: an OID in a reference field is turned into its instance, a
		/// collection or map into an SCO owned by owningPC, an array of OIDs into an array of
		/// instances. The result is kept, so this happens once per field.
		/// </summary>
		public override Object getObjectField(int stateFieldNo, PersistenceCapable owningPC, ValvirelPMProxy pm, OID oid)
		{
			Object v = data[stateFieldNo];
			if (resolved[stateFieldNo] || pm == null)
				return v;
			FieldMetaData fmd = fmdOf(stateFieldNo);
			switch (fmd.category)
			{
				case CATEGORY_REF:
				case CATEGORY_POLYREF:
					if (v is OID)
					{
						int navClassIndex = fmd.typeMetaData != null ? fmd.typeMetaData.index : -1;
						v = pm.getObjectByIdForState((OID) v, stateFieldNo, navClassIndex, oid);
					}
					break;
				case CATEGORY_COLLECTION:
				case CATEGORY_MAP:
				case CATEGORY_SIMPLE:
					if (isSCOCategory(fmd) && owningPC != null)
					{
						ValvirelStateManager vsm = pm.getValvirelStateManager(owningPC);
						v = fmd.createSCO(pm, vsm, fmd, owningPC, v, filled[stateFieldNo]);
					}
					break;
				case CATEGORY_ARRAY:
					if (v is Object[] && fmd.elementTypeMetaData != null && v.GetType().GetElementType() != fmd.type.ToType().GetElementType())
						v = resolveArrayOIDs((Object[]) v, pm, fmd.type.getComponentType());
					break;
			}
			data[stateFieldNo] = v;
			resolved[stateFieldNo] = true;
			return v;
		}

		public override Object getObjectFieldAbs(int absFieldNo, PersistenceCapable owningPC, ValvirelPMProxy pm, OID oid)
		{
			return getObjectField(toStateFieldNo(absFieldNo), owningPC, pm, oid);
		}

		public override Object getInternalObjectField(int field)
		{
			return data[field];
		}

		public override Object getInternalObjectFieldAbs(int field)
		{
			return data[toStateFieldNo(field)];
		}

		// ---------------------------------------------------------------- setters

		/// <summary>A value set by the client: filled, dirty and already resolved.</summary>
		private void setClientValue(int stateFieldNo, Object value)
		{
			fill(stateFieldNo, value);
			resolved[stateFieldNo] = true;
			makeDirty(stateFieldNo);
		}

		/// <summary>A value from the store or provided by the instance: filled, not dirty.</summary>
		private void setInternalValue(int stateFieldNo, Object value)
		{
			fill(stateFieldNo, value);
			FieldMetaData fmd = fmdOf(stateFieldNo);
			resolved[stateFieldNo] = !(value is OID || value is Object[] && fmd.category != CATEGORY_SIMPLE || value is MapEntries);
		}

		public override void setBooleanField(int stateFieldNo, bool newValue) { setClientValue(stateFieldNo, newValue); }
		public override void setBooleanFieldAbs(int absFieldNo, bool newValue) { setBooleanField(toStateFieldNo(absFieldNo), newValue); }
		public override void setCharField(int stateFieldNo, char newValue) { setClientValue(stateFieldNo, newValue); }
		public override void setCharFieldAbs(int absFieldNo, char newValue) { setCharField(toStateFieldNo(absFieldNo), newValue); }
		public override void setByteField(int stateFieldNo, sbyte newValue) { setClientValue(stateFieldNo, newValue); }
		public override void setByteFieldAbs(int absFieldNo, sbyte newValue) { setByteField(toStateFieldNo(absFieldNo), newValue); }
		public override void setShortField(int stateFieldNo, short newValue) { setClientValue(stateFieldNo, newValue); }
		public override void setShortFieldAbs(int absFieldNo, short newValue) { setShortField(toStateFieldNo(absFieldNo), newValue); }
		public override void setIntField(int stateFieldNo, int newValue) { setClientValue(stateFieldNo, newValue); }
		public override void setIntFieldAbs(int absFieldNo, int newValue) { setIntField(toStateFieldNo(absFieldNo), newValue); }
		public override void setLongField(int stateFieldNo, long newValue) { setClientValue(stateFieldNo, newValue); }
		public override void setLongFieldAbs(int absFieldNo, long newValue) { setLongField(toStateFieldNo(absFieldNo), newValue); }
		public override void setFloatField(int stateFieldNo, float newValue) { setClientValue(stateFieldNo, newValue); }
		public override void setFloatFieldAbs(int absFieldNo, float newValue) { setFloatField(toStateFieldNo(absFieldNo), newValue); }
		public override void setDoubleField(int stateFieldNo, double newValue) { setClientValue(stateFieldNo, newValue); }
		public override void setDoubleFieldAbs(int absFieldNo, double newValue) { setDoubleField(toStateFieldNo(absFieldNo), newValue); }
		public override void setStringField(int stateFieldNo, String newValue) { setClientValue(stateFieldNo, newValue); }
		public override void setStringFieldAbs(int absFieldNo, String newValue) { setStringField(toStateFieldNo(absFieldNo), newValue); }
		public override void setObjectField(int stateFieldNo, Object newValue) { setClientValue(stateFieldNo, newValue); }
		public override void setObjectFieldAbs(int absFieldNo, Object newValue) { setObjectField(toStateFieldNo(absFieldNo), newValue); }

		/// <summary>Sets a value that still has to be resolved for the client (e.g. an OID).</summary>
		public override void setObjectFieldUnresolved(int field, Object newValue)
		{
			fill(field, newValue);
			resolved[field] = false;
			makeDirty(field);
		}

		public override void setObjectFieldUnresolvedAbs(int field, Object newValue)
		{
			setObjectFieldUnresolved(toStateFieldNo(field), newValue);
		}

		public override void setInternalBooleanField(int field, bool newValue) { setInternalValue(field, newValue); }
		public override void setInternalBooleanFieldAbs(int field, bool newValue) { setInternalValue(toStateFieldNo(field), newValue); }
		public override void setInternalCharField(int field, char newValue) { setInternalValue(field, newValue); }
		public override void setInternalCharFieldAbs(int field, char newValue) { setInternalValue(toStateFieldNo(field), newValue); }
		public override void setInternalByteField(int field, sbyte newValue) { setInternalValue(field, newValue); }
		public override void setInternalByteFieldAbs(int field, sbyte newValue) { setInternalValue(toStateFieldNo(field), newValue); }
		public override void setInternalShortField(int field, short newValue) { setInternalValue(field, newValue); }
		public override void setInternalShortFieldAbs(int field, short newValue) { setInternalValue(toStateFieldNo(field), newValue); }
		public override void setInternalIntField(int field, int newValue) { setInternalValue(field, newValue); }
		public override void setInternalIntFieldAbs(int field, int newValue) { setInternalValue(toStateFieldNo(field), newValue); }
		public override void setInternalLongField(int field, long newValue) { setInternalValue(field, newValue); }
		public override void setInternalLongFieldAbs(int field, long newValue) { setInternalValue(toStateFieldNo(field), newValue); }
		public override void setInternalFloatField(int field, float newValue) { setInternalValue(field, newValue); }
		public override void setInternalFloatFieldAbs(int field, float newValue) { setInternalValue(toStateFieldNo(field), newValue); }
		public override void setInternalDoubleField(int field, double newValue) { setInternalValue(field, newValue); }
		public override void setInternalDoubleFieldAbs(int field, double newValue) { setInternalValue(toStateFieldNo(field), newValue); }
		public override void setInternalStringField(int field, String newValue) { setInternalValue(field, newValue); }
		public override void setInternalStringFieldAbs(int field, String newValue) { setInternalValue(toStateFieldNo(field), newValue); }
		public override void setInternalObjectField(int field, Object newValue) { setInternalValue(field, newValue); }
		public override void setInternalObjectFieldAbs(int field, Object newValue) { setInternalValue(toStateFieldNo(field), newValue); }

		// ---------------------------------------------------------------- externalization

		/// <summary>Writes the filled fields: count, then for each its number, dirty flag and value.</summary>
		public override void writeExternal(com.valvirel.core.util.OIDObjectOutput os)
		{
			os.writeInt(filledCount);
			for (int i = 0; i < filled.Length; i++)
			{
				if (!filled[i])
					continue;
				os.writeInt(i);
				os.writeBoolean(dirtyFields[i]);
				Object v = data[i];
				if (v is OID)
				{
					os.writeBoolean(true);
					os.write((OID) v);
				}
				else
				{
					os.writeBoolean(false);
					os.writeObject(v);
				}
			}
		}

		public override void readExternal(com.valvirel.core.util.OIDObjectInput @is)
		{
			clear();
			int n = @is.readInt();
			for (int k = 0; k < n; k++)
			{
				int i = @is.readInt();
				bool d = @is.readBoolean();
				Object v = @is.readBoolean() ? (Object) @is.readOID() : @is.readObject();
				setInternalValue(i, v);
				if (d)
					makeDirty(i);
			}
		}

		public override String ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("GenericState[").Append(cmd == null ? "?" : cmd.qname);
			for (int i = 0; filled != null && i < filled.Length; i++)
			{
				if (!filled[i])
					continue;
				sb.Append(' ').Append(fmdOf(i).name);
				if (dirtyFields[i])
					sb.Append('*');
				sb.Append('=').Append(data[i]);
			}
			return sb.Append(']').ToString();
		}
	}
}
