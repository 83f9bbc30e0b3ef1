namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// left == right.
	/// </summary>
	public class EqualNode : BinaryNode
	{
		public EqualNode(Node left, Node right) : base(left, right)
		{
		}

		/// <summary>
		/// The visitor receives this node together with the results already computed for its
		/// children.
		/// </summary>
		public override object accept(NodeVisitor visitor, object[] results)
		{
			object result = visitor.visitEqualNode(this, results);
			return result;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveEqualNode(this, msg);
			return result;
		}
	}
}
