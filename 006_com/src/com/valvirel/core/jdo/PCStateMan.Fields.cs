using System;
using OpenAccess.SPI.dataobjects;

namespace com.valvirel.core.jdo
{
	using com.valvirel.core.common;
	using com.valvirel.core.metadata;
	using java.util;

	/// <summary>
	/// The field access half of the state manager: what the enhanced instance calls from its
	/// property getters and setters (get.../set...Field), when it hands its values over
	/// (provided...Field) and when its fields are replaced (replacing...Field). Values live in
	/// the state; a getter reads the field from the store first when the state does not hold it.
	/// </summary>
	public sealed partial class PCStateMan
	{
		// ---------------------------------------------------------------- loading

		/// <summary>
		/// True if the instance holds the current value of the field: always for new and
		/// transient instances (their fields hold what the user set), else once the field was
		/// put into the instance since it was last read or hollowed.
		/// </summary>
		private bool isLoadedImp(int stateFieldNo)
		{
			if (isNew() || isTransientManaged())
			{
				return true;
			}
			if (loadedFields[stateFieldNo])
			{
				return true;
			}
			return dfgLoaded && classMetaData.stateFields[stateFieldNo].isJDODefaultFetchGroup() && state.containsField(stateFieldNo);
		}

		/// <summary>Makes sure the state holds the field, reading it if needed.</summary>
		private void readForGet(FieldMetaData fmd)
		{
			if (isNew() || isTransientManaged())
			{
				return;
			}
			if (isDeleted())
			{
				throw BindingSupportImpl.getInstance().invalidOperation("The fields of a deleted instance cannot be read.");
			}
			doRead(fmd);
		}

		private OID getRealOID()
		{
			return oid.getRealOID();
		}

		public object getObjectId(PersistenceCapable pc)
		{
			return getPm().getExternalOID(this);
		}

		// ---------------------------------------------------------------- getters

		public bool getBooleanField(PersistenceCapable pc, int field, bool currentValue)
		{
			FieldMetaData fmd = getFMD(field);
			readForGet(fmd);
			return state.getBooleanField(fmd.stateFieldNo);
		}

		public char getCharField(PersistenceCapable pc, int field, char currentValue)
		{
			FieldMetaData fmd = getFMD(field);
			readForGet(fmd);
			return state.getCharField(fmd.stateFieldNo);
		}

		public sbyte getByteField(PersistenceCapable pc, int field, sbyte currentValue)
		{
			FieldMetaData fmd = getFMD(field);
			readForGet(fmd);
			return state.getByteField(fmd.stateFieldNo);
		}

		public short getShortField(PersistenceCapable pc, int field, short currentValue)
		{
			FieldMetaData fmd = getFMD(field);
			readForGet(fmd);
			return state.getShortField(fmd.stateFieldNo);
		}

		public int getIntField(PersistenceCapable pc, int field, int currentValue)
		{
			FieldMetaData fmd = getFMD(field);
			readForGet(fmd);
			return state.getIntField(fmd.stateFieldNo);
		}

		public long getLongField(PersistenceCapable pc, int field, long currentValue)
		{
			FieldMetaData fmd = getFMD(field);
			readForGet(fmd);
			return state.getLongField(fmd.stateFieldNo);
		}

		public float getFloatField(PersistenceCapable pc, int field, float currentValue)
		{
			FieldMetaData fmd = getFMD(field);
			readForGet(fmd);
			return state.getFloatField(fmd.stateFieldNo);
		}

		public double getDoubleField(PersistenceCapable pc, int field, double currentValue)
		{
			FieldMetaData fmd = getFMD(field);
			readForGet(fmd);
			return state.getDoubleField(fmd.stateFieldNo);
		}

		private string getStringFieldImp(PersistenceCapable pc, FieldMetaData fmd, string currentValue)
		{
			readForGet(fmd);
			return state.getStringField(fmd.stateFieldNo);
		}

		/// <summary>A new or transient instance's own value is returned as it is (the state may
		/// still hold a plain collection the user set); otherwise the state's value, resolved
		/// for the client (instances for OIDs, SCOs for collections).</summary>
		private object getObjectFieldImp(PersistenceCapable pc, FieldMetaData fmd, object currentValue)
		{
			if ((isNew() || isTransientManaged()) && this.pc != null && ReferenceEquals(pc, this.pc) && state.containsField(fmd.stateFieldNo))
			{
				return state.getObjectField(fmd.stateFieldNo, this.pc, pmProxy, oid);
			}
			readForGet(fmd);
			return state.getObjectField(fmd.stateFieldNo, this.pc, pmProxy, oid);
		}

