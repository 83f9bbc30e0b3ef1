/*
 * Log event recording the pool's idle count and idle limit at the moment of the event, described
 * lazily as, for example, "idle 3/10".
 */
using System;

using com.valvirel.core.common;

namespace com.valvirel.core.jdo
{
	
	public class PmPoolEvent:ServerLogEvent
	{
		private int maxIdle;
		private int idle;
		
		public PmPoolEvent(int type, int idle, int maxIdle):base(type, null)
		{
			this.maxIdle = maxIdle;
			this.idle = idle;
			this.totalMs = 0;
		}
		
		public override System.String getDescription()
		{
			if (description == null)
				description = "idle " + idle + "/" + maxIdle;
			return description;
		}
	}
}
