namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// left LIKE right, right being the pattern with % and _ as wildcards.
	/// </summary>
	public class LikeNode : BinaryNode
	{
		public LikeNode(Node left, Node right) : base(left, right)
		{
		}

		public override object accept(NodeVisitor visitor, object[] results)
		{
			object result = visitor.visitLikeNode(this, results);
			return result;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveLikeNode(this, msg);
			return result;
		}
	}
}