		// ---------------------------------------------------------------- setters

		/// <summary>Checks and marks the write, keeps the old value for rollback.</summary>
		private FieldMetaData beforeSet(FieldMetaData fmd)
		{
			if (isDeleted())
			{
				throw BindingSupportImpl.getInstance().invalidOperation("The fields of a deleted instance cannot be written.");
			}
			doWrite(fmd, false);
			return fmd;
		}

		public void setBooleanField(PersistenceCapable _pc, int field, bool currentValue, bool newValue)
		{
			bool firePostDirty = callJdoPreDirty();
			FieldMetaData fmd = beforeSet(getFMD(field));
			setBeforeState(fmd, currentValue);
			state.setBooleanField(fmd.stateFieldNo, newValue);
			pc.OpenAccessEnhancedReplaceField(field);
			if (firePostDirty)
			{
				callJdoPostDirty();
			}
		}

		public void setCharField(PersistenceCapable _pc, int field, char currentValue, char newValue)
		{
			bool firePostDirty = callJdoPreDirty();
			FieldMetaData fmd = beforeSet(getFMD(field));
			setBeforeState(fmd, currentValue);
			state.setCharField(fmd.stateFieldNo, newValue);
			pc.OpenAccessEnhancedReplaceField(field);
			if (firePostDirty)
			{
				callJdoPostDirty();
			}
		}

		public void setByteField(PersistenceCapable _pc, int field, sbyte currentValue, sbyte newValue)
		{
			bool firePostDirty = callJdoPreDirty();
			FieldMetaData fmd = beforeSet(getFMD(field));
			setBeforeState(fmd, currentValue);
			state.setByteField(fmd.stateFieldNo, newValue);
			pc.OpenAccessEnhancedReplaceField(field);
			if (firePostDirty)
			{
				callJdoPostDirty();
			}
		}

		public void setShortField(PersistenceCapable _pc, int field, short currentValue, short newValue)
		{
			bool firePostDirty = callJdoPreDirty();
			FieldMetaData fmd = beforeSet(getFMD(field));
			setBeforeState(fmd, currentValue);
			state.setShortField(fmd.stateFieldNo, newValue);
			pc.OpenAccessEnhancedReplaceField(field);
			if (firePostDirty)
			{
				callJdoPostDirty();
			}
		}

		public void setIntField(PersistenceCapable _pc, int field, int currentValue, int newValue)
		{
			bool firePostDirty = callJdoPreDirty();
			FieldMetaData fmd = beforeSet(getFMD(field));
			setBeforeState(fmd, currentValue);
			state.setIntField(fmd.stateFieldNo, newValue);
			pc.OpenAccessEnhancedReplaceField(field);
			if (firePostDirty)
			{
				callJdoPostDirty();
			}
		}

		public void setLongField(PersistenceCapable _pc, int field, long currentValue, long newValue)
		{
			bool firePostDirty = callJdoPreDirty();
			FieldMetaData fmd = beforeSet(getFMD(field));
			setBeforeState(fmd, currentValue);
			state.setLongField(fmd.stateFieldNo, newValue);
			pc.OpenAccessEnhancedReplaceField(field);
			if (firePostDirty)
			{
				callJdoPostDirty();
			}
		}

		public void setFloatField(PersistenceCapable _pc, int field, float currentValue, float newValue)
		{
			bool firePostDirty = callJdoPreDirty();
			FieldMetaData fmd = beforeSet(getFMD(field));
			setBeforeState(fmd, currentValue);
			state.setFloatField(fmd.stateFieldNo, newValue);
			pc.OpenAccessEnhancedReplaceField(field);
			if (firePostDirty)
			{
				callJdoPostDirty();
			}
		}

		public void setDoubleField(PersistenceCapable _pc, int field, double currentValue, double newValue)
		{
			bool firePostDirty = callJdoPreDirty();
			FieldMetaData fmd = beforeSet(getFMD(field));
			setBeforeState(fmd, currentValue);
			state.setDoubleField(fmd.stateFieldNo, newValue);
			pc.OpenAccessEnhancedReplaceField(field);
			if (firePostDirty)
			{
				callJdoPostDirty();
			}
		}

		private void setStringFieldImp(PersistenceCapable pc, FieldMetaData fmd, string currentValue, string newValue)
		{
			beforeSet(fmd);
			setBeforeState(fmd, currentValue);
			state.setStringField(fmd.stateFieldNo, newValue);
		}

