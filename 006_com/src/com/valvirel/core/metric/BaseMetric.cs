using System;

namespace com.valvirel.core.metric
{
	/// <summary>
	/// A metric read from a counter of its source. decimals is the number of decimal places to
	/// show and defaultCalc how a tool should show it by default (as it is, or per second).
	/// </summary>
	public class BaseMetric : Metric
	{
		private readonly String name;
		private readonly String displayName;
		private readonly String category;
		private readonly String description;
		private readonly int decimals;
		private readonly int defaultCalc;

		public BaseMetric(String name, String displayName, String category, String description, int decimals, int defaultCalc)
		{
			this.name = name;
			this.displayName = displayName;
			this.category = category;
			this.description = description;
			this.decimals = decimals;
			this.defaultCalc = defaultCalc;
		}

		public override String getName()
		{
			return name;
		}

		public override String getDisplayName()
		{
			return displayName;
		}

		public override String getCategory()
		{
			return category;
		}

		public override String getDescription()
		{
			return description;
		}

		public virtual int getDecimals()
		{
			return decimals;
		}

		public virtual int getDefaultCalc()
		{
			return defaultCalc;
		}

		public override String ToString()
		{
			return name;
		}
	}
}
