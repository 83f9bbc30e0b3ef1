/*
 * Represents an OR of two nodes built on AndNode's structure. It overrides dispatch to the
 * OR-specific visitor methods and makes createInstance produce an OrNode.
 */
namespace com.valvirel.core.jdo.query{
	public class OrNode : AndNode
	{
		public OrNode()
		{
		}
		
		public OrNode(Node l, Node r) : base(l, r)
		{
		}
		
		public override object accept(NodeVisitor visitor, object[] results)
		{
			object result = visitor.visitOrNode(this, results);
			return result;
		}
		
		public override Field visit(MemVisitor visitor, object obj)
		{
			Field result = visitor.visitOrNode(this, obj);
			return result;
		}
		
		/// <summary>
		/// Code that calls createInstance on an OrNode gets another OrNode, typed as AndNode.
		/// </summary>
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public override AndNode createInstance()
		{
			AndNode result = new OrNode();
			return result;
		}
		
		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveOrNode(this, msg);
			return result;
		}
		
	}
}
