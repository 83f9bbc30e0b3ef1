/*
 * Records a prepared statement pool event. The pool's active and idle counts are fixed at
 * construction, and the statement id is set afterwards. The description puts those counts in front
 * of the inherited description.
 */
using System;
using com.ms.vjsharp.cor;
using com.valvirel.core.logging;
using OpenAccess.RT.sql;

namespace com.valvirel.core.jdbc.logging
{
	/// <summary>JDBC prepared statement pool event.</summary>
	public class JdbcPsPoolEvent:JdbcConnectionEvent
	{
		private int numActive;
		private int numIdle;
		private int statementID;

		public JdbcPsPoolEvent(long txId, Connection con, String descr, int type, int numActive, int numIdle):base(txId, con, descr, type)
		{
			this.numActive = numActive;
			this.numIdle = numIdle;
		}

		public virtual int getNumActive()
		{
			return numActive;
		}

		public virtual int getNumIdle()
		{
			return numIdle;
		}

		public override int getStatementID()
		{
			return statementID;
		}

		public virtual void setStatementID(int statementID)
		{
			this.statementID = statementID;
		}

		public override String getDescription()
		{
			// For example, 4 active, 2 idle and a base description "x" give "4/2 x".
			return numActive + "/" + numIdle + " " + base.getDescription();
		}

		/// <summary>
		/// The resource id is the statement id, which stays 0 until setStatementID is called.
		/// </summary>
		public virtual int getResourceID()
		{
			return statementID;
		}
	}
}
