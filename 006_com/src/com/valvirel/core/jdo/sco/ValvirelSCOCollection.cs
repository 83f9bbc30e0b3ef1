using System;
using com.ms.vjsharp.cor;
using com.valvirel.core.common;

namespace com.valvirel.core.jdo.sco
{
	/// <summary>
	/// A collection SCO: it reports its changes as a CollectionDiff.
	/// </summary>
	[JavaInterface]
	public interface ValvirelSCOCollection : ValvirelAdvancedSCO, java.util.Collection
	{
		CollectionDiff getCollectionDiff(PersistenceContext pm);

		/// <summary>The elements added since the collection was loaded.</summary>
		java.util.Collection getInserted(PersistenceContext sm);

		CollectionData fillCollectionData(CollectionData collectionData);

		/// <summary>A copy of the value (Java clone()).</summary>
		Object MemberwiseClone();
	}
}
