using System;
using OpenAccess.SPI.dataobjects;
using com.valvirel.core.metadata;
using java.util;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// The state manager of an embedded instance (a struct stored in the columns of its
	/// owner). Its fields are fields of the owner (the enhanced struct passes the owner's field
	/// numbers), so every field access goes to the owner's state manager; the lifecycle of the
	/// embedded instance is that of its owner.
	/// </summary>
	public class EmbeddedStateManager : OpenAccess.SPI.dataobjects.StateManager
	{
		/// <summary>
		/// Receives every status, field and dirty call, always with owner.pc in place of the
		/// embedded instance.
		/// </summary>
		private readonly PCStateMan owner;
		private readonly FieldMetaData fmd;
		private PersistenceCapable pc;
		/// <summary>
		/// Zero until setLoadRequired. replacingFlags hands it to the instance.
		/// </summary>
		private sbyte jdoFlags;

		/// <summary>The class of the embedded instance.</summary>
		public readonly ClassMetaData cmd;

		/// <summary>A new embedded instance for the field fmd of owner.</summary>
		public EmbeddedStateManager(PCStateMan owner, ModelMetaData jmd, OpenAccess.RT.PersistentClassesRegistry jdoImplHelper, FieldMetaData fmd)
		{
			this.owner = owner;
			this.fmd = fmd;
			// cmd comes from the field's type metadata, not from an instance.
			this.cmd = fmd.typeMetaData;
			// newInstance is given this state manager for the new instance.
			this.pc = jdoImplHelper.newInstance(cmd.cls, this);
		}

		/// <summary>Takes over an embedded instance the user set into the field fmd of owner.</summary>
		public EmbeddedStateManager(PCStateMan owner, PersistenceCapable embeddedPC, ModelMetaData jmd, FieldMetaData fmd)
		{
			this.owner = owner;
			this.fmd = fmd;
			// Taken from fmd, not from the class of embeddedPC.
			this.cmd = fmd.typeMetaData;
			this.pc = embeddedPC;
		}

		public virtual PersistenceCapable getPersistenceCapable()
		{
			return pc;
		}

		/// <summary>Field reads of the embedded instance go through this state manager again.</summary>
		public virtual void setLoadRequired()
		{
			// This must be set before the call below, since OpenAccessEnhancedReplaceFlags reads
			// the flags back through replacingFlags.
			jdoFlags = PersistenceCapable.LOAD_REQUIRED;
			pc.OpenAccessEnhancedReplaceFlags();
		}

		public sbyte replacingFlags(PersistenceCapable pc)
		{
			return jdoFlags;
		}

		public OpenAccess.SPI.dataobjects.StateManager replacingStateManager(PersistenceCapable pc, OpenAccess.SPI.dataobjects.StateManager sm)
		{
			// Whatever state manager is proposed, null included, is accepted.
			return sm;
		}

		/// <summary>
		/// Each status is the owner's status for its own instance.
		/// </summary>
		public bool isDirty(PersistenceCapable pc) { return owner.isDirty(owner.pc); }
		public bool isTransactional(PersistenceCapable pc) { return owner.isTransactional(owner.pc); }
		public bool isPersistent(PersistenceCapable pc) { return owner.isPersistent(owner.pc); }
		public bool isNew(PersistenceCapable pc) { return owner.isNew(owner.pc); }
		public bool isDeleted(PersistenceCapable pc) { return owner.isDeleted(owner.pc); }
		public OpenAccess.RT.PersistenceManager getPersistenceManager(PersistenceCapable pc) { return owner.getPersistenceManager(owner.pc); }

		/// <summary>A change of the embedded instance is a change of its field in the owner.</summary>
		public void makeDirty(PersistenceCapable pc, string fieldName)
		{
			// fieldName is ignored. Any change marks the owner's field fmd.managedFieldNo dirty as
			// a whole.
			owner.makeDirty(owner.pc, fmd.managedFieldNo);
		}

		/// <summary>
		/// No identity of its own: both ids are null, while the version is the owner's.
		/// </summary>
		public object getObjectId(PersistenceCapable pc) { return null; }
		public object getTransactionalObjectId(PersistenceCapable pc) { return null; }
		public object getVersion(PersistenceCapable pc) { return owner.getVersion(owner.pc); }
		public bool isLoaded(PersistenceCapable pc, int field) { return owner.isLoaded(owner.pc, field); }
		public void preSerialize(PersistenceCapable pc) { owner.preSerialize(owner.pc); }

		/// <summary>
		/// Field numbers pass through unchanged, so they must be numbers of the owner's fields. The
		/// same holds for every accessor below.
		/// </summary>
		public bool getBooleanField(PersistenceCapable pc, int field, bool currentValue)
		{
			return owner.getBooleanField(owner.pc, field, currentValue);
		}

		public void setBooleanField(PersistenceCapable pc, int field, bool currentValue, bool newValue)
		{
			owner.setBooleanField(owner.pc, field, currentValue, newValue);
		}

		public void providedBooleanField(PersistenceCapable pc, int field, bool currentValue)
		{
			owner.providedBooleanField(owner.pc, field, currentValue);
		}

		public bool replacingBooleanField(PersistenceCapable pc, int field)
		{
			return owner.replacingBooleanField(owner.pc, field);
		}

		public char getCharField(PersistenceCapable pc, int field, char currentValue)
		{
			return owner.getCharField(owner.pc, field, currentValue);
		}

		public void setCharField(PersistenceCapable pc, int field, char currentValue, char newValue)
		{
			owner.setCharField(owner.pc, field, currentValue, newValue);
		}

		public void providedCharField(PersistenceCapable pc, int field, char currentValue)
		{
			owner.providedCharField(owner.pc, field, currentValue);
		}

		public char replacingCharField(PersistenceCapable pc, int field)
		{
			return owner.replacingCharField(owner.pc, field);
		}

		public sbyte getByteField(PersistenceCapable pc, int field, sbyte currentValue)
		{
			return owner.getByteField(owner.pc, field, currentValue);
		}

		public void setByteField(PersistenceCapable pc, int field, sbyte currentValue, sbyte newValue)
		{
			owner.setByteField(owner.pc, field, currentValue, newValue);
		}

		public void providedByteField(PersistenceCapable pc, int field, sbyte currentValue)
		{
			owner.providedByteField(owner.pc, field, currentValue);
		}

		public sbyte replacingByteField(PersistenceCapable pc, int field)
		{
			return owner.replacingByteField(owner.pc, field);
		}

		public short getShortField(PersistenceCapable pc, int field, short currentValue)
		{
			return owner.getShortField(owner.pc, field, currentValue);
		}

		public void setShortField(PersistenceCapable pc, int field, short currentValue, short newValue)
		{
			owner.setShortField(owner.pc, field, currentValue, newValue);
		}

		public void providedShortField(PersistenceCapable pc, int field, short currentValue)
		{
			owner.providedShortField(owner.pc, field, currentValue);
		}

		public short replacingShortField(PersistenceCapable pc, int field)
		{
			return owner.replacingShortField(owner.pc, field);
		}

		public int getIntField(PersistenceCapable pc, int field, int currentValue)
		{
			return owner.getIntField(owner.pc, field, currentValue);
		}

		public void setIntField(PersistenceCapable pc, int field, int currentValue, int newValue)
		{
			owner.setIntField(owner.pc, field, currentValue, newValue);
		}

		public void providedIntField(PersistenceCapable pc, int field, int currentValue)
		{
			owner.providedIntField(owner.pc, field, currentValue);
		}

		public int replacingIntField(PersistenceCapable pc, int field)
		{
			return owner.replacingIntField(owner.pc, field);
		}

		public long getLongField(PersistenceCapable pc, int field, long currentValue)
		{
			return owner.getLongField(owner.pc, field, currentValue);
		}

		public void setLongField(PersistenceCapable pc, int field, long currentValue, long newValue)
		{
			owner.setLongField(owner.pc, field, currentValue, newValue);
		}

		public void providedLongField(PersistenceCapable pc, int field, long currentValue)
		{
			owner.providedLongField(owner.pc, field, currentValue);
		}

		public long replacingLongField(PersistenceCapable pc, int field)
		{
			return owner.replacingLongField(owner.pc, field);
		}

		public float getFloatField(PersistenceCapable pc, int field, float currentValue)
		{
			return owner.getFloatField(owner.pc, field, currentValue);
		}

		public void setFloatField(PersistenceCapable pc, int field, float currentValue, float newValue)
		{
			owner.setFloatField(owner.pc, field, currentValue, newValue);
		}

		public void providedFloatField(PersistenceCapable pc, int field, float currentValue)
		{
			owner.providedFloatField(owner.pc, field, currentValue);
		}

		public float replacingFloatField(PersistenceCapable pc, int field)
		{
			return owner.replacingFloatField(owner.pc, field);
		}

		public double getDoubleField(PersistenceCapable pc, int field, double currentValue)
		{
			return owner.getDoubleField(owner.pc, field, currentValue);
		}

		public void setDoubleField(PersistenceCapable pc, int field, double currentValue, double newValue)
		{
			owner.setDoubleField(owner.pc, field, currentValue, newValue);
		}

		public void providedDoubleField(PersistenceCapable pc, int field, double currentValue)
		{
			owner.providedDoubleField(owner.pc, field, currentValue);
		}

		public double replacingDoubleField(PersistenceCapable pc, int field)
		{
			return owner.replacingDoubleField(owner.pc, field);
		}

		public string getStringField(PersistenceCapable pc, int field, string currentValue)
		{
			return owner.getStringField(owner.pc, field, currentValue);
		}

		public void setStringField(PersistenceCapable pc, int field, string currentValue, string newValue)
		{
			owner.setStringField(owner.pc, field, currentValue, newValue);
		}

		public void providedStringField(PersistenceCapable pc, int field, string currentValue)
		{
			owner.providedStringField(owner.pc, field, currentValue);
		}

		public string replacingStringField(PersistenceCapable pc, int field)
		{
			return owner.replacingStringField(owner.pc, field);
		}

		public object getObjectField(PersistenceCapable pc, int field, object currentValue)
		{
			return owner.getObjectField(owner.pc, field, currentValue);
		}

		public void setObjectField(PersistenceCapable pc, int field, object currentValue, object newValue)
		{
			owner.setObjectField(owner.pc, field, currentValue, newValue);
		}

		public void providedObjectField(PersistenceCapable pc, int field, object currentValue)
		{
			owner.providedObjectField(owner.pc, field, currentValue);
		}

		public object replacingObjectField(PersistenceCapable pc, int field)
		{
			return owner.replacingObjectField(owner.pc, field);
		}

		public void setValueTypeField(PersistenceCapable pc, int field, object currentValue, object newValue)
		{
			owner.setValueTypeField(owner.pc, field, currentValue, newValue);
		}

		public object getValueTypeField(PersistenceCapable pc, int field, object currentValue)
		{
			return owner.getValueTypeField(owner.pc, field, currentValue);
		}

		/// <summary>
		/// Unlike the other provided methods, this one returns the owner's result.
		/// </summary>
		public object providedValueTypeField(PersistenceCapable pc, int field, object currentValue)
		{
			return owner.providedValueTypeField(owner.pc, field, currentValue);
		}

		public object replacingValueTypeField(PersistenceCapable pc, int field)
		{
			return owner.replacingValueTypeField(owner.pc, field);
		}

		/// <summary>
		/// Null is supplied whatever id or version is passed.
		/// </summary>
		public object replacingObjectId(PersistenceCapable pc, object oid) { return null; }
		public object replacingVersion(PersistenceCapable pc, object version) { return null; }
		/// <summary>
		/// The loaded and modified field lists are the owner's, since the fields are.
		/// </summary>
		public void providedLoadedFieldList(PersistenceCapable pc, BitSet loaded) { owner.providedLoadedFieldList(owner.pc, loaded); }
		public BitSet replacingLoadedFieldList(PersistenceCapable pc, BitSet loaded) { return owner.replacingLoadedFieldList(owner.pc, loaded); }
		public void providedModifiedFieldList(PersistenceCapable pc, BitSet modified) { owner.providedModifiedFieldList(owner.pc, modified); }
		public BitSet replacingModifiedFieldList(PersistenceCapable pc, BitSet modified) { return owner.replacingModifiedFieldList(owner.pc, modified); }
	}
}
