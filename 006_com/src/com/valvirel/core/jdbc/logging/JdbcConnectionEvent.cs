using System;
using com.ms.vjsharp.cor;
using com.valvirel.core.logging;
using OpenAccess.RT.sql;

namespace com.valvirel.core.jdbc.logging
{
	/// <summary>JDBC connection method event.</summary>
	public class JdbcConnectionEvent:JdbcLogEvent
	{
		private int connectionID;

		/// <summary>
		/// The connection is kept only as its identity hash, so the event does not hold it.
		/// </summary>
		public JdbcConnectionEvent(long txId, Connection con, String descr, int type):base(txId, type, descr)
		{
			connectionID = java.lang.System.identityHashCode(con);
		}

		public virtual int getConnectionID()
		{
			return connectionID;
		}

		/// <summary>
		/// Connection events name no statement; subclasses that do return its ID.
		/// </summary>
		public virtual int getStatementID()
		{
			return 0;
		}

		public override int get_ConnectionId()
		{
			return connectionID;
		}
	}
}
