namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// The projection of a query: the children are the expressions selected, in order.
	/// </summary>
	public class ResultNode : Node
	{
		/// <summary>
		/// True when duplicate rows are dropped (select distinct).
		/// </summary>
		public bool distinct;

		public ResultNode(Node childList)
		{
			this.childList = childList;
		}

		public override object accept(NodeVisitor visitor, object[] results)
		{
			object result = visitor.visitResultNode(this, results);
			return result;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveResultNode(this, msg);
			return result;
		}
	}
}
