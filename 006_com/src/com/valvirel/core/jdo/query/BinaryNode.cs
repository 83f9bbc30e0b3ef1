namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// An operator with two operands: the first child is the left one, its next the right one.
	/// </summary>
	public class BinaryNode : Node
	{
		public BinaryNode()
		{
		}

		public BinaryNode(Node left, Node right)
		{
			this.childList = left;
			left.next = right;
			right.next = null;
			setParentOnChildren();
		}

		public virtual Node getLeft()
		{
			return this.childList;
		}

		public virtual Node getRight()
		{
			return this.childList.next;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveBinaryNode(this, msg);
			return result;
		}
	}
}
