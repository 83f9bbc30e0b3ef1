using System;
using com.ms.vjsharp.cor;

namespace com.valvirel.core.metric
{
	/// <summary>
	/// A source of metrics: it lists its metrics once and then writes their current values
	/// into a sample buffer.
	/// </summary>
	[JavaInterface]
	public interface HasMetrics
	{
		/// <summary>Adds this source's metrics to list; the store gives them their indexes.</summary>
		void addMetrics(java.util.List list);

		/// <summary>Writes the value of each metric at buf[metric.getIndex()][pos].</summary>
		void sampleMetrics(int[][] buf, int pos);
	}
}
