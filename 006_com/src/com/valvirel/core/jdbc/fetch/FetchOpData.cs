using System;
using com.ms.vjsharp.cor;
using com.ms.vjsharp.lang;

namespace com.valvirel.core.jdbc.fetch
{
	using ClassMetaData = com.valvirel.core.metadata.ClassMetaData;
	using OID = com.valvirel.core.common.OID;
	using State = com.valvirel.core.common.State;

	using ResultSet = OpenAccess.RT.sql.ResultSet;

	/// <summary>  Base class for output specifiers for FetchOps.
	/// Actual output values may be accessible via abstract accessor methods 
	/// implemented by subclasses (e.g. getOIDOffset).</summary>
	public class FetchOpData
	{
		/// <summary>
		/// Every accessor returns null or empty by default. Subclasses override only what their op
		/// supplies, so null means this output does not provide that value.
		/// </summary>
		public virtual OID getOID(FetchResult fetchResult) {
			return null;
		}

		/// <summary> Gets either a single, named value, a list of empedded objects or null
		/// if getResult of the FetchOp for which this is an output spec returns
		/// a null value for the FetchResult passed.
		/// </summary>
		public virtual State getState(FetchResult fetchResult) {
			return null;
		}

		public virtual ResultSet getResultSet(FetchResult fetchResult) {
			return null;
		}

		/// <summary>
		/// An empty description by default, so a plan line still prints when a subclass adds
		/// nothing.
		/// </summary>
		public virtual String getDescription() {
			return "";
		}

		public virtual ClassMetaData getType(FetchResult fetchResult) {
			return null;
		}

		/// <summary>
		/// Null unless the op produces a projection row.
		/// </summary>
		public virtual object[] getProjectionResultArray(FetchResult fetchResult) {
			return null;
		}

		/// <exception cref="CloneNotSupportedException"></exception>
		[JavaFlags(4227076)]
		[JavaThrownExceptions("1;java/lang/CloneNotSupportedException;")]
		public virtual object MemberwiseClone() {
			ObjectImpl.clone(this);
			object o = base.MemberwiseClone();
			return o;
		}
		[JavaFlags(4227073)]
		public override String ToString() {
			String s = ObjectImpl.jloToString(this);
			return s;
		}
	}
}
