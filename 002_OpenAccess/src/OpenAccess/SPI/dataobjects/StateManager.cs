/*
 * Contract through which an enhanced PersistenceCapable hands its lifecycle questions and field
 * access to a state manager, always passing itself as the first argument. Field members use the
 * same field number the instance uses in OpenAccessEnhancedProvideField and
 * OpenAccessEnhancedReplaceField. Each field type has up to four families. The get and set members
 * mediate reads and writes, provided receives values the instance pushes out, and replacing
 * supplies values the instance pulls in. The BitSet members carry the loaded and modified field
 * lists that Detachable's provide and replace calls work with.
 */
using System;
namespace OpenAccess.SPI.dataobjects
{
	
	using PersistenceManager = OpenAccess.RT.PersistenceManager;
	[CLSCompliant(false)]
	public interface StateManager
	{
		/// <summary>
		/// Under the JDO contract these names follow, this is called from
		/// OpenAccessEnhancedReplaceFlags, and the returned byte becomes the instance's flag value.
		/// </summary>
		sbyte replacingFlags(PersistenceCapable pc);
		/// <summary>
		/// The manager is asked to approve a switch to sm; under JDO the returned manager, which
		/// may differ from sm, is the one the instance keeps.
		/// </summary>
		StateManager replacingStateManager(PersistenceCapable pc, StateManager sm);
		/// <summary>
		/// These five predicates back the OpenAccessEnhancedIs methods of PersistenceCapable.
		/// </summary>
		bool isDirty(PersistenceCapable pc);
		bool isTransactional(PersistenceCapable pc);
		bool isPersistent(PersistenceCapable pc);
		bool isNew(PersistenceCapable pc);
		bool isDeleted(PersistenceCapable pc);
		PersistenceManager getPersistenceManager(PersistenceCapable pc);

		/// <summary>
		/// mark the field as dirty.
		/// 'fieldname' parameter is
		/// INCLUDED in preparation for future enhancements.
		/// Current implementation does NOT use the 'fieldname'
		/// parameter.
		/// 
		/// In the future, the construct
		/// sm.makeDirty(this, fieldname) can be expected get fieldname
		/// from the pc.
		/// In the near term, the way to call this is:
		/// <code>sm.makeDirty(this, "fieldname");</code>
		/// </summary>
		void makeDirty(PersistenceCapable pc, String fieldName);
		System.Object getObjectId(PersistenceCapable pc);
		System.Object getTransactionalObjectId(PersistenceCapable pc);
		System.Object getVersion(PersistenceCapable pc);
		/// <summary>
		/// Under JDO the instance checks this for a field number before a read, so get*Field is
		/// only needed for fields not yet loaded.
		/// </summary>
		bool isLoaded(PersistenceCapable pc, int field);
		void preSerialize(PersistenceCapable pc);
		/// <summary>
		/// Read mediation: currentValue is what the instance holds and the return value is what the
		/// read yields, for example a value loaded for field 3.
		/// </summary>
		bool getBooleanField(PersistenceCapable pc, int field, bool currentValue);
		char getCharField(PersistenceCapable pc, int field, char currentValue);
		System.SByte getByteField(PersistenceCapable pc, int field, System.SByte currentValue);
		short getShortField(PersistenceCapable pc, int field, short currentValue);
		int getIntField(PersistenceCapable pc, int field, int currentValue);
		long getLongField(PersistenceCapable pc, int field, long currentValue);
		float getFloatField(PersistenceCapable pc, int field, float currentValue);
		double getDoubleField(PersistenceCapable pc, int field, double currentValue);
		String getStringField(PersistenceCapable pc, int field, String currentValue);
		System.Object getObjectField(PersistenceCapable pc, int field, System.Object currentValue);
		/// <summary>
		/// Write mediation receives both the held and the assigned value, letting the manager
		/// compare or record them.
		/// </summary>
		void setBooleanField(PersistenceCapable pc, int field, bool currentValue, bool newValue);
		void setCharField(PersistenceCapable pc, int field, char currentValue, char newValue);
		void setByteField(PersistenceCapable pc, int field, System.SByte currentValue, System.SByte newValue);
		void setShortField(PersistenceCapable pc, int field, short currentValue, short newValue);
		void setIntField(PersistenceCapable pc, int field, int currentValue, int newValue);
		void setLongField(PersistenceCapable pc, int field, long currentValue, long newValue);
		void setFloatField(PersistenceCapable pc, int field, float currentValue, float newValue);
		void setDoubleField(PersistenceCapable pc, int field, double currentValue, double newValue);
		void setStringField(PersistenceCapable pc, int field, String currentValue, String newValue);
		/// <summary>
		/// Value types get Object-typed set, get, provided and replacing members in place of a
		/// primitive overload.
		/// </summary>
		void setValueTypeField(PersistenceCapable pc, int field, System.Object currentValue, System.Object newValue);
		
