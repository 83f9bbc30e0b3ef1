using System;
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;

namespace com.valvirel.core.jdbc.fetch
{
	using OID = com.valvirel.core.common.OID;
	using State = com.valvirel.core.common.State;
	using ClassMetaData = com.valvirel.core.metadata.ClassMetaData;
	using StateContainer = com.valvirel.core.server.StateContainer;

	using StringBuffer = java.lang.StringBuffer;
	using IOException = java.io.IOException;
	using PrintWriter = java.io.PrintWriter;

	/// <summary> Options controling how a fetch result is produced for complex queries.
	/// *
	/// * @see FetchSpec
	/// * @see FetchResult
	/// * @see FetchResultImp
	/// * @see FetchResultFactory
	/// 
	/// </summary>
	public class FetchOptions {
		/*
		The following settings are used when constructing a FetchResult object
		from a FetchSpec.
		*/
		/// <summary> Set to true, to fetch result batches in the background in order to
		/// provide an appearance of immediate execution. Should be set to
		/// true if the maximum number of objects in the fetch result is
		/// unknown. If this option is set to false, the new FetchResult object
		/// returned by executing the fetch spec will block until either the
		/// execution of the query is ended (maxRow is reached or query returns
		/// no more results) or until the jdbc connection buffer is filled.
		/// <br> This option does not apply to the following methods used for
		/// executing subqueries:<ul>
		/// <li> executeSubquery(FetchOp dataSource)
		/// <li> executeSubqueryAsScalarList(FetchOp dataSource)
		/// <li> executeSubqueryAsCollectionList(FetchOp dataSource)
		/// <li> executeAsTempTable
		/// </ul>
		/// In all of the above executeSubquery methods the specified FetchOp
		/// dataSource results are buffered before creating the subquery because 
		/// the subquery owns its jdbc connection and all intermediate results must be 
		/// returned.
		/// <br> Furthermore this option will be ignored and treated as false
		/// if the maximum
		/// number of rows are computed (e.g. to provide a count or determin
		/// if the query is empty).
		/// </summary>
		private bool useParallelQueries;
		/// <summary> If set to true, queries containing more than one fetch plan with a FetchOpContextMany
		/// will use an database left outer join to execute the query, in order to eliminate
		/// additional sql statement executions. E.g. the following query will be optimized:
		/// <br><code>PersistentCollections.queryList(pm, "select * from Employee e where e.name like 'Tom*'", null).get(1)</code><br>
		/// If set to false, each fetch plan will be executed in a separate sql statement, solely based
		/// on the result objects of the root plan. This may be more efficient, where the join does
		/// produce to many rows which result in the same object, getting filtered by the FetchResult
		/// iterator on retrieval.
		/// <font color="red">This option can not be used in conjunction with a combined pagesize/parallel fetch strategy.</font>
		/// </summary>
		private bool useOneToManyJoin;

		/// <summary>
		/// useParallelQueries keeps the bool default of false, so a default instance has both
		/// options off.
		/// </summary>
		public FetchOptions() {
			useOneToManyJoin = false;
		}

		/// <exception cref="CloneNotSupportedException"></exception>
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		[JavaFlags(4227076)]
		public virtual object MemberwiseClone()
		{
			ObjectImpl.clone(this);
			// Both fields are bools, so the shallow copy shares nothing with the original and can
			// be changed on its own.
			object o = base.MemberwiseClone();
			return o;
		}
		[JavaFlags(4227073)]
		public override String ToString() {
			String s = ObjectImpl.jloToString(this);
			return s;
		}
		/// <summary>
		/// The order is one-to-many join first, then parallel queries. This is the reverse of the
		/// field declarations. Both are bool, so swapped arguments still compile and silently flip
		/// the options.
		/// </summary>
		public FetchOptions(bool useOneToManyJoin, bool useParallelQueries) {
			this.useOneToManyJoin = false;
			this.useOneToManyJoin = useOneToManyJoin; 
			this.useParallelQueries = useParallelQueries;
		} 

