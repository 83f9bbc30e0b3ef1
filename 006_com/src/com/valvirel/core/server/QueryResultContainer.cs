using System;
using com.valvirel.core.common;

namespace com.valvirel.core.server
{
	/// <summary>
	/// A batch of query results: the result rows (OIDs of the instances, or projected values)
	/// and the states read with them. allResults is true once the query has no more rows.
	/// </summary>
	public class QueryResultContainer
	{
		public readonly StatesReturned container;
		public readonly java.util.ArrayList results = new java.util.ArrayList();
		public bool allResults;

		public QueryResultContainer(StatesReturned container)
		{
			this.container = container;
		}

		public virtual int size()
		{
			return results.size();
		}

		public virtual Object get(int i)
		{
			return results.get(i);
		}
	}
}
