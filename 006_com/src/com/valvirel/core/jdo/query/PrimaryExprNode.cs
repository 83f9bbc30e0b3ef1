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
		
		/// <summary>
		/// A cast comes first with the rest of the path as its next sibling, as the OQL filter
		/// walker builds ((Employee)x).salary. The path is put in order before it is resolved: the
		/// operand of the cast, then the cast, then the rest, each below the one before.
		/// </summary>
		public override void resolve(QueryParser comp, com.valvirel.core.metadata.ClassMetaData cmd, bool ordering)
		{
			CastNode cast = this.childList as CastNode;
			if (cast != null && cast.childList != null)
			{
				Node operand = cast.childList;
				cast.childList = cast.next;
				cast.next = null;
				cast.setParentOnChildren();
				Node deepest = operand;
				while (deepest.childList != null)
				{
					deepest = deepest.childList;
				}
				deepest.childList = cast;
				cast.parent = deepest;
				this.childList = operand;
				operand.next = null;
				operand.parent = this;
			}
			base.resolve(comp, cmd, ordering);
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
