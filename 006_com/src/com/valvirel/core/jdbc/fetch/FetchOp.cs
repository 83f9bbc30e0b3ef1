using System;
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;

namespace com.valvirel.core.jdbc.fetch
{
	using OID = com.valvirel.core.common.OID;
	using SqlExp = com.valvirel.core.jdbc.sql.exp.SqlExp;
	using SelectExp = com.valvirel.core.jdbc.sql.exp.SelectExp;
	using StateContainer = com.valvirel.core.server.StateContainer;
	using BindingSupportImpl = com.valvirel.core.common.BindingSupportImpl;
	using PreparedStatement = OpenAccess.RT.sql.PreparedStatement;
	using ResultSet = OpenAccess.RT.sql.ResultSet;
	using SQLException = OpenAccess.RT.sql.SQLException;

	using StringBuffer = java.lang.StringBuffer;
	using RuntimeException = java.lang.RuntimeException;
	using IOException = java.io.IOException;
	using PrintStream = java.io.PrintStream;

	/// <summary>
	/// This is component of the fetch plan. FetchOps are linked in a list by FetchSpec.
	/// FetchSpec. Each FetchOp defines one fetch operation that is applied to every record
	/// returned by a query. Each output produced by a fetch operation is addressed by
	/// an index. Fetch ops are created by the factory methods of FetchSpec and are
	/// programmed to get their data from a JDBC result set using ResultSet.getXXX(index)
	/// method calls. 
	/// 
	/// Many of the fetch op computate output data form the argument data provided. 
	/// These will also note the indexes of these args in their index attributes. Callers
	/// of the factory methods of FetchSpec must make sure that all args have
	/// been previously added the output list with fetchSpec.addFetchOp(fetchOp).
	/// </summary>
	/// <seealso cref="FetchResult">
	/// 
	/// </seealso>
	public abstract class FetchOp
	{
		/// <summary>
		/// Position of this op in its FetchSpec. FetchResult uses it as the slot in its per-row and
		/// pass-2 data arrays, so it must be set before any fetch.
		/// </summary>
		private int index;
		/// <summary> The index of the first column that contains data required for
		/// constructing output of this fetch op. 
		/// </summary>
		private int firstColIndex;
		/// <summary> SQL expression (for single value ops) or SELECT expression
		/// (for named value ops). Each call to init() must return the
		/// same instance.
		/// </summary>
		[JavaFlags(4)]
		public SqlExp seExp;

		/// <summary>
		/// Fixed at construction. A FetchResult compares it by reference against its own spec.
		/// </summary>
		[JavaFlags(20)]
		public readonly FetchSpec spec;

		public FetchOp(FetchSpec spec) {
			this.spec = spec;
		}


		/// <param name="firstColIndex"> the index to set
		/// 
		/// </param>
		public virtual void setFirstColIndex(int firstColIndex) {
			this.firstColIndex = firstColIndex;
		}

		/// <summary> Enables fetchOp to reuse the input fetchOpData of another fetchOp by offseting 
		/// its firstColumnIndex to the firstColumnIndex of the other fetchOp.
		/// The fetchOp will then read from the same ResultSetColumns.
		/// </summary>
		public virtual void offsetFirstColIndex(int offset) {
			// The offset is added, so repeated calls accumulate. A firstColIndex of 3 offset by 5
			// becomes 8.
			firstColIndex += offset;
		}

		/// <returns> Returns the firstColIndex.
		/// 
		/// </returns>
		public virtual int getFirstColIndex() {
			int getFirstColIndexRet = firstColIndex;
			return getFirstColIndexRet;
		}

		/// <summary> Default calls spec.addFetchOp. Not for use by custorm fetch ops.</summary>
		public virtual void addToFSpec(bool includeInResult, bool prepend) {
			// prepend and includeInResult are passed through unchanged. Where the op is placed and
			// whether it is returned is decided by the spec.
			spec.addFetchOpImp(this, includeInResult, prepend);
		}

		/// <summary> This is used by intra context level oneToMany relationship fetching and
		/// for polymorphic class mapping fetching. Subclasses which custom fetches
		/// should override this method only.
		/// </summary>
		/// <param name="fetchResult">  The FetchResult being constructed.
		/// </param>
		/// <param name="params">       actual binding parameters values passed to fetch.
		/// </param>
		/// <param name="stateContainer">   An optional stateContainer used for instantiating
		/// objects.
		/// </param>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public virtual void fetchPass2(FetchResult fetchResult, object[] @params, StateContainer stateContainer)
		{
		}

		/// <summary> Print the execution plan of this fetch op. ReWrite this in case
		/// of fetch ops that do parallel fetching or have child ops. 
		/// </summary>
		public virtual void printPlan(PrintStream p, String indent) {
			// Prints a single line made of the indent, the index, the name and the description.
			// Ops with children must override this to show them.
			p.println(indent + getIndex() + ": " + getName() + " " + getDescription());
		}


