/*
 * Represents one JDBC driver logging event, which holds a transaction id, a numeric event type
 * code and an optional description. getName maps each type code to a dotted event name and falls
 * back to an UNKNOWN name that carries the number. ToString pads that name to a fixed column
 * before the description. ToString gets the description from getDescription, so subclasses that
 * override it to build richer text show up in the same layout. isOwnTab picks out the statement
 * execution types.
 */
using System;
using System.Text;
using com.ms.vjsharp.cor;
using com.valvirel.core.logging;

namespace com.valvirel.core.jdbc.logging
{
	/// <summary>Base JDBC logging event.</summary>
	public class JdbcLogEvent:LogEvent
	{
		/// <summary>
		/// Holds one of the codes declared below. getName, isOwnTab and getType all depend on it.
		/// </summary>
		[JavaFlags(0x4)]
		public int type;
		[JavaFlags(0x4)]
		public String descr;
		/// <summary>
		/// The values do not follow declaration order (CON_ISOLATION is 30, STAT_MAX_ROWS is 28). A
		/// new code needs an unused number and a matching case in getName, or it is shown as
		/// UNKNOWN.
		/// </summary>
		public const int CON_OPEN = 0;
		public const int CON_CLOSE = 1;
		public const int CON_COMMIT = 2;
		public const int CON_ROLLBACK = 3;
		public const int CON_AUTOCOMMIT = 4;
		public const int CON_ISOLATION = 30;
		public const int CON_CREATE_STATEMENT = 5;
		public const int CON_PREPARE_STATEMENT = 6;
		public const int CON_PREPARE_CALL = 7;
		public const int STAT_EXEC_QUERY = 8;
		public const int STAT_EXEC_UPDATE = 9;
		public const int STAT_EXEC = 10;
		public const int STAT_CLOSE = 11;
		public const int STAT_ADD_BATCH = 12;
		public const int STAT_EXEC_BATCH = 13;
		public const int STAT_MAX_ROWS = 28;
		public const int RS_CLOSE = 14;
		public const int RS_NEXT = 15;
		public const int RS_RELATIVE = 16;
		public const int RS_ABSOLUTE = 17;
		public const int RS_LAST = 18;
		public const int RS_GET_ROW = 19;
		public const int RS_FETCH_SIZE = 20;
		public const int QUERY_COMPILE = 21;
		public const int POOL_ALLOC = 22;
		public const int POOL_RELEASE = 23;
		public const int POOL_BAD_CON = 24;
		public const int POOL_CON_FAILED = 25;
		public const int POOL_CON_TIMEOUT = 29;
		public const int POOL_CON_EXPIRED = 32;
		public const int POOL_FULL = 31;
		public const int PSPOOL_ALLOC = 26;
		public const int PSPOOL_RELEASE = 27;

		
		public JdbcLogEvent(long txId, int type, String descr)
		{
			datastoreTxId = txId;
			this.type = type;
			this.descr = descr;
		}

		public override String getName()
		{
			// The cases use literal numbers that match the constants above, so changing a
			// constant's value also means changing its case here.
			switch (type)
			{
				case 0:
					return "driver.con.connect";
				case 1:
					return "driver.con.close";
				case 2:
					return "driver.con.commit";
				case 3:
					return "driver.con.rollback";
				case 4:
					return "driver.con.autoCommit";
				case 30:
					return "driver.con.isolation";
				case 5:
					return "driver.con.createStat";
				case 6:
					return "driver.con.prepareStat";
				case 7:
					return "driver.con.prepareCall";
				case 8:
					return "driver.stat.execQuery";
				case 9:
					return "driver.stat.execUpdate";
				case 10:
					return "driver.stat.exec";
				case 11:
					return "driver.stat.close";
				case 12:
					return "driver.stat.addBatch";
				case 13:
					return "driver.stat.execBatch";
				case 28:
					return "driver.stat.maxrows";
				case 14:
					return "driver.rs.close";
				case 15:
					return "driver.rs.next";
				case 16:
					return "driver.rs.relative";
				case 17:
					return "driver.rs.absolute";
				case 18:
					return "driver.rs.last";
				case 19:
					return "driver.rs.getrow";
				case 20:
					return "driver.rs.fetchsize";
				case 21:
					return "driver.query.compile";
				case 22:
					return "driver.pool.alloc";
				case 23:
					return "driver.pool.release";
				case 24:
					return "driver.pool.badcon";
				case 25:
					return "driver.pool.confailed";
				case 29:
					return "driver.pool.contimeout";
				case 32:
					return "driver.pool.conexpired";
				case 31:
					return "driver.pool.full";
				case 26:
					return "driver.pspool.alloc";
				case 27:
					return "driver.pspool.release";
				default:
					// For example, type 99 gives "driver.UNKNOWN(99)".
					return "driver.UNKNOWN(" + type + ")";
			}
		}

		public override String ToString()
		{
			// Calls the overridable getDescription rather than reading the descr field, so
			// subclass descriptions appear in the output.
			String descr = getDescription();
			String name = getName();
			// With no description, the output is the bare event name with no padding.
			if (descr == null) return name;
			StringBuilder sb = new StringBuilder(200);
			sb.Append(name);
			// Pads the name to 24 characters. "driver.con.commit" is 17 characters, so 7 spaces
			// are added. A name of 24 characters or more gets no space, and the description
			// follows it directly.
			for (int space = 24 - name.Length; space > 0; --space) sb.Append(' ');
			sb.Append(descr);
			return sb.ToString();
		}

		public virtual String getDescr()
		{
			return descr;
		}

		public virtual void setDescr(String descr)
		{
			this.descr = descr;
		}

		public override String getDescription()
		{
			return descr;
		}

		/// <summary>
		/// Returns true only for STAT_EXEC, STAT_EXEC_BATCH, STAT_EXEC_QUERY and STAT_EXEC_UPDATE.
		/// </summary>
		public override bool isOwnTab()
		{
			switch (type)
			{
				case 10:
				case 13:
				case 8:
				case 9:
					return true;
				default:
					return false;
			}
		}

		public override int getType()
		{
			return type;
		}
	}
}
