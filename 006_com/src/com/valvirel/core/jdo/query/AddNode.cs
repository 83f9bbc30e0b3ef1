namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// A sum of its children: ops[i] says whether child i + 1 is added or subtracted.
	/// </summary>
	public class AddNode : Node
	{
		public const int OP_PLUS = 0;
		public const int OP_MINUS = 1;

		public int[] ops;

		public AddNode(Node left, Node right, int op)
		{
			this.childList = left;
			left.next = right;
			right.next = null;
			this.ops = new int[] { op };
			setParentOnChildren();
		}

		public override object accept(NodeVisitor visitor, object[] results)
		{
			object result = visitor.visitAddNode(this, results);
			return result;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveAddNode(this, msg);
			return result;
		}
	}
}
