using System;

namespace com.valvirel.core.metric
{
	/// <summary>
	/// A value the factory samples at intervals (number of open managers, events logged ...).
	/// Its index is its row in the sample buffers of the MetricSnapshotStore.
	/// </summary>
	public abstract class Metric
	{
		private int index = -1;

		public abstract String getName();

		public abstract String getDisplayName();

		public abstract String getCategory();

		public abstract String getDescription();

		public virtual int getIndex()
		{
			return index;
		}

		public virtual void setIndex(int index)
		{
			this.index = index;
		}
	}
}
