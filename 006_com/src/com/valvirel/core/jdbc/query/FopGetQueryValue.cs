using System;
using com.valvirel.core.jdbc.fetch;
using com.valvirel.core.jdbc.metadata;
using com.valvirel.core.jdbc.sql.exp;
using OpenAccess.RT.sql;

namespace com.valvirel.core.jdbc.query
{
	/// <summary>
	/// Reads one value a query selects, a column or an aggregate, from each row. A column is read
	/// through its converter.
	/// </summary>
	public class FopGetQueryValue : FetchOp
	{
		private readonly SqlExp exp;
		private readonly JdbcColumn col;

		public FopGetQueryValue(FetchSpec spec, SqlExp exp) : base(spec)
		{
			this.exp = exp;
			ColumnExp c = exp as ColumnExp;
			// Only a plain column has a converter. An aggregate or other expression gets null and
			// is read with getObject.
			this.col = c == null ? null : c.col;
		}

		public override SqlExp init(SelectExp root)
		{
			return this.exp;
		}

		public override FetchOpData getOutputData()
		{
			return FetchOpDataMainRS.INSTANCE;
		}

		public override void fetch(FetchResult fetchResult, com.valvirel.core.server.StateContainer stateContainer)
		{
			ResultSet rs = getOutputData().getResultSet(fetchResult);
			// getFirstColIndex counts from 0 and ResultSet from 1, so column 0 is read at 1.
			int index = getFirstColIndex() + 1;
			Object value = this.col == null ? rs.getObject(index) : this.col.get(rs, index);
			fetchResult.setData(this, value);
		}

		public override Object getResult(FetchResult fetchResult)
		{
			return fetchResult.getData(this);
		}

		public override String getDescription()
		{
			return this.col == null ? this.exp.ToString() : this.col.ToString();
		}
	}
}
