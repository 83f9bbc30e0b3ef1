using System;
using com.valvirel.core.common;
using com.valvirel.core.jdo;
using com.valvirel.core.jdo.sco;
using OpenAccess.SPI.dataobjects;

namespace OpenAccess.RT.tracked
{
	/// <summary>
	/// Creates the tracked blob of a blob field from the bytes stored in its column (or from a
	/// blob the user set).
	/// </summary>
	public class BlobSCOFactory : ValvirelSCOFactory
	{
		public BlobSCOFactory()
		{
		}

		public virtual ValvirelSimpleSCO createSCO(PersistenceCapable owner, ValvirelPMProxy pm, ValvirelStateManager stateManager, com.valvirel.core.metadata.FieldMetaData fmd, Object data)
		{
			BlobImp imp;
			if (data is OpenAccess.AbstractBlob)
			{
				data = ((OpenAccess.AbstractBlob) data).GetImplementation().toByteArray();
			}
			if (data is sbyte[])
			{
				sbyte[] s = (sbyte[]) data;
				byte[] b = new byte[s.Length];
				Buffer.BlockCopy(s, 0, b, 0, s.Length);
				imp = new BlobImp((OpenAccess.RT.PersistenceManager) pm, b);
			}
			else
			{
				imp = new BlobImp((OpenAccess.RT.PersistenceManager) pm, (byte[]) data);
			}
			if (owner != null && fmd != null)
				imp.setScoContext(new CScoContext(owner, stateManager, fmd.managedFieldNo));
			return new TrackedBlob(imp);
		}
	}
}
