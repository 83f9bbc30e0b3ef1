using System;

namespace com.valvirel.core.jdbc.fetch
{
	/// <summary>
	/// The pass 2 data of a collection fetched by a query of its own next to the main query:
	/// the fetch result of that query, closed with the main one.
	/// </summary>
	public class ParCollectionFetchResult
	{
		private FetchResult fetchResult;

		public ParCollectionFetchResult(FetchResult fetchResult)
		{
			this.fetchResult = fetchResult;
		}

		public virtual FetchResult getFetchResult()
		{
			return fetchResult;
		}
	}
}
