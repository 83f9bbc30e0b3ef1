namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// An expression with a single operand, its child.
	/// </summary>
	public class UnaryNode : Node
	{
		/// <summary>
		/// This leaves childList unset, for callers that attach the child later.
		/// </summary>
		public UnaryNode()
		{
		}

		public UnaryNode(Node child)
		{
			this.childList = child;
			// Clearing next cuts the child off any sibling chain, so the node has exactly one
			// operand.
			child.next = null;
			setParentOnChildren();
		}

		public override object accept(NodeVisitor visitor, object[] results)
		{
			object result = visitor.visitUnaryNode(this, results);
			return result;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveUnaryNode(this, msg);
			return result;
		}
	}
}
