using System;
using com.ms.vjsharp.cor;
using com.valvirel.core.common;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// The persistence manager as seen by the SCO factories: it resolves the OIDs an SCO was
	/// loaded with into instances.
	/// </summary>
	[JavaInterface]
	public interface ValvirelPMInternal : PersistenceContext
	{
		/// <summary>Resolves oids[0..length) into data[]; the instances are read through the
		/// field stateFieldNo of class classMetaDataIndex. Returns the indexes whose OID had no
		/// instance (empty when all resolved).</summary>
		int[] getObjectsById(Object[] oids, int length, Object[] data, int stateFieldNo, int classMetaDataIndex);

		/// <summary>Sets the cache reference type (PMCacheRefType) of the given instances.</summary>
		void setPmCacheRefType(Object[] pcs, int type);
	}
}
