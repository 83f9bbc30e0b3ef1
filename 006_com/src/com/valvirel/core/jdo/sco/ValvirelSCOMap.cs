using System;
using com.ms.vjsharp.cor;
using com.valvirel.core.common;

namespace com.valvirel.core.jdo.sco
{
	/// <summary>
	/// A map SCO: it reports its changes as a MapDiff.
	/// </summary>
	[JavaInterface]
	public interface ValvirelSCOMap : ValvirelAdvancedSCO, java.util.Map
	{
		MapDiff getMapDiff(PersistenceContext pm);

		/// <summary>The entries added since the map was loaded.</summary>
		java.util.Map getInserted(PersistenceContext sm);

		MapData fillMapData(MapData mapData);

		/// <summary>A copy of the value (Java clone()).</summary>
		Object MemberwiseClone();
	}
}
