namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// A node that stands for one value and has no operands of its own.
	/// </summary>
	public class LeafNode : Node
	{
		public LeafNode()
		{
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveLeafNode(this, msg);
			return result;
		}
	}
}
