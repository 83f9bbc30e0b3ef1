using System;
using com.ms.vjsharp.cor;

namespace com.valvirel.core.logging
{
	/// <summary>
	/// Base of all events posted to a LogEventStore. Every event gets the next id from one
	/// counter shared by all events, and its start time; updateTotalMs records how long the
	/// action took.
	/// </summary>
	[JavaInterfaces("1;java/io/Serializable;")]
	public abstract class LogEvent : java.io.Serializable
	{
		private static int lastId;
		private static readonly object idLock = new object();

		public int id;
		public long start;
		public int totalMs;
		/// <summary>Id of the datastore transaction the event belongs to, 0 if none.</summary>
		public long datastoreTxId;

		public LogEvent()
		{
			lock (idLock)
			{
				id = ++lastId;
			}
			start = java.lang.System.currentTimeMillis();
		}

		/// <summary>The id of the last event created.</summary>
		public static int getLastId()
		{
			lock (idLock)
			{
				return lastId;
			}
		}

		public virtual int getId()
		{
			return id;
		}

		public virtual long getStart()
		{
			return start;
		}

		/// <summary>Set totalMs to the time since the event was created.</summary>
		public virtual void updateTotalMs()
		{
			totalMs = (int)(java.lang.System.currentTimeMillis() - start);
		}

		public virtual int getTotalMs()
		{
			return totalMs;
		}

		public virtual void setTotalMs(int totalMs)
		{
			this.totalMs = totalMs;
		}

		public virtual long getDatastoreTxId()
		{
			return datastoreTxId;
		}

		/// <summary>Short name of the kind of event, e.g. driver.stat.execQuery.</summary>
		public abstract String getName();

		/// <summary>Details of the event or null.</summary>
		public abstract String getDescription();

		/// <summary>Code of the kind of event.</summary>
		public virtual int getType()
		{
			return 0;
		}

		/// <summary>Should the event be shown on a tab of its own in a viewer?</summary>
		public virtual bool isOwnTab()
		{
			return false;
		}

		/// <summary>Identity of the connection the event is about, 0 if none.</summary>
		public virtual int get_ConnectionId()
		{
			return 0;
		}

		/// <summary>Identity of the statement the event is about, 0 if none.</summary>
		public virtual int get_StatementId()
		{
			return 0;
		}

		/// <summary>Identity of the result set the event is about, 0 if none.</summary>
		public virtual int get_ResultId()
		{
			return 0;
		}

		public override String ToString()
		{
			String d = getDescription();
			return d == null ? getName() : getName() + " " + d;
		}
	}
}
