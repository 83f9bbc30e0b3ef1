/*
 * Wraps a query from the persistence manager behind IQuery. A query is built as full OQL, as a
 * filter on a candidate type, as SQL, or from another QueryImpl's query. The two factory methods
 * default to forward-only and ignoring the cache. Execute compiles, checks the argument count and
 * wraps the query in a QueryResult. After compiling, a setter throws when asked to change a value,
 * but setting the current value again is accepted.
 */
using java.lang;
using System;
using System.Resources;
using OpenAccess.SPI;
using com.valvirel.core.jdo;
using com.valvirel.core.metadata;
using com.valvirel.spi;
using OpenAccess;

namespace OpenAccess.RT {
	sealed class QueryImpl : OpenAccess.IQuery {

		private ObjectScope os;
		private com.valvirel.core.jdo.ValvirelQuery query = null;
		private bool isCompiled = false;

		internal QueryImpl(string expression, ObjectScope _os, System.Type candidate) {
			os = _os;
			this.query = MakeQuery(expression, os, candidate);
		}

		internal QueryImpl(OpenAccess.IQuery _query, ObjectScope _os) {
			os = _os;
			// isCompiled starts false here whatever the state of the source query.
			this.query = (com.valvirel.core.jdo.ValvirelQuery) os.ExtendedPersistenceManager.newQuery(((QueryImpl)_query).query);
		}

		internal QueryImpl(string expression, ObjectScope _os, System.Type result, string param) {
			os = _os;
			this.query = MakeSqlQuery(expression, os, result, param);
		}

		internal static com.valvirel.core.jdo.ValvirelQuery MakeQuery(string expression, ObjectScope os, System.Type candidate) {
			com.valvirel.core.jdo.ValvirelQuery query = null;
			if (candidate != null) {
				query = (com.valvirel.core.jdo.ValvirelQuery) os.ExtendedPersistenceManager.newQuery(ClassHelper.FromType(candidate));
				query.setFilter(expression);
			} else {
				// Without a candidate type, the whole expression is parsed under the
				// "org.odmg.OQL" language name.
				query = (com.valvirel.core.jdo.ValvirelQuery) os.ExtendedPersistenceManager.newQuery("org.odmg.OQL", expression);
			}
			query.setRandomAccess(false);
			query.setIgnoreCache(true);
			return query;
		}

		internal static com.valvirel.core.jdo.ValvirelQuery MakeSqlQuery(string expression, ObjectScope os, System.Type result, string param) {
			// When given, result sets the result class and param declares the query's parameters.
			com.valvirel.core.jdo.ValvirelQuery query = (com.valvirel.core.jdo.ValvirelQuery) os.ExtendedPersistenceManager.newQuery("SQL", expression);
			if (result != null) {
				query.setClass(ClassHelper.FromType(result));
			}
			if (param != null) {
				query.declareParameters(param);
			}
			query.setRandomAccess(false);
			query.setIgnoreCache(true);
			return query;
		}

		/// <summary>
		/// The argument-less overload requires the query to declare zero parameters.
		/// </summary>
		public OpenAccess.IQueryResult Execute() {
			Compile();
			((com.valvirel.core.jdo.ValvirelQueryImp)query).checkParamCount(0);
			return new QueryResult(query, true, null);
		}

		public OpenAccess.IQueryResult Execute(params object[] args) {
			Compile();
			((com.valvirel.core.jdo.ValvirelQueryImp)query).checkParamCount(args.Length);
			return new QueryResult(query, true, args);
		}

		/// <summary>
		/// Each call compiles again and locks the settable properties from then on.
		/// </summary>
		public void Compile() {
			query.compile();
			isCompiled = true;
		}

		private void checkCompiled() {
			if (isCompiled) {
				throw BindingSupportImpl.Instance.unsupportedOperation("Changing a query property is not possible after the query has been compiled/executed.");
			}
		}


		public bool ForwardsOnly {
			get {
				return !query.isRandomAccess();
			}
			// Forward-only is stored inverted as random access, so setting true turns random
			// access off.
			set {
				if (value != !query.isRandomAccess()) {
					checkCompiled();
					query.setRandomAccess(!value);
				}
			}
		}


		public bool IgnoreUncommitted {
			get {
				return query.getIgnoreCache();
			}
			set {
				if (value != query.getIgnoreCache()) {
					checkCompiled();
					query.setIgnoreCache(value);
				}
			}
		}

		public int MaxResultCount {
			get {
				return query.getMaxRows();
			}
			set {
				if (value != query.getMaxRows()) {
					checkCompiled();
					query.setMaxRows(value);
				}
			}
		}

		public string BackendQuery {
			get {
				return query.getPlan(null).getDatastoreQuery();
			}
		}

		public string Expression {
			get {
				return query.getFilter();
			}
		}

		/// <summary>
		/// Sets the fetch size and returns this query so calls can be chained.
		/// </summary>
		public OpenAccess.IQuery Prefetch(int number) {
			if (number != query.getFetchSize()) {
				checkCompiled();
				query.setFetchSize(number);
			}
			return this;
		}
	}
}
