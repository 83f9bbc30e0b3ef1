namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// Binds the variable called identifier to the elements of a collection: the child is the
	/// collection path, var the variable once resolved.
	/// </summary>
	public class VarBindingNode : Node
	{
		public System.String identifier;
		public VarNode var;

		public VarBindingNode(System.String identifier, Node collection)
		{
			this.identifier = identifier;
			this.childList = collection;
			collection.next = null;
			setParentOnChildren();
		}

		public override void resolve(QueryParser comp, com.valvirel.core.metadata.ClassMetaData cmd, bool ordering)
		{
			this.var = comp.findVar(this.identifier);
			if (this.var == null)
			{
				throw comp.queryException("Variable \"" + this.identifier + "\" is not declared.");
			}
			base.resolve(comp, cmd, ordering);
		}

		public override object accept(NodeVisitor visitor, object[] results)
		{
			object result = visitor.visitVarBindingNode(this, results);
			return result;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveVarBindingNode(this, msg);
			return result;
		}

		public override System.String ToString()
		{
			System.String result = base.ToString() + " " + this.identifier;
			return result;
		}
	}
}
