/*
 * Records an event for a result set method. The result set and its owning statement are identified
 * by identity hash codes taken at construction. A fetched row and a row count can be attached
 * later. The description joins the descr text with the attached row.
 */
using System;
using System.Text;
using com.ms.vjsharp.cor;
using com.valvirel.core.logging;
using OpenAccess.RT.sql;

namespace com.valvirel.core.jdbc.logging
{
	/// <summary>Event for a JDBC result set method.</summary>
	public class JdbcResultSetEvent:JdbcLogEvent
	{
		private int statementID;
		private int resultSetID;
		private bool next;
		private Object[] row;
		private int rows;

		
		public JdbcResultSetEvent(long txId, ResultSet rs, String descr, int type):base(txId, type, descr)
		{
			// An identity hash ignores any overridden hashCode, so events for the same object
			// instance share the id. The value is not guaranteed to be unique.
			resultSetID = java.lang.System.identityHashCode(rs);
			try
			{
                Statement stat = rs.getStatement();
				// When getStatement returns null or throws, statementID stays 0.
				if (stat != null) statementID = java.lang.System.identityHashCode(stat);
			}
			catch (SQLException)
			{
			} //ignore - may be closed
		}

		
		public override String getDescription()
		{
			StringBuilder buf = new StringBuilder();
			// For example, descr "next" with row {1, null} gives "next [1, null]". With no descr
			// and no row, the result is an empty string.
			if (descr != null)
			{
				buf.Append(descr);
				buf.Append(' ');
			}
			if (row != null)
			{
				buf.Append('[');
				int len = row.Length;
				for (int i = 0; i < len; ++i)
				{
					if (i > 0) buf.Append(", ");
					buf.Append(row[i] == null ? "null" : row[i].ToString());
				}
				buf.Append(']');
			}
			return buf.ToString();
		}

		public virtual int getStatementID()
		{
			return statementID;
		}

		public virtual void setStatementID(int statementID)
		{
			this.statementID = statementID;
		}

		public virtual int getResultSetID()
		{
			return resultSetID;
		}

		public virtual void setResultSetID(int resultSetID)
		{
			this.resultSetID = resultSetID;
		}

		public virtual bool isNext()
		{
			return next;
		}

		public virtual void setNext(bool next)
		{
			this.next = next;
		}

		public virtual Object[] getRow()
		{
			return row;
		}

		public virtual void setRow(Object[] row)
		{
			this.row = row;
		}

		public virtual java.util.List getRowList()
		{
			// The list is backed by the row array itself, so changes made through either one show
			// in the other.
			return java.util.Arrays.asList(row);
		}

		public virtual int getRows()
		{
			return rows;
		}

		public virtual void setRows(int rows)
		{
			this.rows = rows;
		}

		/// <summary>
		/// The resource id is the owning statement's id, not the result set id.
		/// </summary>
		public virtual int getResourceID()
		{
			return statementID;
		}

		public override int get_StatementId()
		{
			return statementID;
		}

		public override int get_ResultId()
		{
			return resultSetID;
		}
	}
}
