/*
 * Exposes a blob as a tracked second-class object. makeTransient, reset, makeDirty and release are
 * each forwarded to the BlobImp behind the blob. getOwner reads the owner from that
 * implementation's SCO context.
 */
using OpenAccess;

namespace OpenAccess.RT.tracked
{
  using com.valvirel.spi;
  using com.valvirel.core.jdo.sco;

	[com.ms.vjsharp.cor.JavaInterfaces("1;com/valvirel/core/jdo/sco/ValvirelAdvancedSCO;"), com.ms.vjsharp.cor.JavaFlags(32)]
	public class TrackedBlob : OpenAccess.Blob, com.valvirel.core.jdo.sco.ValvirelAdvancedSCO
	{
		public TrackedBlob(com.valvirel.spi.BlobAdapter content) : base(content, false)
		{
		}
		public void makeTransient()
		{
			((BlobImp)((OpenAccess.AbstractBlob)this).GetImplementation()).makeTransient();
		}
		public void reset()
		{
			((BlobImp)((OpenAccess.AbstractBlob)this).GetImplementation()).reset();
		}
		public object getOwner()
		{
            object o = null;
            BlobImp imp = (BlobImp)base.GetImplementation();
            CScoContext sc = imp.GetScoContext();
            // When the implementation has no SCO context, the owner is reported as null.
            if(sc != null)
                o = sc.getOwner();
            return o;
	    }
	    public new object MemberwiseClone()
	    {
			return null;
		}
		public void makeDirty()
		{
			((BlobImp)((OpenAccess.AbstractBlob)this).GetImplementation()).makeDirty();
		}
		public void providedData(object data)
		{
		}
		public void release()
		{
			((BlobImp)((OpenAccess.AbstractBlob)this).GetImplementation()).release();
		}
	}
}
