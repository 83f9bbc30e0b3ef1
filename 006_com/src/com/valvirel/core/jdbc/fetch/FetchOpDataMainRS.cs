namespace com.valvirel.core.jdbc.fetch
{
	using ClassMetaData = com.valvirel.core.metadata.ClassMetaData;
	using OID = com.valvirel.core.common.OID;
	using State = com.valvirel.core.common.State;

	using ResultSet = OpenAccess.RT.sql.ResultSet;

	/// <summary> FetchOpData subclass for fetch ops that should read their data from curRS
	/// of FetchResult.
	/// </summary>
	public class FetchOpDataMainRS:FetchOpData
	{
		/// <summary>
		/// The class keeps no state, so one shared instance serves every op.
		/// </summary>
		public static readonly FetchOpDataMainRS INSTANCE = new FetchOpDataMainRS();
		/// <exception cref="SQLException"></exception>
		public override ResultSet getResultSet(FetchResult fetchResult) {
			// Returns whatever result set the FetchResult holds at the moment. This is null for a
			// result that runs no query, such as EmptyProjectionFetchResultImp.
			return fetchResult.getResultSet();
		}
	}
}
