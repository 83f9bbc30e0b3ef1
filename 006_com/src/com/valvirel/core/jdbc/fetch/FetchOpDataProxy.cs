/*
 * Wraps another FetchOpData and hands each OID, state, result set, type and projection-array
 * lookup to it unchanged, so the proxy answers exactly as its source does for the same
 * FetchResult.
 */
namespace com.valvirel.core.jdbc.fetch
{
	using ClassMetaData = com.valvirel.core.metadata.ClassMetaData;
	using OID = com.valvirel.core.common.OID;
	using State = com.valvirel.core.common.State;

	using ResultSet = OpenAccess.RT.sql.ResultSet;

	/// <summary> * Output specifier that forwards every call to another FetchOpData.
	/// </summary>
	public class FetchOpDataProxy:FetchOpData {
		/// <summary>
		/// Set once in the constructor and never checked, so a null source makes the first
		/// forwarded call throw NullReferenceException.
		/// </summary>
		private FetchOpData src;
		public FetchOpDataProxy(FetchOpData src) {
			this.src = src;
		}
		public override OID getOID(FetchResult fetchResult) {
			return src.getOID(fetchResult);
		}
		public override State getState(FetchResult fetchResult) {
			return src.getState(fetchResult);
		}
		public override ResultSet getResultSet(FetchResult fetchResult) {
			return src.getResultSet(fetchResult);
		}
		public override ClassMetaData getType(FetchResult fetchResult) {
			return src.getType(fetchResult);
		}
		public override object[] getProjectionResultArray(FetchResult fetchResult) {
			return src.getProjectionResultArray(fetchResult);
		}
	}
}
