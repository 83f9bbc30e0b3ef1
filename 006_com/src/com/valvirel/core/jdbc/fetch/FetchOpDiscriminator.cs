/*
 * A FetchOp that wraps a delegate op and passes almost every member through to it, so SQL
 * generation, column indexes, output data, plan printing and the op index all belong to the
 * delegate. The exception is fetch, which does not read the delegate directly but calls
 * FetchResult.fetchCachedDiscr, so the result can cache the discriminator value. fetchImp is the
 * path that really reads the value through the delegate.
 */
using System;
using com.ms.vjsharp.cor;

namespace com.valvirel.core.jdbc.fetch
{
	using SqlExp = com.valvirel.core.jdbc.sql.exp.SqlExp;
	using SelectExp = com.valvirel.core.jdbc.sql.exp.SelectExp;
	using StateContainer = com.valvirel.core.server.StateContainer;

	using ResultSet = OpenAccess.RT.sql.ResultSet;
	using SQLException = OpenAccess.RT.sql.SQLException;

	using OutputStreamWriter = java.io.OutputStreamWriter;
	using PrintWriter = java.io.PrintWriter;

	/// <summary>
	/// Fetch operation for a hidden
	/// column to retrieve a discriminator value which should be cached
	/// in the FetchResult
	/// </summary>
	public class FetchOpDiscriminator:FetchOp {
		/// <summary>
		/// Holds all of this op's real state; this object's own index and firstColIndex from
		/// FetchOp are never read.
		/// </summary>
		private FetchOp delegateFetchOp;
		/// <summary>
		/// Create a new fetch operation for a discriminator.
		/// </summary>
		public FetchOpDiscriminator(FetchSpec spec, FetchOp del):base(spec) {
			// The spec given to the base is stored, but getSpec returns the delegate's spec, and
			// EmptyProjectionFetchResultImp.checkOp compares op.getSpec() against its own spec by
			// reference.
			delegateFetchOp = del;
		}

		/// <summary>
		/// Returns the delegate's expression, so the selected column is the delegate's column.
		/// </summary>
		public override SqlExp init(SelectExp root) {
			SqlExp virtExp = delegateFetchOp.init(root);
			return virtExp;
		}

		public override FetchOpData getOutputData() {
			FetchOpData fetchOpData = delegateFetchOp.getOutputData();
			return fetchOpData;
		}

		/// <exception cref="SQLException"></exception>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void fetch(FetchResult fetchResult, StateContainer stateContainer) {
			// In EmptyProjectionFetchResultImp, fetchCachedDiscr throws RuntimeException, so
			// fetching through this op on that result type fails.
			fetchResult.fetchCachedDiscr(this, stateContainer);
		}
		/// <summary>
		/// Reads straight through the delegate and skips the FetchResult's fetchCachedDiscr step.
		/// </summary>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void fetchImp(FetchResult fetchResult, StateContainer stateContainer) {
			/* Fetch the value from the resultset */
			delegateFetchOp.fetch(fetchResult, stateContainer);
		}
		/// <summary>
		/// Column positions live only in the delegate; for example, setFirstColIndex(5) followed by
		/// offsetFirstColIndex(2) makes getFirstColIndex return 7.
		/// </summary>
		public override void setFirstColIndex(int firstColIndex) {
			delegateFetchOp.setFirstColIndex(firstColIndex);
		}

		/// <summary> Enables fetchOp to reuse the input fetchOpData of another fetchOp by offseting 
		/// its firstColumnIndex to the firstColumnIndex of the other fetchOp.
		/// The fetchOp will then read from the same ResultSetColumns.
		/// </summary>
		public override void offsetFirstColIndex(int offset) {
			delegateFetchOp.offsetFirstColIndex(offset);
		}

		/// <returns> Returns the firstColIndex.
		/// 
		/// </returns>
		public override int getFirstColIndex() {
			int getFirstColIndexRet = delegateFetchOp.getFirstColIndex();
			return getFirstColIndexRet;
		}

		/// <exception cref="SQLException"></exception>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public override void fetchPass2(FetchResult fetchResult, object[] @params, StateContainer stateContainer) {
			delegateFetchOp.fetchPass2(fetchResult, @params, stateContainer);
		}

		public override String getDescription() {
			String getDescriptionRet = delegateFetchOp.getDescription();
			return getDescriptionRet;
		}

		public override void printPlan(java.io.PrintStream p, String indent) {
			delegateFetchOp.printPlan(p, indent);
		}

		public override String getName() {
			String getNameRet = delegateFetchOp.getName();
			return getNameRet;
		}

		public override void generateSQL() {
			delegateFetchOp.generateSQL();
		}

		public override void fetchResultClosed(FetchResult fetchResult) {
			delegateFetchOp.fetchResultClosed(fetchResult);
		}

		public override Object getResult(FetchResult fetchResult) {
			Object getResultRet = delegateFetchOp.getResult(fetchResult);
			return getResultRet;
		}

		public override int getResultType() {
			int getResultTypeRet = delegateFetchOp.getResultType();
			return getResultTypeRet;
		}

		public override FetchSpec getSpec() {
			FetchSpec getSpecRet = delegateFetchOp.getSpec();
			return getSpecRet;
		}

		/// <summary>
		/// Because the index is forwarded, setIndex(3) on this op makes both ops use slot 3 in the
		/// FetchResult's per-row data, since EmptyProjectionFetchResultImp.getData and setData
		/// index by op.getIndex().
		/// </summary>
		public override int getIndex() {
			int getIndexRet = delegateFetchOp.getIndex();
			return getIndexRet;
		}

		public override void setIndex(int index) {
			delegateFetchOp.setIndex(index);
		}

		public override java.lang.RuntimeException notImplemented() {
			java.lang.RuntimeException notImplementedRet = delegateFetchOp.notImplemented();
			return notImplementedRet;
		}

		public override java.lang.RuntimeException notImplemented(String msg) {
			java.lang.RuntimeException notImplementedRet = delegateFetchOp.notImplemented(msg);
			return notImplementedRet;
		}

		public override java.lang.RuntimeException @internal(String msg) {
			java.lang.RuntimeException internalRet = delegateFetchOp.@internal(msg);
			return internalRet;
		}
		/// <summary>
		/// Error messages built with this op's ToString therefore show the delegate, not the
		/// wrapper.
		/// </summary>
		public override String ToString() {
			String toStringRet = delegateFetchOp.ToString();
			return toStringRet;
		}

		public override String toStringImp() {
			String toStringImpRet = delegateFetchOp.toStringImp();
			return toStringImpRet;
		}
	}
}
