using System;
using com.ms.vjsharp.cor;
using OpenAccess.SPI.dataobjects;

namespace com.valvirel.core.common
{
	/// <summary>
	/// What a state and its second class objects need from the persistence manager: turning
	/// instances into OIDs and back, and finding an instance's state manager.
	/// </summary>
	[JavaInterface]
	public interface PersistenceContext
	{
		/// <summary>OID of a managed instance; an instance not yet managed is made persistent
		/// first (persistence by reachability).</summary>
		OID getInternalOID(PersistenceCapable pc);

		com.valvirel.core.jdo.PCStateMan getInternalSM(PersistenceCapable pc);

		com.valvirel.core.jdo.ValvirelStateManager getValvirelStateManager(PersistenceCapable pc);

		Object getObjectById(Object oid, bool validate);
	}
}
