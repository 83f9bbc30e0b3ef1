using System;

namespace com.valvirel.core.metric
{
	/// <summary>
	/// Samples of all metrics: for sample i, its id, its time and data[metric index][i].
	/// </summary>
	[Serializable]
	public class MetricSnapshotPacket
	{
		public readonly int[] ids;
		public readonly java.util.Date[] dates;
		public readonly int[][] data;

		public MetricSnapshotPacket(int[] ids, java.util.Date[] dates, int[][] data)
		{
			this.ids = ids;
			this.dates = dates;
			this.data = data;
		}

		public virtual int getSize()
		{
			return ids.Length;
		}

		/// <summary>Id of the newest sample, or -1 if there is none.</summary>
		public virtual int getMostRecentID()
		{
			return ids.Length == 0 ? -1 : ids[ids.Length - 1];
		}
	}
}
