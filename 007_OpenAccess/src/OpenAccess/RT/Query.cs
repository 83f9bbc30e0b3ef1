/*
 * Declares a serializable query interface. A query takes a candidate class and candidates, either
 * an Extent or a collection, plus a filter, imports, parameters, variables, ordering, grouping,
 * result, range and extensions. It is then compiled and executed, or used for a bulk delete.
 * Results are released through close or closeAll.
 */
namespace OpenAccess.RT
{
  using System;

  using java.io;
  using odbc =  OpenAccess.Reflect;

  [System.CLSCompliant(false)]
  public interface Query: Serializable
  {
    /// <summary>
    /// Language identifiers; PersistenceManager.newQuery takes a language string next to the query
    /// object.
    /// </summary>
    const string JDOQL = "OpenAccess.RT.query.JDOQL";
    const string SQL = "OpenAccess.RT.query.SQL";

        void setClass(odbc.Class cls);

    void setCandidates(Extent pcs);


        void setCandidates(java.util.Collection pcs);


        void setFilter(string filter);


        void declareImports(string imports);


        void declareParameters(string parameters);


        void declareVariables(string variables);


        void setOrdering(string ordering);


        void setIgnoreCache(bool ignoreCache);


        bool getIgnoreCache();


        void compile();


        object execute();


        object execute(object p1);


        object execute(object p1, object p2);


        /// <summary>
        /// Positional execute overloads stop at three parameters; executeWithArray and
        /// executeWithMap take any number.
        /// </summary>
        object execute(object p1, object p2 , object p3);


        /** Entspricht JDO.
        @param parameters Ein java.util.Map mit den Parameterwerten.
    */
    object executeWithMap(java.util.Map parameters);


    object executeWithArray(object[] parameters);

    
    PersistenceManager getPersistenceManager();


        void close(object queryResult);


        void closeAll();


        void setGrouping(string group);


        void setUnique(bool unique);


        void setResult(string data);


        void setResultClass(odbc.Class cls);


        void setRange(long fromIncl, long toExcl);


        void setRange(string s);

        void addExtension(string key, object value);


        void setExtensions(java.util.Map extensions);


        FetchPlan getFetchPlan();


        long deletePersistentAll(object[] parameters);

        long deletePersistentAll(java.util.Map parameters);

        long deletePersistentAll();

        void setUnmodifiable();

        bool isUnmodifiable();
  }
}
