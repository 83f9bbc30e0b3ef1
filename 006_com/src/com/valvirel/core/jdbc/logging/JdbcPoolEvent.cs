/*
 * Records a connection pool event whose description starts out null and is built later from pool
 * counters. The caller invokes update when the pool operation finishes, which records the elapsed
 * time and stores the counters. getDescription then builds the text from those counters and caches
 * it in descr. The connection id is returned both as the resource id and as the connection id.
 */
using System;
using com.ms.vjsharp.cor;
using com.valvirel.core.logging;

namespace com.valvirel.core.jdbc.logging
{
	/// <summary>JDBC connection pool event.</summary>
	public class JdbcPoolEvent:JdbcLogEvent
	{
		private int connectionID;
		private int maxActive;
		private int active;
		private int maxIdle;
		private int idle;
		private bool highPriority;
		private bool autoCommit;

		
		public JdbcPoolEvent(long txId, int type, bool highPriority):base(txId, type, null)
		{
			this.highPriority = highPriority;
		}

		/// <summary>Called when event is finished to update values of pool.</summary>
		public virtual void  update(int maxActive, int active, int maxIdle, int idle)
		{
			updateTotalMs();
			this.maxActive = maxActive;
			this.active = active;
			this.maxIdle = maxIdle;
			this.idle = idle;
		}

		public override String getDescription()
		{
			// A maxActive of zero means no counters are stored yet. In that case the method
			// returns a placeholder and caches nothing.
			if (maxActive == 0) return "Busy ...";
			// The text is built once and kept in descr, so later calls to update or setAutoCommit
			// do not change it. For example, active 3, maxActive 10, idle 2, maxIdle 5 with
			// autoCommit set gives "active 3/10 idle 2/5 AC".
			if (descr == null)
				descr = "active " + active + "/" + maxActive + " idle " + idle + "/" + maxIdle + (autoCommit ? " AC" : "");
			return descr;
		}

		public virtual bool isAutoCommit()
		{
			return autoCommit;
		}

		public virtual void setAutoCommit(bool autoCommit)
		{
			this.autoCommit = autoCommit;
		}
		

		public virtual void setConnectionID(int connectionID)
		{
			this.connectionID = connectionID;
		}

		public virtual int getConnectionID()
		{
			return connectionID;
		}

		public virtual int getResourceID()
		{
			return connectionID;
		}

		public virtual bool isHighPriority()
		{
			return highPriority;
		}

		public virtual int getMaxActive()
		{
			return maxActive;
		}

		public virtual int getActive()
		{
			return active;
		}

		public virtual int getMaxIdle()
		{
			return maxIdle;
		}

		public virtual int getIdle()
		{
			return idle;
		}

		public override int get_ConnectionId()
		{
			return connectionID;
		}
	}
}
