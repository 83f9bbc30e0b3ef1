namespace com.valvirel.core.jdo.query
{
	/// <summary>
	/// Grouping of the result: the children are the grouping expressions, havingNode the condition
	/// on the groups or null.
	/// </summary>
	public class GroupingNode : Node
	{
		public Node havingNode;

		public GroupingNode()
		{
		}

		public override void resolve(QueryParser comp, com.valvirel.core.metadata.ClassMetaData cmd, bool ordering)
		{
			base.resolve(comp, cmd, ordering);
			if (this.havingNode != null)
			{
				this.havingNode = comp.resolveExpression(this.havingNode, cmd, false);
			}
		}

		public override void normalizeImp()
		{
			base.normalizeImp();
			if (this.havingNode != null)
			{
				this.havingNode = QueryParser.normalizeExpression(this.havingNode);
			}
		}

		public override object accept(NodeVisitor visitor, object[] results)
		{
			object result = visitor.visitGroupingNode(this, results);
			return result;
		}

		public override object arrive(NodeVisitor v, object msg)
		{
			object result = v.arriveGroupingNode(this, msg);
			return result;
		}
	}
}
