/*
 * Exception for a failed batch of updates that carries an array of per-statement update counts
 * along with the reason, SQL state and vendor code passed on to SQLException.
 */
using com.ms.vjsharp.lang;
using java.lang;

namespace OpenAccess.RT.sql
{
	public class BatchUpdateException
		: SQLException
	{

		public BatchUpdateException(string reason, string SQLState, int vendorCode, int[] updateCounts)
			: base(reason, SQLState, vendorCode)
		{
			this.updateCounts = updateCounts;
		}

		public BatchUpdateException(string reason, string SQLState, int[] updateCounts)
			: base(reason, SQLState)
		{
			this.updateCounts = updateCounts;
		}

		public BatchUpdateException(string reason, int[] updateCounts)
			: base(reason)
		{
			this.updateCounts = updateCounts;
		}

		public BatchUpdateException(int[] updateCounts) : base()
		{
			this.updateCounts = updateCounts;
		}
		public BatchUpdateException():base()
	   {
 
			// With no counts given, getUpdateCounts returns null, so callers must handle that
			// case.
			updateCounts = null;
		}

		public virtual int[] getUpdateCounts()
		{
		
			// Returns the stored array reference itself, so changes a caller makes to it are seen
			// by every later caller.
			return updateCounts;
		}

		private int[] updateCounts;
	}
}
