using System;
using com.ms.vjsharp.cor;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// The engine's query: the JDO Query contract plus the settings an object scope's IQuery
	/// exposes (random access, result limit, fetch size, caching) and the plan sent to the
	/// datastore.
	/// </summary>
	[JavaInterface]
	public interface ValvirelQuery : OpenAccess.RT.Query
	{
		/// <summary>
		/// True when the results can be read in any order, false for forward-only results.
		/// </summary>
		bool isRandomAccess();

		void setRandomAccess(bool on);

		/// <summary>
		/// The most results returned; 0 for no limit.
		/// </summary>
		int getMaxRows();

		void setMaxRows(int amount);

		/// <summary>
		/// How many results are fetched from the datastore at a time.
		/// </summary>
		int getFetchSize();

		void setFetchSize(int value);

		/// <summary>
		/// Whether the results may be kept in the level 2 cache.
		/// </summary>
		void setCacheable(bool on);

		/// <summary>
		/// The classes whose change evicts the cached results of this query.
		/// </summary>
		void setEvictionClasses(OpenAccess.Reflect.Class[] classes, bool includeSubclasses);

		String getFilter();

		/// <summary>
		/// Compiles the query for the given parameter values (null for none) and tells what it
		/// sends to the datastore.
		/// </summary>
		com.valvirel.core.common.query.QueryPlan getPlan(Object[] @params);
	}
}
