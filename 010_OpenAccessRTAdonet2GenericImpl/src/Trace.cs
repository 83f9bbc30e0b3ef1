using System.Diagnostics;
using System.Data;
using System.Data.Common;
using System;
using System.Data.SqlClient;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
	/// <summary>
	/// Trace support for ADO.NET.
	/// </summary>
	internal sealed class Trace
	{
		/// <summary>
		/// Switch named OpenAccess; its level is read from application configuration by the
		/// TraceSwitch machinery.
		/// </summary>
		private static TraceSwitch mySwitch;

		// make sure mySwitch is initialized before the class 
		// field "Enabled" is initialized:
		private static bool Initialize()
		{
			mySwitch = new TraceSwitch("OpenAccess",
				"Controls the amount of ADO trace generation of OpenAccess.");
			return mySwitch.TraceInfo;
		} // end Initialize

		/// <summary>
		/// Static initializers run in textual order, so mySwitch is assigned by this call before
		/// any other member uses it.
		/// </summary>
		internal static bool Enabled = Initialize ();

		private Trace ()
		{
			// empty private constructor to prevent instantiation
		} // end Trace

		/// <summary>
		/// Identity hash distinguishes object instances in the log even when their types override
		/// hashing.
		/// </summary>
		private static int hash (Object x)
		{
			return java.lang.System.identityHashCode (x);
		} // end hash

		/// <summary>
		/// Strips password and pwd keys before logging; an unparsable string logs as empty so the
		/// secret never appears in trace output.
		/// </summary>
		private static String SafeConnectionString (String cs)
		{
			if (cs == null) return null;
			try
			{
				DbConnectionStringBuilder builder = new DbConnectionStringBuilder ();
				builder.ConnectionString = cs;
				builder.Remove ("password");
				builder.Remove ("pwd");
				return builder.ConnectionString;
			}
			catch (ArgumentException)
			{
				return "";
			}
		} // end SafeConnectionString

		private static void WriteLine (AdoEvent ev)
		{
			System.Diagnostics.Trace.WriteLine (ev, "OpenAccess");
		} // end WriteLine

		/*
		 * The following five events are logged if event tracing is 
		 * enabled.
		 */
		internal static void WriteLine (CommandImp cmd, IDataReader rdr, 
			bool open)
		{
			// A transaction bound to a different connection than its command is logged as a
			// separate mismatch event before the normal event.
			IDbConnection conn = cmd.Connection;
			IDbTransaction txn = cmd.Transaction;
			if (txn != null && txn.Connection != conn)
			{
				WriteLine (new AdoEvent (AdoEvent.TXNMISMATCH, 
					"(driver problem?)", 
					hash (conn), hash (txn), hash (cmd)));
			} // end if txn != null
			if (open)
			{
				WriteLine (new AdoEvent (AdoEvent.OPENREADER, 
					cmd.CommandText, 
					hash (conn), hash (txn), hash (rdr)));
			}
			else
			{
				WriteLine (new AdoEvent (AdoEvent.CLOSEREADER, 
					"",
					hash (conn), hash (txn), hash (rdr)));
			}
		} // end WriteLine (command reader open|close)

		internal static void WriteLine (CommandImp cmd, int call)
		{
			IDbConnection conn = cmd.Connection;
			IDbTransaction txn = cmd.Transaction;
			if (txn != null && txn.Connection != conn)
			{
				WriteLine (new AdoEvent (AdoEvent.TXNMISMATCH, 
					"(driver problem?)", 
					hash (conn), hash (txn), hash (cmd)));
			} // end if txn != null
			WriteLine (new AdoEvent (call,
				cmd.CommandText,
				hash (conn), hash (txn), hash (cmd)));
		} // end WriteLine (command execution)

		internal static void WriteLine (CommandImp cmd, Exception e)
		{
			// Errors are logged when info tracing is on or the switch at least allows error level.
			if (!Enabled && !mySwitch.TraceError) return;
			IDbConnection conn = cmd.Connection;
			IDbTransaction txn = cmd.Transaction;
			if (txn != null && txn.Connection != conn)
			{
				WriteLine (new AdoEvent (AdoEvent.TXNMISMATCH, 
					"(driver problem?)", 
					hash (conn), hash (txn), hash (cmd)));
			}
			SqlException se = e as SqlException;
			if (se != null)
			{
				// this is a SQL exception from Server Exception;
				// we only print the error number and message.
				WriteLine (new AdoEvent (AdoEvent.ERROR, 
					"" + se.Number + ":" + se.Message,
					hash (conn), hash (txn), hash (cmd)));
			}
			else
			{
				WriteLine (new AdoEvent (AdoEvent.ERROR, 
					"" + e.GetType () + ":" + e.Message,
					hash (conn), hash (txn), hash (cmd)));
			}
		} // end WriteLine

        /// <summary>
        /// An explicit description n takes precedence; otherwise the connection string is logged
        /// with passwords removed.
        /// </summary>
        internal static void WriteLine(IDbConnection con, Object x, int call, string n)
        {
            WriteLine(new AdoEvent(call, (n != null) ? n : SafeConnectionString(con.ConnectionString), hash(con), 0, hash(x)));
        } // end WriteLine (connection)

        internal static void WriteLine(IDbConnection con, int call, Exception e)
		{
			if (!Enabled && !mySwitch.TraceError) return;

			SqlException se = e as SqlException;
			if (se != null)
			{
				// this is a SQL exception from Server Exception;
				// we only print the error number and message.
				WriteLine (new AdoEvent (call, 
					"" + se.Number + ":" + se.Message,
					hash (con), 0, 0));
			}
			else
			{
				// the driver doesn't handle the ConnectionString 
				// property nicely (it can throw unpublished exceptions);
				// so we catch these here:
				String csStr = "";
				try
				{
					csStr = " (" + SafeConnectionString (con.ConnectionString) + ")";
				}
				catch (Exception) 
				{
				}
				WriteLine (new AdoEvent (call, 
					"" + e.GetType () + ":" + e.Message + csStr,
					hash (con), 0, 0));
			}
		} // end WriteLine

		internal static void WriteLine (IDbTransaction txn, int call)
		{
			// The padding keeps isolation names at equal width in the log; levels not listed print
			// as a question mark.
			IDbConnection conn = txn.Connection;
			String isolation = "?";
			switch (txn.IsolationLevel)
			{
				case IsolationLevel.ReadUncommitted:
					isolation = "ReadUncommitted ";
					break;
				case IsolationLevel.ReadCommitted:
					isolation = "ReadCommitted   ";
					break;
				case IsolationLevel.RepeatableRead:
					isolation = "RepeatableRead  ";
					break;
				case IsolationLevel.Serializable:
					isolation = "Serializable    ";
					break;
			} // end switch
			WriteLine (new AdoEvent (call, isolation, hash (conn), hash (txn), 0));
		} // end WriteLine (transaction)
	} // end class Trace
} // end namespace OpenAccess.RT.Adonet2Generic.Impl
