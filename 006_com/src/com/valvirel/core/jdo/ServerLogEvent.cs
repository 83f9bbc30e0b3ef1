using System;
using com.valvirel.core.logging;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// An event of the server side (the factory and its pools) posted to the event store: a
	/// type code and a description. Subclasses may build the description on first use.
	/// </summary>
	public class ServerLogEvent : LogEvent
	{
		public const int PMF_EVICT = 23;
		public const int PM_ALLOC = 26;
		public const int PM_RELEASE = 27;
		public const int USER = 38;

		protected int type;
		protected String description;

		public ServerLogEvent(int type, String description)
		{
			this.type = type;
			this.description = description;
		}

		public override String getName()
		{
			switch (type)
			{
				case PMF_EVICT:
					return "server.pmf.evict";
				case PM_ALLOC:
					return "server.pmpool.alloc";
				case PM_RELEASE:
					return "server.pmpool.release";
				case USER:
					return "server.log";
			}
			return "server." + type;
		}

		public override String getDescription()
		{
			return description;
		}

		public override int getType()
		{
			return type;
		}
	}
}