		System.Object getValueTypeField(PersistenceCapable pc, int field, System.Object currentValue);

		void setObjectField(PersistenceCapable pc, int field, System.Object currentValue, System.Object newValue);
		/// <summary>
		/// Called back while the instance runs OpenAccessEnhancedProvideField: the instance pushes
		/// its current value of the numbered field to the manager.
		/// </summary>
		void providedBooleanField(PersistenceCapable pc, int field, bool currentValue);
		void providedCharField(PersistenceCapable pc, int field, char currentValue);
		void providedByteField(PersistenceCapable pc, int field, System.SByte currentValue);
		void providedShortField(PersistenceCapable pc, int field, short currentValue);
		void providedIntField(PersistenceCapable pc, int field, int currentValue);
		void providedLongField(PersistenceCapable pc, int field, long currentValue);
		void providedFloatField(PersistenceCapable pc, int field, float currentValue);
		void providedDoubleField(PersistenceCapable pc, int field, double currentValue);
		void providedStringField(PersistenceCapable pc, int field, String currentValue);

		/// <summary>
		/// Unlike every other provided member this one returns an Object rather than void.
		/// </summary>
		System.Object providedValueTypeField(PersistenceCapable pc, int field, System.Object currentValue);

		void providedObjectField(PersistenceCapable pc, int field, System.Object currentValue);
		/// <summary>
		/// Called back while the instance runs OpenAccessEnhancedReplaceField: the returned value
		/// is what the instance stores into the numbered field.
		/// </summary>
		bool replacingBooleanField(PersistenceCapable pc, int field);
		char replacingCharField(PersistenceCapable pc, int field);
		System.SByte replacingByteField(PersistenceCapable pc, int field);
		short replacingShortField(PersistenceCapable pc, int field);
		int replacingIntField(PersistenceCapable pc, int field);
		long replacingLongField(PersistenceCapable pc, int field);
		float replacingFloatField(PersistenceCapable pc, int field);
		double replacingDoubleField(PersistenceCapable pc, int field);
		String replacingStringField(PersistenceCapable pc, int field);
		System.Object replacingValueTypeField(PersistenceCapable pc, int field);
		System.Object replacingObjectField(PersistenceCapable pc, int field);
		/// <summary>
		/// The oid or version passed in is the instance's current one, and the returned object is
		/// its replacement.
		/// </summary>
		System.Object replacingObjectId(PersistenceCapable pc, System.Object oid);
		System.Object replacingVersion(PersistenceCapable pc, System.Object version);
		
		/// <summary>
		/// The field lists travel as java.util.BitSet indexed by field number: provided receives
		/// the instance's set, and replacing returns the set it should hold.
		/// </summary>
		void providedLoadedFieldList(PersistenceCapable pc, java.util.BitSet loaded);
		
		java.util.BitSet replacingLoadedFieldList(PersistenceCapable pc, java.util.BitSet loaded);
		
		void providedModifiedFieldList(PersistenceCapable pc, java.util.BitSet modified);
		
		java.util.BitSet replacingModifiedFieldList(PersistenceCapable pc, java.util.BitSet modified);
	}
}
