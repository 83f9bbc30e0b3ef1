/*
 * Writes ADO.NET activity as AdoEvent lines to System.Diagnostics.Trace under the OpenAccess
 * category. Objects are identified by java.lang.System.identityHashCode, so one connection,
 * transaction, command or reader keeps the same number on every line and events can be matched up.
 * The command overloads first emit a TXNMISMATCH event when the command's transaction belongs to
 * another connection, then the requested event. The exception overloads return early unless
 * Enabled or the switch's error level is on, and connection strings pass through HidePassword
 * before they are written.
 */
using System;
using System.Diagnostics;
using System.Data;
using System.Data.SqlClient;
using OpenAccess.RT.sql;

namespace OpenAccess.RT.Adonet2Generic.Impl
{
    /// <summary>
    /// Only static members; the private constructor prevents instances.
    /// </summary>
    sealed class Trace
    {
        private Trace()
        {

        }

        private static bool Initialize()
        {
            mySwitch = new TraceSwitch("OpenAccess", "Controls the amount of ADO trace generation of OpenAccess.");
            return mySwitch.TraceInfo;
        }

        /// <summary>
        /// Read once at type initialization, so a later change to the switch level does not update
        /// this flag.
        /// </summary>
        internal static bool Enabled = Initialize();

        /// <summary>
        /// Initialize assigns this during Enabled's initializer; it must keep having no initializer
        /// of its own, since static initializers run in text order and one here would overwrite the
        /// switch with null.
        /// </summary>
        private static TraceSwitch mySwitch;

        /// <summary>
        /// Identity hash, so a provider overriding GetHashCode cannot merge or split identities in
        /// the trace.
        /// </summary>
        private static int hash(Object x)
        {
            return java.lang.System.identityHashCode(x);
        }

        /// <summary>
        /// Masks password and pwd values; the builder's key lookup ignores case, so Password or PWD
        /// is masked as well.
        /// </summary>
        private static String HidePassword(String s)
        {
            if (s == null)
            {
                return null;
            }
            try
            {
                System.Data.Common.DbConnectionStringBuilder b = new System.Data.Common.DbConnectionStringBuilder();
                b.ConnectionString = s;
                foreach (String key in new String[] { "password", "pwd" })
                {
                    if (b.ContainsKey(key)) b[key] = "*****";
                }
                return b.ConnectionString;
            }
            catch (Exception)
            {
                // An unparsable connection string is logged as ? instead of raw text that might
                // contain a password.
                return "?";
            }
        }

        private static void WriteLine(AdoEvent ev)
        {
            // Trace.WriteLine calls the event's ToString, so AdoEvent's format decides the line
            // text.
            System.Diagnostics.Trace.WriteLine(ev, "OpenAccess");
        }

        internal static void WriteLine(CommandImp cmd, IDataReader rdr, bool open)
        {
            IDbConnection con = cmd.Connection;
            IDbTransaction txn = cmd.Transaction;
            // The mismatch event uses the command hash as its object id so it can be matched to
            // the command's own event.
            if (txn != null && txn.Connection != con)
            {
                WriteLine(new AdoEvent(AdoEvent.TXNMISMATCH, "(driver problem?)", hash(con), hash(txn), hash(cmd)));
            }
            // The reader hash is the object id, so an open and its close share one identifier;
            // only the open line carries the SQL text.
            if (open)
            {
                WriteLine(new AdoEvent(AdoEvent.OPENREADER, cmd.CommandText, hash(con), hash(txn), hash(rdr)));
            }
            else
            {
                WriteLine(new AdoEvent(AdoEvent.CLOSEREADER, "", hash(con), hash(txn), hash(rdr)));
            }
        }

        internal static void WriteLine(CommandImp cmd, int call)
        {
            IDbConnection con = cmd.Connection;
            IDbTransaction txn = cmd.Transaction;
            if (txn != null && txn.Connection != con)
            {
                WriteLine(new AdoEvent(AdoEvent.TXNMISMATCH, "(driver problem?)", hash(con), hash(txn), hash(cmd)));
            }
            // The caller passes the AdoEvent code as call, for example EXECUTEREADER.
            WriteLine(new AdoEvent(call, cmd.CommandText, hash(con), hash(txn), hash(cmd)));
        }


        internal static void WriteLine(CommandImp cmd, Exception e)
        {
            if (!Enabled && !mySwitch.TraceError)
            {
                return;
            }
            IDbConnection con = cmd.Connection;
            IDbTransaction txn = cmd.Transaction;
            if (txn != null && txn.Connection != con)
            {
                WriteLine(new AdoEvent(AdoEvent.TXNMISMATCH, "(driver problem?)", hash(con), hash(txn), hash(cmd)));
            }
            // SQL Server errors show Number:Message; every other exception shows its type name and
            // message.
            SqlException se = e as SqlException;
            if (se != null)
            {
                WriteLine(new AdoEvent(AdoEvent.ERROR, "" + se.Number + ":" + se.Message,
                                       hash(con), hash(txn), hash(cmd)));
            }
            else
            {
                WriteLine(new AdoEvent(AdoEvent.ERROR, "" + e.GetType().ToString() + ":" + e.Message,
                                       hash(con), hash(txn), hash(cmd)));
            }
        }

        internal static void WriteLine(IDbConnection con, Object x, int call, String n)
        {
            // An explicit text n wins; otherwise the masked connection string is used, and the
            // transaction id is 0.
            WriteLine(new AdoEvent(call, n != null ? n : HidePassword(con.ConnectionString), hash(con), 0, hash(x)));
        }

        internal static void WriteLine(IDbConnection con, int call, Exception e)
        {
            if (!Enabled && !mySwitch.TraceError)
            {
                return;
            }
            SqlException se = e as SqlException;
            if (se != null)
            {
                WriteLine(new AdoEvent(call, "" + se.Number + ":" + se.Message, hash(con), 0, 0));
            }
            else
            {
                String s = "";
                // Reading ConnectionString may throw; the suffix is then simply left off so the
                // error event is still written.
                try
                {
                    s = " (" + HidePassword(con.ConnectionString) + ")";
                }
                catch (Exception)
                {
                }
                WriteLine(new AdoEvent(call, "" + e.GetType().ToString() + ":" + e.Message + s, hash(con), 0, 0));
            }
        }

        internal static void WriteLine(IDbTransaction txn, int call)
        {
            IDbConnection con = txn.Connection;
            String s = "?";
            // Only these four levels get a name, padded to 16 characters so lines align; any other
            // level prints ?.
            switch (txn.IsolationLevel)
            {
                case IsolationLevel.ReadUncommitted:
                    s = "ReadUncommitted ";
                    break;
                case IsolationLevel.ReadCommitted:
                    s = "ReadCommitted   ";
                    break;
                case IsolationLevel.RepeatableRead:
                    s = "RepeatableRead  ";
                    break;
                case IsolationLevel.Serializable:
                    s = "Serializable    ";
                    break;
            }
            WriteLine(new AdoEvent(call, s, hash(con), hash(txn), 0));
        }

    }
}
