/*
 * Represents an inequality test. It reuses EqualNode's two-operand structure, passing left and
 * right to the base constructor, and changes only dispatch, so visitors reach their
 * NotEqualNode-specific methods.
 */
namespace com.valvirel.core.jdo.query{
		public class NotEqualNode : EqualNode
	{
		public NotEqualNode(Node left, Node right) : base(left, right)
		{
		}
		
		public override object accept(NodeVisitor visitor, object[] results)
		{
			object result = visitor.visitNotEqualNode(this, results);
			return result;
		}
		
		public override Field visit(MemVisitor visitor, object obj)
		{
			Field result = visitor.visitNotEqualNode(this, obj);
			return result;
		}
		
		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveNotEqualNode(this, msg);
			return result;
		}
		
	}
}
