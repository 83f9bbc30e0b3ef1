using System;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// The list a query execution returns: the managed instances (or projected values) of the
	/// rows. Closing it drops the results; the query keeps it open until then.
	/// </summary>
	public class QueryResult : java.util.ArrayList
	{
		private ValvirelQueryImp query;

		public QueryResult(ValvirelQueryImp query)
		{
			this.query = query;
		}

		/// <summary>The query that gave these results; null once closed.</summary>
		public virtual ValvirelQueryImp getQuery()
		{
			return query;
		}

		public virtual void close()
		{
			query = null;
			clear();
		}
	}
}
