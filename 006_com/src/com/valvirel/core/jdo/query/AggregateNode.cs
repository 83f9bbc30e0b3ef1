namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// An aggregate function of its child over the rows the filter selects.
	/// </summary>
	public class AggregateNode : Node
	{
		/// <summary>
		/// These codes are the ones getTypeStr turns into the SQL function names.
		/// </summary>
		public const int TYPE_SUM = 1;
		public const int TYPE_AVG = 2;
		public const int TYPE_MIN = 3;
		public const int TYPE_MAX = 4;
		public const int TYPE_COUNT = 5;

		public int type;

		/// <summary>
		/// The child is stored as given; its parent and sibling links are not touched here.
		/// </summary>
		public AggregateNode(Node childList, int type)
		{
			this.childList = childList;
			this.type = type;
		}

		/// <summary>
		/// The SQL name of the function.
		/// </summary>
		public virtual System.String getTypeStr()
		{
			switch (this.type)
			{
				case TYPE_SUM: return "SUM";
				case TYPE_AVG: return "AVG";
				case TYPE_MIN: return "MIN";
				case TYPE_MAX: return "MAX";
				case TYPE_COUNT: return "COUNT";
			}
			// An unknown code gives a readable name instead of an exception, so ToString works for
			// any type value.
			return "<unknown " + this.type + ">";
		}

		public override object accept(NodeVisitor visitor, object[] results)
		{
			object result = visitor.visitAggregateNode(this, results);
			return result;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveAggregateNode(this, msg);
			return result;
		}

		public override System.String ToString()
		{
			System.String result = base.ToString() + " " + getTypeStr();
			return result;
		}
	}
}
