using System;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// Everything that defines a query: its language and text, candidate class, declarations and
	/// the settings for running it. The storage manager compiles a query from it, and the parser
	/// reports back what it found (parameters, uniqueness).
	/// </summary>
	[Serializable]
	public class QueryDetails : java.io.Serializable
	{
		/// <summary>
		/// A filter on the candidate class; it is parsed with the OQL parser, which accepts a bare
		/// boolean expression or where clause.
		/// </summary>
		public const int LANGUAGE_JDOQL = 0;
		/// <summary>
		/// SQL sent to the database as it is.
		/// </summary>
		public const int LANGUAGE_SQL = 1;
		/// <summary>
		/// A whole OQL query (select ... from ...).
		/// </summary>
		public const int LANGUAGE_OQL = 2;

		/// <summary>
		/// Values of the tri-state settings such as unique.
		/// </summary>
		public const int NOT_SET = -1;
		public const int FALSE = 0;
		public const int TRUE = 1;

		public const String OQL = "org.odmg.OQL";
		public const String SQL = "SQL";

		private int language = LANGUAGE_JDOQL;
		private OpenAccess.Reflect.Class candidateClass;
		private bool subClasses = true;
		private String filter;
		private String imports;
		private String parameters;
		private String variables;
		private String ordering;
		private String result;
		private String grouping;
		private OpenAccess.Reflect.Class resultClass;
		private int unique = NOT_SET;
		private bool ignoreCache;
		private bool randomAccess;
		private int maxResultCount;
		private int resultBatchSize;
		private bool cacheable = true;
		private bool debug;
		private OpenAccess.Reflect.Class[] evictionClasses;
		private bool evictionClassesIncludeSubclasses;
		private java.util.ArrayList paramTypes = new java.util.ArrayList();
		private java.util.ArrayList paramNames = new java.util.ArrayList();
		private java.util.ArrayList paramWash = new java.util.ArrayList();

		public QueryDetails()
		{
		}

		/// <summary>
		/// A copy of q, for a new query made from an existing one.
		/// </summary>
		public QueryDetails(QueryDetails q)
		{
			this.language = q.language;
			this.candidateClass = q.candidateClass;
			this.subClasses = q.subClasses;
			this.filter = q.filter;
			this.imports = q.imports;
			this.parameters = q.parameters;
			this.variables = q.variables;
			this.ordering = q.ordering;
			this.result = q.result;
			this.grouping = q.grouping;
			this.resultClass = q.resultClass;
			this.unique = q.unique;
			this.ignoreCache = q.ignoreCache;
			this.randomAccess = q.randomAccess;
			this.maxResultCount = q.maxResultCount;
			this.resultBatchSize = q.resultBatchSize;
			this.cacheable = q.cacheable;
			this.debug = q.debug;
			this.evictionClasses = q.evictionClasses;
			this.evictionClassesIncludeSubclasses = q.evictionClassesIncludeSubclasses;
		}

		/// <summary>
		/// The language constant for a language name given to newQuery: "org.odmg.OQL" for OQL,
		/// "SQL" or the Query.SQL name for SQL, anything else JDOQL.
		/// </summary>
		public static int toLanguage(String name)
		{
			if (name == null)
			{
				return LANGUAGE_JDOQL;
			}
			if (name.Equals(OQL))
			{
				return LANGUAGE_OQL;
			}
			if (name.Equals(SQL) || name.Equals(OpenAccess.RT.Query.SQL))
			{
				return LANGUAGE_SQL;
			}
			return LANGUAGE_JDOQL;
		}

		public virtual int getLanguage()
		{
			return this.language;
		}

		public virtual void setLanguage(int language)
		{
			this.language = language;
		}

		public virtual OpenAccess.Reflect.Class getCandidateClass()
		{
			return this.candidateClass;
		}

		public virtual void setCandidateClass(OpenAccess.Reflect.Class candidateClass)
		{
			this.candidateClass = candidateClass;
		}

		public virtual bool includeSubClasses()
		{
			return this.subClasses;
		}

		public virtual void setSubClasses(bool on)
		{
			this.subClasses = on;
		}

		public virtual String getFilter()
		{
			return this.filter;
		}

		public virtual void setFilter(String filter)
		{
			this.filter = filter;
		}

		public virtual String getImports()
		{
			return this.imports;
		}

		public virtual void setImports(String imports)
		{
			this.imports = imports;
		}

		public virtual String getParameters()
		{
			return this.parameters;
		}

		public virtual void setParameters(String parameters)
		{
			this.parameters = parameters;
		}

		public virtual String getVariables()
		{
			return this.variables;
		}

		public virtual void setVariables(String variables)
		{
			this.variables = variables;
		}

		public virtual String getOrdering()
		{
			return this.ordering;
		}

		public virtual void setOrdering(String ordering)
		{
			this.ordering = ordering;
		}

		public virtual String getResult()
		{
			return this.result;
		}

		public virtual void setResult(String result)
		{
			this.result = result;
		}

		public virtual String getGrouping()
		{
			return this.grouping;
		}

		public virtual void setGrouping(String grouping)
		{
			this.grouping = grouping;
		}

		public virtual OpenAccess.Reflect.Class getResultClass()
		{
			return this.resultClass;
		}

		public virtual void setResultClass(OpenAccess.Reflect.Class resultClass)
		{
			this.resultClass = resultClass;
		}

		/// <summary>
		/// TRUE when the query gives a single result instead of a list, NOT_SET when neither the
		/// user nor the query text said so.
		/// </summary>
		public virtual int getUnique()
		{
			return this.unique;
		}

		public virtual void setUnique(int unique)
		{
			this.unique = unique;
		}

		public virtual bool isIgnoreCache()
		{
			return this.ignoreCache;
		}

		public virtual void setIgnoreCache(bool ignoreCache)
		{
			this.ignoreCache = ignoreCache;
		}

		public virtual bool isRandomAccess()
		{
			return this.randomAccess;
		}

		public virtual void setRandomAccess(bool randomAccess)
		{
			this.randomAccess = randomAccess;
		}

		public virtual int getMaxResultCount()
		{
			return this.maxResultCount;
		}

		public virtual void setMaxResultCount(int maxResultCount)
		{
			this.maxResultCount = maxResultCount;
		}

		public virtual int getResultBatchSize()
		{
			return this.resultBatchSize;
		}

		public virtual void setResultBatchSize(int resultBatchSize)
		{
			this.resultBatchSize = resultBatchSize;
		}

		public virtual bool isCacheable()
		{
			return this.cacheable;
		}

		public virtual void setCacheable(bool cacheable)
		{
			this.cacheable = cacheable;
		}

		/// <summary>
		/// True when the parse tree is to be shown while the query is parsed.
		/// </summary>
		public virtual bool getDebug()
		{
			return this.debug;
		}

		public virtual void setDebug(bool debug)
		{
			this.debug = debug;
		}

		public virtual OpenAccess.Reflect.Class[] getEvictionClasses()
		{
			return this.evictionClasses;
		}

		public virtual bool isEvictionClassesIncludeSubclasses()
		{
			return this.evictionClassesIncludeSubclasses;
		}

		public virtual void setEvictionClasses(OpenAccess.Reflect.Class[] classes, bool includeSubclasses)
		{
			this.evictionClasses = classes;
			this.evictionClassesIncludeSubclasses = includeSubclasses;
		}

		/// <summary>
		/// Records a parameter the parser found: its position (-1 to add it after the others), the
		/// name of its type, its name and whether wildcards in its value are to be translated.
		/// </summary>
		public virtual void parameterParsed(int index, String className, String name, bool washRequired)
		{
			if (index < 0 || index >= this.paramNames.size())
			{
				this.paramTypes.add(className);
				this.paramNames.add(name);
				this.paramWash.add(washRequired ? java.lang.Boolean.TRUE : java.lang.Boolean.FALSE);
			}
			else
			{
				this.paramTypes.set(index, className);
				this.paramNames.set(index, name);
				this.paramWash.set(index, washRequired ? java.lang.Boolean.TRUE : java.lang.Boolean.FALSE);
			}
		}

		/// <summary>
		/// Forgets the parameters found by an earlier parse.
		/// </summary>
		public virtual void clearParsedParameters()
		{
			this.paramTypes.clear();
			this.paramNames.clear();
			this.paramWash.clear();
		}

		public virtual int getParsedParameterCount()
		{
			return this.paramNames.size();
		}

		public virtual String getParsedParameterType(int i)
		{
			return (String) this.paramTypes.get(i);
		}

		public virtual String getParsedParameterName(int i)
		{
			return (String) this.paramNames.get(i);
		}

		public virtual bool isParsedParameterWashRequired(int i)
		{
			return ((java.lang.Boolean) this.paramWash.get(i)).booleanValue();
		}

		public override String ToString()
		{
			String lang = this.language == LANGUAGE_SQL ? "SQL" : (this.language == LANGUAGE_OQL ? "OQL" : "JDOQL");
			return lang + " " + (this.candidateClass == null ? "" : this.candidateClass.getName() + " ") + this.filter;
		}
	}
}
