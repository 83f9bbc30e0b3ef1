namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// A use of the variable varNode in an expression; a path following the variable, such as
	/// v.name, is its child and is evaluated in the variable's class.
	/// </summary>
	public class VarNodeProxy : LeafNode, VarNodeIF
	{
		private VarNode varNode;

		public VarNodeProxy(VarNode varNode)
		{
			this.varNode = varNode;
		}

		public virtual bool isUsedInProjection()
		{
			return this.varNode.isUsedInProjection();
		}

		public override void resolve(QueryParser comp, com.valvirel.core.metadata.ClassMetaData cmd, bool ordering)
		{
			this.varNode.resolve(comp, cmd, ordering);
			if (this.childList != null)
			{
				if (this.varNode.getCmd() == null)
				{
					throw comp.queryException("Variable '" + this.varNode.getIdentifier() + "' is not of a persistent class.");
				}
				base.resolve(comp, this.varNode.getCmd(), ordering);
			}
		}

		public override object accept(NodeVisitor visitor, object[] results)
		{
			object result = visitor.visitVarNode(this.varNode, results);
			return result;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveVarNodeProxy(this, msg);
			return result;
		}

		public override System.String ToString()
		{
			System.String result = base.ToString() + " for " + this.varNode;
			return result;
		}
	}
}
