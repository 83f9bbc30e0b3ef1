/*
 * Declares the manager side of field access for PersistenceCapable instances. Every call names the
 * instance, and every field call also names an int field number. Four families cover the value
 * kinds. get* receives the current value and returns one of the same type. set* receives both the
 * current and the new value. provided* receives a value and mostly returns nothing. replacing*
 * receives no value and returns one. Value-type fields have their own object-typed calls beside
 * the reference-object ones. Loaded and modified field sets are passed as java.util.BitSet.
 */
namespace OpenAccess.SPI.dataobjects
{
	using System;
	using java.util;
	using OpenAccess.RT;
	using com.ms.vjsharp.cor;
	
	[JavaInterface]    [CLSCompliant(false)]
	public interface StateManager
	{
		/// <summary>
		/// Returns an sbyte, the same type as the flag and mode constants in PersistenceCapable.
		/// </summary>
		sbyte replacingFlags(PersistenceCapable pc);

		/// <summary>
		/// Takes a StateManager and also returns one, so the caller receives a reference it can
		/// keep, which need not be the argument.
		/// </summary>
		StateManager replacingStateManager(PersistenceCapable pc, StateManager sm);

		bool isDirty(PersistenceCapable pc);

		bool isTransactional(PersistenceCapable pc);

		bool isPersistent(PersistenceCapable pc);

		bool isNew(PersistenceCapable pc);

		bool isDeleted(PersistenceCapable pc);

		PersistenceManager getPersistenceManager(PersistenceCapable pc);

		void makeDirty(PersistenceCapable pc, string fieldName);

		object getObjectId(PersistenceCapable pc);

		object getTransactionalObjectId(PersistenceCapable pc);

		object getVersion(PersistenceCapable pc);

		/// <summary>
		/// Answers for a single field number; whole sets of fields are exchanged through the BitSet
		/// calls at the end of the interface.
		/// </summary>
		bool isLoaded(PersistenceCapable pc, int field);

		void preSerialize(PersistenceCapable pc);

		/// <summary>
		/// Each get method is passed the caller's current value and returns a value of the same
		/// type, so it can hand back that value unchanged or a different one.
		/// </summary>
		bool getBooleanField(PersistenceCapable pc, int field, bool currentValue);

		char getCharField(PersistenceCapable pc, int field, char currentValue);

		sbyte getByteField(PersistenceCapable pc, int field, sbyte currentValue);

		short getShortField(PersistenceCapable pc, int field, short currentValue);

		int getIntField(PersistenceCapable pc, int field, int currentValue);

		long getLongField(PersistenceCapable pc, int field, long currentValue);

		float getFloatField(PersistenceCapable pc, int field, float currentValue);

		double getDoubleField(PersistenceCapable pc, int field, double currentValue);

		string getStringField(PersistenceCapable pc, int field, string currentValue);

		object getObjectField(PersistenceCapable pc, int field, object currentValue);

		/// <summary>
		/// Each set method receives the old and the new value together, so the implementation can
		/// compare them before acting.
		/// </summary>
		void setBooleanField(PersistenceCapable pc, int field, bool currentValue, bool newValue);

		void setCharField(PersistenceCapable pc, int field, char currentValue, char newValue);

		void setByteField(PersistenceCapable pc, int field, sbyte currentValue, sbyte newValue);

		void setShortField(PersistenceCapable pc, int field, short currentValue, short newValue);

		void setIntField(PersistenceCapable pc, int field, int currentValue, int newValue);

		void setLongField(PersistenceCapable pc, int field, long currentValue, long newValue);

		void setFloatField(PersistenceCapable pc, int field, float currentValue, float newValue);

		void setDoubleField(PersistenceCapable pc, int field, double currentValue, double newValue);

		void setStringField(PersistenceCapable pc, int field, string currentValue, string newValue);

		/// <summary>
		/// Value types pass here as object, so a struct argument is boxed, and a struct returned by
		/// getValueTypeField must be unboxed by the caller.
		/// </summary>
		void setValueTypeField(PersistenceCapable pc, int field, object currentValue, object newValue);

		object getValueTypeField(PersistenceCapable pc, int field, object currentValue);

		void setObjectField(PersistenceCapable pc, int field, object currentValue, object newValue);

		/// <summary>
		/// The provided calls for primitives, string and reference objects return void and only
		/// hand a value to the manager.
		/// </summary>
		void providedBooleanField(PersistenceCapable pc, int field, bool currentValue);

		void providedCharField(PersistenceCapable pc, int field, char currentValue);

		void providedByteField(PersistenceCapable pc, int field, sbyte currentValue);

		void providedShortField(PersistenceCapable pc, int field, short currentValue);

		void providedIntField(PersistenceCapable pc, int field, int currentValue);

		void providedLongField(PersistenceCapable pc, int field, long currentValue);

		void providedFloatField(PersistenceCapable pc, int field, float currentValue);

		void providedDoubleField(PersistenceCapable pc, int field, double currentValue);

		void providedStringField(PersistenceCapable pc, int field, string currentValue);

		/// <summary>
		/// Unlike the other provided calls, this one returns an object, so the caller gets back a
		/// possibly different boxed value.
		/// </summary>
		object providedValueTypeField(PersistenceCapable pc, int field, object currentValue);

		void providedObjectField(PersistenceCapable pc, int field, object currentValue);

		/// <summary>
		/// Each replacing call takes only the instance and the field number and returns the value
		/// to store, with a separate call for each kind.
		/// </summary>
		bool replacingBooleanField(PersistenceCapable pc, int field);

		char replacingCharField(PersistenceCapable pc, int field);

		sbyte replacingByteField(PersistenceCapable pc, int field);

		short replacingShortField(PersistenceCapable pc, int field);

		int replacingIntField(PersistenceCapable pc, int field);

		long replacingLongField(PersistenceCapable pc, int field);

		float replacingFloatField(PersistenceCapable pc, int field);

		double replacingDoubleField(PersistenceCapable pc, int field);

		string replacingStringField(PersistenceCapable pc, int field);

		object replacingValueTypeField(PersistenceCapable pc, int field);

		object replacingObjectField(PersistenceCapable pc, int field);

		/// <summary>
		/// Both calls take the present value and return the one to use, so returning the argument
		/// leaves it as it was.
		/// </summary>
		object replacingObjectId(PersistenceCapable pc, object oid);

		object replacingVersion(PersistenceCapable pc, object version);

		/// <summary>
		/// The provided calls hand a BitSet in. The replacing calls take a BitSet and return one,
		/// which may be a different set.
		/// </summary>
		void providedLoadedFieldList(PersistenceCapable pc, BitSet loaded);

		BitSet replacingLoadedFieldList(PersistenceCapable pc, BitSet loaded);

		void providedModifiedFieldList(PersistenceCapable pc, BitSet modified);

		BitSet replacingModifiedFieldList(PersistenceCapable pc, BitSet modified);
	}
}
