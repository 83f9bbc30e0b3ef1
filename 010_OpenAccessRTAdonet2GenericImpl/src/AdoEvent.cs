/*
 * Defines a log event for ADO.NET tracing that holds an event code, a description, and integer
 * identity values for the connection, transaction and object involved. getType returns the code,
 * and getName maps it to a fixed "ado." label. ToString formats all five values into one
 * fixed-width line using the invariant culture, so the output does not depend on the thread's
 * culture.
 */
using System;

using com.valvirel.core.logging;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
	/// <summary>
	///  A trace event for ADO.NET.
	/// </summary>
	internal sealed class AdoEvent : LogEvent
	{
		/// <summary>
		/// Event codes, passed as id to the constructor and returned unchanged by getType; each of
		/// the 15 values has its own label in getName.
		/// </summary>
		internal const int OPENREADER = 1;
		internal const int CLOSEREADER = 2;
		internal const int DISPOSECOMMAND = 3;
		internal const int EXECUTENONQUERY = 4;
		internal const int EXECUTEREADER = 5;
		internal const int PREPARE = 6;
		internal const int CHANGEISOLEVEL = 7;
		internal const int TXNBEGIN = 8;
		internal const int TXNCOMMIT = 9;
		internal const int TXNROLLBACK = 10;
		internal const int CREATECOMMAND = 11;
		internal const int CLOSECONNECTION = 12;
		internal const int OPENCONNECTION = 13;
		internal const int ERROR = 14;
		internal const int TXNMISMATCH = 15;

		private String desc;
		private int et;
		private int conn;
		private int txn;
		private int obj;

		/// <summary>
		/// The values are stored as given; the Trace class passes identity hashes here and uses 0
		/// where there is no transaction or object.
		/// </summary>
		internal AdoEvent(int id, String x, int c, int t, int o)
		{
			this.et = id;
			this.desc = x;

			this.conn = c;
			this.txn = t;
			this.obj = o;
		}

		public override String getName()
		{
			switch (this.et)
			{
				case OPENREADER:
					return "ado.OpenReader";

				case CLOSEREADER:
					return "ado.CloseReader";

				case DISPOSECOMMAND:
					return "ado.DisposeCommand";

				case EXECUTENONQUERY:
					return "ado.ExecuteNonQuery";

				case EXECUTEREADER:
					return "ado.ExecuteReader";

				case PREPARE:
					return "ado.Prepare";

				case CHANGEISOLEVEL:
					return "ado.ChangeIsolationLevel";

				case TXNBEGIN:
					return "ado.BeginTxn";

				case TXNCOMMIT:
					return "ado.CommitTxn";

				case TXNROLLBACK:
					return "ado.RollbackTxn";

				case CREATECOMMAND:
					return "ado.CreateCommand";

				case CLOSECONNECTION:
					return "ado.CloseConnection";

				case OPENCONNECTION:
					return "ado.OpenConnection";

				case ERROR:
					return "ado.ERROR";

				case TXNMISMATCH:
					return "ado.TXNMISMATCH";

				default:
					// Codes outside 1 to 15 still get a name; for example, code 42 yields
					// "UNKNOWN(42)".
					return "UNKNOWN(" + this.et + ")";
			} // end switch
		} // end getName

		public override String getDescription()
		{
			return this.desc;
		}

		public override int getType()
		{
			return this.et;
		}

		public override String ToString()
		{
			Object[] args = new Object[5];
			args[0] = getName();
			args[1] = this.conn;
			args[2] = this.txn;
			args[3] = this.obj;
			args[4] = this.desc;
			// Places the name left-aligned in 20 characters, then the object, connection and
			// transaction values in 8-character hex columns; the object and connection use
			// uppercase and the transaction uses lowercase, so an object value of 255 prints as
			// "FF".
			return String.Format(invariant, "{0,-20} {3,-8:X} c={1,-8:X} t={2,-8:x} {4}",
				args);
		} // end ToString

		/// <summary>
		/// Shared by every instance so that hex widths and text come out the same whatever the
		/// current culture is.
		/// </summary>
		static System.IFormatProvider invariant = System.Globalization.CultureInfo.InvariantCulture;


	}    // end class AdoEvent
} // end namespace OpenAccess.RT.Adonet2Generic.Impl
