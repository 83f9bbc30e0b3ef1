using System;
using com.ms.vjsharp.cor;
using com.valvirel.core.common;
using OpenAccess.SPI.dataobjects;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// The state manager as seen by second class objects and states: it is told when an SCO
	/// changes and loads a field on demand.
	/// </summary>
	[JavaInterface]
	public interface ValvirelStateManager
	{
		/// <summary>Marks the managed field dirty (called by an SCO on change).</summary>
		void makeDirty(PersistenceCapable pc, int managedFieldNo);

		/// <summary>Reads the field (and its fetch group) from the store; the returned
		/// container holds the state of this instance as its direct entry.</summary>
		StatesReturned fetchField(com.valvirel.core.metadata.FieldMetaData fmd, bool fieldOnly);

		OID getOID();

		PersistenceCapable getPersistenceCapable();
	}
}
