using System;
using com.valvirel.core.common;
using com.valvirel.core.metadata;
using com.valvirel.core.server;
using OpenAccess.SPI.dataobjects;
using Class = OpenAccess.Reflect.Class;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// A query of a persistence manager. Its settings are kept in QueryDetails; compile has
	/// the storage manager compile it, and execute runs the compiled query through the manager:
	/// the states read come into the manager's cache, the instances of the result are the
	/// managed ones, and the result is a QueryResult list (a single value for a unique query).
	/// Unless the query ignores the cache, changes of the transaction to the classes queried are
	/// flushed first, so the query sees them.
	/// </summary>
	public class ValvirelQueryImp : ValvirelQuery
	{
		private readonly PMProxy pm;
		private QueryDetails qd;
		private CompiledQuery compiled;
		private bool unmodifiable;
		private OpenAccess.RT.FetchPlan fetchPlan;
		private readonly java.util.ArrayList openResults = new java.util.ArrayList();

		/// <summary>A query of the given language (null for a filter on cls) and text.</summary>
		public ValvirelQueryImp(PMProxy pm, String language, String text, Class cls, java.util.Collection candidates)
		{
			this.pm = pm;
			qd = new QueryDetails();
			qd.setLanguage(QueryDetails.toLanguage(language));
			qd.setCandidateClass(cls);
			qd.setFilter(text);
			qd.setIgnoreCache(pm.getIgnoreCache());
			if (candidates != null)
			{
				setCandidates(candidates);
			}
		}

		/// <summary>The named query of class cmd declared in the mapping.</summary>
		public static ValvirelQueryImp createNamedQuery(PMProxy pm, ClassMetaData cmd, String queryName)
		{
			java.util.ArrayList queries = cmd.jdoClass == null ? null : cmd.jdoClass.queries;
			for (int i = 0; queries != null && i < queries.size(); i++)
			{
				com.valvirel.core.metadata.parser.JdoQuery jq = (com.valvirel.core.metadata.parser.JdoQuery) queries.get(i);
				if (queryName.Equals(jq.name))
				{
					ValvirelQueryImp q = new ValvirelQueryImp(pm, jq.language, jq.filter, cmd.cls, null);
					q.qd.setParameters(jq.parameters);
					q.qd.setVariables(jq.variables);
					q.qd.setOrdering(jq.ordering);
					q.qd.setIgnoreCache(jq.ignoreCache);
					return q;
				}
			}
			throw BindingSupportImpl.getInstance().invalidOperation("The class " + cmd.qname + " has no query named '" + queryName + "'");
		}

		/// <summary>Takes over the settings of another query (newQuery(Object)).</summary>
		public virtual void initFrom(ValvirelQueryImp other)
		{
			qd = new QueryDetails(other.qd);
		}

		private void checkModifiable()
		{
			if (unmodifiable)
			{
				throw BindingSupportImpl.getInstance().invalidOperation("The query is unmodifiable");
			}
			compiled = null;
		}

		// ---------------------------------------------------------------- settings

		public virtual void setClass(Class cls)
		{
			checkModifiable();
			if (qd.getLanguage() == QueryDetails.LANGUAGE_SQL)
			{
				qd.setResultClass(cls);
			}
			qd.setCandidateClass(cls);
		}

		public virtual void setCandidates(OpenAccess.RT.Extent pcs)
		{
			checkModifiable();
			qd.setCandidateClass(pcs.getCandidateClass());
			qd.setSubClasses(pcs.hasSubclasses());
		}

		/// <summary>Queries run on the database; a collection of candidates is not
		/// supported.</summary>
		public virtual void setCandidates(java.util.Collection pcs)
		{
			throw BindingSupportImpl.getInstance().unsupported("Queries on a collection of candidates");
		}

		public virtual void setFilter(String filter)
		{
			checkModifiable();
			qd.setFilter(filter);
		}

		public virtual String getFilter()
		{
			return qd.getFilter();
		}

		public virtual void declareImports(String imports)
		{
			checkModifiable();
			qd.setImports(imports);
		}

		public virtual void declareParameters(String parameters)
		{
			checkModifiable();
			qd.setParameters(parameters);
		}

		public virtual void declareVariables(String variables)
		{
			checkModifiable();
			qd.setVariables(variables);
		}

		public virtual void setOrdering(String ordering)
		{
			checkModifiable();
			qd.setOrdering(ordering);
		}

		public virtual void setIgnoreCache(bool ignoreCache)
		{
			qd.setIgnoreCache(ignoreCache);
		}

		public virtual bool getIgnoreCache()
		{
			return qd.isIgnoreCache();
		}

		public virtual void setGrouping(String group)
		{
			checkModifiable();
			qd.setGrouping(group);
		}

		public virtual void setUnique(bool unique)
		{
			checkModifiable();
			qd.setUnique(unique ? QueryDetails.TRUE : QueryDetails.FALSE);
		}

		public virtual void setResult(String data)
		{
			checkModifiable();
			qd.setResult(data);
		}

		public virtual void setResultClass(Class cls)
		{
			checkModifiable();
			qd.setResultClass(cls);
		}

		/// <summary>Results from fromIncl (inclusive) to toExcl (exclusive); only ranges from
		/// the first result are supported (a maximum count).</summary>
		public virtual void setRange(long fromIncl, long toExcl)
		{
			checkModifiable();
			if (fromIncl != 0)
			{
				throw BindingSupportImpl.getInstance().unsupported("A query range that does not start at 0");
			}
			qd.setMaxResultCount(toExcl >= int.MaxValue ? 0 : (int) toExcl);
		}

		public virtual void setRange(String s)
		{
			String[] parts = s.Split(',');
			if (parts.Length != 2)
			{
				throw BindingSupportImpl.getInstance().illegalArgument("Invalid range: '" + s + "'");
			}
			setRange(long.Parse(parts[0].Trim()), long.Parse(parts[1].Trim()));
		}

		public virtual void addExtension(String key, Object value)
		{
			throw BindingSupportImpl.getInstance().unsupported("Query extension '" + key + "'");
		}

		public virtual void setExtensions(java.util.Map extensions)
		{
			if (extensions != null && !extensions.isEmpty())
			{
				throw BindingSupportImpl.getInstance().unsupported("Query extensions");
			}
		}

		public virtual bool isRandomAccess()
		{
			return qd.isRandomAccess();
		}

		public virtual void setRandomAccess(bool on)
		{
			qd.setRandomAccess(on);
		}

		public virtual int getMaxRows()
		{
			return qd.getMaxResultCount();
		}

		public virtual void setMaxRows(int amount)
		{
			checkModifiable();
			qd.setMaxResultCount(amount);
		}

		public virtual int getFetchSize()
		{
			return qd.getResultBatchSize();
		}

		public virtual void setFetchSize(int value)
		{
			qd.setResultBatchSize(value);
		}

		public virtual void setCacheable(bool on)
		{
			qd.setCacheable(on);
		}

		public virtual void setEvictionClasses(Class[] classes, bool includeSubclasses)
		{
			qd.setEvictionClasses(classes, includeSubclasses);
		}

		public virtual OpenAccess.RT.FetchPlan getFetchPlan()
		{
			if (fetchPlan == null)
			{
				fetchPlan = new FetchPlanImp(OpenAccess.RT.FetchPlan.DEFAULT);
			}
			return fetchPlan;
		}

		public virtual void setUnmodifiable()
		{
			unmodifiable = true;
		}

		public virtual bool isUnmodifiable()
		{
			return unmodifiable;
		}

		public virtual OpenAccess.RT.PersistenceManager getPersistenceManager()
		{
			return pm;
		}

		// ---------------------------------------------------------------- compile and run

		public virtual void compile()
		{
			if (compiled == null)
			{
				compiled = pm.getRealPM().getStorageManager().compileQuery(qd);
			}
		}

		/// <summary>What the query sends to the database.</summary>
		public virtual com.valvirel.core.common.query.QueryPlan getPlan(Object[] @params)
		{
			compile();
			return ((com.valvirel.core.jdbc.query.JdbcCompiledQuery) compiled).getQueryPlan();
		}

		/// <summary>Fails unless count values are given for the parameters the query declares.</summary>
		public virtual void checkParamCount(int count)
		{
			compile();
			int expected = ((com.valvirel.core.jdbc.query.JdbcCompiledQuery) compiled).getParamCount();
			if (count != expected)
			{
				throw BindingSupportImpl.getInstance().invalidOperation("The query takes " + expected + " parameter(s) but " + count + " were given");
			}
		}

		public virtual Object execute()
		{
			return executeWithArray(new Object[0]);
		}

		public virtual Object execute(Object p1)
		{
			return executeWithArray(new Object[] { p1 });
		}

		public virtual Object execute(Object p1, Object p2)
		{
			return executeWithArray(new Object[] { p1, p2 });
		}

		public virtual Object execute(Object p1, Object p2, Object p3)
		{
			return executeWithArray(new Object[] { p1, p2, p3 });
		}

		/// <summary>The values are taken in the order the parameters are declared.</summary>
		public virtual Object executeWithMap(java.util.Map parameters)
		{
			compile();
			String decl = qd.getParameters();
			if (decl == null || decl.Trim().Length == 0)
			{
				return executeWithArray(new Object[0]);
			}
			String[] parts = decl.Split(',');
			Object[] values = new Object[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				String p = parts[i].Trim();
				int space = p.LastIndexOf(' ');
				values[i] = parameters.get(space < 0 ? p : p.Substring(space + 1).Trim());
			}
			return executeWithArray(values);
		}

		/// <summary>
		/// Runs the query: instances in parameters become their OIDs, the rows are read with
		/// the states of the instances, which go into the cache, and the OIDs of the rows become
		/// the managed instances.
		/// </summary>
		public virtual Object executeWithArray(Object[] parameters)
		{
			ValvirelPersistenceManagerImp rpm = pm.getRealPM();
			rpm.checkNonTxRead();
			if (!qd.isIgnoreCache() && rpm.isActive())
			{
				rpm.flushIfDepOn(null);
			}
			compile();
			Object[] values = new Object[parameters == null ? 0 : parameters.Length];
			for (int i = 0; i < values.Length; i++)
			{
				Object v = parameters[i];
				if (v is PersistenceCapable)
				{
					v = rpm.getInternalOID((PersistenceCapable) v).getAvailableOID();
				}
				values[i] = v;
			}
			QueryResultContainer container = pm.getAllQueryResults(compiled, values);
			pm.addToCache(container.container);
			QueryResult result = new QueryResult(this);
			for (int i = 0; i < container.size(); i++)
			{
				result.add(resolve(rpm, container.get(i)));
			}
			if (((com.valvirel.core.jdbc.query.JdbcCompiledQuery) compiled).isUnique())
			{
				if (result.size() > 1)
				{
					throw BindingSupportImpl.getInstance().query("The unique query gave " + result.size() + " results");
				}
				return result.size() == 0 ? null : result.get(0);
			}
			openResults.add(result);
			return result;
		}

		/// <summary>A row value for the user: an OID becomes its instance, the values of an
		/// array row each.</summary>
		private static Object resolve(ValvirelPersistenceManagerImp rpm, Object v)
		{
			if (v is OID)
			{
				return rpm.getObjectById(v, false);
			}
			Object[] row = v as Object[];
			if (row != null)
			{
				for (int i = 0; i < row.Length; i++)
				{
					row[i] = resolve(rpm, row[i]);
				}
			}
			return v;
		}

		/// <summary>Deletes the instances the query gives and returns how many.</summary>
		public virtual long deletePersistentAll(Object[] parameters)
		{
			return deleteResult(executeWithArray(parameters));
		}

		public virtual long deletePersistentAll(java.util.Map parameters)
		{
			return deleteResult(executeWithMap(parameters));
		}

		/// <summary>Deletes the instances of a query result (a list, or the single value of a
		/// unique query) and returns how many.</summary>
		private long deleteResult(Object r)
		{
			if (r == null)
			{
				return 0;
			}
			if (!(r is java.util.List))
			{
				pm.deletePersistent(r);
				return 1;
			}
			java.util.List list = (java.util.List) r;
			pm.deletePersistentAll(list);
			return list.size();
		}

		public virtual long deletePersistentAll()
		{
			return deletePersistentAll(new Object[0]);
		}

		public virtual void close(Object queryResult)
		{
			QueryResult r = queryResult as QueryResult;
			if (r != null)
			{
				r.close();
				openResults.remove(r);
			}
		}

		public virtual void closeAll()
		{
			for (int i = 0; i < openResults.size(); i++)
			{
				((QueryResult) openResults.get(i)).close();
			}
			openResults.clear();
		}
	}
}