		/// <summary>A reference is kept as the instance (made persistent at flush); a collection
		/// or map as the value the user set, wrapped into an SCO at flush.</summary>
		private void setObjectFieldImp(PersistenceCapable pc, FieldMetaData fmd, object currentValue, object newValue)
		{
			beforeSet(fmd);
			setBeforeState(fmd, currentValue);
			state.setObjectField(fmd.stateFieldNo, newValue);
		}

		// ---------------------------------------------------------------- values provided by the instance

		public void providedBooleanField(PersistenceCapable pc, int field, bool currentValue)
		{
			state.setInternalBooleanField(getFMD(field).stateFieldNo, currentValue);
		}

		public void providedCharField(PersistenceCapable pc, int field, char currentValue)
		{
			state.setInternalCharField(getFMD(field).stateFieldNo, currentValue);
		}

		public void providedByteField(PersistenceCapable pc, int field, sbyte currentValue)
		{
			state.setInternalByteField(getFMD(field).stateFieldNo, currentValue);
		}

		public void providedShortField(PersistenceCapable pc, int field, short currentValue)
		{
			state.setInternalShortField(getFMD(field).stateFieldNo, currentValue);
		}

		public void providedIntField(PersistenceCapable pc, int field, int currentValue)
		{
			state.setInternalIntField(getFMD(field).stateFieldNo, currentValue);
		}

		public void providedLongField(PersistenceCapable pc, int field, long currentValue)
		{
			state.setInternalLongField(getFMD(field).stateFieldNo, currentValue);
		}

		public void providedFloatField(PersistenceCapable pc, int field, float currentValue)
		{
			state.setInternalFloatField(getFMD(field).stateFieldNo, currentValue);
		}

		public void providedDoubleField(PersistenceCapable pc, int field, double currentValue)
		{
			state.setInternalDoubleField(getFMD(field).stateFieldNo, currentValue);
		}

		public void providedStringField(PersistenceCapable pc, int field, string currentValue)
		{
			state.setInternalStringField(getFMD(field).stateFieldNo, currentValue);
		}

		private void providedObjectFieldImp(PersistenceCapable pc, FieldMetaData fmd, object currentValue)
		{
			state.setInternalObjectField(fmd.stateFieldNo, currentValue);
		}

		// ---------------------------------------------------------------- values for the instance

		private bool replacingBooleanFieldImp(PersistenceCapable pc, FieldMetaData fmd)
		{
			return state.getBooleanField(fmd.stateFieldNo);
		}

		private char replacingCharFieldImp(PersistenceCapable pc, FieldMetaData fmd)
		{
			return state.getCharField(fmd.stateFieldNo);
		}

		private sbyte replacingByteFieldImp(PersistenceCapable pc, FieldMetaData fmd)
		{
			return state.getByteField(fmd.stateFieldNo);
		}

		private short replacingShortFieldImp(PersistenceCapable pc, FieldMetaData fmd)
		{
			return state.getShortField(fmd.stateFieldNo);
		}

		private int replacingIntFieldImp(PersistenceCapable pc, FieldMetaData fmd)
		{
			return state.getIntField(fmd.stateFieldNo);
		}

		private long replacingLongFieldImp(PersistenceCapable pc, FieldMetaData fmd)
		{
			return state.getLongField(fmd.stateFieldNo);
		}

		private float replacingFloatFieldImp(PersistenceCapable pc, FieldMetaData fmd)
		{
			return state.getFloatField(fmd.stateFieldNo);
		}

		private double replacingDoubleFieldImp(PersistenceCapable pc, FieldMetaData fmd)
		{
			return state.getDoubleField(fmd.stateFieldNo);
		}

		private string replacingStringFieldImp(PersistenceCapable pc, FieldMetaData fmd)
		{
			return state.getStringField(fmd.stateFieldNo);
		}

		/// <summary>The state's value resolved for the instance. A value type field without a
		/// value (e.g. while the fields are reset) gets its type's default.</summary>
		private object replacingObjectFieldImp(PersistenceCapable pc, FieldMetaData fmd)
		{
			if (temporaryBoxedEmbedded != null && fmd.isEmbeddedRef())
			{
				return temporaryBoxedEmbedded;
			}
			object v = state.getObjectField(fmd.stateFieldNo, this.pc, pmProxy, oid);
			if (v == null && fmd.type != null)
			{
				Type t = fmd.type.ToType();
				if (t.IsValueType && Nullable.GetUnderlyingType(t) == null)
				{
					return Activator.CreateInstance(t);
				}
			}
			return v;
		}

