using System;

namespace com.valvirel.core.logging
{
	/// <summary>
	/// Keeps the most recent events in a ring buffer. The logEvents level says which events
	/// are wanted: none, errors, normal, verbose or all; callers ask isSevere, isFine, isFiner
	/// and isFinest before they create an event. It is configured as a bean from the
	/// valvirel.logging.* properties.
	/// </summary>
	public class LogEventStore
	{
		public const String LOG_EVENTS_NONE = "none";
		public const String LOG_EVENTS_ERRORS = "errors";
		public const String LOG_EVENTS_NORMAL = "normal";
		public const String LOG_EVENTS_VERBOSE = "verbose";
		public const String LOG_EVENTS_ALL = "all";

		private static readonly String[] LEVELS = {
			LOG_EVENTS_NONE, LOG_EVENTS_ERRORS, LOG_EVENTS_NORMAL, LOG_EVENTS_VERBOSE, LOG_EVENTS_ALL
		};

		private int level = 1;
		private bool logEventsToSysOut;
		private LogEvent[] buf = new LogEvent[1000];
		private int pos;
		private int eventsLogged;

		public LogEventStore()
		{
		}

		/// <summary>
		/// Set the level by name (none, errors, normal, verbose or all). null leaves it
		/// unchanged; an unknown name is an error.
		/// </summary>
		public virtual void setLogEvents(String logEvents)
		{
			if (logEvents == null)
			{
				return;
			}
			for (int i = 0; i < LEVELS.Length; i++)
			{
				if (LEVELS[i].Equals(logEvents, StringComparison.OrdinalIgnoreCase))
				{
					level = i;
					return;
				}
			}
			throw com.valvirel.core.common.BindingSupportImpl.getInstance().illegalArgument(
				"Invalid logEvents value '" + logEvents + "', expected none, errors, normal, verbose or all");
		}

		/// <summary>Also print each event logged to the console.</summary>
		public virtual void setLogEventsToSysOut(bool on)
		{
			logEventsToSysOut = on;
		}

		public virtual bool isSevere()
		{
			return level >= 1;
		}

		public virtual bool isFine()
		{
			return level >= 2;
		}

		public virtual bool isFiner()
		{
			return level >= 3;
		}

		public virtual bool isFinest()
		{
			return level >= 4;
		}

		/// <summary>Add an event, replacing the oldest one when the buffer is full.</summary>
		public virtual void log(LogEvent ev)
		{
			lock (this)
			{
				buf[pos] = ev;
				pos = (pos + 1) % buf.Length;
				eventsLogged++;
			}
			if (logEventsToSysOut)
			{
				java.lang.System.@out.println(ev.ToString());
			}
		}

		/// <summary>Number of events logged so far, including those no longer kept.</summary>
		public virtual int getEventsLogged()
		{
			return eventsLogged;
		}

		/// <summary>The kept events with an id greater than lastId, oldest first.</summary>
		public virtual LogEvent[] copyEvents(int lastId)
		{
			lock (this)
			{
				java.util.ArrayList a = new java.util.ArrayList();
				int n = buf.Length;
				for (int i = 0; i < n; i++)
				{
					LogEvent e = buf[(pos + i) % n];
					if (e != null && e.id > lastId)
					{
						a.add(e);
					}
				}
				LogEvent[] ans = new LogEvent[a.size()];
				a.toArray(ans);
				return ans;
			}
		}
	}
}
