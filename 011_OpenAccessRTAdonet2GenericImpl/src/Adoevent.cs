/*
 * Represents one logged ADO.NET operation as a LogEvent carrying an integer event code, a
 * description text and three integer identifiers for a connection, a transaction and an object.
 * getName turns the code into a display name, getType and getDescription hand back the stored
 * values, and ToString joins everything into one fixed-width line. Trace builds these events from
 * identity hashes and writes them out.
 */
using System;
using System.Globalization;
using com.valvirel.core.logging;
using com.valvirel.core.common;

namespace OpenAccess.RT.Adonet2Generic.Impl
{

/// <summary>
/// Immutable once constructed: all five fields are set only in the constructor.
/// </summary>
sealed class AdoEvent:LogEvent {
	/// <summary>
	/// Event codes kept in the et field; getName maps each to a display name and Trace passes them
	/// as its call argument.
	/// </summary>
	internal const int OPENREADER       = 1;
	internal const int CLOSEREADER      = 2;
	internal const int DISPOSECOMMAND   = 3;
	internal const int EXECUTENONQUERY  = 4;
	internal const int EXECUTEREADER    = 5;
	internal const int PREPARE          = 6;
	internal const int CHANGEISOLEVEL   = 7;
	internal const int TXNBEGIN         = 8;
	internal const int TXNCOMMIT        = 9;
	internal const int TXNROLLBACK      = 10;
	internal const int CREATECOMMAND    = 11;
	internal const int CLOSECONNECTION  = 12;
	internal const int OPENCONNECTION   = 13;
	internal const int ERROR            = 14;
	internal const int TXNMISMATCH      = 15;

	private String desc;
	private int et;
	/// <summary>
	/// Numeric identifiers of the connection, transaction and affected object; Trace fills them
	/// with identity hashes or 0 when there is none.
	/// </summary>
	private int conn, txn, obj;

	internal AdoEvent(int id, String x, int c, int t, int o) {
        et = id;
        desc = x;
        conn = c;
        txn = t;
        obj = o;
    }

    /// <summary>
    /// The type of the event as a display name.
    /// </summary>
    /// <returns></returns>
    public override String getName() {
        switch(et) {
            case OPENREADER: return "ado.OpenReader";
            case CLOSEREADER: return "ado.CloseReader";
            case DISPOSECOMMAND: return "ado.DisposeCommand";
            case EXECUTENONQUERY: return "ado.ExecuteNonQuery";
            case EXECUTEREADER: return "ado.ExecuteReader";
            case PREPARE: return "ado.Prepare";
            case CHANGEISOLEVEL: return "ado.ChangeIsolationLevel";
            case TXNBEGIN: return "ado.BeginTxn";
            case TXNCOMMIT: return "ado.CommitTxn";
            case TXNROLLBACK: return "ado.RollbackTxn";
            case CREATECOMMAND: return "ado.CreateCommand";
            case CLOSECONNECTION: return "ado.CloseConnection";
            case OPENCONNECTION: return "ado.OpenConnection";
            case ERROR: return "ado.ERROR";
            case TXNMISMATCH: return "ado.TXNMISMATCH";
            // A code outside 1..15 is still named, for example 99 gives UNKNOWN(99).
            default: return "UNKNOWN("+et+")";
        }
    }

    public override String getDescription() {
        return desc;
    }

    public override int getType() {
        return et;
    }

    /// <summary>
    /// Invariant culture keeps the hex and padding output independent of the thread's current
    /// culture.
    /// </summary>
    static System.IFormatProvider invariant = System.Globalization.CultureInfo.InvariantCulture;
	
    override public String ToString() {
		object[] parms = new object[] {getName(), conn, txn, obj, desc};
							  
		// Name is left-aligned in 20 characters, then obj, conn and txn in hex padded to 8, then
		// the description; conn 255 prints as c=FF followed by six spaces.
		return String.Format(invariant, "{0,-20} {3,-8:X} c={1,-8:X} t={2,-8:x} {4}", parms);
    }


}
}