		// ---------------------------------------------------------------- dirty

		/// <summary>Marks the field of the given name dirty (the instance changed it in a way
		/// the state manager could not see, e.g. inside an array).</summary>
		public void makeDirty(PersistenceCapable pc, string fieldName)
		{
			FieldMetaData fmd = classMetaData.getFieldMetaData(fieldName);
			if (fmd == null)
			{
				throw BindingSupportImpl.getInstance().invalidOperation("There is no persistent field '" + fieldName + "' in " + classMetaData.qname);
			}
			makeDirty(pc, fmd.managedFieldNo);
		}

		/// <summary>Marks the managed field dirty: an SCO it holds has changed.</summary>
		public void makeDirty(PersistenceCapable pc, int managedFieldNo)
		{
			FieldMetaData fmd = getFMD(managedFieldNo);
			doWrite(fmd, false);
			if (!state.containsField(fmd.stateFieldNo))
			{
				pc.OpenAccessEnhancedProvideField(managedFieldNo);
			}
			state.makeDirty(fmd.stateFieldNo);
			makeInternalDirty();
		}

		// ---------------------------------------------------------------- managed relationships

		/// <summary>
		/// Sets the reference field of this (detail) instance to master, for a one-to-many
		/// relationship kept from the master's collection. With removeFromCurrentMaster the
		/// instance is taken out of the collection of the master it had before.
		/// </summary>
		public void setMaster(int managedFieldNo, PersistenceCapable master, bool removeFromCurrentMaster)
		{
			FieldMetaData fmd = getFMD(managedFieldNo);
			object current = null;
			if (!isNew() && !isTransientManaged())
			{
				doRead(fmd);
			}
			if (state.containsField(fmd.stateFieldNo))
			{
				current = state.getObjectField(fmd.stateFieldNo, pc, pmProxy, oid);
			}
			if (ReferenceEquals(current, master))
			{
				return;
			}
			if (removeFromCurrentMaster && current is PersistenceCapable && fmd.inverseFieldMetaData != null)
			{
				PCStateMan currentSm = getPm().getInternalSM((PersistenceCapable) current);
				if (currentSm != null)
				{
					object col = currentSm.getObjectField((PersistenceCapable) current, fmd.inverseFieldMetaData.managedFieldNo, null);
					if (col is com.valvirel.core.jdo.sco.ValvirelManagedSCOCollection)
					{
						((com.valvirel.core.jdo.sco.ValvirelManagedSCOCollection) col).manyToManyRemove(pc);
					}
				}
			}
			doWrite(fmd, false);
			setBeforeState(fmd, current);
			state.setObjectField(fmd.stateFieldNo, master);
			pc.OpenAccessEnhancedReplaceField(managedFieldNo);
			setLoaded(fmd);
		}

		/// <summary>Sets (or with remove clears) a fake reference field, one that exists only in
		/// the state, to the OID of master.</summary>
		public void setFakeMaster(int stateFieldNo, ValvirelStateManager master, bool remove)
		{
			if (setOidOnState(state, stateFieldNo, master, remove))
			{
				makeInternalDirty();
			}
		}

		/// <summary>The detail's master must hold the detail in its collection.</summary>
		private void checkOneToManyDetail(int fieldNo)
		{
			FieldMetaData fmd = classMetaData.fields[fieldNo];
			object master = state.containsField(fmd.stateFieldNo) ? state.getObjectField(fmd.stateFieldNo, pc, pmProxy, oid) : null;
			if (master == null || fmd.inverseFieldMetaData == null || fmd.inverseFieldMetaData.fake)
			{
				return;
			}
			PCStateMan masterSm = getPm().getInternalSM((PersistenceCapable) master);
			if (masterSm == null || masterSm.isDeleted())
			{
				return;
			}
			Collection collection = (Collection) masterSm.getObjectField((PersistenceCapable) master, fmd.inverseFieldMetaData.managedFieldNo, null);
			if (collection == null || !collection.contains(pc))
			{
				throw BindingSupportImpl.getInstance().runtime("Inconsistent one-to-many: object " + toErrString(oid, pc)
					+ " has " + fmd.getQName() + " " + toErrString(masterSm.oid, master)
					+ " but is not in its collection " + fmd.inverseFieldMetaData.getQName());
			}
		}
	}
}
