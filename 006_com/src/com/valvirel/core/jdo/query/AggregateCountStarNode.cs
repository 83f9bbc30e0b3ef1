namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// count(*): the number of instances the filter selects.
	/// </summary>
	public class AggregateCountStarNode : Node
	{
		public AggregateCountStarNode()
		{
		}

		public override object accept(NodeVisitor visitor, object[] results)
		{
			object result = visitor.visitAggregateCountStarNode(this, results);
			return result;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveAggregateCountStarNode(this, msg);
			return result;
		}
	}
}
