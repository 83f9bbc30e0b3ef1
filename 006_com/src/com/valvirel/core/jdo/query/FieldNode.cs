namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// A name in a query expression. Until it is resolved the name may stand for a field of the
	/// class in scope, a parameter or a variable; resolve puts a parameter or variable node in its
	/// place, or binds it to the field. A field with children is the start of a navigation and
	/// becomes a FieldNavNode.
	/// </summary>
	public class FieldNode : LeafNode
	{
		public System.String lexeme;
		public com.valvirel.core.metadata.FieldMetaData fmd;
		/// <summary>
		/// The class the field belongs to.
		/// </summary>
		public com.valvirel.core.metadata.ClassMetaData cmd;

		public FieldNode(System.String lexeme)
		{
			this.lexeme = lexeme;
		}

		public override void resolve(QueryParser comp, com.valvirel.core.metadata.ClassMetaData cmd, bool ordering)
		{
			ParamNode p = comp.findParam(this.lexeme);
			if (p != null)
			{
				this.parent.replaceChild(this, new ParamNodeProxy(p));
				return;
			}
			VarNode v = comp.findVar(this.lexeme);
			if (v != null)
			{
				VarNodeProxy proxy = new VarNodeProxy(v);
				proxy.childList = this.childList;
				proxy.setParentOnChildren();
				this.parent.replaceChild(this, proxy);
				proxy.resolve(comp, cmd, ordering);
				return;
			}
			this.cmd = cmd;
			this.fmd = comp.getFieldMetaData(cmd, this.lexeme);
			if (this.childList != null)
			{
				// A field followed by more names navigates a reference to the class it refers to.
				FieldNavNode nav = new FieldNavNode(this.lexeme, this.fmd, cmd);
				nav.childList = this.childList;
				nav.setParentOnChildren();
				this.parent.replaceChild(this, nav);
				nav.resolveChildren(comp, ordering);
			}
		}

		public override object accept(NodeVisitor visitor, object[] results)
		{
			object result = visitor.visitFieldNode(this, results);
			return result;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveFieldNode(this, msg);
			return result;
		}

		public override System.String ToString()
		{
			System.String result = base.ToString() + " " + this.lexeme;
			return result;
		}
	}
}
