// Stand-in for ODP.NET's Oracle.DataAccess.Types (see Oracle.DataAccess.Client.cs): the REF CURSOR
// type an output parameter returns. Cursors come only from a server, so none is ever made here.
namespace Oracle.DataAccess.Types
{
	public abstract class OracleRefCursor
	{
		public abstract Oracle.DataAccess.Client.OracleDataReader GetDataReader();
	}
}