		public virtual String getName() {
			String n = ObjectImpl.getClass(this).getName();
			// A class name containing ".Fop" is shortened to the text after it. For example
			// "x.y.FopColumn" gives "Column".
			int i = StringImpl.lastIndexOf(n, ".Fop");
			if (i < 0) {
				// Without ".Fop" the simple class name is used. If the name has no dot at all,
				// lastIndexOf gives -1 and the whole name is kept.
				i = StringImpl.lastIndexOf(n, '.') + 1;
			}
			else {
				// This skips the four characters of ".Fop".
				i += 4;
			}
			String result = StringImpl.substring(n, i);
			return result;
		}

		/// <summary>
		/// Returns a String description of this FetchOp.
		/// Used in printPlan.
		/// </summary>
		public abstract String getDescription();

		/// <summary> Generate the SQL needed to perform the fetch operation. This is a
		/// destructive operation that can only be invoked once. Concrete methods
		/// that do not need to generate any SQL can leave this empty.
		/// </summary>
		public virtual void generateSQL() {
		} //NOP

		public virtual void fetchResultClosed(FetchResult fetchResult) {
		} //NOP

		/// <summary> Called for the very first fetch operation in a chain of fetch operations
		/// for each column the data value(s) for.
		/// The data source to fetch the data from comes with FetchOutputData.
		/// </summary>
		public abstract FetchOpData getOutputData();

		/// <summary> Fetch the field data and store it for retrival via FetchResult.getData.
		/// The data source to fetch the data from comes with FetchOutputData.
		/// </summary>
		/// <param name="fetchResult">    The FetchResult currently being populated.
		/// </param>
		/// <param name="stateContainer">   An optional stateContainer used for instantiating
		/// objects.
		/// </param>
		[JavaThrownExceptions("1;OpenAccess/RT/sql/SQLException;")]
		public abstract void fetch(FetchResult fetchResult, StateContainer stateContainer);

		/// <summary> The getResult method of is used to retrieve output data. It is
		/// context-specific to the last FetchOp performed in a chain of FetchOperations
		/// that is appended to a FetchSpec. Any FetchOp that has output data must
		/// implement this.
		/// 
		/// The preferred way to access these columns is through the FetchResult object
		/// which is obtained by executing FetchSpec or FetchSpecAbstr.
		/// 
		/// </summary>
		/// <param name="fetchResult">FetchResult  FetchResult object
		/// </param>
		/// <seealso cref="FetchResult.getData(FetchOp)">
		/// </seealso>
		public virtual Object getResult(FetchResult fetchResult) {
			// The default throws, so every op that produces output must override getResult.
			throw notImplemented();
		}

		/// <summary> Get FetchResult.SCALAR, FetchResult.OBJECT_PC, FetchResult.OBJECT_EMBEDDED,
		/// FetchResult.COLLECTION. Is the getResult of this object scalar, hollow PC, or embedded PC?
		/// Will be FetchResult.SCALAR unless overriden to do otherwise.
		/// </summary>
		/// <returns> FetchResult.SCALAR etc.
		/// 
		/// </returns>
		/// <seealso cref="#getResult">
		/// </seealso>
		/// <seealso cref="FetchResult.SCALAR">
		/// </seealso>
		/// <seealso cref="FetchResult.OBJECT_PC">
		/// </seealso>
		/// <seealso cref="FetchResult.OBJECT_EMBEDDED">
		/// </seealso>
		public virtual int getResultType() {
			// The default throws rather than returning a scalar type, despite the summary. Ops
			// must override this to report any result type.
			throw notImplemented();
		}

		/// <summary> Gets the FetchSpec set when this FetchOp was constructed.</summary>
		public virtual FetchSpec getSpec() {
			return spec;
		}

		/// <summary> Gets the index of this FetchOp in FetchSpec.</summary>
		public virtual int getIndex() {
			return index;
		}

		/// <summary> Sets the index of this FetchOp in FetchSpec. Should only be called
		/// by FetchSpec.
		/// </summary>
		public virtual void setIndex(int index) {
			this.index = index;
		}

		public virtual RuntimeException notImplemented() {
			// The notImplemented and internal helpers only build the exception. Callers must throw
			// it themselves, as getResult does.
			return notImplemented("Not implemented for " + ToString());
		}

		public virtual RuntimeException notImplemented(String msg) {
			return @internal(msg);
		}

		public virtual RuntimeException @internal(String msg) {
			return BindingSupportImpl.getInstance().@internal(msg);
		}

		[JavaFlags(4)]
		public virtual String toStringImp() {
			// Null by default. Subclasses return their own detail text.
			return null;
		}
		/// <exception cref="CloneNotSupportedException"></exception>
		[JavaFlags(4227076)]
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public virtual object MemberwiseClone()
		{
			ObjectImpl.clone(this);
			object o = base.MemberwiseClone();
			return o;
		}

		/// <summary> Allocates output data items of this fetchOp of the appropriate size. The 
		/// actual data should be assigned by the custom fetchOps during SQL generation.
		/// </summary>
		public abstract SqlExp init(SelectExp root);
	}
}
