using System;
using com.valvirel.core.logging;

namespace com.valvirel.core.jdo
{
	/// <summary>
	/// The factory's background task that downloads the logged events into a file. Its bean
	/// properties are the logDownloader.* settings of the backend configuration.
	/// </summary>
	public class LogDownloader : ValvirelBackgroundTask
	{
		private bool eventText;
		private String filename;
		private bool eventBinary;
		private bool metricBinary;
		private LogEventStore logEventStore;
		private int lastId;

		public virtual bool isEventText() { return eventText; }
		public virtual void setEventText(bool eventText) { this.eventText = eventText; }
		public virtual String getFilename() { return filename; }
		public virtual void setFilename(String filename) { this.filename = filename; }
		public virtual bool isEventBinary() { return eventBinary; }
		public virtual void setEventBinary(bool eventBinary) { this.eventBinary = eventBinary; }
		public virtual bool isMetricBinary() { return metricBinary; }
		public virtual void setMetricBinary(bool metricBinary) { this.metricBinary = metricBinary; }

		/// <summary>The store whose events are downloaded.</summary>
		public virtual void setLogEventStore(LogEventStore logEventStore)
		{
			this.logEventStore = logEventStore;
		}

		/// <summary>
		/// Appends the events logged since the last pass to the file as text, once a second, until
		/// the thread is interrupted.
		/// </summary>
		public virtual void run()
		{
			if (logEventStore == null || !eventText || filename == null || filename.Length == 0)
			{
				return;
			}
			try
			{
				for (;;)
				{
					LogEvent[] events = logEventStore.copyEvents(lastId);
					if (events.Length > 0)
					{
						using (System.IO.StreamWriter w = System.IO.File.AppendText(filename))
						{
							for (int i = 0; i < events.Length; i++)
							{
								w.WriteLine(events[i].ToString());
							}
						}
						lastId = events[events.Length - 1].id;
					}
					java.lang.Thread.sleep(1000);
				}
			}
			catch (java.lang.InterruptedException)
			{
			}
		}
	}
}
