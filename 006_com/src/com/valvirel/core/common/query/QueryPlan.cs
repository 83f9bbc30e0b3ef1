namespace com.valvirel.core.common.query
{
	/// <summary>
	/// What a query sends to the datastore: the query text (the SQL for a JDBC store) and a
	/// description of how the results are fetched.
	/// </summary>
	public class QueryPlan
	{
		private System.String datastoreQuery;
		private System.String description;

		public QueryPlan(System.String datastoreQuery, System.String description)
		{
			this.datastoreQuery = datastoreQuery;
			this.description = description;
		}

		public virtual System.String getDatastoreQuery()
		{
			return this.datastoreQuery;
		}

		public virtual System.String getDescription()
		{
			return this.description;
		}

		public override System.String ToString()
		{
			return this.datastoreQuery;
		}
	}
}
