using System;
using com.valvirel.core.jdo;
using OpenAccess.SPI.dataobjects;

namespace com.valvirel.core.common
{
	/// <summary>
	/// A state whose every field holds the default value of its type. It is swapped in while an
	/// instance's fields are replaced, to reset them (to hollow or transient).
	/// </summary>
	public sealed class InitState : GenericState
	{
		public InitState()
		{
		}

		public override bool isEmpty() { return true; }
		public override bool containsField(int stateFieldNo) { return true; }
		public override bool getBooleanField(int stateFieldNo) { return false; }
		public override char getCharField(int stateFieldNo) { return '\0'; }
		public override sbyte getByteField(int stateFieldNo) { return 0; }
		public override short getShortField(int stateFieldNo) { return 0; }
		public override int getIntField(int stateFieldNo) { return 0; }
		public override long getLongField(int stateFieldNo) { return 0L; }
		public override float getFloatField(int stateFieldNo) { return 0f; }
		public override double getDoubleField(int stateFieldNo) { return 0d; }
		public override String getStringField(int stateFieldNo) { return null; }
		public override Object getObjectField(int stateFieldNo, PersistenceCapable owningPC, ValvirelPMProxy pm, OID oid) { return null; }
		public override Object getInternalObjectField(int field) { return null; }

		public override String ToString()
		{
			return "InitState";
		}
	}
}
