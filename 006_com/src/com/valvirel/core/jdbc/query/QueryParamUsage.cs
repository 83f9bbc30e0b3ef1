using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdbc.sql.exp;
using com.valvirel.core.jdo.query;

namespace com.valvirel.core.jdbc.query
{
	/// <summary>
	/// A use of a query parameter in the SQL: which declared parameter gives the value and, when
	/// the parameter is compared with a column, that column, whose converter sets the value.
	/// </summary>
	public class QueryParamUsage : ParamExp.Usage
	{
		public ParamNode param;
		public JdbcColumn col;

		public QueryParamUsage(ParamNode param)
		{
			this.param = param;
		}
	}
}
