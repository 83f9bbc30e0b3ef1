using System;
using OpenAccess.RT;
using Class = OpenAccess.Reflect.Class;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// The instances of a class (and its subclasses when asked) in a persistence manager. Each
	/// iterator runs a query of the class without a filter.
	/// </summary>
	public class ExtentImp : Extent
	{
		/// <summary>
		/// Maps each iterator handed out to the query result behind it, so that close(it) and
		/// closeAll can close the results.
		/// </summary>
		private readonly PMProxy pm;
		private readonly Class cls;
		private readonly bool subclasses;
		private readonly java.util.HashMap openResults = new java.util.HashMap();
		private FetchPlan fetchPlan;

		public ExtentImp(PMProxy pm, Class cls, bool subclasses)
		{
			this.pm = pm;
			this.cls = cls;
			this.subclasses = subclasses;
		}

		/// <summary>
		/// The query has no filter and this extent as its candidates. Each call registers a new
		/// result, which stays open until close or closeAll.
		/// </summary>
		public virtual java.util.Iterator iterator()
		{
			ValvirelQueryImp q = new ValvirelQueryImp(pm, null, null, cls, null);
			q.setCandidates(this);
			QueryResult r = (QueryResult) q.execute();
			java.util.Iterator it = r.iterator();
			openResults.put(it, r);
			return it;
		}

		public virtual bool hasSubclasses()
		{
			return subclasses;
		}

		public virtual Class getCandidateClass()
		{
			return cls;
		}

		public virtual PersistenceManager getPersistenceManager()
		{
			return pm;
		}

		public virtual void closeAll()
		{
			for (java.util.Iterator i = openResults.values().iterator(); i.hasNext();)
			{
				((QueryResult) i.next()).close();
			}
			openResults.clear();
		}

		/// <summary>
		/// An iterator not from this extent, or one already closed, is not in the map and is
		/// ignored.
		/// </summary>
		public virtual void close(java.util.Iterator it)
		{
			QueryResult r = (QueryResult) openResults.remove(it);
			if (r != null)
			{
				r.close();
			}
		}

		/// <summary>
		/// Created on first use, and the same plan is returned afterwards.
		/// </summary>
		public virtual FetchPlan getFetchPlan()
		{
			if (fetchPlan == null)
			{
				fetchPlan = new com.valvirel.core.metadata.FetchPlanImp();
			}
			return fetchPlan;
		}
	}
}