		/// <summary> Set to true, to fetch result batches in the background in order to
		/// provide an appearance of immediate execution. Should be set to
		/// true if the maximum number of objects in the fetch result is
		/// unknown. If this option is set to false, the new FetchResult object
		/// returned by executing the fetch spec will block until either the
		/// execution of the query is ended (maxRow is reached or query returns
		/// no more results) or until the jdbc connection buffer is filled.
		/// <br> This option does not apply to the following methods used for
		/// executing subqueries:<ul>
		/// <li> executeSubquery(FetchOp dataSource)
		/// <li> executeSubqueryAsScalarList(FetchOp dataSource)
		/// <li> executeSubqueryAsCollectionList(FetchOp dataSource)
		/// <li> executeAsTempTable
		/// </ul>
		/// In all of the above executeSubquery methods the specified FetchOp
		/// dataSource results are buffered before creating the subquery because 
		/// the subquery owns its jdbc connection and all intermediate results must be 
		/// returned.
		/// <br> Furthermore this option will be ignored and treated as false
		/// if the maximum
		/// number of rows are computed (e.g. to provide a count or determin
		/// if the query is empty).
		/// </summary>
		public virtual void setUseParallelQueries(bool useParallelQueries) {
			// The value is stored as given. This class does not check it against the one-to-many
			// join option or any page size setting.
			this.useParallelQueries = useParallelQueries;
		}

		/// <summary> Set to true, to fetch result batches in the background in order to
		/// provide an appearance of immediate execution. Should be set to
		/// true if the maximum number of objects in the fetch result is
		/// unknown. If this option is set to false, the new FetchResult object
		/// returned by executing the fetch spec will block until either the
		/// execution of the query is ended (maxRow is reached or query returns
		/// no more results) or until the jdbc connection buffer is filled.
		/// <br> This option does not apply to the following methods used for
		/// executing subqueries:<ul>
		/// <li> executeSubquery(FetchOp dataSource)
		/// <li> executeSubqueryAsScalarList(FetchOp dataSource)
		/// <li> executeSubqueryAsCollectionList(FetchOp dataSource)
		/// <li> executeAsTempTable
		/// </ul>
		/// In all of the above executeSubquery methods the specified FetchOp
		/// dataSource results are buffered before creating the subquery because 
		/// the subquery owns its jdbc connection and all intermediate results must be 
		/// returned.
		/// <br> Furthermore this option will be ignored and treated as false
		/// if the maximum
		/// number of rows are computed (e.g. to provide a count or determin
		/// if the query is empty).
		/// </summary>
		public virtual bool isUseParallelQueries() {
			// This returns the stored flag only. Treating it as false for count queries is not
			// done here.
			bool isUseParallelQueriesRet = useParallelQueries;
			return isUseParallelQueriesRet;
		}

		/// <summary> If set to true, queries containing more than one fetch plan with a FetchOpContextMany
		/// will use an database left outer join to execute the query, in order to eliminate
		/// additional sql statement executions. E.g. the following query will be optimized:
		/// <br><code>PersistentCollections.queryList(pm, "select * from Employee e where e.name like 'Tom*'", null).get(1)</code><br>
		/// The projection of the abvoce query is <code>"e.manager"</code>, and <i>pc</i> contains an <i>Employee</i> known to be from DB.
		/// Using an outer join, the query will get executed in a single SQL statement, as a
		/// collection of <code>Manager</code>s will get instantiated for <code>pc</code>, and provided as
		/// a query result.
		/// If set to false, each fetch plan will be executed in a separate sql statement, solely based
		/// on the result objects of the root plan. This may be more efficient, where the join does
		/// produce to many rows which result in the same object, getting filtered by the FetchResult
		/// iterator on retrieval.
		/// <font color="red">Use of one to many join strategy is incompatible with page size strategie.</font>
		/// </summary>
		public virtual void setUseOneToManyJoin(bool useOneToManyJoin) {
			// The value is stored as given, with no check against useParallelQueries, although the
			// two are described as not combinable with a paged parallel strategy.
			this.useOneToManyJoin = useOneToManyJoin;
		}	

		/// <summary> If set to true, queries containing more than one fetch plan with a FetchOpContextMany
		/// will use an database left outer join to execute the query, in order to eliminate
		/// additional sql statement executions. E.g. the following query will be optimized:
		/// <br><code>PersistentCollections.queryList(pm, "select * from Employee e where e.name like 'Tom*'", null).get(1)</code><br>
		/// If set to false, each fetch plan will be executed in a separate sql statement, solely based
		/// on the result objects of the root plan. This may be more efficient, where the join does
		/// produce to many rows which result in the same object, getting filtered by the FetchResult
		/// iterator on retrieval.
		/// <font color="red">This option can not be used in conjunction with a combined pagesize/parallel fetch strategy.</font>
		/// </summary>
		public virtual bool isUseOneToManyJoin() {
			// This returns the stored flag only. Whether a query actually has several
			// FetchOpContextMany plans is not looked at here.
			bool isUseOneToManyJoinRet = useOneToManyJoin;
			return isUseOneToManyJoinRet;
		}
	}
}
