using System;

namespace com.valvirel.core.metric
{
	/// <summary>
	/// Keeps the last capacity samples of the metrics of its sources. A sample is taken when
	/// samples are asked for and intervalMs have passed since the last one. Sample ids count up
	/// from 1.
	/// </summary>
	public class MetricSnapshotStore
	{
		private readonly int capacity;
		private readonly int intervalMs;
		private readonly java.util.ArrayList sources = new java.util.ArrayList();
		private readonly java.util.ArrayList metrics = new java.util.ArrayList();
		private int[][] buf;
		private int[] ids;
		private long[] times;
		private int count;
		private int nextPos;
		private int lastId;
		private long lastSampleTime;

		public MetricSnapshotStore(int capacity, int intervalMs)
		{
			this.capacity = capacity < 1 ? 1 : capacity;
			this.intervalMs = intervalMs;
			ids = new int[this.capacity];
			times = new long[this.capacity];
			buf = new int[0][];
		}

		/// <summary>Adds a source; its metrics get the next indexes. Samples taken before have
		/// no values for them.</summary>
		public virtual void addSource(HasMetrics source)
		{
			lock (this)
			{
				sources.add(source);
				java.util.ArrayList list = new java.util.ArrayList();
				source.addMetrics(list);
				int[][] nb = new int[metrics.size() + list.size()][];
				Array.Copy(buf, nb, buf.Length);
				for (int i = 0; i < list.size(); i++)
				{
					Metric m = (Metric) list.get(i);
					m.setIndex(metrics.size());
					metrics.add(m);
					nb[m.getIndex()] = new int[capacity];
				}
				buf = nb;
			}
		}

		public virtual Metric[] getMetrics()
		{
			lock (this)
			{
				Metric[] a = new Metric[metrics.size()];
				metrics.toArray(a);
				return a;
			}
		}

		private void sampleIfDue()
		{
			long now = java.lang.System.currentTimeMillis();
			if (count > 0 && now - lastSampleTime < intervalMs)
				return;
			int pos = nextPos;
			for (int i = 0; i < sources.size(); i++)
				((HasMetrics) sources.get(i)).sampleMetrics(buf, pos);
			ids[pos] = ++lastId;
			times[pos] = now;
			lastSampleTime = now;
			nextPos = (pos + 1) % capacity;
			if (count < capacity)
				count++;
		}

		/// <summary>The samples with an id above lastId, oldest first.</summary>
		public virtual MetricSnapshotPacket getNewSnapshots(int lastId)
		{
			lock (this)
			{
				sampleIfDue();
				java.util.ArrayList positions = new java.util.ArrayList();
				int first = (nextPos - count + capacity) % capacity;
				for (int k = 0; k < count; k++)
				{
					int pos = (first + k) % capacity;
					if (ids[pos] > lastId)
						positions.add(new java.lang.Integer(pos));
				}
				return packet(positions);
			}
		}

		/// <summary>The newest sample if its id is above lastId, else an empty packet.</summary>
		public virtual MetricSnapshotPacket getMostRecentSnapshot(int lastId)
		{
			lock (this)
			{
				sampleIfDue();
				java.util.ArrayList positions = new java.util.ArrayList();
				int pos = (nextPos - 1 + capacity) % capacity;
				if (count > 0 && ids[pos] > lastId)
					positions.add(new java.lang.Integer(pos));
				return packet(positions);
			}
		}

		private MetricSnapshotPacket packet(java.util.ArrayList positions)
		{
			int n = positions.size();
			int[] pids = new int[n];
			java.util.Date[] dates = new java.util.Date[n];
			int[][] data = new int[buf.Length][];
			for (int m = 0; m < buf.Length; m++)
				data[m] = new int[n];
			for (int k = 0; k < n; k++)
			{
				int pos = ((java.lang.Integer) positions.get(k)).intValue();
				pids[k] = ids[pos];
				dates[k] = new java.util.Date(times[pos]);
				for (int m = 0; m < buf.Length; m++)
					data[m][k] = buf[m][pos];
			}
			return new MetricSnapshotPacket(pids, dates, data);
		}
	}
}
