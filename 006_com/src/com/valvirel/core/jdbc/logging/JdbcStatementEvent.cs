/*
 * Records an event for a statement method. The statement is identified by its identity hash code
 * at construction. After execution, the caller can attach the result set id, the update count,
 * per-batch update counts and whether a result set was produced. get_StatementId and get_ResultId
 * expose the two ids.
 */
using System;
using com.ms.vjsharp.cor;
using com.valvirel.core.logging;
using OpenAccess.RT.sql;

namespace com.valvirel.core.jdbc.logging
{
	///<summary>JDBC statement method with no parameters.</summary>
	public class JdbcStatementEvent:JdbcLogEvent
	{
		private int statementID;
		/// <summary>
		/// This stays 0 until updateResultSetID is called.
		/// </summary>
		private int resultSetID;
		private int updateCount;
		private bool hasResultSet;
		private int[] updateCounts;

		
		public JdbcStatementEvent(long txId, Statement stat, String descr, int type):base(txId, type, descr)
		{
			statementID = java.lang.System.identityHashCode(stat);
		}


		public virtual int getStatementID()
		{
			return statementID;
		}
		

		public virtual int getResultSetID()
		{
			return resultSetID;
		}

		public virtual void  updateResultSetID(ResultSet rs)
		{
			// This uses the same identity hash as JdbcResultSetEvent, so a statement event can be
			// matched to later result set events.
			resultSetID = java.lang.System.identityHashCode(rs);
		}

		public virtual int getUpdateCount()
		{
			return updateCount;
		}

		public virtual void setUpdateCount(int updateCount)
		{
			this.updateCount = updateCount;
		}

		public virtual bool isHasResultSet()
		{
			return hasResultSet;
		}

		public virtual void setHasResultSet(bool hasResultSet)
		{
			this.hasResultSet = hasResultSet;
		}

		public virtual int[] getUpdateCounts()
		{
			return updateCounts;
		}

		public virtual void setUpdateCounts(int[] updateCounts)
		{
			// This stores the caller's array reference, not a copy.
			this.updateCounts = updateCounts;
		}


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
