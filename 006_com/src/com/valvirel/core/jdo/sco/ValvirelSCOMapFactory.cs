using System;
using com.ms.vjsharp.cor;
using com.valvirel.core.common;
using OpenAccess.SPI.dataobjects;

namespace com.valvirel.core.jdo.sco
{
	/// <summary>
	/// Creates the SCO of a map field, from stored data, lazily, from a map or from a .NET
	/// dictionary.
	/// </summary>
	[JavaInterface]
	public interface ValvirelSCOMapFactory
	{
		ValvirelSimpleSCO createSCOHashMap(PersistenceCapable owner, ValvirelPMInternal pm, ValvirelStateManager stateManager, ValvirelFieldMetaData fmd, MapData mapData);

		ValvirelSimpleSCO createSCOHashMap(PersistenceCapable owner, ValvirelPMInternal pm, ValvirelStateManager stateManager, ValvirelFieldMetaData fmd);

		ValvirelSimpleSCO createSCOHashMap(PersistenceCapable owner, ValvirelPMInternal pm, ValvirelStateManager stateManager, ValvirelFieldMetaData fmd, java.util.Map map);

		ValvirelSimpleSCO createSCOHashMap(PersistenceCapable owner, ValvirelPMInternal pm, ValvirelStateManager stateManager, ValvirelFieldMetaData fmd, System.Collections.IDictionary map);
	}
}
