using System;
using com.ms.vjsharp.cor;
using OpenAccess.SPI.dataobjects;

namespace com.valvirel.core.common
{
	/// <summary>
	/// The persistence manager as a state sees it when it hands out field values: it resolves
	/// OIDs held in a state into instances and creates the SCO wrappers.
	/// </summary>
	[JavaInterface]
	public interface ValvirelPMProxy : com.valvirel.core.jdo.ValvirelPMInternal
	{
		/// <summary>Instance for an OID read from field stateFieldNo of fromOID's state;
		/// navClassIndex is the class the field refers to.</summary>
		Object getObjectByIdForState(OID oid, int stateFieldNo, int navClassIndex, OID fromOID);

		Object getUserObject();
	}
}
