using java.lang;


namespace com.valvirel.core.jdo.query{
		public class PrimaryExprNode : Node
	{
		public  PrimaryExprNode() : base()
		{
		}
		
		public override Field visit(MemVisitor visitor, object obj)
		{
			Field result = visitor.visitPrimaryExprNode(this, obj);
			return result;
		}
		
		[com.ms.vjsharp.cor.JavaFlags(4)]
		public override void  normalizeImp()
		{
			// Children are normalised first so the child checked below is already in its final
			// form.
			base.normalizeImp();
			// The root has no parent to take its place, so it is left as is.
			if (this.parent != null)
			{
				if (this.childList is FieldNavNode || this.childList is CastNode)
				{
					// Lifts the child into this node's slot so visitors see the navigation or cast
					// directly, without this wrapper.
					this.parent.replaceChild(this, this.childList);
				}
			}
		}
		
		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arrivePrimaryExprNode(this, msg);
			return result;
		}
		
	}
}
