using System;
using com.ms.vjsharp.cor;
using OpenAccess.SPI.dataobjects;

namespace com.valvirel.core.jdo.sco
{
	/// <summary>
	/// Creates the SCO for a simple (non collection) field, e.g. a blob.
	/// </summary>
	[JavaInterface]
	public interface ValvirelSCOFactory
	{
		ValvirelSimpleSCO createSCO(PersistenceCapable owner, com.valvirel.core.common.ValvirelPMProxy pm, ValvirelStateManager stateManager, com.valvirel.core.metadata.FieldMetaData fmd, Object data);
	}
}
