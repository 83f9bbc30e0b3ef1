namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// A product of its children: ops[i] says whether child i + 1 multiplies or divides.
	/// </summary>
	public class MultiplyNode : Node
	{
		public const int OP_TIMES = 0;
		public const int OP_DIVIDE = 1;

		public int[] ops;

		public MultiplyNode(Node left, Node right, int op)
		{
			this.childList = left;
			left.next = right;
			right.next = null;
			this.ops = new int[] { op };
			setParentOnChildren();
		}

		public override object accept(NodeVisitor visitor, object[] results)
		{
			object result = visitor.visitMultiplyNode(this, results);
			return result;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveMultiplyNode(this, msg);
			return result;
		}
	}
}
