using System;
using com.valvirel.core.jdo;
using OpenAccess.SPI.dataobjects;

namespace com.valvirel.core.common
{
	/// <summary>
	/// Stands in for the fields of an instance deleted in the current transaction: it holds no
	/// values, and reading or writing a field throws. Commit and rollback give the instance a
	/// fresh state again.
	/// </summary>
	public sealed class DeletedState : GenericState
	{
		public DeletedState()
		{
		}

		private static Exception deleted()
		{
			return BindingSupportImpl.getInstance().invalidOperation("The fields of a deleted instance cannot be read or written.");
		}

		public override bool isEmpty() { return true; }
		public override bool isHollow() { return true; }
		public override bool isDirty() { return false; }
		public override bool containsField(int stateFieldNo) { return false; }
		public override bool containsFieldAbs(int absFieldNo) { return false; }
		public override bool containFields(int[] stateFieldNos) { return stateFieldNos.Length == 0; }
		public override bool containsFetchGroup(com.valvirel.core.metadata.FetchGroup fetchGroup) { return true; }
		public override void clear() { }
		public override void clearFilledFlags() { }
		public override void makeClean() { }
		public override void unmanageSCOFields() { }
		public override void detachScoFields() { }
		public override void addRefs(ValvirelPersistenceManagerImp sm, PCStateMan pcStateMan, bool provisional) { }
		public override int replaceSCOFields(PersistenceCapable owner, ValvirelPMProxy sm, int[] absFieldNos) { return 0; }
		public override int replaceUnhandledDotnetSCOFields(PersistenceCapable owner, ValvirelPMProxy sm, int[] absFieldNos) { return 0; }
		public override bool fillToStoreState(State stateToStore, PersistenceContext pm, ValvirelStateManager pcStateMan) { return false; }
		public override Object getOptimisticLockingValue() { return null; }

		public override bool getBooleanField(int stateFieldNo) { throw deleted(); }
		public override char getCharField(int stateFieldNo) { throw deleted(); }
		public override sbyte getByteField(int stateFieldNo) { throw deleted(); }
		public override short getShortField(int stateFieldNo) { throw deleted(); }
		public override int getIntField(int stateFieldNo) { throw deleted(); }
		public override long getLongField(int stateFieldNo) { throw deleted(); }
		public override float getFloatField(int stateFieldNo) { throw deleted(); }
		public override double getDoubleField(int stateFieldNo) { throw deleted(); }
		public override String getStringField(int stateFieldNo) { throw deleted(); }
		public override Object getObjectField(int stateFieldNo, PersistenceCapable owningPC, ValvirelPMProxy pm, OID oid) { throw deleted(); }
		public override Object getInternalObjectField(int field) { throw deleted(); }
		public override void setBooleanField(int stateFieldNo, bool newValue) { throw deleted(); }
		public override void setCharField(int stateFieldNo, char newValue) { throw deleted(); }
		public override void setByteField(int stateFieldNo, sbyte newValue) { throw deleted(); }
		public override void setShortField(int stateFieldNo, short newValue) { throw deleted(); }
		public override void setIntField(int stateFieldNo, int newValue) { throw deleted(); }
		public override void setLongField(int stateFieldNo, long newValue) { throw deleted(); }
		public override void setFloatField(int stateFieldNo, float newValue) { throw deleted(); }
		public override void setDoubleField(int stateFieldNo, double newValue) { throw deleted(); }
		public override void setStringField(int stateFieldNo, String newValue) { throw deleted(); }
		public override void setObjectField(int stateFieldNo, Object newValue) { throw deleted(); }

		public override String ToString()
		{
			return "DeletedState";
		}
	}
}
