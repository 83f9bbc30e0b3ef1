using System;

namespace com.valvirel.core.jdo
{
	/// <summary> Pool status information for a datastore.
	/// 
	/// </summary>
    [Serializable]
    public class PoolStatus : java.io.Serializable
	{
		private System.String datastore;
		private int active, maxActive;
		private int idle, maxIdle;
		
		/// <summary>
		/// With this constructor, the counts stay 0 and the datastore stays null until set.
		/// </summary>
		public PoolStatus()
		{
		}
		
		/// <param name="datastore">The logical resource.
		/// </param>
		public PoolStatus(System.String datastore)
		{
			this.datastore = datastore;
		}
		
		/// <summary> Fill this instance with pool status info.</summary>
		/// <param name="maxActive"> Number of allowable connections to datastore.
		/// </param>
		/// <param name="active"> Active connections.
		/// </param>
		/// <param name="maxIdle"> Number of allowable idle connections.
		/// </param>
		/// <param name="idle"> Number of idle Connections in pool.
		/// </param>
		public virtual void  fill(int maxActive, int active, int maxIdle, int idle)
		{
			this.maxActive = maxActive;
			this.active = active;
			this.maxIdle = maxIdle;
			this.idle = idle;
		}
		
		public virtual System.String getDatastore()
		{
			return datastore;
		}
		
		/// <summary> Get number of active connections.</summary>
		/// <returns> Active.
		/// </returns>
		public virtual int getActive()
		{
			return active;
		}
		
		/// <summary> Max number of active connections.</summary>
		/// <returns> Max active.
		/// </returns>
		public virtual int getMaxActive()
		{
			return maxActive;
		}
		
		/// <summary>
		/// Formatted as "active/max", for example "3/10". getIdleStr and ToString use the same
		/// pattern.
		/// </summary>
		public virtual System.String getActiveStr()
		{
			return active + "/" + maxActive;
		}
		
		/// <summary> Get number of connections in pool that have been idle and waiting for
		/// their next use.
		/// </summary>
		/// <returns> Idle.
		/// </returns>
		public virtual int getIdle()
		{
			return idle;
		}
		
		/// <summary> Get number of connections in pool that can be idle.</summary>
		/// <returns> Max idle.
		/// </returns>
		public virtual int getMaxIdle()
		{
			return maxIdle;
		}
		
		public virtual System.String getIdleStr()
		{
			return idle + "/" + maxIdle;
		}
		
		public override System.String ToString()
		{
			return datastore +
				" active " + active + "/" + maxActive +
				" idle " + idle + "/" + maxIdle;
		}
	}
}
